/*
 * Modal yes/no dialog. Show sets the title and message, parents the dialog to the main window and
 * blocks until it closes. Only the Yes handler sets DialogResult, so any other way of closing
 * returns false.
 */
using System.Windows;

namespace TorreVex
{
    /// <summary>
    /// 是/否确认框：只有"是"返回true
    /// </summary>
    public partial class MessageBox1 : Window
    {
        public MessageBox1()
        {
            InitializeComponent();
        }

        public static bool? Show(string title, string message)
        {
            MessageBox1 box = new MessageBox1();
            box.Title = title;
            box.lblMessage.Text = message;
            box.Owner = Application.Current.MainWindow;
            return box.ShowDialog() == true;
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
