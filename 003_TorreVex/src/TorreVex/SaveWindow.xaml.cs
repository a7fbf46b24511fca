/*
 * Asks whether to save, following the same pattern as Quit: Yes sets a true dialog result, while
 * No and the close button just close the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorreVex
{
    /// <summary>
    /// SaveWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SaveWindow : Window
    {
        public SaveWindow()
        {
            InitializeComponent();
        }

        private void btnSetClose_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Yes_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Yes is a Border handled on mouse down, not a Button, so only a mouse click reaches
            // this handler.
            this.DialogResult = true;
        }

        private void No_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
