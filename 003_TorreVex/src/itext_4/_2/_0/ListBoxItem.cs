/*
 * Pairs a display string with a separate value string, both changeable after construction.
 */
namespace itext_4._2._0
{
    public class ListBoxItem
    {
        private string text, value;

        public ListBoxItem(string text, string value)
        {
            this.Text = text;
            this.Value = value;
        }

        public string Text { get { return text; } set { text = value; } }

        public string Value { get { return value; } set { this.value = value; } }
    }
}
