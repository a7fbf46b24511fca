/*
 * Stand-in for the third-party ColorPicker assembly, which no registry serves: only what TorreVex calls.
 * A grid of colour swatches; clicking one sets the bindable SelectedColor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ColorPicker
{
    public class ColorPicker : UserControl
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color), typeof(ColorPicker),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private static readonly Color[] swatches =
        {
            Colors.Black, Colors.Gray, Colors.Silver, Colors.White, Colors.Red, Colors.Orange, Colors.Yellow, Colors.Lime,
            Colors.Green, Colors.Cyan, Colors.Blue, Colors.Navy, Colors.Magenta, Colors.Purple, Colors.Brown, Colors.Pink
        };

        public ColorPicker()
        {
            UniformGrid grid = new UniformGrid { Columns = 4, Background = Brushes.White };
            foreach (Color color in swatches)
            {
                Button swatch = new Button { Width = 20, Height = 20, Margin = new Thickness(1), Background = new SolidColorBrush(color), ToolTip = color.ToString() };
                swatch.Click += (s, e) => SelectedColor = color;
                grid.Children.Add(swatch);
            }
            Content = grid;
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }
    }
}
