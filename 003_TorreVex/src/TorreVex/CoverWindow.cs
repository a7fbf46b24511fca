/*
 * Holds a converter, the base and line classes for hand-drawn objects, a borderless overlay window
 * and native device entry points. CoverWindow lies over a given element, matching its screen
 * position and size, and carries an objCanvas for drawing. Baseobj and Lineobj provide hit testing
 * that reports the part of an object under the pointer through areaType. Methods declares the
 * fhDLLWrap functions for login, preview, serial commands, measurement areas, saving and
 * callbacks.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.InteropServices;


namespace TorreVex
{
    #region IconConvert图片转换

    [ValueConversion(typeof(System.Drawing.Icon), typeof(System.Windows.Media.ImageSource))]
    public class IconConvert : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Expects an Image control and returns its Source; null gives null, and any other type
        /// throws InvalidCastException.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ImageSource Ima = null;
            if (value != null)
            {
                Ima = ((System.Windows.Controls.Image)value).Source;
            }

            return Ima;
        }

        /// <summary>
        /// Returns null in every case, so the converter works one way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    #endregion

    #region 点对象、线对象、方框对象、封面对象

    public class Baseobj
    {
        /// <summary>
        /// Set by subclass constructors; Lineobj sets LineType.
        /// </summary>
        public ObjType objType;
        int index; //对象标记，标记每个对象自己的唯一性

        //类型：左键，进行画线或框；右键，用于拖动点和线
        public AreaType areaType;

        //参数
        public double rectSize; //绘制宽度

        /// <summary>
        /// Default drawing width of 8.
        /// </summary>
        public Baseobj()
        {
            rectSize = 8d;
        }

        public int Index 
        { 
            get 
            { 
                return index; 
            }
            set
            {
                index = value;
            }  
        }

        // 判断对象是否包含鼠标指针进入位置
        public virtual bool IsContainPoint(Point point)
        {
            // A plain object is never hit; subclasses override this and record the part hit in
            // areaType.
            return false;
        }
    }
	
	/// <summary>
    /// 封面窗体
    /// </summary>
    public class CoverWindow : Window
    {
        // 对象，铺满封面的控件
        private FrameworkElement _coverElement = null;

        // 画布，用于画线和点
        public objCanvas canvas = new objCanvas();

        /// <summary>
        /// 构造函数
        /// </summary>
        public CoverWindow(FrameworkElement coverElement)
        {
            if (coverElement != null)
            {
                _coverElement = coverElement;
                // Size changes of the element resize and reposition the overlay.
                _coverElement.SizeChanged += new SizeChangedEventHandler(_coverElement_SizeChanged);
            }

            this.BorderThickness = new Thickness(3);
            this.BorderBrush = new SolidColorBrush(Colors.Black);
            // Alpha 1 keeps the window all but invisible while it still takes mouse input, which a
            // fully transparent background in a transparent window would not.
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#01000000"));

            this.ResizeMode = ResizeMode.NoResize;
            // AllowsTransparency below requires this borderless style.
            this.WindowStyle = WindowStyle.None;
            // Owned by the element's window so the overlay stays above it and minimizes with it;
            // ShowInTaskbar false keeps it off the taskbar.
            this.Owner = Window.GetWindow(_coverElement);
            this.ShowInTaskbar = false;
            this.AllowsTransparency = true;

            canvas.Cursor = Cursors.Cross;
            canvas.Focusable = true;
            // The canvas becomes the window's content.
            this.AddChild(canvas);

            // 设置位置和大小
            SizeChange();
        }

        /// <summary>
        /// 响应封面对象的大小变化消息
        /// </summary>
        void _coverElement_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SizeChange();
        }

        // 调整大小
        public void SizeChange()
        {
            // PointToScreen gives device pixels and needs the element to be shown.
            // TransformFromDevice converts to the device-independent units Left and Top use, e.g.
            // (300,150) at 150% scaling becomes (200,100). Without a presentation source the
            // device point is kept.
            Point point = _coverElement.PointToScreen(new Point(0,0));
            PresentationSource source = PresentationSource.FromVisual(_coverElement);
            if (source != null) point = source.CompositionTarget.TransformFromDevice.Transform(point);
            this.Left = point.X;
            this.Top = point.Y;
            // ActualWidth and ActualHeight are already device-independent, so they are copied
            // unchanged.
            this.Width = _coverElement.ActualWidth;
            this.Height = _coverElement.ActualHeight;
        }
    }
	
    public class Lineobj : Baseobj
    {
        private double x1;
        private double x2;
        private double y1;
        private double y2;

        //线最高温度点，最低温度点，和线的平均温度
        private double avgTemp;  //线的平均温度值
        /// <summary>
        /// These statistics are only stored here through their properties; this class computes none
        /// of them.
        /// </summary>
        private double maxTemp;
        private double maxTempX;
        private double maxTempY;
        private double minTemp;
        private double minTempX;
        private double minTempY;

        public Lineobj() 
        {
            X1 = X2 = Y1 = Y2 = 0;
            objType = ObjType.LineType;
        }

        public Lineobj(double x1, double y1, double x2, double y2)
        {
            X1 = x1;
            Y1 = y1;

            X2 = x2;
            Y2 = y2;
            objType = ObjType.LineType;
        }

        /// <summary>
        /// Same as the four-coordinate constructor but also sets Index.
        /// </summary>
        public Lineobj(int index, double x1, double y1, double x2, double y2)
        {
            Index = index;
            X1 = x1;
            Y1 = y1;

            X2 = x2;
            Y2 = y2;
            objType = ObjType.LineType;
        }

        public double X1
        {
            set
            {
                x1 = value;
            }
            get
            {
                return x1;
            }
        }

        public double X2
        {
            set
            {
                x2 = value;
            }
            get
            {
                return x2;
            }
        }

        public double Y1
        {
            set
            {
                y1 = value;
            }
            get
            {
                return y1;
            }
        }

        public double Y2
        {
            set
            {
                y2 = value;
            }
            get
            {
                return y2;
            }
        }

        public double AvgTemp
        {
            set
            {
                avgTemp = value;
            }
            get
            {
                return avgTemp;
            }
        }

        public double MaxTemp
        {
            set
            {
                maxTemp = value;
            }
            get
            {
                return maxTemp;
            }
        }

        public double MaxTempX
        {
            set
            {
                maxTempX = value;
            }
            get
            {
                return maxTempX;
            }
        }

        public double MaxTempY
        {
            set
            {
                maxTempY = value;
            }
            get
            {
                return maxTempY;
            }
        }

        public double MinTemp
        {
            set
            {
                minTemp = value;
            }
            get
            {
                return minTemp;
            }
        }

        public double MinTempX
        {
            set
            {
                minTempX= value;
            }
            get
            {
                return minTempX;
            }
        }

        public double MinTempY
        {
            set
            {
                minTempY = value;
            }
            get
            {
                return minTempY;
            }
        }

        public override bool IsContainPoint(Point point)
        {
            // The 8x8 box centred on end 2 is tested first, so where both end boxes overlap, the
            // press counts as Point2.
            Rect rect = new Rect(X2 - 4, Y2 - 4, 8, 8);
            if (rect.Contains(point))
            {
                areaType = AreaType.Point2;
                return true;
            }
            // The same box moved to end 1.
            rect.X = X1 - 4;
            rect.Y = Y1 - 4; 
            if (rect.Contains(point))
            {
                areaType = AreaType.Point1;
                return true;
            }

            rect = new Rect();
            rect.X = Math.Min(X1, X2);
            rect.Y = Math.Min(Y1, Y2);
            rect.Width = Math.Abs(X1 - X2);
            rect.Height = Math.Abs(Y2 - Y1);
            // Bounding box of the segment grown by 8 on every side, so only points near the
            // segment reach the distance tests.
            rect.Inflate(8, 8);
            if (rect.Contains(point))
            {
                // Vertical line: any point within 8 horizontally counts as on it.
                if (X2 - X1 == 0d)
                {
                    if (Math.Abs(point.X - X1) <= 8)
                    {
                        areaType = AreaType.Move;
                        return true;
                    }
                }

                // Horizontal line: any point within 8 vertically counts as on it.
                if (Y2 - Y1 == 0d)
                {
                    if (Math.Abs(point.Y - Y1) <= 8)
                    {
                        areaType = AreaType.Move;
                        return true;
                    }
                }

                // Slope-intercept form y = kx + b, with distance |kx - y + b| / sqrt(1 + k²). For
                // (0,0) to (100,100), k = 1 and b = 0, so point (50,60) is 10/√2 ≈ 7.07 away,
                // within 8, and counts as Move.
                double k = (Y2 - Y1) / (X2 - X1);
                double b = (Y1 - (k * X1)); 
                double dis = Math.Abs((k * point.X - point.Y + b) / Math.Sqrt(1 + Math.Pow(k, 2)));
                if (dis <= 8)
                {
                    areaType = AreaType.Move;
                    return true;
                }
            }

            // Clears areaType on a miss so an earlier hit does not linger.
            areaType = AreaType.None;
            return false;
        }
    }
	
	public class Methods
    {
        /// <summary>
        /// String arguments go to native code as ANSI, the DllImport default.
        /// </summary>
        [DllImport("fhDLLWrap", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr Login(string id);

        /// <summary>
        /// No calling convention is given, so the platform default (Winapi) applies.
        /// </summary>
        [DllImport("fhDLLWrap")]
        public static extern uint Dev_Init();

        [DllImport("fhDLLWrap", CallingConvention = CallingConvention.StdCall)]
        public static extern uint Logout(IntPtr dwUserID);

        [DllImport("fhDLLWrap", CallingConvention = CallingConvention.StdCall)]
        public static extern void Preview(IntPtr handle);

        [DllImport("fhDLLWrap", CallingConvention = CallingConvention.StdCall)]
        public static extern void ClosePreview();

        [DllImport("fhDLLWrap", CallingConvention = CallingConvention.StdCall)]
        public static extern int SendSerial(byte[] cmd, int length);

        [DllImport("fhDLLWrap", CallingConvention = CallingConvention.StdCall)]
        public static extern int readIRReadData();

        /// <summary>
        /// Coordinates are shorts, so values must fit in -32768..32767 before the call.
        /// </summary>
        [DllImport("fhDLLWrap", CallingConvention = CallingConvention.StdCall)]
        public static extern int setPoint(int index, short x, short y);

        [DllImport("fhDLLWrap", CallingConvention = CallingConvention.StdCall)]
        public static extern int setLine(int index, short x1, short y1, short x2, short y2);
       

        [DllImport("fhDLLWrap", CallingConvention = CallingConvention.StdCall)]
        public static extern int setRect(int index, short x1, short y1, short x2, short y2);

        [DllImport("fhDLLWrap", CallingConvention = CallingConvention.StdCall)]
        public static extern int SaveBitmap(string path, byte[] jpg, int jpgLen, byte[] userData, int userLen);

        /// <summary>
        /// The caller must keep the delegate passed here referenced as long as native code may call
        /// it, or the garbage collector can reclaim it.
        /// </summary>
        [DllImport("fhDLLWrap", CallingConvention = CallingConvention.StdCall)]
        public static extern void setIRRealtimeCallback(RealTimeCallbackDelegate callback);
        public delegate void RealTimeCallbackDelegate(IrRealtimeData data);

        /// <summary>
        /// The same lifetime rule as for the realtime callback applies to this delegate.
        /// </summary>
        [DllImport("fhDLLWrap", CallingConvention = CallingConvention.StdCall)]
        public static extern void setIRInfoCallback(IRInfo callback);
        public delegate void IRInfo(int type, string info);

        [DllImport("fhDLLWrap", CallingConvention = CallingConvention.StdCall)]
        public static extern int VideoMode(int mode);

        [DllImport("fhDLLWrap", CallingConvention = CallingConvention.StdCall)]
        public static extern int ColorMode(int mode);
    }
    #endregion
}
