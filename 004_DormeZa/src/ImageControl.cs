/*
 * A thumbnail tile built in code: a 100×100 uniformly stretched image above a centered file name,
 * stacked with a 5-unit margin.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DormeZa
{
    /// <summary>
    /// 图片浏览中的缩略图格：图片与文件名
    /// </summary>
    public class ImageControl : UserControl
    {
        private readonly Image image = new Image { Width = 100, Height = 100, Stretch = Stretch.Uniform };
        /// <summary>
        /// Long names are cut with an ellipsis, and FileName also sets the tooltip so the full name
        /// shows on hover.
        /// </summary>
        private readonly TextBlock name = new TextBlock { TextTrimming = TextTrimming.CharacterEllipsis, HorizontalAlignment = HorizontalAlignment.Center };

        public ImageControl()
        {
            StackPanel panel = new StackPanel { Margin = new Thickness(5) };
            panel.Children.Add(image);
            panel.Children.Add(name);
            Content = panel;
        }

        public ImageSource Ico
        {
            get { return image.Source; }
            set { image.Source = value; }
        }

        public string FileName
        {
            get { return name.Text; }
            set { name.Text = value; ToolTip = value; }
        }

        /// <summary>
        /// Plain storage that the tile does not display.
        /// </summary>
        public string Path { get; set; }
    }
}
