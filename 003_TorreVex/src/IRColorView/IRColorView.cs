using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IRImageView;
using IRMeterLibrary;

namespace IRColorView
{
    /// <summary>
    /// 红外图像与色板视图：显示一个IRPictureBoxLibrary的图像、色条和等温带，等温设置转交给其Irimage_data
    /// </summary>
    public class IRColorView : FrameworkElement
    {
        private const double BarWidth = 24;
        private IRPictureBoxLibrary irLibrary;
        private BitmapSource image;
        private bool ownUpdate;

        /// <summary>
        /// 等温对象更新事件(转发Irimage_data.IrEqualTempUpdata, 本视图自己的AddEqualTemp/UpataEqualTemp引起的除外)
        /// </summary>
        public event Irimage_data.IrEqualTempUpdataEventHandler onIrEqualTempUpdata;

        /// <summary>
        /// 绑定红外图像控件
        /// </summary>
        public void setIRLibrary(IRPictureBoxLibrary library)
        {
            if (irLibrary != null)
            {
                irLibrary.IRImageLibrary.IrBimapUpdata -= IrBimapUpdata;
                irLibrary.IRImageLibrary.IrEqualTempUpdata -= IrEqualTempUpdata;
            }
            irLibrary = library;
            irLibrary.IRImageLibrary.IrBimapUpdata += IrBimapUpdata;
            irLibrary.IRImageLibrary.IrEqualTempUpdata += IrEqualTempUpdata;
            image = null;
            InvalidateVisual();
        }

        public void AddEqualTemp(EqualTempObj obj)
        {
            ownUpdate = true;
            try { irLibrary.IRImageLibrary.AddEqualTemp(obj); }
            finally { ownUpdate = false; }
        }

        public void UpataEqualTemp(int index, bool enable, float temp1, float temp2, Color color, EqualTempObj.EqualMode mode)
        {
            ownUpdate = true;
            try
            {
                irLibrary.IRImageLibrary.UpataEqualTemp(index, enable, temp1, temp2,
                    System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B), mode);
            }
            finally { ownUpdate = false; }
            irLibrary.Invalidate();
        }

        private void IrEqualTempUpdata(uint fileHandle, string fileName, EqualTempObj eobj)
        {
            if (!ownUpdate)
                onIrEqualTempUpdata?.Invoke(fileHandle, fileName, eobj);
        }

        private void IrBimapUpdata(uint fileHandle, string fileName, System.Drawing.Bitmap bmp)
        {
            IntPtr hBitmap = bmp.GetHbitmap();
            try
            {
                image = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hBitmap);
            }
            InvalidateVisual();
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Brushes.Black, null, new Rect(0, 0, ActualWidth, ActualHeight));
            if (irLibrary == null || irLibrary.IRImageLibrary.ColorArray == null) return;
            Irimage_data data = irLibrary.IRImageLibrary;
            double imageWidth = Math.Max(0, ActualWidth - BarWidth * 2);
            if (image != null && imageWidth > 0 && ActualHeight > 0)
            {
                double scale = Math.Min(imageWidth / image.PixelWidth, ActualHeight / image.PixelHeight);
                dc.DrawImage(image, new Rect((imageWidth - image.PixelWidth * scale) / 2, (ActualHeight - image.PixelHeight * scale) / 2,
                    image.PixelWidth * scale, image.PixelHeight * scale));
            }
            // 色条：255号颜色在顶部，等温带按其温度范围标在色条右侧
            double left = ActualWidth - BarWidth * 1.5, row = ActualHeight / 256.0;
            int[,] colors = data.ColorArray;
            for (int i = 0; i < 256; i++)
            {
                Brush brush = new SolidColorBrush(Color.FromRgb((byte)colors[i, 0], (byte)colors[i, 1], (byte)colors[i, 2]));
                dc.DrawRectangle(brush, null, new Rect(left, (255 - i) * row, BarWidth, row + 0.5));
            }
            for (int i = 0; i < data.EqualTempObjCount; i++)
            {
                EqualTempObj obj = data.GetEqualTempObj(i);
                if (!obj.Enable) continue;
                int low = obj.Mode == EqualTempObj.EqualMode.Less ? 0 : data.TempToColorIndex(obj.Temp1);
                int high = obj.Mode == EqualTempObj.EqualMode.Above ? 255 : data.TempToColorIndex(obj.Temp2);
                System.Drawing.Color c = obj.Color;
                dc.DrawRectangle(new SolidColorBrush(Color.FromArgb(c.A, c.R, c.G, c.B)), null,
                    new Rect(left + BarWidth, (255 - high) * row, BarWidth / 3, (high - low + 1) * row));
            }
            FormattedText max = new FormattedText(data.LevelSpanMaxTemp.ToString("0.0"), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10, Brushes.White);
            FormattedText min = new FormattedText(data.LevelSpanMinTemp.ToString("0.0"), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10, Brushes.White);
            dc.DrawText(max, new Point(left - max.Width - 2, 0));
            dc.DrawText(min, new Point(left - min.Width - 2, ActualHeight - min.Height));
        }
    }
}
