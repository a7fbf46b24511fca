/*
 * Window showing a title and a message; a mouse press anywhere on it closes it.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorreVex
{
    /// <summary>
    /// Interaction logic for about.xaml
    /// </summary>
    public partial class about : Window
    {
        public about()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to the window's MouseDown in the markup, so any mouse button dismisses the window.
        /// </summary>
        private void Window_MouseDown_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Close();
        }

       
    }
}
