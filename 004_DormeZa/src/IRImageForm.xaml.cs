/*
 * A window that shows one image file. Setting ImagePath titles the window with the file name and
 * loads the file into irPic, and closing the window calls irPic.CloseImage.
 */
using System.Windows;

namespace DormeZa
{
    /// <summary>
    /// 显示从仪表取得的热像图
    /// </summary>
    public partial class IRImageForm : Window
    {
        private string imagePath;

        public IRImageForm()
        {
            InitializeComponent();
            Closed += (s, e) => irPic.CloseImage();
        }

        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                Title = System.IO.Path.GetFileName(value);
                // The title is set before loading, so it is already shown if OpenImage throws.
                irPic.OpenImage(value);
            }
        }
    }
}
