/*
 * Code-behind for the update prompt: Yes starts AutoUpdate.exe from the program's base directory
 * and then ends the application; No closes only this dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace TorreVex
{
    /// <summary>
    /// IsUpdate.xaml 的交互逻辑
    /// </summary>
    public partial class IsUpdate : Window
    {
        public IsUpdate()
        {
            InitializeComponent();
        }

        private void btnOK_Click_1(object sender, RoutedEventArgs e)
        {
            Process.Start(System.AppDomain.CurrentDomain.BaseDirectory + "\\AutoUpdate.exe");
            // Ends the whole application, not just this window.
            Application.Current.Shutdown();
        }

        private void btnNo_Click_1(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
