/*
 * Code-behind for a WPF page that shows an infrared image from a Windows Forms control hosted in
 * wifIR, next to a vertical colour-scale label. A context menu on colorView11 renders that element
 * to a bitmap and either saves it as PNG or copies it to the clipboard. The slider drives the
 * hosted control's transparency or display type, and the arrow buttons shift its offsets by one
 * unit. Setting ColorType passes the palette to the control and rebuilds the label gradient. irPic
 * is fetched from wifIR.Child only in the slider handler and test(), so the arrow handlers depend
 * on one of those having run first.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Media;

 

using IRImageView;

using ZedGraph;
namespace TorreVex
{
    /// <summary>
    /// Interaction logic for picpage.xaml
    /// </summary>
    /// 
    public partial class picPage : System.Windows.Controls.Page
    {
        public int ColorType
        {
            get { return (int)GetValue(ColorTypeProperty); }
            // test() runs only through this CLR setter; a change made with SetValue or a binding
            // updates the property without calling it.
            set { SetValue(ColorTypeProperty, value); test(); }


        }

        /// <summary>
        /// Registered without metadata, so the default is 0 and there is no change callback.
        /// </summary>
        public static readonly DependencyProperty ColorTypeProperty =
            DependencyProperty.Register("ColorType", typeof(int), typeof(picPage));
        

        /// <summary>
        /// The arrow handlers change irPic's own offsets, not these page fields.
        /// </summary>
        public float IRUserOffsetX = 0;
        public float IRUserOffsetY = 0;
        public IRImageView.IRPictureBoxLibrary irPic;

        public picPage()
        {
            InitializeComponent();
            
            System.Windows.Controls.ContextMenu sMenu = new ContextMenu();
            System.Windows.Controls.MenuItem item = new System.Windows.Controls.MenuItem();
            // FindResource throws if either resource key is missing.
            item.Header = this.FindResource("lblSaveTitle").ToString();
            System.Windows.Controls.MenuItem item2 = new System.Windows.Controls.MenuItem();
            item2.Header = this.FindResource("lblCopy").ToString();
           
            item.Click += new RoutedEventHandler(item_Click);
            item2.Click += new RoutedEventHandler(item2_Click);
            
        
            sMenu.Items.Add(item);
            sMenu.Items.Add(item2);




            colorView11.ContextMenu = sMenu;
        }


        private void item2_Click(object sender, RoutedEventArgs e)
        {
            //Getting the visual by factory method
             var visual = colorView11 ;

            //Determing width and height of the image
            var width = (int)(colorView11.ActualWidth);
            var height = (int)(colorView11.ActualHeight);

            //Creating RenderTargetBitmap based on width and height

            var renderTarget = new System.Windows.Media.Imaging.RenderTargetBitmap(width, height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
           
              //Render the visual on render target
              renderTarget.Render(visual);

              //Encoding the render target image
              var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
              encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(renderTarget));

              Clipboard.SetImage(renderTarget);
        }

        private void item_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();

            saveFileDialog1.Filter = "*.png|*.png";
            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {

                // The element rendered is colorView11, but the bitmap size comes from gridImg.
                UISaveToImage(colorView11, //UI Element(Object of Button, TextBlock, Grid, Panel etc)
                            saveFileDialog1.FileName,
                            (int)gridImg.ActualWidth, // Width of the Image
                            (int)gridImg.ActualHeight);// Height of the Image
                
                //Image Format will be PNG.
            }
        }

        private void UISaveToImage(FrameworkElement ui, string fileName, int width, int height)
        {

            //Getting the visual by factory method
            var visual =  ui;

            //Creating RenderTargetBitmap based on width and height

            var renderTarget = new System.Windows.Media.Imaging.RenderTargetBitmap(width, height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);

            //Render the visual on render target
            renderTarget.Render(visual);

            //Encoding the render target image
            var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(renderTarget));

            //Saving the image on the disk of the user
            var outputFile = new System.IO.FileStream(fileName, System.IO.FileMode.Create); 
            // FileMode.Create overwrites an existing file of the same name, and 96 DPI gives one
            // pixel per device-independent unit.
            encoder.Save(outputFile);
            outputFile.Close();

           
        }

        private void slider_ValueChanged_1(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            irPic = ((IRImageView.IRPictureBoxLibrary)wifIR.Child);

            if (irPic.IsMerge)
            {
                // Inverted so a higher slider value lowers transparency: with a Maximum of 255 and
                // Value 200, IrTransparency becomes 55.
                irPic.IrTransparency = (int)(slider.Maximum - slider.Value);

            }
            else
            {
                // Outside merge mode the slider acts as a two-way switch: with a Maximum of 255,
                // Value 100 gives 155, above 127, so show type 0; Value 200 gives 55, show type 1.
                if ((int)(slider.Maximum - slider.Value) > 127)
                {
                    irPic.ImageShowType = 0;
                }
                else
                {
                    irPic.ImageShowType = 1;
                }
            }

            // The percentage assumes a 0–255 range: Value 128 gives 50.2, shown as 50%.
            lblSliderValue.Content = (slider.Value * 100 / 255).ToString("F0") + "%";
           
        }

        private void btnUP_Click(object sender, RoutedEventArgs e)
        {
            // Each click moves the hosted image one unit; up decreases Y and right increases X.
            irPic.IRUserOffsetY = irPic.IRUserOffsetY - 1;
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            irPic.IRUserOffsetY = irPic.IRUserOffsetY + 1;
        }

        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            irPic.IRUserOffsetX = irPic.IRUserOffsetX - 1;
        }

        private void btnRight_Click(object sender, RoutedEventArgs e)
        {
            irPic.IRUserOffsetX = irPic.IRUserOffsetX + 1;
        }
        public void test()
        {

            irPic = ((IRImageView.IRPictureBoxLibrary)wifIR.Child);


            // A null child leaves irPic null, so nothing is applied.
            if (irPic != null)
            {
                irPic.ColorType = ColorType;

                SetLabelColor();
               
            }
        }


        public void SetLabelColor()
        {


            // ColorArray is read as rows of R, G, B values; indexing 255-i over every row needs
            // exactly 256 rows, each value within 0–255 for Convert.ToByte.
            int[,] temp= irPic.IRImageLibrary.ColorArray;
           
            System.Collections.Generic.List<System.Windows.Media.Color> colorList = new System.Collections.Generic.List<Color>();
            
            for (int i = 0; i < temp.GetLength(0); i++)
            {
                // Rows are taken in reverse, so colorList[0] holds the last palette entry.
                colorList.Add(Color.FromRgb(Convert.ToByte(temp[255-i, 0]), Convert.ToByte(temp[255-i, 1]), Convert.ToByte(temp[255-i, 2])));
            }


            //生成颜色标签渐变色
             GradientStopCollection gsc =  new   GradientStopCollection();
             for (int i = 0; i < 255; i++)
                 gsc.Add(   new   GradientStop(colorList[i], i * 0.00392));//1/255=0.00392
             gsc.Add(   new   GradientStop (colorList[255], 1));
             // An angle of 90 degrees runs the gradient top to bottom, so the label's top shows
             // the last palette row and its bottom the first.
             Brush myBrush = new   LinearGradientBrush(gsc, 90);
             color.Background = myBrush;

        }



     



    }

}
