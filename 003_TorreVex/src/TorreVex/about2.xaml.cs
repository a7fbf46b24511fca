using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;


namespace TorreVex
{
    /// <summary>
    /// Interaction logic for about2.xaml
    /// </summary>
    public partial class about2 : Window
    {
        public about2()
        {
            InitializeComponent();
        }

        private void btnSetClose_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
            return;
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            lblLanguage.Content = "Version:  " + System.Windows.Forms.Application.ProductVersion;
            // Despite the variable name, this holds the executing assembly's simple name, not a
            // path.
            string startupPath = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

            switch (startupPath)
            {
                case "IxdaDor":
                    startupPath = "Example Instruments";
                    break;
            }

            lblCopyright.Content = "Copyright © 2019  " + startupPath;
        }
    }
}
