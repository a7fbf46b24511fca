/*
 * Shows the image a bound IRPictureBoxLibrary renders, scaled into the area left of a 256-row
 * colour bar. Enabled isothermal bands are drawn beside the bar, with the level-span max and min
 * temperatures as labels. setIRLibrary must run before the add and update methods, which use the
 * bound control without checks. A left press on a band captures the mouse; each move turns the
 * pointer's height into a temperature written back to that band. Release or lost capture ends the
 * drag.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IRImageView;
using IRMeterLibrary;

namespace IRColorView
{
    /// <summary>
    /// 红外图像与色板视图：显示一个IRPictureBoxLibrary的图像、色条和等温带，等温设置转交给其Irimage_data；
    /// 在色条旁按住等温带拖动，移动其较近的一端
    /// </summary>
    public class IRColorView : FrameworkElement
    {
        private const double BarWidth = 24;
        private IRPictureBoxLibrary irLibrary;
        private BitmapSource image;
        /// <summary>
        /// True only while this view's own AddEqualTemp or UpdataEqualTemp call runs, so change
        /// events raised during that call are not forwarded.
        /// </summary>
        private bool ownUpdate;
        /// <summary>
        /// Index of the band being dragged, -1 when no drag is in progress.
        /// </summary>
        private int dragIndex = -1;
        /// <summary>
        /// True when the drag moves the band's upper end (Temp2), false for its lower end (Temp1).
        /// </summary>
        private bool dragTop;

        /// <summary>
        /// 等温对象更新事件(转发Irimage_data.IrEqualTempUpdata, 本视图自己的AddEqualTemp/UpdataEqualTemp引起的除外)
        /// </summary>
        public event Irimage_data.IrEqualTempUpdataEventHandler onIrEqualTempUpdata;

        /// <summary>
        /// 绑定红外图像控件
        /// </summary>
        public void setIRLibrary(IRPictureBoxLibrary library)
        {
            // Detaches from the previous control so its events no longer reach this view.
            if (irLibrary != null)
            {
                irLibrary.IRImageLibrary.IrBitmapUpdata -= IrBitmapUpdata;
                irLibrary.IRImageLibrary.IrEqualTempUpdata -= IrEqualTempUpdata;
            }
            irLibrary = library;
            irLibrary.IRImageLibrary.IrBitmapUpdata += IrBitmapUpdata;
            irLibrary.IRImageLibrary.IrEqualTempUpdata += IrEqualTempUpdata;
            // Drops the old control's image; nothing is drawn until the new control raises
            // IrBitmapUpdata.
            image = null;
            InvalidateVisual();
        }

        public void AddEqualTemp(EqualTempObj obj)
        {
            ownUpdate = true;
            // The finally clears the flag even if the call throws, so later outside changes are
            // still forwarded.
            try { irLibrary.IRImageLibrary.AddEqualTemp(obj); }
            finally { ownUpdate = false; }
        }

        public void UpdataEqualTemp(int index, bool enable, float temp1, float temp2, Color color, EqualTempObj.EqualMode mode)
        {
            ownUpdate = true;
            try
            {
                // The WPF colour is converted channel by channel into the System.Drawing colour
                // that Irimage_data takes.
                irLibrary.IRImageLibrary.UpdataEqualTemp(index, enable, temp1, temp2,
                    System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B), mode);
            }
            finally { ownUpdate = false; }
            // Repaints the image control so the changed band shows in the picture.
            irLibrary.Invalidate();
        }

        private void IrEqualTempUpdata(uint fileHandle, string fileName, EqualTempObj eobj)
        {
            if (!ownUpdate)
                onIrEqualTempUpdata?.Invoke(fileHandle, fileName, eobj);
        }

        private void IrBitmapUpdata(uint fileHandle, string fileName, System.Drawing.Bitmap bmp)
        {
            // GetHbitmap creates a GDI bitmap handle that must be freed with DeleteObject; the
            // finally frees it even if conversion throws.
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
            // Black background first, so areas the image does not cover stay black.
            dc.DrawRectangle(Brushes.Black, null, new Rect(0, 0, ActualWidth, ActualHeight));
            if (irLibrary == null || irLibrary.IRImageLibrary.ColorArray == null) return;
            Irimage_data data = irLibrary.IRImageLibrary;
            // Two bar widths are kept free on the right for the colour bar and the bands.
            double imageWidth = Math.Max(0, ActualWidth - BarWidth * 2);
            if (image != null && imageWidth > 0 && ActualHeight > 0)
            {
                // Uniform fit, centred: a 320x240 image in a 400x300 area gets scale 1.25 and
                // fills it. In a 400x400 area the same scale leaves 50 units above and below.
                double scale = Math.Min(imageWidth / image.PixelWidth, ActualHeight / image.PixelHeight);
                dc.DrawImage(image, new Rect((imageWidth - image.PixelWidth * scale) / 2, (ActualHeight - image.PixelHeight * scale) / 2,
                    image.PixelWidth * scale, image.PixelHeight * scale));
            }
            // 色条：255号颜色在顶部，等温带按其温度范围标在色条右侧
            double left = ActualWidth - BarWidth * 1.5, row = ActualHeight / 256.0;
            int[,] colors = data.ColorArray;
            // Each palette entry gets ActualHeight/256 of height, entry 255 at the top. The extra
            // 0.5 overlaps the next row so fractional heights leave no gaps.
            for (int i = 0; i < 256; i++)
            {
                Brush brush = new SolidColorBrush(Color.FromRgb((byte)colors[i, 0], (byte)colors[i, 1], (byte)colors[i, 2]));
                dc.DrawRectangle(brush, null, new Rect(left, (255 - i) * row, BarWidth, row + 0.5));
            }
            // Bands are drawn in index order, so a later band covers an earlier one where they
            // overlap.
            for (int i = 0; i < data.EqualTempObjCount; i++)
            {
                EqualTempObj obj = data.GetEqualTempObj(i);
                if (!obj.Enable) continue;
                System.Drawing.Color c = obj.Color;
                dc.DrawRectangle(new SolidColorBrush(Color.FromArgb(c.A, c.R, c.G, c.B)), null, BandRect(data, obj));
            }
            // Labels sit left of the bar, max at the top and min at the bottom, matching the bar's
            // direction.
            FormattedText max = new FormattedText(data.LevelSpanMaxTemp.ToString("0.0"), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10, Brushes.White);
            FormattedText min = new FormattedText(data.LevelSpanMinTemp.ToString("0.0"), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10, Brushes.White);
            dc.DrawText(max, new Point(left - max.Width - 2, 0));
            dc.DrawText(min, new Point(left - min.Width - 2, ActualHeight - min.Height));
        }

        /// <summary>
        /// 等温带在色条右侧的位置：Above到顶部，Less到底部
        /// </summary>
        private Rect BandRect(Irimage_data data, EqualTempObj obj)
        {
            double row = ActualHeight / 256.0;
            // Bands are placed by colour index: Less has no lower bound so it runs down to index
            // 0, and Above runs up to 255.
            int low = obj.Mode == EqualTempObj.EqualMode.Less ? 0 : data.TempToColorIndex(obj.Temp1);
            int high = obj.Mode == EqualTempObj.EqualMode.Above ? 255 : data.TempToColorIndex(obj.Temp2);
            // With height 512 (row 2) and indices 100 to 150, top is (255-150)*2 = 210 and height
            // is 51*2 = 102, the +1 covering both end rows. The band is BarWidth/3 wide and starts
            // half a bar width from the right edge.
            return new Rect(ActualWidth - BarWidth / 2, (255 - high) * row, BarWidth / 3, (high - low + 1) * row);
        }

        /// <summary>
        /// 按下启用的等温带：Above移动下端Temp1，Less移动上端Temp2，Between移动较近的一端
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (irLibrary == null || irLibrary.IRImageLibrary.ColorArray == null) return;
            Point p = e.GetPosition(this);
            // The loop does not stop at a hit, so when bands overlap, the highest-index one under
            // the pointer is dragged.
            for (int i = 0; i < irLibrary.IRImageLibrary.EqualTempObjCount; i++)
            {
                EqualTempObj obj = irLibrary.IRImageLibrary.GetEqualTempObj(i);
                if (!obj.Enable) continue;
                Rect band = BandRect(irLibrary.IRImageLibrary, obj);
                if (!band.Contains(p)) continue;
                dragIndex = i;
                // For Between the nearer end wins: a press in the upper half of the band moves the
                // top end.
                dragTop = obj.Mode == EqualTempObj.EqualMode.Less || (obj.Mode == EqualTempObj.EqualMode.Between && p.Y - band.Top < band.Bottom - p.Y);
            }
            // Capture keeps move events coming while the pointer leaves the view during the drag.
            if (dragIndex >= 0) CaptureMouse();
        }

        /// <summary>
        /// 拖动：指针处的温度按色条读取(顶部LevelSpanMaxTemp，底部LevelSpanMinTemp)，不越过另一端；
        /// 作为色条上的修改交给Irimage_data，其IrEqualTempUpdata经onIrEqualTempUpdata转出
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragIndex < 0) return;
            Irimage_data data = irLibrary.IRImageLibrary;
            EqualTempObj obj = data.GetEqualTempObj(dragIndex);
            float temp1 = obj.Temp1, temp2 = obj.Temp2;
            // Pointer height as a fraction of the view, clamped to 0..1 so dragging past the edges
            // stops at the range ends.
            double y = Math.Max(0, Math.Min(1, e.GetPosition(this).Y / ActualHeight));
            // Linear from top to bottom: with max 40 and min 20, fraction 0.25 gives 35.
            float temp = (float)(data.LevelSpanMaxTemp - y * (data.LevelSpanMaxTemp - data.LevelSpanMinTemp));
            // The moved end is clamped at the other end, so Temp1 never rises above Temp2.
            if (dragTop) temp2 = Math.Max(temp, temp1);
            else temp1 = Math.Min(temp, temp2);
            // Called on Irimage_data directly, not through this view's UpdataEqualTemp, so
            // ownUpdate stays false and the resulting event is forwarded to onIrEqualTempUpdata.
            data.UpdataEqualTemp(dragIndex, obj.Enable, temp1, temp2, obj.Color, obj.Mode);
            irLibrary.Invalidate();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // Releasing capture raises LostMouseCapture, where the drag state is reset.
            ReleaseMouseCapture();
        }

        /// <summary>
        /// 松开按键或失去捕获时结束拖动
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            dragIndex = -1;
        }
    }
}
