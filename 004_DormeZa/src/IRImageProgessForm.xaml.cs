/*
 * A progress window whose Value sets the bar and a label rounded to a whole percent, so 42.6 shows
 * "43%".
 */
using System.Windows;

namespace DormeZa
{
    /// <summary>
    /// 热像图接收进度(0-100)
    /// </summary>
    public partial class IRImageProgessForm : Window
    {
        public IRImageProgessForm()
        {
            InitializeComponent();
        }

        public float Value
        {
            get { return (float)progressBar.Value; }
            set
            {
                progressBar.Value = value;
                lblValue.Content = value.ToString("0") + "%";
            }
        }
    }
}
