/*
 * Drives a WPF window that opens a USB serial port to a BLE adapter, links to a meter, and shows,
 * records and exports its readings. Received bytes go from ComManager through RxDataHandler into
 * commParser. The ProcessRxProc thread decodes HCI frames in DisplayRxCmd and queues notification
 * values on meterParser, and the ProcessRxMeter thread hands each decoded reading to meterLCD.
 * SamplingTimer copies the LCD labels into ObsCollect and the chart, and recording saves that
 * collection to a file. The UI thread, both worker loops and the timers share IsConnect, IsParsing
 * and formClosing, and both start-up paths open the port and initialise the adapter before
 * starting the worker threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Drawing;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using ZedGraph;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using NPOI.XSSF.UserModel;
using IRMeterLibrary;
using DormeZa;
using TorreVex;
using System.Net.NetworkInformation;

namespace DormeZa
{
	/// <summary>
	///     MainWindow.xaml 的交互逻辑
	/// </summary>
	public partial class MainWindow : Window
	{
		#region 变量

		/// <summary>
		/// BLE 通讯类
		/// </summary>
		public ComManager comMgr;

		/// <summary>
		/// BLE 通讯商 USB事件通知指针变量
		/// </summary>
		private ComManager.FP_ReceiveDataInd ReceiveDataInd;

		/// <summary>
		/// 状态监听线程
		/// </summary>
		public Thread processRxProc;

		/// <summary>
		/// 数据监听线程
		/// </summary>
		public Thread processRxMeter;

		/// <summary>
		/// 界面保存表格数据的List
		/// </summary>
		public static ObservableCollection<ListData> ObsCollect = new ObservableCollection<ListData>();

		/// <summary>
		/// 记录时间
		/// </summary>
		public DateTime SamplingStopTime = DateTime.Now;


		/// <summary>
		/// 当前界面模式（Max\Normal）
		/// </summary>
		public bool MaxNormalFlag = true;

		/// <summary>
		/// 日志标志 窗体关闭的时候不再打印日志
		/// </summary>
		public bool IsDebug = true;

		/// <summary>
		/// 搜索的结果暂存
		/// </summary>
		public ConnectInfo connectInfo = new ConnectInfo();

		/// <summary>
		/// 串口数据缓存
		/// </summary>
		private CommParser commParser = new CommParser();

		/// <summary>
		/// 绘制画面类
		/// </summary>
		private MeterParse meterParser = new MeterParse();

		/// <summary>
		/// 窗体关闭标志
		/// </summary>
		public bool formClosing = false;

		/// <summary>
		/// Set only by OnConnectionNotify and cleared on link loss, USB removal or closing; gates
		/// sampling, meter commands and the meter worker loop.
		/// </summary>
		public bool IsConnect = false;

		/// <summary>
		/// True between a confirmed save dialog in btnSampling_Checked and the save in
		/// btnSampling_Unchecked; while true, SamplingTimer also enforces SamplingStopTime.
		/// </summary>
		public bool IsCanSampling = false;


		/// <summary>
		/// Set by ProcessRxMeter once a frame parses as meter data and cleared on disconnection;
		/// until it is set, SamplingTimer and IRBaseInfoTimer do nothing and ReconnectTimer keeps
		/// nudging the link.
		/// </summary>
		public bool IsParsing = false;

		/// <summary>
		/// Target file chosen when recording starts; it is written when recording stops.
		/// </summary>
		public string FileSavePath="";
        /// <summary>
        /// 1-based FilterIndex of the save dialog: 1 is xlsx, 2 is csv, 3 is txt; any other value
        /// writes nothing.
        /// </summary>
        public int FileSaveType=0;

		/// <summary>
		/// Image grid rebuilt by LoadImg on each visit to the image tab; kept in a field so the
		/// later per-image dispatcher calls add to the grid that was just created.
		/// </summary>
		private Grid grid = new Grid();

		//页面保存的最大最小值 用于还原
		public Rect rcnormal;

		/// <summary>
		/// Ticks every 3 s on the UI thread; started after a link drops and stopped once meter data
		/// flows again.
		/// </summary>
		public DispatcherTimer ReconnectTimer = new DispatcherTimer();

		/// <summary>
		/// Ticks every 1 s on the UI thread to request IR base information in three steps, until
		/// meterParser reports all three as received.
		/// </summary>
		public DispatcherTimer IRBaseInfoTimer = new DispatcherTimer();

		/// <summary>
		/// Raises Elapsed on a thread-pool thread, not the UI thread, so its handler marshals all
		/// UI work through Dispatcher.Invoke; its interval is 1 s except while recording.
		/// </summary>
		public System.Timers.Timer SamplingTimer = new System.Timers.Timer();
        
        /// <summary>
        /// Win32 ShowWindow command value that restores a minimized window to its previous size and
        /// position.
        /// </summary>
        private const int SW_RESTORE = 9;

		/// <summary>
		/// 搜索、连接状态
		/// </summary>
		public DiscoverConnectStatus discoverConnectStatus = DiscoverConnectStatus.Idle;

		/// <summary>
		/// USB监听及处理类
		/// </summary>
		private USBMonitor myusb = new USBMonitor();

		/// <summary>
		/// 监听USB窗口
		/// </summary>
		private string StrPIDVID = "vid_0451&pid_16aa";

		/// <summary>
		/// /数据处理类
		/// </summary>
		DataUtils dataUtils = new DataUtils();

		/// <summary>
		/// 显示信息线程
		/// </summary>
		public DisplayMsgDelegate DisplayMsgCallback;

        /// <summary>
        /// 扫描BLE的窗体
        /// </summary>
        public ScanWindow scanWindow;

        /// <summary>
        /// 热像数据处理的窗体
        /// </summary>
        public IRImageProgessForm irImageProgressForm;

        /// <summary>
        /// 热像图显示的窗体
        /// </summary>
        public IRImageForm IrImageForm;

        /// <summary>
        /// Win32 imports used to restore and raise a top-level window: either this one, found by
        /// title, or the external image viewer, found by process.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
        static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", EntryPoint = "IsIconic")]
        static extern bool IsIconic(IntPtr hWnd);

		[DllImport("User32.dll", EntryPoint = "FindWindow")]//这个是从user32.dll中进行读取的方法，一定要写上
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Static so the static menu handler saveImg can reach the chart; the constructor points it
        /// at zedControl1.
        /// </summary>
        public static ZedGraph.ZedGraphControl zedControl;

        /// <summary>
        /// Static alias of lstView, set in the constructor.
        /// </summary>
        public static System.Windows.Controls.ListView listView;

		#endregion 变量

		#region 波形图窗体

		/// <summary>
		/// 初始化窗体
		/// </summary>
		/// <param name="zedGraphControl"></param>
		public static void ZedGraphInit(ZedGraphControl zedGraphControl)
		{
			// The menu captions double as the keys that saveImg switches on, so renaming an item
			// changes which action it runs.
			System.Windows.Forms.ContextMenu zedControlMenu = new System.Windows.Forms.ContextMenu();
			zedControlMenu.MenuItems.Add("saveAs");
			zedControlMenu.MenuItems.Add("zoomOut");
			zedControlMenu.MenuItems.Add("zoomAllOut");
			zedControlMenu.MenuItems.Add("RestoreScale");
			// All four items share one handler, which tells them apart by the clicked item's Text.
			zedControlMenu.MenuItems[0].Click += new EventHandler(saveImg);
			zedControlMenu.MenuItems[1].Click += new EventHandler(saveImg);
			zedControlMenu.MenuItems[2].Click += new EventHandler(saveImg);
			zedControlMenu.MenuItems[3].Click += new EventHandler(saveImg);

			zedGraphControl.ContextMenu = zedControlMenu;
			zedGraphControl.PointValueEvent += zedGraphControl_PointValueEvent;
			zedGraphControl.IsShowPointValues = true;
			zedGraphControl.IsEnableHPan = true;
			zedGraphControl.IsEnableVPan = true;
			zedGraphControl.IsEnableHZoom = true;
			zedGraphControl.IsEnableVZoom = true;

			System.Drawing.Color label_color = System.Drawing.Color.FromArgb(94, 97, 104);
			System.Drawing.Color background = System.Drawing.Color.FromArgb(27, 27, 27);

			// Three empty series are created; only the first is filled with readings, by
			// SamplingTimer_Elapsed.
			PointPairList list1 = new PointPairList();
			PointPairList list2 = new PointPairList();
			PointPairList list3 = new PointPairList();

			// The Y range starts at ±1; SamplingTimer_Elapsed only ever widens these limits as
			// readings arrive.
			zedGraphControl.GraphPane.YAxis.Scale.Max = 1;
			zedGraphControl.GraphPane.YAxis.Scale.Min = -1;
			zedGraphControl.GraphPane.Legend.IsVisible = true;
			zedGraphControl.GraphPane.Legend.IsShowLegendSymbols = true;

			zedGraphControl.GraphPane.Fill = new ZedGraph.Fill(background);
			zedGraphControl.GraphPane.Legend.FontSpec.FontColor = System.Drawing.Color.FromArgb(200, 200, 200);
			zedGraphControl.GraphPane.Legend.Fill = new ZedGraph.Fill(background);
			zedGraphControl.GraphPane.Legend.Border.Color = background;
			zedGraphControl.GraphPane.Border.Color = System.Drawing.Color.FromArgb(60, 60, 60);
			zedGraphControl.GraphPane.Chart.Fill.IsVisible = false;
			zedGraphControl.GraphPane.Chart.Border.IsVisible = false;
			zedGraphControl.GraphPane.XAxis.Title.Text = "";
			zedGraphControl.GraphPane.XAxis.Title.FontSpec.Size = 26;
			zedGraphControl.GraphPane.XAxis.Title.FontSpec.IsAntiAlias = true;
			zedGraphControl.GraphPane.XAxis.Title.FontSpec.IsBold = false;
			zedGraphControl.GraphPane.XAxis.Scale.FontSpec.Size = 24;
			zedGraphControl.GraphPane.XAxis.Scale.FontSpec.FontColor = label_color;
			zedGraphControl.GraphPane.XAxis.MajorGrid.IsVisible = false;
			zedGraphControl.GraphPane.XAxis.MajorTic.Color = label_color;
			zedGraphControl.GraphPane.XAxis.MajorGrid.Color = label_color;
			zedGraphControl.GraphPane.XAxis.MajorTic.IsInside = true;
			zedGraphControl.GraphPane.XAxis.MajorTic.IsOutside = false;
			zedGraphControl.GraphPane.XAxis.MajorTic.IsOpposite = false;

			zedGraphControl.GraphPane.XAxis.MinorGrid.IsVisible = false;
			zedGraphControl.GraphPane.XAxis.MinorTic.IsInside = false;
			zedGraphControl.GraphPane.XAxis.MinorTic.IsOutside = false;
			zedGraphControl.GraphPane.XAxis.MinorTic.IsOpposite = false;

			zedGraphControl.GraphPane.YAxis.MinorGrid.IsVisible = false;
			zedGraphControl.GraphPane.YAxis.MinorTic.IsInside = false;
			zedGraphControl.GraphPane.YAxis.MinorTic.IsOutside = false;
			zedGraphControl.GraphPane.YAxis.MinorTic.IsOpposite = false;
			zedGraphControl.GraphPane.YAxis.MajorTic.IsOpposite = false;
			zedGraphControl.GraphPane.YAxis.MajorTic.IsInside = true;
			zedGraphControl.GraphPane.YAxis.MajorTic.IsOutside = false;
			zedGraphControl.GraphPane.YAxis.Title.Text = "";
			zedGraphControl.GraphPane.YAxis.Scale.FontSpec.Size = 24;
			zedGraphControl.GraphPane.YAxis.MajorGrid.IsVisible = false;
			zedGraphControl.GraphPane.YAxis.MajorGrid.IsZeroLine = false;
			zedGraphControl.GraphPane.YAxis.MajorGrid.Color = label_color;
			zedGraphControl.GraphPane.YAxis.MajorTic.Color = label_color;
			zedGraphControl.GraphPane.YAxis.Title.FontSpec.Size = 26;
			zedGraphControl.GraphPane.YAxis.Title.FontSpec.IsAntiAlias = true;
			zedGraphControl.GraphPane.YAxis.Title.FontSpec.FontColor = label_color;
			zedGraphControl.GraphPane.YAxis.Scale.FontSpec.FontColor = label_color;

			// X values are table row indices starting at 0, so the axis starts at 0.
			zedGraphControl.GraphPane.XAxis.Scale.Min = 0;

			zedGraphControl.GraphPane.Title.Text = "";
			// The first curve carries the readings; its legend text is later replaced with the
			// current unit text.
			LineItem myCurve = zedGraphControl.GraphPane.AddCurve("V", list1, System.Drawing.Color.FromArgb(196, 250, 10), SymbolType.Circle);

			myCurve.Symbol.Size = 2;
			myCurve.Symbol.Fill = new ZedGraph.Fill(System.Drawing.Color.FromArgb(196, 250, 10));
			LineItem myCurve_Hde = zedGraphControl.GraphPane.AddCurve("V", list2, System.Drawing.Color.SpringGreen, SymbolType.None);
			myCurve.Tag = 2;
			LineItem myCurve_Hwa = zedGraphControl.GraphPane.AddCurve("V", list3, System.Drawing.Color.Blue, SymbolType.None);
			myCurve_Hwa.Tag = 3;

			// Only the first curve shows in the legend. The Tags set here replace those assigned
			// right after AddCurve, and zedGraphControl_PointValueEvent switches on them.
			zedGraphControl.GraphPane.CurveList[0].Label.IsVisible = true;
			zedGraphControl.GraphPane.CurveList[1].Label.IsVisible = false;
			zedGraphControl.GraphPane.CurveList[2].Label.IsVisible = false;
			zedGraphControl.GraphPane.CurveList[0].Tag = 1;
			zedGraphControl.GraphPane.CurveList[1].Tag = 2;
			zedGraphControl.GraphPane.CurveList[2].Tag = 3;
			zedGraphControl.GraphPane.XAxis.Color = label_color;
			zedGraphControl.GraphPane.YAxis.Color = label_color;

			zedGraphControl.GraphPane.Border.IsVisible = true;

			// AxisChange recalculates the scales after all the settings above, and Refresh redraws
			// the control.
			zedGraphControl.AxisChange();
			zedGraphControl.Refresh();
		}

		private static void saveImg(object sender, EventArgs e)
		{
			// The caption of the clicked item selects the action; a caption with no matching case
			// does nothing.
			string strName = ((System.Windows.Forms.MenuItem)sender).Text;
			switch (strName)
			{
				case "saveAs":
					zedControl.SaveAs(".png");
					break;

				case "print":
					zedControl.DoPrintPreview();
					break;

				case "zoomOut":
					zedControl.ZoomOut(zedControl.GraphPane);
					break;

				case "zoomAllOut":
					zedControl.ZoomOutAll(zedControl.GraphPane);
					break;

				case "RestoreScale":
					zedControl.RestoreScale(zedControl.GraphPane);
					break;
			}
		}

		/// <summary>
		/// Builds the hover text for a chart point by looking up the table row it was plotted from.
		/// Curves whose Tag is not 1, and bar curves, give empty text.
		/// </summary>
		private static String zedGraphControl_PointValueEvent(ZedGraphControl sender, GraphPane pane, CurveItem curve, int iPt)
		{
			string sReturn = "";
			if (curve.IsBar == false)
			{
				// X is the row index, so X + 1 is the row's No. For example, a point at X = 4
				// shows row "5" with its main value, unit and time. First throws
				// InvalidOperationException when no row has that number.
				ListData info = ObsCollect.First(o => o.No == ((Int32)curve[iPt].X + 1).ToString());
				switch ((int)curve.Tag)
				{
					case 1:
						{
							sReturn = "No.:" + info.No + "\r\n" + info.MainValue + " " + info.MainUnit + "\r\n" + info.Time;
							break;
						}
				}
			}
			return sReturn;
		}

		#endregion 波形图窗体

		#region 窗口加载完成之后连接初始化

		/// <summary>
		/// Runs after the window first renders: it lists the adapter's serial ports, opens the
		/// first one and starts both worker loops.
		/// </summary>
		private void Window_ContentRendered(object sender, EventArgs e)
		{
			//打开上次的port连接
			cbo_COM.SelectedIndex = 0;
			string[] comPortNames = SerialPort.GetPortNames(); //PC端USB的端口号
			// Only ports that both exist now and belong to the adapter's USB vendor and product
			// IDs are offered; all other ports are ignored.
			List<string> comList = Common.ComPortNames("0451", "16AA"); //从设备管理器读取的端口名
			if (comPortNames.Length != 0)
			{
				foreach (var str in comPortNames)
				{
					//只将设备管理器中的USB端口添加到连接栏中
					if (comList.Contains(str))
					{
						this.cbo_COM.Items.Add(str);
					}
				}
				// More than one item means at least one real port was added; the first real port
				// is opened without asking the user.
				if (cbo_COM.Items.Count > 1)
				{
					cbo_COM.SelectedIndex = 1;

					string curCOMPort = cbo_COM.SelectedItem.ToString();
					comMgr = new ComManager(curCOMPort);
					comMgr.CurrentTransmissionType = ComManager.TransmissionType.Hex;

					ReceiveDataInd = RxDataHandler;
					comMgr.DisplayMsgCallback = DisplayMsg;
					// When the open fails nothing more happens here; comMgr stays assigned, the
					// worker threads are not started, and a later USB insertion retries through
					// usbInsert.
					if (comMgr.OpenPort())
					{
						DisplayMsg(MsgType.Info, String.Format("Open {0} Succed!", curCOMPort));
						//Initial BLE
						comMgr.WriteData(CMDBT.BTInit);
						comMgr.fp_RxDataInd = ReceiveDataInd;
						//状态监听线程
						processRxProc = new Thread(ProcessRxProc);
						processRxProc.Name = "ProcessRxProcThread";
						processRxProc.Start();
						// Spins until the thread reports alive, so the second thread starts only
						// after the first is running.
						while (!processRxProc.IsAlive)
							;

						//数据监听线程
						processRxMeter = new Thread(ProcessRxMeter);
						processRxMeter.Name = "ProcessRxMeter";
						processRxMeter.Start();
						while (!processRxMeter.IsAlive)
							;
					}
				}
			}
			else
			{
			}
		}

		#endregion 窗口加载完成之后连接初始化

		/// <summary>
		/// Wires up the UI, the parser callbacks and the three timers; InitializeComponent has to
		/// run first because every later line reads controls that it creates.
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();
            EVDARIAUnit.InitEVDARIAUnit();
            listView = lstView;
			lstView.ItemsSource = ObsCollect;
			
			irImageProgressForm = new IRImageProgessForm();
			IrImageForm = new IRImageForm();
			// meterParser reports IR progress and finished images through these two callbacks,
			// which marshal to the right dispatcher themselves.
			meterParser.irImageProgress = irImagePro;
			meterParser.irImage = irImage;
			scanWindow = new ScanWindow(this);
			zedControl = zedControl1;
			ZedGraphInit(zedControl1);
			// The reconnect timer is configured but not started here; OnDisconnectionNotify starts
			// it.
			ReconnectTimer.Interval = new TimeSpan(0, 0, 3);
			ReconnectTimer.Tick += ReconnectTimer_Tick;

			IRBaseInfoTimer.Interval = new TimeSpan(0, 0, 1);
			IRBaseInfoTimer.Tick += IRBaseInfoTimer_Tick;
			IRBaseInfoTimer.Start();

			// Sampling runs from start-up at 1 s, but each tick does nothing until IsConnect and
			// IsParsing are both true.
			SamplingTimer.Elapsed += SamplingTimer_Elapsed;
			SamplingTimer.AutoReset = true;
			SamplingTimer.Interval = 1000;
			SamplingTimer.Start();

			// The watcher calls USBEventHandler for both insertion and removal, polling at 1 s;
			// the handler tells the two apart by event class.
			myusb.AddUSBEventWatcher(USBEventHandler, USBEventHandler, new TimeSpan(0, 0, 1));
			// Button presses on the meter display panel reach the meter through SendCMD.
			meterLCD.sendCMDDelegate += SendCMD;
			// This placeholder must stay at index 0, because the connection code selects index 1
			// as the first real port.
			cbo_COM.Items.Add("Not Found");
		}



		/// <summary>
		/// Each tick appends one table row copied from the LCD labels and plots the first reading.
		/// The work runs on the UI thread because the labels, list and chart are UI objects.
		/// </summary>
		private void SamplingTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (!formClosing)
			{
				if (IsConnect && IsParsing)
				{
					Action a = () =>
					{
						try
						{
							// Past the recording deadline, unchecking the toggle runs
							// btnSampling_Unchecked inside this call, which saves the file and
							// resets the interval to 1 s; the row below is still added on this
							// tick.
							if (IsCanSampling && DateTime.Now > SamplingStopTime)
							{
								btnSampling.IsChecked = false;
							}
							ListData tmpListData = new ListData();
							// No is the 1-based row number, which matches the chart X index + 1
							// that the hover text uses.
							tmpListData.No = (ObsCollect.Count + 1).ToString();
							tmpListData.MainValue = meterLCD.lblMainValue.Content.ToString();
							tmpListData.MainUnit = meterLCD.lblMainUnit.Content.ToString();
							tmpListData.Time = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
							// Sub-values are copied only when the display shows them; otherwise
							// those fields keep their defaults.
							if (meterLCD.lblSupValue.Content.ToString() != "")
							{
								tmpListData.SubValue = meterLCD.lblSupValue.Content.ToString();
								tmpListData.SubUnit = meterLCD.lblSupUnit.Content.ToString();
							}
							if (meterLCD.lblSupValue2.Content.ToString() != "")
							{
								tmpListData.SubValue2 = meterLCD.lblSupValue2.Content.ToString();
								tmpListData.SubUnit2 = meterLCD.lblSupUnit2.Content.ToString();
							}
							ObsCollect.Add(tmpListData);
							if (lstView.Items.Count != 0)
							{
								// Scrolls to the newest row only when the user is not holding the
								// mouse in the list, so dragging its scroll bar is not fought.
								if(!lstView.IsMouseCaptureWithin)
								{
									lstView.ScrollIntoView(lstView.Items[lstView.Items.Count -1]);
								}
							}
							float data = 0;
							// With no decoded readings the row is still added, but nothing is
							// plotted.
							if (meterLCD.LastSamplingData.Data.Count != 0)
							{
								// DecType decides what is plotted. Codes 0–3 plot the value
								// itself. Codes 224–227 skip the point, although the row stays in
								// the table. Code 240 plots the bottom clamp Int32.MinValue, and
								// 241 and 255 plot the top clamp Int32.MaxValue. Any other code
								// plots 0.
								switch (meterLCD.LastSamplingData.Data[0].DecType)
								{
									//正常
									case 0:
									//OL
									case 1:
									//---HHHH--LLLL
									case 2:
									//NOK
									case 3:
										data = meterLCD.LastSamplingData.Data[0].Value;
										break;
									//下溢
									case 224:
									//overange
									case 225:
									//hhhhh
									case 226:
									//llll
									case 227:
										// Returns from the lambda only, skipping the chart update
										// for this tick; the row was already added.
										return;
									//OVERRANGE--
									case 240:
										data = Int32.MinValue;
										break;
									//9999999
									case 241:
										data = Int32.MaxValue;
										break;
									//-----
									case 255:
										data = Int32.MaxValue;
										break;
								}
								// X is the index of the row just added, so the first row plots at
								// 0.
								double tmpindex = ObsCollect.Count - 1;
								// Clamped values are drawn at the clamp and do not widen the Y
								// range. Comparing the float with Int32.MaxValue converts the
								// integer to float, so the stored clamp still matches.
								bool tmpadd = true;
								//如果Overrange + 结果不在下图显示 而报异常的时候 用于修正下溢时候的图标错误
								if (data >= Int32.MaxValue)
								{
									zedControl1.GraphPane.CurveList[0].AddPoint(tmpindex, Int32.MaxValue);
									tmpadd = false;
								}
								//如果Underrange + 结果不在下图显示 而报异常的时候 用于修正下溢时候的图标错误
								if (data <= Int32.MinValue)
								{
									zedControl1.GraphPane.CurveList[0].AddPoint(tmpindex, Int32.MinValue);
									tmpadd = false;
								}
								// Widening example: with Max = 1, a reading of 5 sets Max to 5.5;
								// with Min = −1, a reading of −3 sets Min to −3.3. A reading
								// inside the range leaves both limits alone.
								if (tmpadd)
								{
									zedControl1.GraphPane.CurveList[0].AddPoint(tmpindex, data);
									double tmpymax = Math.Max(zedControl1.GraphPane.YAxis.Scale.Max, data);
									if (tmpymax != zedControl1.GraphPane.YAxis.Scale.Max)
									{
										zedControl1.GraphPane.YAxis.Scale.Max = tmpymax * 1.1;
									}
									double tmpymin = Math.Min(zedControl1.GraphPane.YAxis.Scale.Min, data);
									if (tmpymin != zedControl1.GraphPane.YAxis.Scale.Min)
									{
										zedControl1.GraphPane.YAxis.Scale.Min = tmpymin * 1.1;
									}
								}
								// The legend shows the unit for the current reading type.
								zedControl1.GraphPane.CurveList[0].Label.Text = EVDARIAUnit.GetUnit(meterLCD.UnitType);
								zedControl1.AxisChange();
								zedControl1.Refresh();
							}
						}
						catch { }
					};
					// Invoke blocks the timer thread until the UI work finishes, and ticks from
					// overlapping timer threads run one at a time on the UI thread.
					Dispatcher.Invoke(a);
				}
			}
		}

		#region 采样记录开关操作

		/// <summary>
		/// Starts recording. It asks for a target file, clears the table and chart, then runs
		/// SamplingTimer at the configured rate until the configured duration ends. Checking the
		/// toggle without a connection, or cancelling the dialog, unchecks it again; IsCanSampling
		/// is still false then, so the unchecked handler saves nothing.
		/// </summary>
		private void btnSampling_Checked(object sender, RoutedEventArgs e)
		{
			if (IsConnect)
			{
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Filter = "*.xlsx|*.xlsx|*.csv|*.csv|*.txt|*.txt";
				saveFileDialog.FileName = "Record" + DateTime.Now.ToString("yyyyMMddHHmm");
				if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					FileSavePath = saveFileDialog.FileName;
					FileSaveType = saveFileDialog.FilterIndex;
					// Clearing here restarts the row numbers at 1 and the chart X at 0 for the new
					// recording.
					ObsCollect.Clear();
					zedControl1.GraphPane.CurveList[0].Clear();
					// The timer is stopped before the settings are read, so no tick runs at the
					// old interval while the rate changes.
					SamplingTimer.Stop();
					xmlConfig config = new xmlConfig();

					
					string rateMin = config.ReadConfig("SamplingRateMin");
					string rateSec = config.ReadConfig("SamplingRateSec");
					string timeH = config.ReadConfig("SamplingTimeH");
					string timeMin = config.ReadConfig("SamplingTimeMin");

					// Convert.ToInt32 gives 0 for a missing (null) setting and throws
					// FormatException for non-numeric text. Example: SamplingTimeH "1" and
					// SamplingTimeMin "30" stop the recording 1 h 30 min from now.
					TimeSpan timespanStop = new TimeSpan(Convert.ToInt32(timeH),Convert.ToInt32(timeMin),0);
					// Example: SamplingRateMin "0" and SamplingRateSec "5" give a 5000 ms tick. A
					// rate of 0 min 0 s gives 0 ms, which System.Timers.Timer rejects with
					// ArgumentException.
					TimeSpan timespanRate = new TimeSpan(0, Convert.ToInt32(rateMin), Convert.ToInt32(rateSec));

					SamplingStopTime = DateTime.Now.Add(timespanStop);

					IsCanSampling = true;
					SamplingTimer.Interval = timespanRate.TotalMilliseconds;
					SamplingTimer.Start();
				}
				else
				{
					btnSampling.IsChecked = false;
				}
			}
			else
			{
				btnSampling.IsChecked = false;
			}
		}

		/// <summary>
		/// Stops recording, writes every row collected since it started to the chosen file, then
		/// returns the timer to the 1 s live rate. The IsCanSampling check keeps unchecks that
		/// never began a recording from writing anything.
		/// </summary>
		private void btnSampling_Unchecked(object sender, RoutedEventArgs e)
		{
			try
			{
				if (IsCanSampling)
				{
					IsCanSampling = false;
					SamplingTimer.Stop();
					ModelHandler<ListData> modelRes = new ModelHandler<ListData>();
					// The table is built from a snapshot list of the collection, so rows added
					// later do not reach this file.
					DataTable tmpDataTable=modelRes.FillDataTable(ObsCollect.ToList());
                    switch (FileSaveType)
				    {
					    //后缀为xlsx，使用NPOI插件完成
					    case 1:
						    NPOIHelper.ExportDTtoExcel(tmpDataTable, null, FileSavePath);
						    break;

					    //后缀为csv，使用类CsvHelper.cs完成
					    case 2:
						    CsvHelper.dt2csv(tmpDataTable, FileSavePath);
						    break;
					    //后缀为txt，使用类TxtHelper.cs完成
					    case 3:
						    TxtHelper.dt2txt(tmpDataTable, FileSavePath);
						    break;
				    }
					// Restarting at 1 s keeps the live table growing after the recording is saved.
					SamplingTimer.Interval = 1000;
					SamplingTimer.Start();
				}
			}
			catch (Exception ex)
			{
				// An export error shows a message box and leaves the timer stopped, because the
				// restart lines are skipped.
				System.Windows.MessageBox.Show(ex.Message);
			}
		}

		#endregion 采样记录开关操作
		#region 命令逻辑

		/// <summary>
		/// Each second, while meter data flows, requests the next missing piece of IR base
		/// information in a fixed order: irBaseFlag first, then irHighFlag, then irLowFlag, with
		/// one request per tick. Once meterParser has set all three flags, the tick sends nothing.
		/// </summary>
		private void IRBaseInfoTimer_Tick(object sender, EventArgs e)
		{
			if (IsConnect && IsParsing)
			{
				if (!meterParser.irBaseFlag)
				{
					// OpenPort is tried first, and IsOpen is checked only if OpenPort returns
					// false. The Sleep runs on the UI thread, so the window stops responding for a
					// second after each request.
					if (comMgr.OpenPort() || comMgr.comPort.IsOpen)
					{
						comMgr.WriteData(CMD.GetMeterCMD(0xe0));
						Thread.Sleep(1000);
					}
				}
				else if (!meterParser.irHighFlag)
				{
					if (comMgr.OpenPort() || comMgr.comPort.IsOpen)
					{
						comMgr.WriteData(CMD.GetMeterCMD(0xe2));
						Thread.Sleep(1000);
					}
				}
				else if (!meterParser.irLowFlag)
				{
					if (comMgr.OpenPort() || comMgr.comPort.IsOpen)
					{
						comMgr.WriteData(CMD.GetMeterCMD(0xe1));
						Thread.Sleep(1000);
					}
				}
			}
		}
		#region 纯数据命令
		/// <summary>
		/// 按键发送命令
		/// </summary>
		/// <param name="name"></param>
		private void SendCMD(string name)
		{
			// Maps a button caption from the meter display panel to a meter command code. Names
			// not listed leave ok false and send nothing, as does a missing or closed port.
			bool ok = false;
			string cmd = "";
			if (IsConnect)
			{
				switch (name)
				{
					case "HOLD":
						cmd = CMD.GetMeterCMD(0x90);
						ok = true;
						break;

					case "MAX/MIN":
						cmd = CMD.GetMeterCMD(0x91);
						ok = true;
						break;

					case "REL":
						cmd = CMD.GetMeterCMD(0x92);
						ok = true;
						break;

					case "PEAK":
						cmd = CMD.GetMeterCMD(0x93);
						ok = true;
						break;

					case "RANGE":
						cmd = CMD.GetMeterCMD(0x94);
						ok = true;
						break;

					case "SELECT":
						cmd = CMD.GetMeterCMD(0x97);
						ok = true;
						break;
				}
				if (ok)
				{
					if (comMgr != null)
					{
						if (comMgr.comPort.IsOpen)
						{
							comMgr.WriteData(cmd);
						}
					}
				}
			}
		}
		#endregion
		/// <summary>
		/// Asks the meter for an IR image. The IRPicType setting picks between two command codes,
		/// and a missing or non-numeric setting counts as 0, the normal-picture request.
		/// </summary>
		private void fourIR_Click(object sender, RoutedEventArgs e)
		{
			string cmd = "";
			if (IsConnect)
			{
				if (comMgr != null && comMgr.comPort.IsOpen)
				{
					xmlConfig config = new xmlConfig();
					string type = config.ReadConfig("IRPicType");
					int tmpType = 0;
					try
					{
						tmpType = int.Parse(type);
					}
					catch { }
					if (tmpType == 0)
					{
						//普通画面
						cmd = CMD.GetMeterCMD(0xe4);
						comMgr.WriteData(cmd);
					}
					else
					{
						cmd = CMD.GetMeterCMD(0xe3);
						comMgr.WriteData(cmd);
					}
				}
			}
		}

		/// <summary>
		/// Runs every 3 s after a link drops. While unlinked and an address is known, it asks the
		/// adapter to re-establish the link and, a second later, sends BTWriteChar(0). Once linked
		/// but before meter frames arrive, it sends BTWriteChar(0) again on each tick. The timer
		/// stops itself as soon as IsParsing turns true.
		/// </summary>
		public void ReconnectTimer_Tick(object sender, EventArgs e)
		{
			// connectInfo.bDA is null until the first OnConnectionNotify, and closing the window
			// nulls it again, which disables reconnection.
			if (!IsConnect && connectInfo.bDA != null)
			{
				LinkSlave linkSlave = new LinkSlave();
				linkSlave.addrBDA = connectInfo.bDA;
				if (comMgr != null && comMgr.comPort.IsOpen)
				{
					comMgr.WriteData(CMDBT.BTEstablish(linkSlave));
					// Blocks the UI thread for one second between the link request and the
					// follow-up write.
					Thread.Sleep(1000);
					comMgr.WriteData(CMDBT.BTWriteChar(0));
				}
			}
			if (IsConnect)
			{
				if (!IsParsing)
				{
					if (comMgr != null && comMgr.comPort.IsOpen)
					{
						comMgr.WriteData(CMDBT.BTWriteChar(0));
					}
				}
				else
				{
					ReconnectTimer.Stop();
				}
			}
		}

		/// <summary>
		/// Sends two link-terminate requests a second apart, first with handle 0xFFFE and then with
		/// 0; Window_Closing also calls this.
		/// </summary>
		private void btnEnd_Click(object sender, RoutedEventArgs e)
		{
			if (comMgr != null && comMgr.comPort.IsOpen)
			{
				comMgr.WriteData(CMDBT.BTTerminateLink(0xFFFE));
				Thread.Sleep(1000);
				comMgr.WriteData(CMDBT.BTTerminateLink(0));
			}
		}
		#endregion 命令逻辑

		#region 接收数据线程

		/// <summary>
		/// Called by comMgr on its receive thread. It re-posts itself to the UI thread, so
		/// commParser.EnQueueData runs only on the UI thread while ProcessRxProc drains the queue
		/// from its own thread.
		/// </summary>
		internal void RxDataHandler(byte[] data, uint length)
		{
			if (!CheckAccess())
			{
				Dispatcher.BeginInvoke(new RxDataHandlerDelegate(RxDataHandler), data, length);
			}
			else
			{
				commParser.EnQueueData(data);
			}
		}

		/// <summary>
		/// Worker loop that turns queued adapter bytes into HCI frames and hands each to
		/// DisplayRxCmd, which runs on this thread. It sleeps 10 ms when the queue is empty and
		/// exits once formClosing is set.
		/// </summary>
		private void ProcessRxProc()
		{
			byte type = 0;
			ushort cmdOpcode = 0xFFFF;
			ushort eventOpcode = 0xFFFF;
			byte length = 0;
			byte[] data = null;
			while (!formClosing)
			{
				if (commParser.GetDataSize() != 0)
				{
					// When ParseData returns true, the ref arguments hold one complete frame; a
					// false return leads to another poll.
					if (commParser.ParseData(ref type, ref cmdOpcode, ref eventOpcode, ref length, ref data))
					{
						if (formClosing)
							return;

						RxDataIn rxDataIn = new RxDataIn() { type = type, cmdOpcode = cmdOpcode, eventOpcode = eventOpcode, length = length, data = data };
						RxTxMgrData rxTxMgrData = new RxTxMgrData();
						rxTxMgrData.rxDataIn = rxDataIn;
						if (rxTxMgrData.rxDataIn != null)
						{
							DisplayRxCmd(rxTxMgrData.rxDataIn, true);
						}
						// Resets the fields to their start values, so the next frame never reuses
						// fields from this one.
						type = 0;
						cmdOpcode = 0xFFFF;
						eventOpcode = 0xFFFF;
						length = 0;
						data = null;
					}
				}
				else
				{
					Thread.Sleep(10);
				}
			}
		}

		/// <summary>
		/// Same marshalling as RxDataHandler, but for the meter payloads that DisplayRxCmd extracts
		/// from notification events.
		/// </summary>
		internal void MeterRxDataHandler(byte[] data, uint length)
		{
			if (!CheckAccess())
			{
				Dispatcher.BeginInvoke(new RxDataHandlerDelegate(MeterRxDataHandler), data, length);
			}
			else
			{
				meterParser.EnQueueData(data);
			}
		}

		/// <summary>
		/// Worker loop that decodes queued meter payloads only while connected; each parsed reading
		/// is cloned and shown on meterLCD. Any exception is swallowed, so the loop keeps running
		/// until formClosing is set.
		/// </summary>
		private void ProcessRxMeter()
		{
			while (!formClosing)
			{
				try
				{
					if (IsConnect && meterParser.GetDataSize() != 0)
					{
						if (meterParser.ParseData() && meterParser.IsMeterData)
						{
							// The first meter frame marks the link as usable, which enables
							// sampling and IR requests and lets ReconnectTimer stop.
							IsParsing = true;
							if (formClosing)
								return;
							//处理数据线程
							MeterData meterData = meterParser.meterData.DeepClone();
							meterParser.meterData.Clear();
							Dispatcher.BeginInvoke((Action)(() =>
							{
								meterLCD.UpdataLCD(meterData);
							}));
						}
					}
					else
					{
						Thread.Sleep(10);
					}
				}
				catch { }
			}
		}

		#endregion 接收数据线程

		#region 热像图窗体

		/// <summary>
		/// Progress callback from meterParser. "show" opens the progress dialog at 0, "close" hides
		/// it, and any other text is parsed as a float progress value. Calls from other threads are
		/// re-posted to the dialog's dispatcher.
		/// </summary>
		public void irImagePro(string value)
		{
			if (irImageProgressForm.CheckAccess())
			{
				if (value == "show")
				{
					irImageProgressForm.Owner = this;
					irImageProgressForm.ShowInTaskbar = false;
					irImageProgressForm.WindowStartupLocation = WindowStartupLocation.CenterOwner;
					irImageProgressForm.Value = 0;
					// ShowDialog blocks this dispatcher call until the dialog ends; progress
					// updates arrive as new dispatcher calls while it is open.
					irImageProgressForm.ShowDialog();
				}
				else if (value == "close")
				{
					irImageProgressForm.Visibility = Visibility.Collapsed;
				}
				else
				{
					if (irImageProgressForm.IsLoaded)
					{
						// float.Parse throws FormatException for text that is not a number.
						float progress = float.Parse(value);
						irImageProgressForm.Value = progress;
					}
				}
			}
			else
			{
				irImageProgressForm.Dispatcher.BeginInvoke(new MeterParse.IrImageProgress(irImagePro), value);
			}
		}

		/// <summary>
		/// Opens the finished IR image in a modal viewer. A fresh IRImageForm is created each time,
		/// because a WPF window cannot be shown again after it has been closed.
		/// </summary>
		public void irImage(string value)
		{
			if (IrImageForm.CheckAccess())
			{
				IrImageForm = new IRImageForm();
				IrImageForm.Owner = this;
				IrImageForm.ShowInTaskbar = false;
				IrImageForm.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				IrImageForm.ImagePath = value;
				IrImageForm.ShowDialog();
			}
			else
			{
				IrImageForm.Dispatcher.BeginInvoke(new MeterParse.IrImage(irImage), value);
			}
		}

		#endregion 热像图窗体

		#region 窗体操作

		/// <summary>
		/// Custom maximise: saves the current bounds and fills the work area (the screen minus the
		/// taskbar), then restores the saved bounds on the next click; the button style swaps to
		/// match.
		/// </summary>
		private void btn_Max_Click(object sender, RoutedEventArgs e)
		{
			if (MaxNormalFlag)
			{
				rcnormal = new Rect(Left, Top, Width, Height);
				Top = 0;
				Left = 0;
				Width = SystemParameters.WorkArea.Width;
				Height = SystemParameters.WorkArea.Height;
				btn_Max.SetResourceReference(FrameworkElement.StyleProperty, "maxButton");
				MaxNormalFlag = false;
			}
			else
			{
				Left = rcnormal.Left;
				Top = rcnormal.Top;
				Width = rcnormal.Width;
				Height = rcnormal.Height;
				btn_Max.SetResourceReference(FrameworkElement.StyleProperty, "normalButton");
				MaxNormalFlag = true;
			}
		}

		private void btn_Min_Click(object sender, RoutedEventArgs e)
		{
			WindowState = WindowState.Minimized;
		}

		private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			DragMove();
		}

		/// <summary>
		/// Message sink for comMgr and this window. It re-posts to the UI thread when needed and
		/// shows a message box only for MsgType.Error, so Info messages produce no output here.
		/// </summary>
		private void DisplayMsg(MsgType msgType, string msg)
		{
			if (!CheckAccess())
			{
				Dispatcher.BeginInvoke(new DisplayMsgDelegate(DisplayMsg), msgType, msg);
			}
			else
			{
				if (msgType == MsgType.Error)
				{
					System.Windows.MessageBox.Show(msg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
		}

		private void btn_Close_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// formClosing is set first so both worker loops and the sampling tick stop acting. The
		/// teardown steps share one try block, so a failure skips the steps after it;
		/// Environment.Exit then ends the process, including the foreground worker threads.
		/// </summary>
		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			formClosing = true;
			try
			{
				ReconnectTimer.Stop();
				IRBaseInfoTimer.Stop();
				SamplingTimer.Stop();
				SamplingTimer.Close();
				// Unchecking saves an active recording before the process exits.
				btnSampling.IsChecked = false;
				myusb.RemoveUSBEventWatcher();
				btnEnd_Click(null, new RoutedEventArgs());
				scanWindow.Close();
				irImageProgressForm.Close();
				IrImageForm.Close();
				IsConnect = false;
				// Clearing the address stops any further reconnect attempts.
				connectInfo.bDA = null;
			}
			catch { }
			Environment.Exit(0);
		}

		private void btn_Scan_Click(object sender, RoutedEventArgs e)
		{
			scanWindow.Owner = this;
			scanWindow.ShowDialog();
		}

		private void btn_Set_Click(object sender, RoutedEventArgs e)
		{
			new Setting() { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();
		}

		/// <summary>
		/// Keeps the caret and view at the end, so the newest text stays visible.
		/// </summary>
		private void Txt_Msg_TextChanged(object sender, TextChangedEventArgs e)
		{
			Txt_Msg.SelectionStart = Txt_Msg.Text.Length;
			Txt_Msg.ScrollToEnd();
		}

		#endregion 窗体操作

		#region 图片浏览

		/// <summary>
		/// Runs on a worker thread started by tabControl_SelectionChanged. It lays out a grid of
		/// 110×130 cells sized to the window width, drops files that the IR image library cannot
		/// open, and adds one thumbnail per remaining file. All UI access goes through
		/// Dispatcher.Invoke.
		/// </summary>
		private void LoadImg()
		{
			xmlConfig config = new xmlConfig();
			string imageSavePath = config.ReadConfig("ImageSavePath");
			PhotoList photoList = new PhotoList(imageSavePath);
			List<ImageFile> fileList = photoList.ToList();
			double actualWidth = (double)Dispatcher.Invoke(new Func<double>(() => ActualWidth));
			// Example: an ActualWidth of 1000 gives (1000 − 130) / 110 = 7 columns, and 20 files
			// then give 20 / 7 + 1 = 3 rows. A width under 240 gives 0 columns, and the row
			// division then throws DivideByZeroException.
			int aCol = (int)((actualWidth - 130) / 110);
			int aRow = fileList.Count / aCol + 1;
			ImgPanel.Dispatcher.Invoke((Action)(() =>
			{
				// A new grid replaces the old one each time, so revisiting the tab reloads the
				// folder.
				grid = new Grid();
				for (int i = 0; i < aRow; i++)
				{
					RowDefinition rowDefinition = new RowDefinition();
					rowDefinition.Height = new GridLength(130);
					grid.RowDefinitions.Add(rowDefinition);
				}
				for (int i = 0; i < aCol; i++)
				{
					ColumnDefinition columnDefinition = new ColumnDefinition();
					columnDefinition.Width = new GridLength(110);
					grid.ColumnDefinitions.Add(columnDefinition);
				}
				ScrollViewer scrollViewer = new ScrollViewer();
				scrollViewer.Content = grid;
				scrollViewer.Style = (Style)FindResource("SimpleScrollViewer2");
				ImgPanel.Children.Clear();
				ImgPanel.Children.Add(scrollViewer);
			}));

			//过滤掉无法打开的热像图
			IRMeterLibrary.Base_Irimage_data irImageData = new IRMeterLibrary.Base_Irimage_data();
			// Each file is test-opened with the IR image library; files that throw are left out of
			// the grid.
			List<ImageFile> fileListCheck = new List<ImageFile>();
			for (int i = 0; i < fileList.Count; i++)
			{
				try
				{
					irImageData.OpenImage(fileList[i].Path);
					fileListCheck.Add(fileList[i]);
				}
				catch { }
			}

			// Files are placed from the end of the list backwards, so the last listed file appears
			// top-left. Rows are counted from the unfiltered list, so dropped files can leave
			// empty rows at the bottom.
			int count = fileListCheck.Count;
			for (int i = 0; i < aRow; i++)
			{
				for (int j = 0; j < aCol; j++)
				{
					if (count != 0)
					{
						// Invoke is synchronous, so the lambda reads i, j and count before the
						// loop moves on; with BeginInvoke it could see later values.
						ImgPanel.Dispatcher.Invoke((Action)(() =>
						{
							grid.Children.Add(CreateImageControl(fileListCheck[count - 1].Path, i, j));
						}));
						count--;
					}
				}
			}
		}

		/// <summary>
		/// UI-thread version of the same layout, built from every listed file without the open
		/// test.
		/// </summary>
		private void UpdateUI()
		{
			xmlConfig config = new xmlConfig();
			string imageSavePath = config.ReadConfig("ImageSavePath");
			PhotoList photoList = new PhotoList(imageSavePath);
			List<ImageFile> fileList = photoList.ToList();
			int aCol = (int)((ActualWidth - 130) / 110);
			int aRow = fileList.Count / aCol + 1;
			Grid imageGrid = new Grid();
			for (int i = 0; i < aRow; i++)
			{
				RowDefinition rowDefinition = new RowDefinition();
				rowDefinition.Height = new GridLength(130);
				imageGrid.RowDefinitions.Add(rowDefinition);
			}
			for (int i = 0; i < aCol; i++)
			{
				ColumnDefinition columnDefinition = new ColumnDefinition();
				columnDefinition.Width = new GridLength(110);
				imageGrid.ColumnDefinitions.Add(columnDefinition);
			}
			int count = fileList.Count;
			for (int i = 0; i < aRow; i++)
			{
				for (int j = 0; j < aCol; j++)
				{
					if (count != 0)
					{
						imageGrid.Children.Add(CreateImageControl(fileList[count - 1].Path, i, j));
						count--;
					}
				}
			}
			ScrollViewer scrollViewer = new ScrollViewer();
			scrollViewer.Content = imageGrid;
			scrollViewer.Style = (Style)FindResource("SimpleScrollViewer2");
			ImgPanel.Children.Clear();
			ImgPanel.Children.Add(scrollViewer);
		}

		/// <summary>
		/// Builds a thumbnail for one grid cell. The file is read fully into memory and its stream
		/// closed before decoding, so the image holds no lock on the file. If reading or decoding
		/// fails, the bundled Photo.png resource is shown instead.
		/// </summary>
		private ImageControl CreateImageControl(string path, int row, int column)
		{
			ImageControl imageControl = new ImageControl();
			try
			{
				BitmapImage bitmapImage;
				using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
				{
					byte[] buffer = new byte[fileStream.Length];
					fileStream.Read(buffer, 0, (int)fileStream.Length);
					fileStream.Close();
					bitmapImage = new BitmapImage();
					bitmapImage.BeginInit();
					bitmapImage.StreamSource = new MemoryStream(buffer);
					bitmapImage.EndInit();
					bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				}
				imageControl.Ico = bitmapImage;
			}
			catch (Exception)
			{
				imageControl.Ico = new BitmapImage(new Uri("Resource\\Photo.png", UriKind.Relative));
			}
			imageControl.FileName = System.IO.Path.GetFileName(path);
			imageControl.Path = path;
			// Double-clicking a thumbnail opens the file in the external viewer.
			imageControl.MouseDoubleClick += img1_MouseDoubleClick;
			imageControl.SetValue(Grid.ColumnProperty, column);
			imageControl.SetValue(Grid.RowProperty, row);
			return imageControl;
		}

		/// <summary>
		/// Starts the viewer executable from the application folder with the image path in quotes,
		/// so a path with spaces arrives as one argument. It then restores and raises the first
		/// process of that name that already has a main window.
		/// </summary>
		private void img1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			ImageControl imageControl = sender as ImageControl;
			string exePath = System.Windows.Forms.Application.StartupPath;
			exePath += "\\TorreVex.exe";
			Process.Start(exePath, string.Format("\"{0}\"", imageControl.Path));
			Process[] processes = Process.GetProcesses();
			foreach (Process process in processes)
			{
				if (process.ProcessName == "TorreVex")
				{
					IntPtr handle = process.MainWindowHandle;
					if (handle != IntPtr.Zero)
					{
						ShowWindowAsync(handle, SW_RESTORE);
						SetForegroundWindow(handle);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Tab index 1 is the image browser; its thumbnails are loaded on a new thread, so the file
		/// reads happen off the UI thread.
		/// </summary>
		private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (tabControl.SelectedIndex == 1)
			{
				xmlConfig config = new xmlConfig();
				string imageSavePath = config.ReadConfig("ImageSavePath");
				if (Directory.Exists(imageSavePath))
				{
					Thread loadImgThread = new Thread(LoadImg);
					loadImgThread.Start();
				}
				else
				{
					System.Windows.MessageBox.Show("Image Save Path does not exist,Please reset!");
				}
			}
		}

		#endregion 图片浏览

		#region USB插入和移动逻辑

		/// <summary>
		/// WMI callback on a watcher thread. Creation events for a device whose dependent path
		/// contains the adapter's VID/PID and "usb" post usbInsert to the UI thread, and deletion
		/// events post usbRemove. Each matching entry posts once, so one event can post more than
		/// one call.
		/// </summary>
		private void USBEventHandler(object sender, EventArrivedEventArgs e)
		{
			if (e.NewEvent.ClassPath.ClassName == "__InstanceCreationEvent")
			{
				Debug.WriteLine("插入");
				USBControllerDevice[] usbs = USBMonitor.WhoUSBControllerDevice(e);
				foreach (USBControllerDevice usb in usbs)
				{
					if (usb.Dependent.ToLower().Contains(StrPIDVID) && usb.Dependent.ToLower().Contains("usb"))
					{
						Dispatcher.BeginInvoke(new USBMonitorBeginInvokeDelegate(usbInsert));
					}
				}
			}
			else if (e.NewEvent.ClassPath.ClassName == "__InstanceDeletionEvent")
			{
				USBControllerDevice[] usbs = USBMonitor.WhoUSBControllerDevice(e);
				foreach (USBControllerDevice usb in usbs)
				{
					if (usb.Dependent.ToLower().Contains(StrPIDVID) && usb.Dependent.ToLower().Contains("usb"))
					{
						Dispatcher.BeginInvoke(new USBMonitorBeginInvokeDelegate(usbRemove));
					}
				}
			}
		}

		/// <summary>
		/// Repeats the start-up connection on a USB insertion. Worker threads are restarted only
		/// when they are missing or have exited, so loops that are still running are reused.
		/// </summary>
		private void usbInsert()
		{
			Debug.WriteLine("-----------------usbInsert----------------------------");
			// Items are not cleared here. usbRemove leaves only "Not Found", so after a normal
			// remove and insert cycle the first real port is again at index 1.
			cbo_COM.SelectedIndex = 0;
			string[] comPortNames = SerialPort.GetPortNames();
			List<string> comList = Common.ComPortNames("0451", "16AA");
			if (comPortNames.Length != 0)
			{
				foreach (var str in comPortNames)
				{
					if (comList.Contains(str))
					{
						this.cbo_COM.Items.Add(str);
					}
				}
				if (cbo_COM.Items.Count > 1)
				{
					cbo_COM.SelectedIndex = 1;
					string curCOMPort = cbo_COM.SelectedItem.ToString();
					comMgr = new ComManager(curCOMPort);
					comMgr.CurrentTransmissionType = ComManager.TransmissionType.Hex;

					ReceiveDataInd = RxDataHandler;
					comMgr.DisplayMsgCallback = DisplayMsg;
					comMgr.DisplayMsgCallback = DisplayMsg;
					if (comMgr.OpenPort())
					{
						comMgr.fp_RxDataInd = ReceiveDataInd;
						DisplayMsg(MsgType.Info, String.Format("Open {0} Succed!", curCOMPort));

						//BLE初始化
						comMgr.WriteData(CMDBT.BTInit);
						if (processRxProc == null || !processRxProc.IsAlive)
						{
							processRxProc = new Thread(ProcessRxProc) { Name = "ProcessRxProcThread" };
							processRxProc.Start();
						}
						if (processRxMeter == null || !processRxMeter.IsAlive)
						{
							processRxMeter = new Thread(ProcessRxMeter) { Name = "ProcessRxMeter" };
							processRxMeter.Start();
						}
					}
				}
				else
				{
				}
			}
			else
			{
			}
		}

		/// <summary>
		/// Drops the connection state and closes the port through SafeDisconnect, then clears
		/// comMgr. The command handlers check comMgr for null, so they send nothing until a new
		/// port is opened.
		/// </summary>
		private void usbRemove()
		{
			IsConnect = false;
			meterLCD.IsConnect = false;
			if (comMgr != null && comMgr.comPort != null)
			{
				if (comMgr.comPort.IsOpen)
				{
					SafeDisconnect(comMgr.comPort, comMgr.comPort.BaseStream);
				}
			}
			comMgr = null;
			try
			{
				cbo_COM.Items.Clear();
				cbo_COM.Items.Add("Not Found");
				cbo_COM.SelectedIndex = 0;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Closes a serial port whose device may already be gone. Each close step has its own try
		/// block, so a failure in one still lets the next run.
		/// </summary>
		private static void SafeDisconnect(SerialPort port, Stream internalSerialStream)
		{
			// The first step in a graceful close is to suppress the finalizers.
			GC.SuppressFinalize(port);
			GC.SuppressFinalize(internalSerialStream);

			// Next, kill the event processing thread.  This is somewhat equivalent to setting the SerialPort State property
			// to Closed (which would stop the background event loop thread); however, by performing what is arguably a
			// "hidden" operation ... by jumping into the guts of the internal serial BaseStream ... .
			ShutdownEventLoopHandler(internalSerialStream);

			// After that, blow away the port ... somewhat equivalent to calling SerialPort.Close()
			try
			{
				internalSerialStream.Close();
			}
			catch (Exception)
			{
			}
			try
			{
				port.Close();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Uses reflection on private fields of the port's internal stream. When any field is not
		/// found it returns without doing anything, and any exception is swallowed.
		/// </summary>
		private static void ShutdownEventLoopHandler(Stream internalSerialStream)
		{
			try
			{
				FieldInfo f1Info = internalSerialStream.GetType().GetField("eventRunner", BindingFlags.NonPublic | BindingFlags.Instance);
				if (f1Info == null)
				{
					return;
				}

				// ok, gained internal access to the eventRunner thread info class - now cause the thread to stop looping
				object threadObj = f1Info.GetValue(internalSerialStream);
				Type threadClassType = threadObj.GetType();
				FieldInfo f2Info = threadClassType.GetField("endEventLoop", BindingFlags.NonPublic | BindingFlags.Instance);
				FieldInfo f3Info = threadClassType.GetField("eventLoopEndedSignal", BindingFlags.NonPublic | BindingFlags.Instance);
				FieldInfo f4Info = threadClassType.GetField("waitCommEventWaitHandle", BindingFlags.NonPublic | BindingFlags.Instance);

				if ((f2Info == null) || (f3Info == null) || (f4Info == null))
				{
					return;
				}

				WaitHandle eventLoopEndedSignal = (WaitHandle)f3Info.GetValue(threadObj);
				ManualResetEvent waitCommEventWaitHandle = (ManualResetEvent)f4Info.GetValue(threadObj);

				// Kill it.
				f2Info.SetValue(threadObj, true);

				// Signals the wait handle repeatedly, checking every 2 s, until the event loop
				// reports that it has ended.
				do
				{
					waitCommEventWaitHandle.Set();
				}
				while (!eventLoopEndedSignal.WaitOne(2000));
			}
			catch (Exception)
			{
			}
		}


		#endregion USB插入和移动逻辑

		#region 解析串口数据

		/// <summary>
		/// Reads the ATT header that follows the status byte: a 16-bit connection handle and an
		/// 8-bit PDU length, appending both to msg when msg is not null. It returns the PDU length,
		/// which stays 0 if the first read throws.
		/// </summary>
		public byte UnloadAttMsgHeader(ref byte[] data, ref int index, ref string msg, ref bool dataErr)
		{
			UInt16 connHandle = 0;
			byte pduLen = 0;
			try
			{
				connHandle = dataUtils.Unload16Bits(data, ref index, ref dataErr);
				if (msg != null)
					msg += (string.Format(" ConnHandle\t: 0x{0:X4} ({1:D})\n", connHandle, connHandle));

				pduLen = dataUtils.Unload8Bits(data, ref index, ref dataErr);
				if (msg != null)
					msg += (string.Format(" PduLen\t\t: 0x{0:X2} ({1:D})\n", pduLen, pduLen));
			}
			catch (Exception)
			{
				dataErr = true;
			}

			return pduLen;
		}

		/// <summary>
		/// Reads a 16-bit attribute handle and appends it to msg only if the read succeeded.
		/// </summary>
		public ushort AddHandle(byte[] data, ref int index, ref bool dataErr, ref string msg)
		{
			UInt16 handle = 0;

			handle = dataUtils.Unload16Bits(data, ref index, ref dataErr);

			if (!dataErr)
				msg += (string.Format(" Handle\t\t: 0x{0:X4} ({1:D})\n", handle, handle));

			return handle;
		}

		/// <summary>
		/// Formats a whole array starting from index 0.
		/// </summary>
		public string UnloadColonData(byte[] data, bool limitLen)
		{
			bool dataErr = false;
			int index = 0;
			return UnloadColonData(data, ref index, data.Length, ref dataErr, limitLen);
		}

		public string UnloadColonData(byte[] data, ref int index, int numBytes, ref bool dataErr)
		{
			return UnloadColonData(data, ref index, numBytes, ref dataErr, true);
		}

		/// <summary>
		/// Renders numBytes bytes as upper-case hex pairs joined by colons, advancing index; bytes
		/// 01 AB FF give "01:AB:FF". dataErr is reset on entry, the loop stops at the first failed
		/// read and returns what it has, and numBytes 0 gives an empty string.
		/// </summary>
		public string UnloadColonData(byte[] data, ref int index, int numBytes, ref bool dataErr, bool limitLen)
		{
			string outStr = string.Empty;
			byte byteData = 0;
			dataErr = false;
			try
			{
				for (int i = 0; (i < numBytes) && !dataErr; i++)
				{
					dataUtils.Unload8Bits(data, ref index, ref byteData, ref dataErr);

					if (i != (numBytes - 1))
						outStr += (string.Format("{0:X2}:", byteData));
					else
						outStr += (string.Format("{0:X2}", byteData));
				}
			}
			catch (Exception)
			{
				dataErr = true;
			}

			return outStr;
		}

		/// <summary>
		/// Reads a 6-byte device address into addr, which needs at least 6 elements, and advances
		/// index by 6. With direction true the text keeps byte order; with false each byte is
		/// prepended, so bytes 11 22 33 44 55 66 give "66:55:44:33:22:11". A failed read returns
		/// the partial text.
		/// </summary>
		public string UnloadDeviceAddr(byte[] data, ref byte[] addr, ref int index, bool direction, ref bool dataErr)
		{
			string outStr = string.Empty;
			byte byteData = 0;
			dataErr = false;
			try
			{
				for (int i = 0; i < 6 && !dataErr; i++)
				{
					dataUtils.Unload8Bits(data, ref index, ref byteData, ref dataErr);
					if (dataErr)
						return outStr;

					addr[i] = byteData;
					if (direction)
					{
						if (i != 5)
							outStr += (string.Format("{0:X2}:", byteData));
						else
							outStr += (string.Format("{0:X2}", byteData));
					}
					else
					{
						if (i != 0)
							outStr = (string.Format("{0:X2}:", byteData)) + outStr;
						else
							outStr = (string.Format("{0:X2}", byteData)) + outStr;
					}
				}
			}
			catch (Exception)
			{
				dataErr = true;
			}

			return outStr;
		}

		#endregion 解析串口数据

		/// <summary>
		/// Decodes one HCI frame from the adapter into debug text and acts on the events that
		/// matter. Meter notifications go to the meter queue, link up and down events update the
		/// connection state, advertising reports add devices to the scan window, and
		/// command-complete events reset discoverConnectStatus. It runs on the ProcessRxProc
		/// thread; every read advances index and sets dataErr on failure, and each case stops at
		/// the first error.
		/// </summary>
		private void DisplayRxCmd(RxDataIn rxDataIn, bool displayBytes)
		{
			byte type = rxDataIn.type;
			ushort cmdOpcode = rxDataIn.cmdOpcode;
			ushort eventOpcode = rxDataIn.eventOpcode;
			byte length = rxDataIn.length;
			byte[] data = rxDataIn.data;
			string msg = string.Empty;
			string bdAddrStr = string.Empty;
			byte[] bdAddr = new byte[6];
			uint devIdx = 0;
			int index = 0;

			byte byteData = 0;
			UInt16 ushortData = 0;
			UInt16 ushortData2 = 0;

			// For event packets the second header field is an event code rather than an opcode, so
			// it is labelled and formatted as one.
			if (type == (byte)BLETypes.HCI_EVENT_PACKET)
				msg += (string.Format("-Type\t\t: 0x{0:X2} ({1})\n-EventCode\t: 0x{2:X2} ({3})\n-Data Length\t: 0x{4:X2} ({5:D}) bytes(s)\n", type, type, cmdOpcode, cmdOpcode, length, length));
			else
				msg += (string.Format("-Type\t\t: 0x{0:X2} ({1})\n-OpCode\t\t: 0x{2:X4} ({3})\n-Data Length\t: 0x{4:X2} ({5:D}) bytes(s)\n", type, type, cmdOpcode, cmdOpcode, length, length));

			index = 0;
			byteData = 0;
			ushortData = 0;
			bool dataErr = false;

			// cmdOpcode holds the event code for event packets; GATT events are split further by
			// eventOpcode below.
			switch (cmdOpcode)
			{
				#region HCI EVENT

				//----------------------------------
				//CASE	:		HCI_NUM_COMPLETED_PKTS_EVENT
				//----------------------------------
				case ((UInt16)HCIEventCode.HCI_NUM_COMPLETED_PKTS_EVENT):
					{
						// Reads the packet count and a 16-bit value, then consumes the extra bytes
						// that follow the listed values. Only the 0x1405 branch logs anything
						// beyond the count.
						byteData = dataUtils.Unload8Bits(data, ref index, ref dataErr);

						if (!dataErr)
						{
							msg += (string.Format(" Packets\t\t: 0x{0:X2} ({1:D})\n", byteData, byteData));

							ushortData = dataUtils.Unload16Bits(data, ref index, ref dataErr);

							if (!dataErr)
							{
								switch (ushortData)
								{
									case 0x2010:
									case 0x2011:
									case 0x2012:
										{
											byteData = dataUtils.Unload8Bits(data, ref index, ref dataErr);
											break;
										}

									case 0x1405:
										{
											byteData = dataUtils.Unload8Bits(data, ref index, ref dataErr);
											if (!dataErr)
											{
												AddHandle(data, ref index, ref dataErr, ref msg);
												if (!dataErr)
												{
													byteData = dataUtils.Unload8Bits(data, ref index, ref dataErr);
													if (!dataErr)
													{
														msg += (string.Format(" RSSI\t\t: 0x{0:X2} ({1:D})\n", byteData, byteData));
													}
												}
											}
											break;
										}

									case 0xFC0E:
									case 0xFC0F:
									case 0xFC10:
										{
											byteData = dataUtils.Unload8Bits(data, ref index, ref dataErr);
											break;
										}
								}
							}
						}
						break;
					}

				///----------------------------------
				//CASE	:		HCI_BLE_EVENT
				//----------------------------------
				case ((UInt16)HCIEventCode.HCI_BLE_EVENT):
					{
						// Decoded only when the payload length is exactly 5: a handle count, a
						// skipped 16-bit field and a completed-packet count.
						if (length == 5)
						{
							byteData = dataUtils.Unload8Bits(data, ref index, ref dataErr);
							if (dataErr)
								break;

							msg += (string.Format(" NumOfHandles\t: 0x{0:X2} ({1:D})\n", byteData, byteData));

							ushortData = dataUtils.Unload16Bits(data, ref index, ref dataErr);

							if (dataErr)
								break;

							ushortData2 = dataUtils.Unload16Bits(data, ref index, ref dataErr);

							if (dataErr)
								break;
							msg += (string.Format(" PktsCompleted\t: 0x{0:X4} ({1:D})\n", ushortData2, ushortData2));
						}
						break;
					}

					#endregion HCI EVENT

				#region GATT MESSAGE

				//----------------------------------
				//CASE	:		HCI_GATT_EVENT
				//----------------------------------
				case ((UInt16)HCI_GATTMessages.HCI_GATT_EVENT):
					{
						// Every GATT event starts with a status byte; the link set-up and
						// tear-down cases below act only when it is 0.
						byte status = dataUtils.Unload8Bits(data, ref index, ref dataErr);
						if (dataErr)
							break;

						switch (eventOpcode)
						{
							//----------------------------------
							//CASE	:		ATT_HANDLE_VALUE_NOTI_EVENT
							//----------------------------------
							case ((UInt16)ATTMessageNotificationType.ATT_HANDLE_VALUE_NOTI_EVENT):
								{
									// A zero PDU length or a read error skips the value.
									byteData = UnloadAttMsgHeader(ref data, ref index, ref msg, ref dataErr);
									if ((byteData != 0) && !dataErr)
									{
										AddHandle(data, ref index, ref dataErr, ref msg);
										if (!dataErr)
										{
											// The value runs from index up to length − 3
											// inclusive, so l + 1 bytes are copied. Example: with
											// length 20, index is 6 after the status byte, the
											// header and the handle, so l = 11 and the 12 bytes
											// data[6] to data[17] go to the meter queue.
											int l = length - 3 - index;
											byte[] tmpbyte = new byte[l + 1];
											for (int i = 0; i <= l; i++)
											{
												tmpbyte[i] = data[index + i];
											}
											MeterRxDataHandler(tmpbyte, (uint)tmpbyte.Length);
											// The same bytes are read again only to log them, and
											// this also advances index past the value.
											msg += (string.Format(" Value\t\t: {0:S}\n", UnloadColonData(data, ref index, l + 1, ref dataErr)));
										}
									}
									break;
								}

							//----------------------------------
							//CASE	:		GAP_DEVICE_INIT_DONE_EVENT
							//----------------------------------
							case ((UInt16)GAPMessageNotificationType.GAP_DEVICE_INIT_DONE_EVENT):
								{
									bdAddrStr = UnloadDeviceAddr(data, ref bdAddr, ref index, false, ref dataErr);
									break;
								}

							//----------------------------------
							//CASE	:		GAP_DEVICE_DISCOVERY_DONE_EVENT
							//----------------------------------
							case ((UInt16)GAPMessageNotificationType.GAP_DEVICE_DISCOVERY_DONE_EVENT):
								{
									// Reads the device count, then for each device an event-type
									// byte, an address-type byte and a reversed address, logging
									// each. When all of them are read without error, the scan
									// window's animation is stopped.
									byteData = dataUtils.Unload8Bits(data, ref index, ref dataErr);
									if (dataErr)
										break;

									msg += (string.Format(" NumDevs\t: 0x{0:X2} ({1:D})\n", byteData, byteData));

									if (byteData > 0)
									{
										for (devIdx = 0; ((devIdx < byteData) && (!dataErr)); devIdx++)
										{
											LinkSlave linkSlave = new LinkSlave();

											msg += (string.Format(" Device #{0:D}\n", devIdx));
											byte tmpAddrType = dataUtils.Unload8Bits(data, ref index, ref dataErr);
											byte addrType = dataUtils.Unload8Bits(data, ref index, ref dataErr);

											msg += (string.Format(" AddrType\t: 0x{0:X2} ({1})\n", addrType, string.Format(" Addr\t\t: {0:S}\n", UnloadDeviceAddr(data, ref bdAddr, ref index, false, ref dataErr))));
											linkSlave.slaveBDA = bdAddr;
											linkSlave.addrBDA = "";
											linkSlave.addrType = (GAP_AddrType)addrType;
										}
										if (!dataErr)
										{
											scanWindow.stopStoryboard();
										}
									}

									break;
								}

							//----------------------------------
							//CASE	:		GAP_LINK_ESTABLISHED_EVENT
							//----------------------------------
							case ((UInt16)GAPMessageNotificationType.GAP_LINK_ESTABLISHED_EVENT):
								{
									// Field order: address type, address, handle, then interval,
									// latency, timeout and clock accuracy. The connection is
									// reported as soon as the handle is read, before the remaining
									// fields, and only when status is 0.
									byteData = dataUtils.Unload8Bits(data, ref index, ref dataErr);

									if (dataErr)
										break;

									bdAddrStr = UnloadDeviceAddr(data, ref bdAddr, ref index, false, ref dataErr);
									if (dataErr)
										break;

									msg += (string.Format(" DevAddr\t\t: {0:S}\n", bdAddrStr));

									ushortData = dataUtils.Unload16Bits(data, ref index, ref dataErr);

									if (dataErr)
										break;

									msg += (string.Format(" ConnHandle\t: 0x{0:X4} ({1:D})\n", ushortData, ushortData));

									if (status == 0x00)
									{
										ConnectInfo connectInfo = new ConnectInfo()
										{ handle = ushortData, addrType = byteData, bDA = bdAddrStr };
										// Runs synchronously on the UI thread, so IsConnect is
										// true before the next frame is parsed.
										OnConnectionNotify(connectInfo);
									}

									ushortData = dataUtils.Unload16Bits(data, ref index, ref dataErr);

									if (dataErr)
										break;

									msg += (string.Format(" ConnInterval\t: 0x{0:X4} ({1:D})\n", ushortData, ushortData));

									ushortData = dataUtils.Unload16Bits(data, ref index, ref dataErr);

									if (dataErr)
										break;

									msg += (string.Format(" ConnLatency\t: 0x{0:X4} ({1:D})\n", ushortData, ushortData));

									ushortData = dataUtils.Unload16Bits(data, ref index, ref dataErr);

									if (dataErr)
										break;

									msg += (string.Format(" ConnTimeout\t: 0x{0:X4} ({1:D})\n", ushortData, ushortData));

									byteData = dataUtils.Unload8Bits(data, ref index, ref dataErr);

									if (dataErr)
										break;

									msg += (string.Format(" ClockAccuracy\t: 0x{0:X2} ({1:D})\n", byteData, byteData));

									break;
								}

							//----------------------------------
							//CASE	:		GAP_LINK_TERMINATED_EVENT
							//----------------------------------
							case ((UInt16)GAPMessageNotificationType.GAP_LINK_TERMINATED_EVENT):
								{
									// Reads the handle and one more byte. When status is 0 it
									// reports the drop, which stops sampling and starts
									// ReconnectTimer.
									ushortData = dataUtils.Unload16Bits(data, ref index, ref dataErr);

									if (dataErr)
										break;

									msg += (string.Format(" ConnHandle\t: 0x{0:X4} ({1:D})\n", ushortData, ushortData));

									byteData = dataUtils.Unload8Bits(data, ref index, ref dataErr);

									if (dataErr)
										break;
									if (status == 0x00)
									{
										ConnectInfo connectInfo = new ConnectInfo() { handle = ushortData, bDA = "00:00:00:00:00:00", addrType = 0 };
										OnDisconnectionNotify(connectInfo);
									}

									break;
								}

							//----------------------------------
							//CASE	:		GAP_LINK_PARAM_UPDATE_EVENT
							//----------------------------------
							case ((UInt16)GAPMessageNotificationType.GAP_LINK_PARAM_UPDATE_EVENT):
								{
									// Skips the first 16-bit field and logs the next three.
									dataUtils.Unload16Bits(data, ref index, ref dataErr);
									if (dataErr)
										break;

									ushortData = dataUtils.Unload16Bits(data, ref index, ref dataErr);
									if (dataErr)
										break;

									msg += (string.Format(" ConnInterval\t: 0x{0:X4} ({1:D})\n", ushortData, ushortData));

									ushortData = dataUtils.Unload16Bits(data, ref index, ref dataErr);
									if (dataErr)
										break;

									msg += (string.Format(" ConnLatency\t: 0x{0:X4} ({1:D})\n", ushortData, ushortData));

									ushortData = dataUtils.Unload16Bits(data, ref index, ref dataErr);
									if (dataErr)
										break;

									msg += (string.Format(" ConnTimeout\t: 0x{0:X4} ({1:D})\n", ushortData, ushortData));
									break;
								}

							//----------------------------------
							//CASE	:		GAP_DEVICE_INFO_EVENT
							//----------------------------------
							case ((UInt16)GAPMessageNotificationType.GAP_DEVICE_INFO_EVENT):
								{
									// Only event type 0 is decoded; other types are logged with
									// the header text alone.
									byte eventType = dataUtils.Unload8Bits(data, ref index, ref dataErr);
									if (dataErr)
										break;

									if (eventType == 0)
									{
										byte addrType = dataUtils.Unload8Bits(data, ref index, ref dataErr);
										if (dataErr)
											break;

										msg += (string.Format(" AddrType\t: 0x{0:X2} ({1:S})\n", addrType, string.Format(" Addr\t\t: {0:S}\n", UnloadDeviceAddr(data, ref bdAddr, ref index, false, ref dataErr))));
										if (dataErr)
											break;

										byteData = dataUtils.Unload8Bits(data, ref index, ref dataErr);
										if (dataErr)
											break;

										msg += (string.Format(" Rssi\t\t: 0x{0:X2} ({1:D})\n", byteData, byteData));

										byte dataLength = dataUtils.Unload8Bits(data, ref index, ref dataErr);
										if (dataErr)
											break;

										msg += (string.Format(" DataLength\t: 0x{0:X2} ({1:D})\n", dataLength, dataLength));

										if (dataLength != 0)
										{
											string advData = UnloadColonData(data, ref index, dataLength, ref dataErr);
											msg += (string.Format(" Data\t\t: {0:S}\n", advData));
											if (!dataErr && (eventType == 0 || eventType == 4))
											{
												try
												{
													//广播数据中第9个字节之后为设备名称
													Regex nameRegex = new Regex("^[A-Za-z0-9-\\s ]+$");
													// The name comes from byte 9 onward, each hex pair
													// passed through Common.Chr. For example, 13
													// colon-separated bytes give a name from bytes 9–12.
													// The device is offered only if every character is a
													// letter, digit, hyphen or whitespace, and any parse
													// error drops it.
													string[] advBytes = advData.Split(':');
													if (advBytes.Length > 9)
													{
														StringBuilder bleName = new StringBuilder();
														for (int i = 9; i < advBytes.Length; i++)
														{
															bleName.Append(Common.Chr(Convert.ToInt32(advBytes[i], 16)));
														}
														if (nameRegex.IsMatch(bleName.ToString()))
														{
															LinkSlave linkSlave = new LinkSlave();
															// slaveBDA refers to the bdAddr array filled above;
															// AddSlaveDevice turns it into the addrBDA text.
															linkSlave.slaveBDA = bdAddr;
															linkSlave.addrBDA = "";
															linkSlave.bleName = bleName.ToString();
															linkSlave.addrType = (GAP_AddrType)addrType;
															AddSlaveDevice(linkSlave);
														}
													}
												}
												catch { }
											}
										}
									}
									break;
								}

							// Consumes one 16-bit field and logs nothing.
							case 0x060E:
								{
									dataUtils.Unload16Bits(data, ref index, ref dataErr);
									break;
								}

							//----------------------------------
							//CASE	:		ATT_MTU_SIZE_EVENT
							//----------------------------------
							case ((UInt16)ATTMessageNotificationType.ATT_MTU_SIZE_EVENT):
								{
									// Steps over the fields in turn and logs only the fifth, as
									// MaxEncKeySiz.
									dataUtils.Unload16Bits(data, ref index, ref dataErr);
									if (dataErr)
										break;

									dataUtils.Unload8Bits(data, ref index, ref byteData, ref dataErr);
									if (dataErr)
										break;

									dataUtils.Unload8Bits(data, ref index, ref byteData, ref dataErr);
									if (dataErr)
										break;

									dataUtils.Unload8Bits(data, ref index, ref byteData, ref dataErr);
									if (dataErr)
										break;

									byteData = dataUtils.Unload8Bits(data, ref index, ref dataErr);
									if (dataErr)
										break;

									msg += (string.Format(" MaxEncKeySiz\t: 0x{0:X4} ({1:D})\n", byteData, byteData));

									dataUtils.Unload8Bits(data, ref index, ref byteData, ref dataErr);

									break;
								}

							//----------------------------------
							//CASE	:		HCI_EXTENSION_CMD_COMPLETE_EVENT
							//----------------------------------
							case ((UInt16)HCI_OpCodes.HCI_EXTENSION_CMD_COMPLETE_EVENT):
								{
									// Reads the opcode that completed and a data length. A failed
									// discovery request, a discovery cancel, a link request or a
									// terminate request each set discoverConnectStatus back to
									// Idle.
									ushort opCode = dataUtils.Unload16Bits(data, ref index, ref dataErr);
									if (dataErr)
										break;

									msg += (string.Format(" OpCode\t\t: 0x{0:X4} ({1})\n", opCode, opCode));

									byteData = dataUtils.Unload8Bits(data, ref index, ref dataErr);
									if (dataErr)
										break;

									msg += (string.Format(" DataLength\t: 0x{0:X2} ({1:D})\n", byteData, byteData));

									switch (opCode)
									{
										//----------------------------------
										//CASE	:	GAP_DEVICE_DISCOVERY_REQUEST
										//----------------------------------
										case ((UInt16)HCIOpCode.GAP_DEVICE_DISCOVERY_REQUEST):
											{
												if (status != 0x00)
												{
													discoverConnectStatus = DiscoverConnectStatus.Idle;
												}
												break;
											}
										//----------------------------------
										//CASE	:	GAP_DEVICE_DISCOVERY_CANCEL
										//----------------------------------
										case ((UInt16)HCIOpCode.GAP_DEVICE_DISCOVERY_CANCEL):
											{
												discoverConnectStatus = DiscoverConnectStatus.Idle;
												break;
											}

										//----------------------------------
										//CASE	:	GAP_ESTABLISH_LINK_REQUEST
										//----------------------------------
										case ((UInt16)HCIOpCode.GAP_ESTABLISH_LINK_REQUEST):
											{
												discoverConnectStatus = DiscoverConnectStatus.Idle;
												break;
											}

										//----------------------------------
										//CASE	:	GAP_TERMINATE_LINK_REQUEST
										//----------------------------------
										case ((UInt16)HCIOpCode.GAP_TERMINATE_LINK_REQUEST):
											{
												discoverConnectStatus = DiscoverConnectStatus.Idle;
												break;
											}
										//----------------------------------
										//CASE	:	HCI_EXT_GET_NVINFO
										//----------------------------------
										case ((UInt16)HCIOpCode.HCI_EXT_GET_NVINFO):
											{
												// byteData holds the data length just read, and that
												// many bytes are logged.
												if (byteData > 0)
												{
													msg += (string.Format(" nvData\t\t: {0:S}\n", UnloadColonData(data, ref index, byteData, ref dataErr)));
												}
												break;
											}
									}

									break;
								}
						}
						break;
					}

					#endregion GATT MESSAGE
			}

			// The text goes through DisplayMsg as Info, which that method does not display.
			if (IsDebug)
			{
				DisplayMsg(MsgType.Info, "DisplayRxCmd:" + msg);
			}
		}

		/// <summary>
		/// Invoke blocks the ProcessRxProc thread until the UI is updated. Unchecking btnSampling
		/// saves any active recording, and ReconnectTimer then retries the stored address.
		/// </summary>
		private void OnDisconnectionNotify(ConnectInfo tmpDisconnectInfo)
		{
			Dispatcher.Invoke((Action)(() =>
			{
				IsConnect = false;
				IsParsing = false;
				meterLCD.IsConnect = false;
				btnSampling.IsChecked = false;
				ReconnectTimer.Start();
				string tmpstr = "Device Disconnected!  BDAddr = " + tmpDisconnectInfo.bDA;
				DisplayMsg(MsgType.Info, tmpstr);

			}));
		}

		/// <summary>
		/// Stores the link details; ReconnectTimer reuses connectInfo.bDA after a later drop.
		/// </summary>
		private void OnConnectionNotify(ConnectInfo tmpConnectInfo)
		{
			Dispatcher.Invoke((Action)(() =>
			{
				connectInfo = tmpConnectInfo;
				IsConnect = true;
				meterLCD.IsConnect = true;
				string tmpstr = "Device Connected!  BDAddr = " + connectInfo.bDA;
				DisplayMsg(MsgType.Info, tmpstr);
			}));
		}

		/// <summary>
		/// Turns the raw address bytes into colon text, using the same reversed order as
		/// DisplayRxCmd, and passes the device to the scan window's list.
		/// </summary>
		public void AddSlaveDevice(LinkSlave linkSlave)
		{
			bool dataErr = false;
			byte[] bdAddr = new byte[6];
			string bdAddrStr = "";
			int shift = 0;
			bdAddrStr = this.UnloadDeviceAddr(linkSlave.slaveBDA, ref bdAddr, ref shift, false, ref dataErr);
			linkSlave.addrBDA = bdAddrStr;
			if (scanWindow != null)
			{
				scanWindow.AddDevice(linkSlave);
			}
		}

		/// <summary>
		/// 再次启动程序时把本窗口调到前台
		/// </summary>
		public void BringToFront()
		{
			// Finds this window by its title; a minimized window is restored before it is raised.
			IntPtr handle = FindWindow(null, Title);
			if (IsIconic(handle))
				ShowWindowAsync(handle, SW_RESTORE);
			SetForegroundWindow(handle);
		}

		#region 定义

		/// <summary>
		/// Delegate types used to marshal calls onto the UI dispatcher.
		/// </summary>
		public delegate void DisplayMsgDelegate(MsgType msgType, string msg);

		public delegate bool HandleRxTxMessageDelegate(RxTxMgrData rxTxMgrData);

		private delegate void RxDataHandlerDelegate(byte[] data, uint length);

		private delegate void USBMonitorBeginInvokeDelegate();

		/// <summary>
		/// Converts each row with an explicit cast to Cut_ListData, keeping list order.
		/// </summary>
		public static IList<Cut_ListData> ToResultModelLst(IList<ListData> lst)
		{
			IList<Cut_ListData> result = new List<Cut_ListData>();
			foreach (var item in lst) result.Add((Cut_ListData)item);
			return result;
		}
		/// <summary>
		/// Exports the current table without stopping sampling. meterLCD.DataCount picks the row
		/// model: 1 uses Cut_ListData rows, 2 or more uses full ListData rows, and 0 or less writes
		/// no file even after the dialog is confirmed. FilterIndex 1, 2 and 3 select xlsx, csv and
		/// txt.
		/// </summary>
		private void btnxls_Click(object sender, RoutedEventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "*.xlsx|*.xlsx|*.csv|*.csv|*.txt|*.txt";
			saveFileDialog.FileName = "Record" + DateTime.Now.ToString("yyyyMMddHHmm");
			if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				if (meterLCD.DataCount == 1)
				{
					ModelHandler<Cut_ListData> modelRes = new ModelHandler<Cut_ListData>();
					// Snapshot of the rows at the moment of export.
					IList<Cut_ListData> tmpList = ToResultModelLst(ObsCollect.ToList());
					DataTable tmpDataTable = modelRes.FillDataTable(tmpList.ToList());
					switch (saveFileDialog.FilterIndex)
					{
						//后缀为xlsx，使用NPOI插件完成
						case 1:
							NPOIHelper.ExportDTtoExcel(tmpDataTable, null, saveFileDialog.FileName);
							break;

						//后缀为csv，使用类CsvHelper.cs完成
						case 2:
							CsvHelper.dt2csv(tmpDataTable, saveFileDialog.FileName);
							break;
						//后缀为txt，使用类TxtHelper.cs完成
						case 3:
							TxtHelper.dt2txt(tmpDataTable, saveFileDialog.FileName);
							break;
					}
				}
				if (meterLCD.DataCount >= 2)
				{
					ModelHandler<ListData> modelRes = new ModelHandler<ListData>();
					DataTable tmpDataTable = modelRes.FillDataTable(ObsCollect.ToList());
					switch (saveFileDialog.FilterIndex)
					{
						//后缀为xlsx，使用NPOI插件完成
						case 1:
							NPOIHelper.ExportDTtoExcel(tmpDataTable, null, saveFileDialog.FileName);
							break;

						//后缀为csv，使用类CsvHelper.cs完成
						case 2:
							CsvHelper.dt2csv(tmpDataTable, saveFileDialog.FileName);
							break;
						//后缀为txt，使用类TxtHelper.cs完成
						case 3:
							TxtHelper.dt2txt(tmpDataTable, saveFileDialog.FileName);
							break;
					}
				}
			}
		}
		#endregion 定义
	}
}
