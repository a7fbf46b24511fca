/*
 * Asks the user to confirm quitting. Only Yes gives a true dialog result; No and the close button
 * both close the window without setting one, so ShowDialog returns false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorreVex
{
    /// <summary>
    /// Quit.xaml 的交互逻辑
    /// </summary>
    public partial class Quit : Window
    {
        public Quit()
        {
            InitializeComponent();
        }

        private void btnSetClose_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Yes_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Setting this closes the window, and it throws if the window was opened with Show
            // instead of ShowDialog.
            this.DialogResult = true;
        }

        private void No_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
