/*
 * Shows a live infrared preview from a device and lays a separate CoverWindow over it, where the
 * user draws point, line and rectangle measurement shapes. When the host control loads, the window
 * builds the cover canvas with its configured colours, initialises the SDK, logs in and registers
 * two callbacks, then starts the preview. An info callback of type 1 starts a one-second timer
 * that calls readIRReadData. The realtime callback copies temperatures and hot/cold spot positions
 * into the canvas shapes and queues a redraw. DevId is the shared login state that gates drawing,
 * clearing and saving, and closing stops the timer before ending the preview and logging out.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Diagnostics;
using System.Drawing;
using System.Configuration;
using System.Windows.Forms;
using System.Windows.Controls.Primitives;
using System.Drawing.Imaging;


namespace TorreVex.IRVideo
{
    /// <summary>
    /// VideoDialog.xaml 的交互逻辑
    /// </summary>   
    public partial class VideoDialog : Window
    {
        /// <summary>
        /// Zero means no device session; the tool buttons, clear and save do nothing while it is
        /// zero.
        /// </summary>
        IntPtr DevId = IntPtr.Zero;

        /// <summary>
        /// Static, so it is shared by every instance of this window; it is created in
        /// winFormHost_Loaded only after a successful login.
        /// </summary>
        private static DispatcherTimer readDataTimer = null;
        Timer timer;
        /// <summary>
        /// Last ColorIndex and ImageMode reported by the realtime callback, read when the Color and
        /// Video submenus open to tick the matching item.
        /// </summary>
        int ColorType;
        int VideoType;
        private CoverWindow coverWindow = null;
        /// <summary>
        /// Both callback delegates are kept in fields so they stay referenced for as long as the
        /// window does, not only for the registration call.
        /// </summary>
        private Methods.RealTimeCallbackDelegate realTimeCallback=null; 
        private Methods.IRInfo IrInfoCB;
        public VideoDialog() {            
            InitializeComponent();                       
        }
        /// <summary>
        /// The cover window is a separate top-level window, so it has to be realigned whenever this
        /// window moves.
        /// </summary>
        private void Window_LocationChanged_1(object sender, EventArgs e) {
            if (coverWindow != null) {
                coverWindow.SizeChange();
            }
        }

        private void btnSetClose_Click_1(object sender, RoutedEventArgs e) {
            if (DevId != IntPtr.Zero) {
                // The polling timer is stopped first so no readIRReadData call lands after the
                // preview is closed and the session is logged out.
                readDataTimer.Stop();
                Methods.ClosePreview();
                uint ret = Methods.Logout(DevId);
                System.Diagnostics.Debug.WriteLine("登出：" + ret);
            }
            coverWindow.Close();            
            this.Close();
        }

        private void winFormHost_Loaded(object sender, RoutedEventArgs e) {
            #region 创建画布
            // The cover window is created over the WinForms host and shown before any colour is
            // applied to its canvas.
            coverWindow = new CoverWindow(winFormHost);
            coverWindow.Show();
            xmlConfig cf = new xmlConfig();
            string BorderColor = cf.ReadConfig("BorderColor");
            // Each xmlConfig value is parsed by the WPF ColorConverter, so it must be a colour
            // string it accepts, such as a named colour or a #AARRGGBB value.
            coverWindow.canvas.BorderBrush = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(BorderColor));
            BorderColor=cf.ReadConfig("MaxTempColor");
            coverWindow.canvas.MaxBrush = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(BorderColor));
            BorderColor = cf.ReadConfig("MinTempColor");
            coverWindow.canvas.MinBrush = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(BorderColor));
            BorderColor = cf.ReadConfig("SelectColor");
            coverWindow.canvas.SelectBrush = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(BorderColor));
            BorderColor = cf.ReadConfig("UnSelColor");
            coverWindow.canvas.objBrush = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(BorderColor));
            #endregion

            #region 调用SDK初始化
            Methods.Dev_Init();
            System.Diagnostics.Debug.WriteLine("初始化");

            // The device IP comes from the connection strings section of the application config
            // under the name "DevIP".
            String devIp = GetConnectionStringsConfig("DevIP");
            DevId = Methods.Login(devIp);
            System.Diagnostics.Debug.WriteLine("登录：" + DevId);

            // When login fails the callbacks, timer, mouse handler and preview are all skipped,
            // and the window stays open with DevId at zero.
            if (DevId != IntPtr.Zero)
            {
                realTimeCallback = new Methods.RealTimeCallbackDelegate(CallBackFunction);
                IrInfoCB = new Methods.IRInfo(IrInfoCallback);

                Methods.setIRRealtimeCallback(realTimeCallback);
                Methods.setIRInfoCallback(IrInfoCB);
                // The timer is only created and configured here; IrInfoCallback starts it when the
                // device reports info type 1.
                readDataTimer = new System.Windows.Threading.DispatcherTimer();
                readDataTimer.Tick += new EventHandler(timeCycle);
                //设置Timer计时器事件间隔为1000=1秒
                readDataTimer.Interval = new TimeSpan(0, 0, 0, 1);

                // Every left-button release on the canvas pushes the whole shape set to the device
                // (see SetData).
                coverWindow.canvas.MouseLeftButtonUp += new MouseButtonEventHandler(canvas_MouseLeftButtonUp);

                // The preview is given the native handle of the WinForms panel, so video is drawn
                // under the transparent cover canvas.
                Methods.Preview(panel.Handle);

            }
            #endregion
        }

        /// <summary>
        /// Without a session the toggle is reset so it does not stay pressed; the same pattern is
        /// used for the line and rectangle buttons.
        /// </summary>
        private void btn_Point_Click_1(object sender, RoutedEventArgs e) {
            if (DevId != IntPtr.Zero) {
                coverWindow.canvas.drawType = DrawType.DrawPoint;

            }
            else {
                btn_Point.IsChecked = false;
            }
        }

        private void btn_Line_Click_1(object sender, RoutedEventArgs e) {
            if (DevId != IntPtr.Zero) {
                coverWindow.canvas.drawType = TorreVex.DrawType.DrawLine;
            }
            else {
                btn_Line.IsChecked = false;
            }
        }

        private void btn_Rect_Click_1(object sender, RoutedEventArgs e) {
            if (DevId != IntPtr.Zero) {
                coverWindow.canvas.drawType = TorreVex.DrawType.DrawRect;

            }
            else {
                btn_Rect.IsChecked = false;
            }
        }

        /// <summary>
        /// Shapes are removed only when the user confirms in MessageBox1 and a session exists; the
        /// prompt text comes from the "MessageBox" resource.
        /// </summary>
        private void btn_Clear_Click_1(object sender, RoutedEventArgs e) {
            //清除画布物体 请示用户
            string title = "";
            string content = this.FindResource("MessageBox").ToString();
            bool bCheck = TorreVex.MessageBox1.Show(title,content).Value;
            if (bCheck) {
                if (DevId != IntPtr.Zero) {
                    coverWindow.canvas.ClearAllObj();

                }
            }
        }
        /// <summary>
        /// After each mouse release the shapes are sent to the device and every tool toggle is
        /// cleared, so each draw needs a new tool click.
        /// </summary>
        void canvas_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            SetData();
            btn_Point.IsChecked = false;
            btn_Line.IsChecked = false;
            btn_Rect.IsChecked = false;
        }

        /// <summary>
        /// Converts every canvas shape to device coordinates and sends it by its Index. Each canvas
        /// point goes through ReverseXY, then x/8 and (y+100)/8, cast to short with truncation. For
        /// example, (400, 300) becomes (50, 50) and (101, 80) becomes (12, 22).
        /// </summary>
        private void SetData() {
            System.Windows.Point p1, p2;
            #region Point
            foreach (Pointobj p in coverWindow.canvas.Pointlist) {
                p1 = coverWindow.canvas.ReverseXY(p.X, p.Y);
                Methods.setPoint(p.Index, (short)(p1.X / 8), (short)((p1.Y + 100) / 8));
                System.Diagnostics.Debug.WriteLine("SetPoint:" + p.Index);
            }
            #endregion
            #region Line
            foreach (Lineobj l in coverWindow.canvas.Linelist) {
                p1 = coverWindow.canvas.ReverseXY(l.X1, l.Y1);
                p2 = coverWindow.canvas.ReverseXY(l.X2, l.Y2);
                // Near-vertical lines (X within 2) are sent top endpoint first. For example,
                // endpoints (100, 300) and (101, 80) go out as (12, 22) then (12, 50).
                if (Math.Abs(p1.X - p2.X) < 2) {
                    if (p1.Y < p2.Y) {
                        Methods.setLine(l.Index, (short)(p1.X / 8), (short)((p1.Y + 100) / 8), (short)(p2.X / 8), (short)((p2.Y + 100) / 8));
                    }
                    else
                        Methods.setLine(l.Index, (short)(p2.X / 8), (short)((p2.Y + 100) / 8), (short)(p1.X / 8), (short)((p1.Y + 100) / 8));
                }
                else if (Math.Abs(p1.Y - p2.Y) < 2) {
                    if (p1.X < p2.X)
                        Methods.setLine(l.Index, (short)(p1.X / 8), (short)((p1.Y + 100) / 8), (short)(p2.X / 8), (short)((p2.Y + 100) / 8));
                    else
                        Methods.setLine(l.Index, (short)(p2.X / 8), (short)((p2.Y + 100) / 8), (short)(p1.X / 8), (short)((p1.Y + 100) / 8));
                }
                System.Diagnostics.Debug.WriteLine("SetLine:" + l.Index);
            }
            #endregion
            // Rectangles are sent as the converted (X, Y) corner and the converted (X+Width,
            // Y+Height) corner, with no reordering.
            foreach (Rectobj r in coverWindow.canvas.Rectlist) {
                p1 = coverWindow.canvas.ReverseXY(r.X, r.Y);
                p2 = coverWindow.canvas.ReverseXY(r.X + r.Width, r.Y + r.Height);
                Methods.setRect(r.Index, (short)(p1.X / 8), (short)((p1.Y + 100) / 8), (short)(p2.X / 8), (short)((p2.Y + 100) / 8));
                System.Diagnostics.Debug.WriteLine("SetRect:" + r.Index);
            }
            System.Diagnostics.Debug.WriteLine("SetData!");
        }

        /// <summary>
        /// Ticks every second once started, asking the SDK to read data.
        /// </summary>
        private void timeCycle(object sender, EventArgs e) {
            Methods.readIRReadData();
        }

        /// <summary>
        /// Fills each shape from the slot of the device arrays at that shape's Index. Device spot
        /// coordinates are mapped back with x*8 and y*8-100 before ChangeXY, the reverse of
        /// SetData. For example, device (12, 50) becomes (96, 300).
        /// </summary>
        private void CallBackFunction(IrRealtimeData data) {
            ColorType = data.ColorIndex;
            VideoType = data.ImageMode;
            coverWindow.canvas.MaxTemp = data.MaxTemp;
            coverWindow.canvas.MinTemp = data.MinTemp;
            System.Windows.Point p;
            #region Point
            foreach (Pointobj p1 in coverWindow.canvas.Pointlist) {
                p1.Temp = data.Point[p1.Index].Temp;
            }
            #endregion
            #region Line
            foreach (Lineobj l in coverWindow.canvas.Linelist) {
                l.AvgTemp = data.Line[l.Index].AvgTemp;
                l.MaxTemp = data.Line[l.Index].MaxTemp;
                p = coverWindow.canvas.ChangeXY(data.Line[l.Index].MaxTempX * 8, data.Line[l.Index].MaxTempY * 8 - 100);
                l.MaxTempX = p.X;
                l.MaxTempY = p.Y;
                p = coverWindow.canvas.ChangeXY(data.Line[l.Index].MinTempX * 8, data.Line[l.Index].MinTempY * 8 - 100);
                l.MinTemp = data.Line[l.Index].MinTemp;
                l.MinTempX = p.X;
                l.MinTempY = p.Y;
            }
            #endregion
            foreach (Rectobj r in coverWindow.canvas.Rectlist) {
                r.AvgTemp = data.Rect[r.Index].AvgTemp;
                r.MaxTemp = data.Rect[r.Index].MaxTemp;
                p = coverWindow.canvas.ChangeXY(data.Rect[r.Index].MaxTempX * 8, data.Rect[r.Index].MaxTempY * 8 - 100);
                r.MaxTempX = p.X;
                r.MaxTempY = p.Y;
                p = coverWindow.canvas.ChangeXY(data.Rect[r.Index].MinTempX * 8, data.Rect[r.Index].MinTempY * 8 - 100);
                r.MinTemp = data.Rect[r.Index].MinTemp;
                r.MinTempX = p.X;
                r.MinTempY = p.Y;
            }
            System.Diagnostics.Debug.WriteLine("收到回调数据：");
            // The shape values are written in place above, and only the redraw is queued through
            // the window's dispatcher so InvalidateVisual runs on the UI thread.
            Dispatcher.BeginInvoke(new Action(() => {
                coverWindow.canvas.InvalidateVisual();
            }));
        }

        /// <summary>
        /// Only info type 1 has an effect, which is starting the polling timer; other types are
        /// only logged.
        /// </summary>
        private void IrInfoCallback(int type, string info) {
            System.Diagnostics.Debug.WriteLine("红外信息："+type+","+info);
            switch (type) {
                case 1:
                    readDataTimer.Start();
                    break;
            }
        }

        /// <summary>
        /// Captures the on-screen pixels of the canvas's valid image area as a JPEG. It then asks
        /// the canvas for its UserData bytes and passes both buffers with their lengths to
        /// SaveBitmap under a chosen file name. Nothing is written if the dialog is cancelled.
        /// </summary>
        private void btnSave_Click_1(object sender, RoutedEventArgs e) {
            if (DevId != IntPtr.Zero) {
                int Width, Height;
                // The size comes from the absolute difference of the two ValidRectPoint corners,
                // so either corner order gives a positive size.
                Width = (int)Math.Abs(coverWindow.canvas.ValidRectPoint1.X - coverWindow.canvas.ValidRectPoint2.X);
                Height = (int)Math.Abs(coverWindow.canvas.ValidRectPoint1.Y - coverWindow.canvas.ValidRectPoint2.Y);
                Bitmap bitmap = new Bitmap(Width, Height);
                Graphics g = Graphics.FromImage(bitmap);
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                // The screen origin is the cover window's Left/Top plus ValidRectPoint1, copied to
                // the bitmap's (0, 0).
                g.CopyFromScreen((int)coverWindow.Left + (int)coverWindow.canvas.ValidRectPoint1.X,
                    (int)coverWindow.Top + (int)coverWindow.canvas.ValidRectPoint1.Y, 0, 0, new System.Drawing.Size(Width, Height));
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                byte[] byImage = ms.ToArray();
                ms.Close();
                byte[] userData = coverWindow.canvas.UserData();

                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = "*.jpg|*.jpg";
                // The default name is month and day, then hour, minute and second of the current
                // time.
                sfd.FileName = System.DateTime.Now.ToString("MMdd-HHmmss");
                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    Methods.SaveBitmap(sfd.FileName, byImage, byImage.Length, userData, userData.Length);
                }
            }
        }

        /// <summary>
        /// ConnectionStrings returns null for an unknown name, so a missing entry throws here
        /// rather than returning an empty string.
        /// </summary>
        private static string GetConnectionStringsConfig(string connectionName) {
            string connectionString = ConfigurationManager.ConnectionStrings[connectionName].ConnectionString.ToString();
            System.Diagnostics.Debug.WriteLine(connectionString);
            return connectionString;
        }

        #region  颜色相关
        /// <summary>
        /// The four colour items map to ColorMode 0 to 3 in order, and the four video items below
        /// map to VideoMode 0 to 3.
        /// </summary>
        private void ItemColor1_Click(object sender, RoutedEventArgs e) {
            Methods.ColorMode(0);
        }

        private void ItemColor2_Click(object sender, RoutedEventArgs e) {
            Methods.ColorMode(1);
        }

        private void ItemColor3_Click(object sender, RoutedEventArgs e) {
            Methods.ColorMode(2);
        }

        private void ItemColor4_Click(object sender, RoutedEventArgs e) {
            Methods.ColorMode(3);
        }

        private void ItemVideo1_Click(object sender, RoutedEventArgs e) {
            Methods.VideoMode(0);
        }

        private void ItemVideo2_Click(object sender, RoutedEventArgs e) {
            Methods.VideoMode(1);
        }

        private void ItemVideo3_Click(object sender, RoutedEventArgs e) {
            Methods.VideoMode(2);
        }

        private void ItemVideo4_Click(object sender, RoutedEventArgs e) {
            Methods.VideoMode(3);
        }

        /// <summary>
        /// Ticks exactly one item from the last reported ColorType; any value outside 0 to 3 ticks
        /// the first item.
        /// </summary>
        private void Color_SubmenuOpened(object sender, RoutedEventArgs e) {
            switch (ColorType) {
                case 0:
                    ItemColor1.IsChecked = true;
                    ItemColor2.IsChecked = ItemColor3.IsChecked = ItemColor4.IsChecked = false;
                    break;
                case 1:
                    ItemColor2.IsChecked = true;
                    ItemColor1.IsChecked = ItemColor3.IsChecked = ItemColor4.IsChecked = false;
                    break;
                case 2:
                    ItemColor3.IsChecked = true;
                    ItemColor2.IsChecked = ItemColor1.IsChecked = ItemColor4.IsChecked = false;
                    break;
                case 3:
                    ItemColor4.IsChecked = true;
                    ItemColor2.IsChecked = ItemColor3.IsChecked = ItemColor1.IsChecked = false;
                    break;
                default:
                    ItemColor1.IsChecked = true;
                    ItemColor2.IsChecked = ItemColor3.IsChecked = ItemColor4.IsChecked = false;
                    break;
            }
        }

        /// <summary>
        /// Same as the colour menu, but a value outside 0 to 3 ticks the fourth item instead of the
        /// first.
        /// </summary>
        private void Video_SubmenuOpened(object sender, RoutedEventArgs e) {
            switch (VideoType) {
                case 0:
                    ItemVideo1.IsChecked = true;
                    ItemVideo2.IsChecked = ItemVideo3.IsChecked = ItemVideo4.IsChecked = false;
                    break;
                case 1:
                    ItemVideo2.IsChecked = true;
                    ItemVideo1.IsChecked = ItemVideo3.IsChecked = ItemVideo4.IsChecked = false;
                    break;
                case 2:
                    ItemVideo3.IsChecked = true;
                    ItemVideo2.IsChecked = ItemVideo1.IsChecked = ItemVideo4.IsChecked = false;
                    break;
                case 3:
                    ItemVideo4.IsChecked = true;
                    ItemVideo2.IsChecked = ItemVideo3.IsChecked = ItemVideo1.IsChecked = false;
                    break;
                default:
                    ItemVideo1.IsChecked = ItemVideo2.IsChecked = ItemVideo3.IsChecked = false;
                    ItemVideo4.IsChecked = true;
                    break;
            }
        }
        #endregion
    }
}
