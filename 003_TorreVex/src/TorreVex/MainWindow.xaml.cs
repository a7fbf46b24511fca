/*
 * Runs the main window of a thermal (IR) image viewer. Each opened image becomes a tab whose
 * TabPage holds an image view, a data view and a report view. The toolbar handlers switch the
 * selected tab between these views by handing it the page's IrPic control and recording the view
 * in page.Index. Images can be opened from a file dialog through a worker thread that passes each
 * tab creation to the dispatcher, from paths given to the constructor, or from a saved report RTF
 * whose embedded base64 header is parsed back into report fields. Units, colors and report headers
 * move through xmlConfig and the static Templates class, which setinfo and ProReport fill before
 * RTFheard writes PDF, RTF or Excel output. At load, a separate thread checks a downloaded update
 * list and offers the update on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Wpf.Controls;
using System.Data;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IRColorView;
using IRImageView;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Collections;
using System.Windows.Shell;
using itext_4._2._0;
using TabItem = Wpf.Controls.TabItem;

namespace TorreVex
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// GDI import used by BitmapToImageSource to release the HBITMAP handle that
        /// Bitmap.GetHbitmap creates; it returns false when the handle cannot be freed.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Window bounds saved by btnMax_Click_1 just before it stretches the window over the work
        /// area, and put back on the next click of the same button.
        /// </summary>
        private Rect rcnormal;
        /// <summary>
        /// Image paths handed to the second constructor; mainWindow_Loaded_1 opens each of them
        /// once the window has loaded, so this stays unset when the parameterless constructor is
        /// used.
        /// </summary>
        private string[] openPath;
        private List<TabItem> listTab;

        #region 最大化最小化

        /// <summary>
        /// Progress window shared between btnOpen_Click_1, which creates and shows it, and the
        /// uiUpdata worker, which advances and finally closes it through the dispatcher.
        /// </summary>
        private ProgressWin pro = null;
        /// <summary>
        /// True while the window has its saved normal bounds; btnMax_Click_1 flips it on each click
        /// to choose between maximizing and restoring.
        /// </summary>
        private bool flag = true;

        #endregion

        /// <summary>
        /// InitializeComponent must run first so that Tabcontrol exists before MainWindowInit
        /// subscribes to its events; the update check is deferred to Loaded so the window is shown
        /// before any network work starts.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            listTab = new List<TabItem>();

            MainWindowInit();
            Loaded += new RoutedEventHandler(MainWindow_Loaded);
        }

        /// <summary>
        /// Runs ThreadUpdate on its own thread so that the download and the XML version check do
        /// not block the UI; the thread is not marked as background.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Thread thd = new Thread(ThreadUpdate);  //开启线程
            thd.Start();
        }

        /// <summary>
        /// Opens a single image as a new tab. The path is first probed with a throwaway
        /// IRPictureBoxLibrary, and only if OpenImage succeeds is a TabPage built for it. No check
        /// is made for a tab that already holds the same path.
        /// </summary>
        public void MainWindow_addPic(string pic)
        {
            IRPictureBoxLibrary irPic = new IRPictureBoxLibrary();

            if (irPic.OpenImage(pic))
            {
                TabItem tabItem = new TabItem();
                tabItem.Value = pic;
                TextBlock tb = new TextBlock();
                // The tab header shows only the file name, trimmed with an ellipsis and kept on
                // one line, while the full path stays in tabItem.Value for the duplicate checks
                // elsewhere.
                tb.Text = Path.GetFileName(tabItem.Value.ToString());
                tb.TextTrimming = TextTrimming.CharacterEllipsis;
                tb.TextWrapping = TextWrapping.NoWrap;
                tabItem.Header = tb;
                tabItem.Content = new TabPage(tabItem.Value.ToString());
                Tabcontrol.Items.Add(tabItem);
                // btnImg_Click_1 acts on Tabcontrol.SelectedContent, so the image view is applied
                // to the new tab only when adding it made it the selection.
                btnImg_Click_1(null, new RoutedEventArgs());
                btnImg.IsChecked = true;
            }
        }



        // 开启线程实施方法
        public void ThreadUpdate()
        {
            // Reads the server base Url from config, downloads UpdateList.xml into a per-product
            // folder under the Temp directory, compares versions with CheckForUpdate, and shows
            // the IsUpdate window on the UI thread when a newer version is reported.
            bool isUpdate = false;  //是否更新

            string url = string.Empty;
            string autoUpdaterPath = string.Empty;
            String serverXmlFile = string.Empty;
            xmlConfig config = new xmlConfig();
            url = config.ReadConfig("Url");
            // 获取服务器端系统配置文件
            AppUpdater service = new AppUpdater();
            // The update list is always fetched as UpdateList.xml directly below the configured
            // Url.
            service.UpdaterUrl = url + "/UpdateList.xml";
            try
            {
                // The folder is the Temp variable plus "\_" plus the Product setting plus a
                // trailing backslash; for Product "Abc" that is "<Temp>\_Abc\". Any exception from
                // building this path or from downloading is swallowed, and the existence check
                // below then decides whether to continue.
                autoUpdaterPath = System.Environment.GetEnvironmentVariable("Temp") + "\\_" + config.ReadConfig("Product") + "\\";
                service.DownAutoUpdateFile(autoUpdaterPath);
            }
            catch { }

            serverXmlFile = autoUpdaterPath + "\\UpdateList.xml";
            // With no list file on disk the thread simply ends without prompting; a list left in
            // the same folder by an earlier run also passes this check even when this run's
            // download failed.
            if (!System.IO.File.Exists(serverXmlFile))
                return;
            isUpdate = service.CheckForUpdate(serverXmlFile);        // 比较版本号
            if (isUpdate)
            {
                // WPF windows must be created and shown on the dispatcher thread, so the dialog is
                // built inside Dispatcher.Invoke, which blocks this worker until the lambda has
                // run.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    IsUpdate dig = new IsUpdate();
                    dig.Owner = this;
                    dig.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    dig.ShowInTaskbar = false;
                    // Version and change text are read from the downloaded list; the dialog is
                    // shown modeless, owned by and centered on the main window.
                    XmlFiles files = new XmlFiles(serverXmlFile);
                    string version = files.GetNodeValue("AutoUpdater/Application/Version");
                    string content = files.GetNodeValue("AutoUpdater/Content");
                    dig.lblVersions.Content = string.Format("Latest version:V{0} ", version);
                    dig.lblContent.Content = content;
                    dig.Show();
                }));
            }
        }

        //以启动方式打开图片
        public MainWindow(string[] s)
        {
            // Same initialization as the default constructor, but Loaded is hooked to open the
            // given paths instead of starting the update check, so no update check runs on this
            // path.
            InitializeComponent();
            MainWindowInit();
            openPath = s;
            Loaded += new RoutedEventHandler(mainWindow_Loaded_1);

        }


        /// <summary>
        /// Wires the tab closing and closed events and copies the configured length and temperature
        /// units into the static Templates, which the report and temperature code read later.
        /// </summary>
        private void MainWindowInit()
        {
            Tabcontrol.TabItemClosing += new EventHandler<TabItemCancelEventArgs>(Tabcontrol_TabItemClosing);
            Tabcontrol.TabItemClosed += new EventHandler<TabItemEventArgs>(tabControl_TabItemClosed);
            xmlConfig config = new xmlConfig();
            Templates.LengthUnit = config.ReadConfig("LengthUnit");
            Templates.TempUnit = config.ReadConfig("TempUnit");
            // PdfTempUnit keeps "°F" and "K" as they are; any other value, including an empty or
            // missing setting, falls back to "°C".
            switch (Templates.TempUnit)
            {
                case "°F":
                    Templates.PdfTempUnit = "°F";
                    break;
                case "K":
                    Templates.PdfTempUnit = "K";
                    break;
                default:
                    Templates.PdfTempUnit = "°C";
                    break;
            }
        }


        #region  顶部栏按钮


        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Maximizes through WindowState, unlike btnMax_Click_1, which resizes the window by
            // hand.
            this.WindowState = System.Windows.WindowState.Maximized;
        }


        /// <summary>
        /// 顶部栏关闭按钮事件
        /// </summary>
        private void btnClose_Click_1(object sender, RoutedEventArgs e)
        {
            // The Quit confirmation is asked only while at least one tab is open.
            // Environment.Exit(0) ends the process at once, so window Closing handlers do not run
            // and any worker threads are stopped with it.
            if (Tabcontrol.Items.Count != 0)
            {
                Quit quit = new Quit();
                quit.ShowInTaskbar = false;
                quit.Owner = this;
                quit.ShowDialog();

                if (quit.DialogResult == true)
                {
                    System.Environment.Exit(0);
                }
            }
            else
            {
                System.Environment.Exit(0);
            }
        }


        //顶部栏最大化按钮事件
        private void btnMax_Click_1(object sender, RoutedEventArgs e)
        {
            // Manual maximize: saves the current bounds in rcnormal, then places the window at
            // (0,0) sized to SystemParameters.WorkArea, which leaves out the taskbar. The else
            // branch restores rcnormal, and each branch swaps the button style key so the icon
            // matches the next action.
            if (flag)
            {
                rcnormal = new Rect(this.Left, this.Top, this.Width, this.Height);
                this.Top = 0;
                this.Left = 0;
                this.Width = System.Windows.SystemParameters.WorkArea.Width;
                this.Height = System.Windows.SystemParameters.WorkArea.Height;
                btnMax.SetResourceReference(StyleProperty, "maxButton");
                flag = false;
            }
            else
            {
                this.Left = rcnormal.Left;
                this.Top = rcnormal.Top;
                this.Width = rcnormal.Width;
                this.Height = rcnormal.Height;
                btnMax.SetResourceReference(StyleProperty, "normalButton");
                flag = true;
            }
        }

        private void btnMin_Click_1(object sender, RoutedEventArgs e)
        {
            // Minimizes through WindowState; this does not touch flag or rcnormal.
            this.WindowState = System.Windows.WindowState.Minimized;
        }


        #endregion

        /// <summary>
        /// 菜单栏切换按钮按下事件
        /// </summary>
        private void btnImg_Click_1(object sender, RoutedEventArgs e)
        {
            // Switches the selected tab to image view, hiding the report toolbar first.
            // SelectedContent is null when no tab is selected, and the body below is then skipped.
            ReportBtn.Visibility = Visibility.Hidden;

            object obj = Tabcontrol.SelectedContent;
            TabPage page = (TabPage)obj;



            if (page != null)
            {
                // The same IrPic instance is given to whichever view is shown, so the picture and
                // data views display one image control with the same drawn objects and palette.
                page.PicPage.wifIR.Child = page.IrPic;

                //相同色标
                page.PicPage.ColorType = page.IrPic.ColorType;

                // Blend mode 2 is used when the image is merged or carries a visible-light image.
                // Its IR transparency is the slider's distance from its maximum; for example,
                // Maximum 100 and Value 30 give 70. Otherwise the IR and visible labels and the
                // slider are hidden.
                if (page.IrPic.IsMerge || page.IrPic.VisibleImage != null)
                {
                    page.IrPic.ImageShowType = 2;
                    page.IrPic.IrTransparency = (int)(page.PicPage.slider.Maximum - page.PicPage.slider.Value);

                }
                else
                {
                    page.PicPage.lblIR.Visibility = Visibility.Hidden;
                    page.PicPage.lblVisible.Visibility = Visibility.Hidden;
                    page.PicPage.slider.Visibility = Visibility.Hidden;
                }
                // In image view, drawn measurement objects are hidden and the temperature under
                // the mouse is shown.
                page.IrPic.ShowDrawObj = false;
                page.IrPic.ShowIrObjType = IRObjShowType.None;
                page.irPic.ShowMouseTemp = true;
                page.frame.Content = page.PicPage;
                // Index 0 records the current view so that Tabcontrol_SelectionChanged can check
                // the matching toolbar button when this tab is selected again.
                page.Index = 0;
                page.tabSet.Visibility = Visibility.Visible;
                page.viewBox.Visibility = Visibility.Visible;
            }

        }


        /// <summary>
        /// Switches the selected tab to data view: plain display mode 0, with all measurement
        /// objects drawn, and Index 1 recorded for Tabcontrol_SelectionChanged.
        /// </summary>
        private void btnData_Click_1(object sender, RoutedEventArgs e)
        {
            ReportBtn.Visibility = Visibility.Hidden;

            object obj = Tabcontrol.SelectedContent;
            TabPage page = (TabPage)obj;

            if (page != null)
            {
                page.DataPage.wifIR.Child = page.IrPic;

                //相同色标
                page.DataPage.ColorType = page.IrPic.ColorType;

                //读取config文件，赋值
                xmlConfig config = new xmlConfig();
                // The highlight color for a selected object is the SelectColor setting in HTML
                // notation, such as "#FF0000", parsed by ColorTranslator.FromHtml.
                page.IrPic.DrawIRobjSelectColor = ColorTranslator.FromHtml(config.ReadConfig("SelectColor"));

                page.IrPic.ImageShowType = 0;
                page.IrPic.ShowDrawObj = true;
                page.IrPic.ShowIrObjType = IRObjShowType.All;
                page.frame.Content = page.DataPage;
                page.Index = 1;
                page.tabSet.Visibility = Visibility.Visible;
                page.viewBox.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Switches the selected tab to report view. The report toolbar is shown, and tabSet and
        /// viewBox are collapsed.
        /// </summary>
        private void btnReport_Click_1(object sender, RoutedEventArgs e)
        {
            ReportBtn.Visibility = Visibility.Visible;

            object obj = Tabcontrol.SelectedContent;
            TabPage page = (TabPage)obj;

            if (page != null)
            {
                //repor图片等于irPic处理的图片
                page.ReportPage.ImgIR.Source = page.GetImageBrushFrom_PResource(page.IrPic.IrImage);
                // The report images are copied from IrPic's current IR and visible images each
                // time the view is entered, so the report shows the image state at the moment of
                // switching.
                page.ReportPage.ImgVisible.Source = page.GetImageBrushFrom_PResource(page.IrPic.VisibleImage);
                // Index 2 makes Tabcontrol_SelectionChanged select the report button and show
                // ReportBtn when the tab is selected again.
                page.Index = 2;
                page.frame.Content = page.ReportPage;
                ReportBtn.Visibility = Visibility.Visible;
                page.tabSet.Visibility = Visibility.Collapsed;
                page.viewBox.Visibility = Visibility.Collapsed;
            }

        }

        private void btnOpen_Click_1(object sender, RoutedEventArgs e)
        {
            #region 打开图片
            System.Windows.Forms.OpenFileDialog openFile = new System.Windows.Forms.OpenFileDialog();

            xmlConfig config = new xmlConfig();
            // The filter is built from the '|' separated ImgType setting. For "jpg|bmp" it becomes
            // "All IR Image|*.jpg|*.bmp|*.bmp", so the first type appears only under the "All IR
            // Image" label; a single "jpg" gives "*.jpg|*.jpg".
            string imgType = config.ReadConfig("ImgType");
            string[] imgs = imgType.Split('|');
            if (imgs.Length == 1)
                openFile.Filter = string.Format("*.{0}|*.{0}", imgs[0]);
            else
            {
                openFile.Filter = string.Format("All IR Image|*.{0}", imgs[0]);
                for (int i = 1; i < imgs.Length; i++)
                {
                    openFile.Filter += string.Format("|*.{0}|*.{0}", imgs[i]);
                }
            }

            // Several files can be picked at once; the progress bar maximum is the number of
            // chosen files.
            openFile.Multiselect = true;
            if (openFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                //多线程处理并批量打开图片
                pro = new ProgressWin();
                pro.Owner = this;
                pro.ShowInTaskbar = false;
                pro.Topmost = true;
                pro.testPro.Maximum = openFile.FileNames.Length;
                pro.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                pro.Show();

                // The chosen file names are passed to uiUpdata as its thread parameter, so the
                // dialog returns at once while tabs are added one by one.
                ParameterizedThreadStart pts = new ParameterizedThreadStart(uiUpdata);
                Thread threUI = new Thread(pts);
                threUI.Start(openFile.FileNames);
            }
            #endregion
        }

        /// <summary>
        /// Opens each path in order. For each path, one Dispatcher.Invoke scans the tabs on the UI
        /// thread for the same path, and a second one builds the TabPage and tab there when none
        /// was found. Invoke is synchronous, so the flag is settled before the second call reads
        /// it, and files are added in the order given. When called on the UI thread, as
        /// btnReportOpen_Click_1 does, both calls still complete before each Invoke returns.
        /// </summary>
        private void uiUpdata(object c)
        {
            string[] names = (string[])c;

            // The per-path local flag shadows the window's flag field and starts false for every
            // file.
            foreach (var s in names)
            {
                //循环检查已打开未处理图片，防止重复数据
                bool flag = false;

                //onetime:照片已打开但未处理，查找
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    foreach (TabItem o in Tabcontrol.Items)
                    {
                        if (o.Value.ToString() == s)
                        {
                            flag = true;
                        }
                    }
                }));

                //开启Ui线程
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    if (!flag)
                    {
                        // The TabPage constructor loads the file; when IsOpen is false no tab is
                        // added, but the progress bar still advances for that file.
                        TabPage page = new TabPage(s);
                        if (page.IsOpen)
                        {
                            TabItem tabItem = new TabItem();
                            tabItem.Value = s;
                            TextBlock tb = new TextBlock();
                            tb.Text = Path.GetFileName(tabItem.Value.ToString());
                            tb.TextTrimming = TextTrimming.CharacterEllipsis;
                            tb.TextWrapping = TextWrapping.NoWrap;
                            tabItem.Header = tb;
                            tabItem.Content = page;
                            Tabcontrol.Items.Add(tabItem);

                            btnImg_Click_1(null, new RoutedEventArgs());
                            btnImg.IsChecked = true;
                        }

                        if (pro != null)
                        {
                            pro.testPro.Value += 1;
                            // The label shows the share of files handled; for example, 1 of 3
                            // gives 33.33, formatted with "0" as "33%".
                            pro.testlbl.Content = (pro.testPro.Value * 100 / pro.testPro.Maximum).ToString("0") + '%';
                        }
                    }
                }));
            }

            // The progress window is closed on the UI thread after the last path, and the pro
            // field keeps referring to it afterwards.
            if (pro != null)
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(pro.Close));
        }

        private void Label_MouseLeftButtonDown_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Lets the user drag the window by this label; DragMove is valid only while the left
            // button is down, which this event guarantees.
            this.DragMove();
        }

        /// <summary>
        /// 快捷工具栏保存按钮
        /// </summary>
        private void btnSave_Click_1(object sender, RoutedEventArgs e)
        {
            // Saves only after the SaveWindow dialog returns true, then refreshes the tab's irImg
            // preview from the saved IrPic image.
            SaveWindow save = new SaveWindow();
            save.ShowInTaskbar = false;
            save.Owner = this;
            save.ShowDialog();
            if (save.DialogResult == true)
            {
                object obj = Tabcontrol.SelectedContent;

                TabPage page = (TabPage)obj;
                if (page != null)
                {
                    page.IrPic.SaveImage();
                    page.irImg.Source = page.GetImageBrushFrom_PResource(page.IrPic.IrImage);
                }
            }
        }

        /// <summary>
        /// 快捷工具栏设置按钮
        /// </summary>
        #region 开启设置窗口
        private void btnSet_Click_1(object sender, RoutedEventArgs e)
        {
            // After the settings dialog closes, whatever its result, every open tab is reloaded
            // from config: drawing colors, lock and the temperature display flags.
            SetDialog dialog = new SetDialog();
            dialog.Owner = this;
            dialog.ShowInTaskbar = false;
            dialog.ShowDialog();
            //读取config文件，赋值
            for (int i = 0; i < Tabcontrol.Items.Count; i++)
            {
                TabItem tabItem = (TabItem)Tabcontrol.Items[i];
                TabPage page = (TabPage)tabItem.Content;

                xmlConfig config = new xmlConfig();
                // Colors are parsed with ColorTranslator.FromHtml. Lock and the Show flags go
                // through Convert.ToBoolean, which accepts "True" or "False" in any letter case
                // and throws FormatException for other text.
                page.IrPic.DrawIRobjColor = ColorTranslator.FromHtml(config.ReadConfig("UnSelColor"));
                page.IrPic.DrawIRobjSelectColor = ColorTranslator.FromHtml(config.ReadConfig("SelectColor"));
                page.IrPic.MaxTempColor = ColorTranslator.FromHtml(config.ReadConfig("MaxTempColor"));
                page.IrPic.MinTempColor = ColorTranslator.FromHtml(config.ReadConfig("MinTempColor"));
                page.IrPic.DrawIRRecColor = ColorTranslator.FromHtml(config.ReadConfig("BorderColor"));
                page.IrPic.DoubleLock = Convert.ToBoolean(config.ReadConfig("Lock"));
                page.IrPic.ShowTemp = Convert.ToBoolean(config.ReadConfig("ShowTemp"));
                page.IrPic.ShowDefaulMaxMin = true;
                page.IrPic.ShowRectMaxTemp = Convert.ToBoolean(config.ReadConfig("ShowMaxTemp"));
                page.IrPic.ShowRectMinTemp = Convert.ToBoolean(config.ReadConfig("ShowMinTemp"));
                bool isChange = false;
                TempType tempType;
                // Maps the global Templates.TempUnit to TempType, with any unknown text treated as
                // Celsius; the comparison below relies on TempUnit already holding the chosen
                // unit.
                switch (Templates.TempUnit)
                {
                    case "°C":
                        tempType = TempType.C;
                        break;
                    case "°F":
                        tempType = TempType.F;
                        break;
                    case "K":
                        tempType = TempType.K;
                        break;
                    default:
                        tempType = TempType.C;
                        break;
                }
                // The conversions below run only when the tab's temperature type actually changes,
                // so reopening settings without a unit change leaves all values untouched.
                if (page.IrPic.IrTempType != tempType)
                {
                    page.IrPic.IrTempType = tempType;
                    isChange = true;
                }
                //更新温度点数值
                if (isChange)
                {
                    // Relists the measured points, then rewrites the level span labels in both
                    // views through Templates.GetTemp, with one decimal and the new unit suffix.
                    page.UpdataListViewDataAll();
                    page.PicPage.lblMax.Content = (Templates.GetTemp(page.IrPic.IRImageLibrary.LevelSpanMaxTemp)).ToString("0.0") + Templates.TempUnit;
                    page.PicPage.lblMin.Content = (Templates.GetTemp(page.IrPic.IRImageLibrary.LevelSpanMinTemp)).ToString("0.0") + Templates.TempUnit;
                    page.DataPage.lblMax.Content = (Templates.GetTemp(page.IrPic.IRImageLibrary.LevelSpanMaxTemp)).ToString("0.0") + Templates.TempUnit;
                    page.DataPage.lblMin.Content = (Templates.GetTemp(page.IrPic.IRImageLibrary.LevelSpanMinTemp)).ToString("0.0") + Templates.TempUnit;
                    //更新报告数值
                    page.TextNum2.Num = Templates.GetTemp(page.TextNum2.Num, page.TextNum2.Unit);
                    // Each report field is converted from its own stored Unit into the global
                    // unit, and only then is Unit overwritten; setting Unit first would make the
                    // conversion start from the new unit.
                    page.TextNum2.Unit = Templates.TempUnit;
                    page.TextNum3.Num = Templates.GetTemp(page.TextNum3.Num, page.TextNum3.Unit);
                    page.TextNum3.Unit = Templates.TempUnit;
                    page.TextNum5.Num = Templates.GetLength(page.TextNum5.Num, page.TextNum5.Unit);
                    page.TextNum5.Unit = Templates.LengthUnit;
                    //
                    float minNum = page.minTemp.Num;
                    // Each Num is saved before its MinNum and MaxNum are rewritten and is then
                    // converted from that saved value, so the bound updates in between cannot
                    // change the number being converted.
                    float maxNum = page.maxTemp.Num;
                    float minxAnalysis1 = page.minAnalysis1.Num;
                    float maxAnalysis1 = page.maxAnalysis1.Num;
                    float minxAnalysis2 = page.minAnalysis2.Num;
                    float maxAnalysis2 = page.maxAnalysis2.Num;

                    //温度
                    page.minTemp.MinNum = Templates.GetTemp(page.minTemp.MinNum, page.minTemp.Unit);
                    page.minTemp.MaxNum = Templates.GetTemp(page.minTemp.MaxNum, page.minTemp.Unit);
                    page.minTemp.Num = Templates.GetTemp(minNum, page.minTemp.Unit);
                    page.minTemp.Unit = Templates.TempUnit;
                    page.maxTemp.MinNum = Templates.GetTemp(page.maxTemp.MinNum, page.maxTemp.Unit);
                    page.maxTemp.MaxNum = Templates.GetTemp(page.maxTemp.MaxNum, page.maxTemp.Unit);
                    page.maxTemp.Num = Templates.GetTemp(maxNum, page.maxTemp.Unit);
                    page.maxTemp.Unit = Templates.TempUnit;

                    page.minAnalysis1.MinNum = Templates.GetTemp(page.minAnalysis1.MinNum, page.minAnalysis1.Unit);
                    page.minAnalysis1.MaxNum = Templates.GetTemp(page.minAnalysis1.MaxNum, page.minAnalysis1.Unit);
                    page.minAnalysis1.Num = Templates.GetTemp(minxAnalysis1, page.minAnalysis1.Unit);
                    page.minAnalysis1.Unit = Templates.TempUnit;
                    page.maxAnalysis1.MinNum = Templates.GetTemp(page.maxAnalysis1.MinNum, page.maxAnalysis1.Unit);
                    page.maxAnalysis1.MaxNum = Templates.GetTemp(page.maxAnalysis1.MaxNum, page.maxAnalysis1.Unit);
                    page.maxAnalysis1.Num = Templates.GetTemp(maxAnalysis1, page.maxAnalysis1.Unit);
                    page.maxAnalysis1.Unit = Templates.TempUnit;

                    page.minAnalysis2.MinNum = Templates.GetTemp(page.minAnalysis2.MinNum, page.minAnalysis2.Unit);
                    page.minAnalysis2.MaxNum = Templates.GetTemp(page.minAnalysis2.MaxNum, page.minAnalysis2.Unit);
                    page.minAnalysis2.Num = Templates.GetTemp(minxAnalysis2, page.minAnalysis2.Unit);
                    page.minAnalysis2.Unit = Templates.TempUnit;
                    page.maxAnalysis2.MinNum = Templates.GetTemp(page.maxAnalysis2.MinNum, page.maxAnalysis2.Unit);
                    page.maxAnalysis2.MaxNum = Templates.GetTemp(page.maxAnalysis2.MaxNum, page.maxAnalysis2.Unit);
                    page.maxAnalysis2.Num = Templates.GetTemp(maxAnalysis2, page.maxAnalysis2.Unit);
                    page.maxAnalysis2.Unit = Templates.TempUnit;

                    // Redraws the data page chart after every value is in the new unit.
                    page.DataPage.UpdataZedGraph();
                }
            }
        }
        #endregion

        private void btnReportReset_Click_1(object sender, RoutedEventArgs e)
        {
            // Clears the report fields of every open tab, not only the selected one, and does
            // nothing when no tab is selected.
            if (Tabcontrol.SelectedContent != null)
            {
                foreach (var item in Tabcontrol.Items)
                {
                    TabItem tabItem = item as TabItem;
                    object obj = tabItem.Content;
                    TabPage page = (TabPage)obj;

                    page.ReportPage.Clear();
                }
            }
        }

        private void btnReportPreview_Click_1(object sender, RoutedEventArgs e)
        {
            // 把当前页的报告写入临时PDF并打开
            if (Tabcontrol.SelectedContent != null)
            {
                // Preview of the selected tab only: a single RmaImage keyed by the image path,
                // carrying the description and comment from the report text boxes.
                TabPage page = (TabPage)Tabcontrol.SelectedContent;
                RmaImage im = new RmaImage(page.Value, "");
                im.Description = page.ReportPage.txtMeasure.Text;
                im.Comment = page.ReportPage.txtComment.Text;
                Dictionary<string, RmaImage> s = new Dictionary<string, RmaImage>();
                s.Add(page.Value, im);
                // The preview goes to the temp folder as "<image name>_preview.pdf", so "a.jpg"
                // gives "a_preview.pdf"; a later preview of the same image name overwrites it.
                Templates.Savepath = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(page.Value) + "_preview.pdf");
                // setinfo must run before WpfCreatePDF because the PDF writer reads the header
                // fields from the static Templates; the finished file is then opened with the
                // system's default PDF handler.
                setinfo(page);
                new RTFheard().WpfCreatePDF(s);
                System.Diagnostics.Process.Start(Templates.Savepath);
            }
        }

        /// <summary>
        /// Creates every missing folder on the path except the last segment, which is taken as the
        /// file name. "D:\r\x\f.pdf" checks "D:\", "D:\r\" and "D:\r\x\" in turn. Nothing is done
        /// when the file already exists.
        /// </summary>
        private void CreateDirtory(string path)
        {
            if (!File.Exists(path))
            {
                string[] strs = path.Split('\\');
                string dirPath = string.Empty;
                for (int i = 0; i < strs.Length - 1; i++)
                {
                    dirPath = dirPath + strs[i].Trim() + @"\";
                    if (!Directory.Exists(dirPath))
                        Directory.CreateDirectory(dirPath);
                }
            }
        }


        /// <summary>
        /// Builds a multi-image report from every tab that is selected or ctrl-selected, keyed by
        /// image path, with trailing whitespace trimmed from description and comment. Font, logo
        /// and project name are then set in Templates, and RTFheard writes PDF or RTF; any other
        /// FileType does nothing. Callers run setinfo first so the other header fields are already
        /// in Templates.
        /// </summary>
        public void ProReport(FileType type)
        {
            if (Tabcontrol.SelectedContent != null)
            {
                Dictionary<string, ProReportMsg> s = new Dictionary<string, ProReportMsg>();
                foreach (var item in Tabcontrol.Items)
                {
                    TabItem tabItem = item as TabItem;
                    if (tabItem.IsSelected || tabItem.IsCtrlSelected)
                    {
                        object obj = tabItem.Content;
                        TabPage page = (TabPage)obj;
                        reportPage repo = page.ReportPage;
                        ProReportMsg pr = new ProReportMsg();
                        pr.IrImgPath = tabItem.Value.ToString();
                        pr.Description = repo.txtMeasure.Text.TrimEnd();
                        pr.Comment = repo.txtComment.Text.TrimEnd();
                        // Dictionary.Add throws ArgumentException if two tabs hold the same path.
                        s.Add(tabItem.Value.ToString(), pr);
                    }
                }
                xmlConfig config = new xmlConfig();
                // Chinese variants use SimSun, Korean uses gulim, and every other language, known
                // or not, uses Arial.
                switch (config.ReadConfig("Language"))
                {
                    case "zh-CN":
                        Templates.fontName = "SimSun";
                        break;
                    case "zh-TW":
                        Templates.fontName = "SimSun";
                        break;
                    case "en-US":
                        Templates.fontName = "Arial";
                        break;
                    case "ko-KR":
                        Templates.fontName = "gulim";
                        break;
                    case "de":
                        Templates.fontName = "Arial";
                        break;
                    case "ru-RU":
                        Templates.fontName = "Arial";
                        break;
                    default:
                        Templates.fontName = "Arial";
                        break;
                }

                //基本信息
                if (Tabcontrol.SelectedContent != null)
                {
                    object obj = Tabcontrol.SelectedContent;

                    TabPage page = (TabPage)obj;
                    // The logo is converted only when the report page has one; otherwise
                    // Templates.Logo keeps whatever value it already held.
                    if (page.ReportPage.ImgLogo.Source != null)
                    {
                        Templates.Logo = this.ImageSourceToImage(page.ReportPage.ImgLogo.Source);
                    }
                    Templates.ProjectName = page.ReportPage.txtData1.Text.Trim();
                }

                RTFheard pdf = new RTFheard();
                switch (type)
                {
                    case FileType.PDF:
                        pdf.ProReportPDF(s);
                        break;
                    case FileType.RTF:
                        pdf.ProReportRTF(s);
                        break;
                    default:
                        break;
                }
            }
        }

        #region 导出报告

        /// <summary>
        /// Exports the report of the selected and ctrl-selected tabs, while the header details come
        /// from the currently selected tab. Nothing happens when no tab is selected.
        /// </summary>
        private void btnReportExport_Click_1(object sender, RoutedEventArgs e)
        {
            if (Tabcontrol.SelectedContent != null)
            {
                Dictionary<string, RmaImage> s = new Dictionary<string, RmaImage>();
                foreach (var item in Tabcontrol.Items)
                {
                    TabItem tabItem = item as TabItem;

                    if (tabItem.IsSelected || tabItem.IsCtrlSelected)
                    {
                        object obj = tabItem.Content;
                        TabPage page = (TabPage)obj;
                        RmaImage im = new RmaImage(page.Value, "");
                        im.Description = page.ReportPage.txtMeasure.Text;
                        im.Comment = page.ReportPage.txtComment.Text;
                        s.Add(page.Value, im);
                    }
                }
                object obj1 = Tabcontrol.SelectedContent;

                TabPage page1 = (TabPage)obj1;
                //图片保存
                System.Windows.Forms.SaveFileDialog save = new System.Windows.Forms.SaveFileDialog();
                save.Title = "Save as";
                // FilterIndex is 1-based and follows this filter's pairs: 1 for PDF, 2 for RTF, 3
                // for Excel.
                save.Filter = "*.pdf|*.pdf|*.rtf|*.rtf|*.xlsx|*.xlsx";
                if (save.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Templates.Savepath = save.FileName;
                    switch (save.FilterIndex)
                    {
                        case 1:
                            // A single image goes through WpfCreatePDF with the RmaImage map;
                            // several images go through ProReport, which rebuilds its own map from
                            // the same tab selection.
                            if (s.Count == 1)
                            {
                                setinfo(page1);
                                RTFheard rtf = new RTFheard();
                                rtf.WpfCreatePDF(s);
                            }
                            else
                            {
                                setinfo(page1);
                                ProReport(FileType.PDF);
                            }

                            break;
                        case 2:
                            // As for PDF: one image uses WpfCreatRTF, several use the multi-image
                            // ProReport path.
                            if (s.Count == 1)
                            {
                                setinfo(page1);
                                RTFheard rtf = new RTFheard();
                                rtf.WpfCreatRTF(s);
                            }
                            else
                            {
                                setinfo(page1);
                                ProReport(FileType.RTF);
                            }
                            break;
                        case 3:
                            // Excel always receives the whole map, whatever the number of images.
                            setinfo(page1);
                            RTFheard rtf1 = new RTFheard();
                            rtf1.CreateExcel(s);
                            break;
                        default:
                            break;
                    }
                    //临时数据保存
                    xmlConfig config = new xmlConfig();
                    // After an export, whatever format was chosen, the customer and company fields
                    // of the selected tab are written back to config. The cancel path skips this.
                    config.WriteConfig("Customer", page1.ReportPage.txtCus1.Text);
                    config.WriteConfig("CusAdd", page1.ReportPage.txtCus2.Text);
                    config.WriteConfig("CusCity", page1.ReportPage.txtCus3.Text);
                    config.WriteConfig("CusMname", page1.ReportPage.txtCus4.Text);
                    config.WriteConfig("CusMadd", page1.ReportPage.txtCus5.Text);
                    config.WriteConfig("CusMcity", page1.ReportPage.txtCus6.Text);
                    config.WriteConfig("Company", page1.ReportPage.txtCom1.Text);
                    config.WriteConfig("ComAdd", page1.ReportPage.txtCom2.Text);
                    config.WriteConfig("ComCity", page1.ReportPage.txtCom3.Text);
                    config.WriteConfig("ComTel", page1.ReportPage.txtCom4.Text);
                    config.WriteConfig("ComEmail", page1.ReportPage.txtCom5.Text);
                    string tmpPath = string.Empty;
                    // A logo path is stored only for a BitmapImage, using its UriSource path; any
                    // other source stores an empty string, which replaces the saved logo path.
                    if (page1.ReportPage.ImgLogo.Source is BitmapImage)
                    {
                        tmpPath = ((BitmapImage)page1.ReportPage.ImgLogo.Source).UriSource.AbsolutePath;
                    }
                    config.WriteConfig("rpLogo", tmpPath);
                }
            }
        }

        /// <summary>
        /// Resets Templates through clearComplete, sets type 2, chooses the font from the language,
        /// then copies every header text box of the given page into Templates. It must run before
        /// any RTFheard output call, because those read these static fields.
        /// </summary>
        private void setinfo(TabPage page)
        {
            Templates.clearComplete();
            Templates.type = 2;
            xmlConfig config = new xmlConfig();
            switch (config.ReadConfig("Language"))
            {
                case "zh-CN":
                    Templates.fontName = "SimSun";
                    break;
                case "zh-TW":
                    Templates.fontName = "SimSun";
                    break;
                case "en-US":
                    Templates.fontName = "Arial";
                    break;
                case "ko-KR":
                    Templates.fontName = "gulim";
                    break;
                case "de":
                    Templates.fontName = "Arial";
                    break;
                case "ru-RU":
                    Templates.fontName = "Arial";
                    break;
                default:
                    Templates.fontName = "Arial";
                    break;
            }

            Templates.CompanyCity = page.ReportPage.txtCom3.Text;
            Templates.CompanyAddress = page.ReportPage.txtCom2.Text;
            Templates.CompanyEMial = page.ReportPage.txtCom5.Text;
            Templates.CompanyName = page.ReportPage.txtCom1.Text;
            Templates.CompanyTel = page.ReportPage.txtCom4.Text;
            Templates.ProjectName = page.ReportPage.txtData1.Text;
            Templates.MeasurementDate = page.ReportPage.txtData2.Text;
            Templates.ReportDate = page.ReportPage.txtData3.Text;
            Templates.Model = page.ReportPage.txtData4.Text;
            Templates.SerialNum = page.ReportPage.txtData5.Text;
            Templates.Manufacturer = page.ReportPage.txtData6.Text;
            Templates.CusName = page.ReportPage.txtCus1.Text;
            Templates.CusAddress = page.ReportPage.txtCus2.Text;
            Templates.CusCity = page.ReportPage.txtCus3.Text;
            Templates.MeasureName = page.ReportPage.txtCus4.Text;
            Templates.MeasureAddress = page.ReportPage.txtCus5.Text;
            Templates.MeasureCity = page.ReportPage.txtCus6.Text;
            // The logo is set only when the page has one, and after clearComplete has run.
            if (page.ReportPage.ImgLogo.Source != null)
            {
                Templates.Logo = ImageSourceToImage(page.ReportPage.ImgLogo.Source);
            }
        }







        /// <summary>
        /// Copies a WPF BitmapSource into a new System.Drawing Bitmap by way of an unmanaged buffer
        /// of height * stride bytes.
        /// </summary>
        public static Bitmap BitmapSourceToBitmap2(BitmapSource srs)
        {
            int width = srs.PixelWidth;
            int height = srs.PixelHeight;
            // Stride is bytes per row, rounded up to whole bytes per pixel; for 24 bits per pixel
            // (24+7)/8 = 3, so a 100-pixel row takes 300 bytes.
            int stride = width * ((srs.Format.BitsPerPixel + 7) / 8);
            IntPtr ptr = IntPtr.Zero;

            Bitmap bitmap;
            try
            {
                // The buffer is freed in finally even if CopyPixels throws. btm wraps ptr
                // directly, so the copy made from it must be taken before the buffer is freed.
                ptr = Marshal.AllocHGlobal(height * stride);
                srs.CopyPixels(new Int32Rect(0, 0, width, height), ptr, height * stride, stride);
                using (var btm = new Bitmap(width, height, stride, System.Drawing.Imaging.PixelFormat.Format1bppIndexed, ptr))
                {
                    // from System.Drawing.Image to Bitmap
                    bitmap = new Bitmap(btm);
                }
            }
            finally
            {
                if (ptr != IntPtr.Zero)
                    Marshal.FreeHGlobal(ptr);
            }


            return bitmap;
        }




        #endregion

        #region 创建工程图片数据文件

        /// <summary>
        /// Opens the project creation window modeless, so the main window stays usable.
        /// </summary>
        private void btnReportCreat_Click_1(object sender, RoutedEventArgs e)
        {
            frmCreateProject pro = new frmCreateProject();
            pro.Show();

        }

        #endregion

        #region 打开工程图片数据文件

        /// <summary>
        /// Opens a report RTF: the file is read whole as UTF-8 and searched for a "subject
        /// &lt;...&gt;" marker. The text between the angle brackets is base64 of a UTF-8 header
        /// made of "key:value" pairs separated by ';', whose last piece is a second base64 block
        /// with the per-image details. Any failure inside is shown as a message box.
        /// </summary>
        private void btnReportOpen_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                Dictionary<string, RmaImage> dicImgData = new Dictionary<string, RmaImage>();
                Dictionary<string, string> dicCommentData = new Dictionary<string, string>();
                System.Windows.Forms.OpenFileDialog openFile = new System.Windows.Forms.OpenFileDialog();
                openFile.Filter = "*.rtf|*.rtf";
                if (openFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = openFile.FileName;
                    byte[] buffer = File.ReadAllBytes(path);
                    string str = System.Text.Encoding.UTF8.GetString(buffer);
                    // Files without the marker, or without a '>' after it, are ignored without any
                    // message.
                    if (str.IndexOf("subject <") != -1)
                    {
                        str = str.Substring(str.IndexOf("subject <"));
                        if (str.IndexOf(">") != -1)
                        {
                            #region 头文件解析
                            //解析
                            int k = str.IndexOf(">");
                            // str now starts with "subject <", which is 9 characters, so
                            // Substring(9, k - 9) takes exactly the text between '<' and the first
                            // '>'; for "subject <XYZ>", k = 12 and the result is "XYZ".
                            str = str.Substring(9, k - 9);
                            str = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(str));
                            string[] t = str.Split(';');
                            Hashtable hash = new Hashtable();
                            // The loop stops before the last piece, which is the detail block. For
                            // "Type:4;Title:T;DATA" it adds the Type and Title keys and leaves
                            // "DATA" in t[2]. A repeated key makes Hashtable.Add throw, which
                            // lands in the outer catch.
                            for (int i = 0; i < t.Length - 1; i++)
                            {
                                string[] x = t[i].Split(':');
                                hash.Add(x[0], x[1]);
                            }
                            Templates.clear();
                            // The Type value chooses the branch below; if the key is missing,
                            // Convert.ToInt32(null) gives 0, which falls into the default branch.
                            Templates.type = Convert.ToInt32(hash["Type"]);
                            #endregion

                            #region 报告数据打开
                            switch (Templates.type)
                            {
                                //是报告打开，显示详细信息
                                case 4:
                                    // Layout 4 carries title, font and an optional base64 logo
                                    // image in the header; a missing key makes ToString throw,
                                    // which is reported by the outer catch.
                                    Templates.ProjectName = hash["Title"].ToString();
                                    Templates.fontName = hash["Font"].ToString();
                                    //位置
                                    string logo = hash["Logo"].ToString();
                                    if (logo != "")
                                    {
                                        byte[] tmpBuffer = Convert.FromBase64String(logo);
                                        Templates.Logo = Templates.BytesToImage(tmpBuffer);
                                    }
                                    //是报告打开,报告详细数据
                                    string data2 = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(t[t.Length - 1]));
                                    // Details are records separated by '@', and the piece after
                                    // the last '@' is skipped. Each record holds ';' separated
                                    // "key=value" fields read by position: image path,
                                    // description, comment. Doubled backslashes in the path are
                                    // collapsed to single ones.
                                    t = data2.Split('@');
                                    List<ProReportMsg> list = new List<ProReportMsg>();
                                    for (int i = 0; i < t.Length - 1; i++)
                                    {
                                        ProReportMsg info = new ProReportMsg();
                                        info.IrImgPath = t[i].Split(';')[0].Split('=')[1];
                                        info.Description = t[i].Split(';')[1].Split('=')[1];
                                        info.Comment = t[i].Split(';')[2].Split('=')[1];
                                        info.IrImgPath = info.IrImgPath.Replace(@"\\",@"\");
                                        list.Add(info);
                                    }
                                    foreach (var p in list)
                                    {
                                        //检查图片是否已经存在
                                        bool flag = false;

                                        //onetime:照片已打开但未处理，查找
                                        foreach (TabItem o in Tabcontrol.Items)
                                        {
                                            // Images that already have a tab are skipped, so their
                                            // report fields are not overwritten; the scan stops at
                                            // the first match.
                                            if (o.Value.ToString() == p.IrImgPath)
                                            {
                                                flag = true;
                                                break;
                                            }
                                        }

                                        if (!flag)
                                        {

                                            //开启Ui线程
                                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                                            {
                                                // This handler already runs on the UI thread, so the
                                                // Invoke completes before the loop continues; each
                                                // newly opened tab gets all header fields from the
                                                // hash.
                                                TabPage page = new TabPage(p.IrImgPath);
                                                if (page.IsOpen)
                                                {
                                                    TabItem tabItem = new TabItem();
                                                    tabItem.Value = p.IrImgPath;
                                                    TextBlock tb = new TextBlock();
                                                    tb.Text = Path.GetFileName(tabItem.Value.ToString());
                                                    tb.TextTrimming = TextTrimming.CharacterEllipsis;
                                                    tb.TextWrapping = TextWrapping.NoWrap;
                                                    tabItem.Header = tb;
                                                    tabItem.Content = page;
                                                    Tabcontrol.Items.Add(tabItem);


                                                    //头文件赋值
                                                    page.ReportPage.txtCom1.Text = hash["ComName"].ToString();
                                                    page.ReportPage.txtCom2.Text = hash["ComAddress"].ToString();
                                                    page.ReportPage.txtCom3.Text = hash["ComCity"].ToString();
                                                    page.ReportPage.txtCom4.Text = hash["ComTel"].ToString();
                                                    page.ReportPage.txtCom5.Text = hash["ComEmail"].ToString();
                                                    page.ReportPage.txtCus1.Text = hash["CusName"].ToString();
                                                    page.ReportPage.txtCus2.Text = hash["CusAddress"].ToString();
                                                    page.ReportPage.txtCus3.Text = hash["CusCity"].ToString();
                                                    page.ReportPage.txtCus4.Text = hash["MeasureName"].ToString();
                                                    page.ReportPage.txtCus5.Text = hash["MeasureAddress"].ToString();
                                                    page.ReportPage.txtCus6.Text = hash["MeasureCity"].ToString();
                                                    page.ReportPage.txtData1.Text = hash["Title"].ToString();
                                                    page.ReportPage.txtData6.Text = hash["Manufacturer"].ToString();
                                                    page.ReportPage.txtData3.Text = hash["ReportDate"].ToString();
                                                    page.ReportPage.txtData4.Text = hash["Model"].ToString();
                                                    page.ReportPage.txtData5.Text = hash["SerialNum"].ToString();
                                                    page.ReportPage.txtData6.Text = hash["Manufacturer"].ToString();

                                                    //logo赋值
                                                    if (logo != null && logo != "" && Templates.Logo != null)
                                                    {
                                                        // The logo is applied only when the header carried
                                                        // one and BytesToImage produced an image.
                                                        page.ReportPage.ImgLogo.Source = BitmapToImageSource((Bitmap)Templates.Logo);
                                                    }

                                                    page.ReportPage.txtMeasure.Text = p.Description;
                                                    page.ReportPage.txtComment.Text = p.Comment;
                                                    //切换到报表页面
                                                    btnReport_Click_1(null, new RoutedEventArgs());
                                                    // Each new tab is switched to report view;
                                                    // btnReport_Click_1 acts on the selected tab, so
                                                    // this relies on the new tab having become the
                                                    // selection.
                                                    btnReport.IsChecked = true;

                                                }
                                            }));
                                        }
                                    }
                                    break;
                                //报表+图片的形式，只显示照片信息
                                case 2:
                                    // Layout 2 is a single image: the details are ',' separated
                                    // "key=value" fields, with the image path first.
                                    string data3 = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(t[t.Length - 1]));
                                    t = data3.Split(',');
                                    string path2 = t[0].Split('=')[1];
                                    path2 = path2.Replace(@"\\", @"\");
                                    bool flag1 = false;

                                    //onetime:照片已打开但未处理，查找
                                    foreach (TabItem o in Tabcontrol.Items)
                                    {
                                        if (o.Value.ToString() == path2)
                                        {
                                            flag1 = true;
                                            //更换查看报告的图片
                                            Tabcontrol.SelectedItem = o;
                                            // An already open image is selected and switched to
                                            // report view rather than opened again.
                                            btnReport_Click_1(null, new RoutedEventArgs());
                                            break;
                                        }
                                    }
                                    //以上没有则打开新的这张图片，在切换
                                    if (!flag1)
                                    {
                                        // An image without a tab is opened by calling uiUpdata
                                        // directly on the UI thread, so the tab exists before
                                        // report view is shown.
                                        string[] names = { path2 };
                                        uiUpdata(names);
                                        btnReport_Click_1(null, new RoutedEventArgs());
                                    }
                                    //填充数据
                                    TabPage page1 = (TabPage)Tabcontrol.SelectedContent;
                                    // Fields are filled only when the selected tab really holds
                                    // this image; when opening failed, the selection differs and a
                                    // message names the path.
                                    if (page1.Value == path2)
                                    {
                                        page1.ReportPage.txtData1.Text = hash["ProjectName"].ToString();
                                        page1.ReportPage.txtData2.Text = hash["MeasurementDate"].ToString();
                                        page1.ReportPage.txtData3.Text = hash["ReportDate"].ToString();
                                        page1.ReportPage.txtData4.Text = hash["Model"].ToString();
                                        page1.ReportPage.txtData5.Text = hash["SerialNum"].ToString();
                                        page1.ReportPage.txtData6.Text = hash["Manufacture"].ToString();

                                        page1.ReportPage.txtCus1.Text = hash["CusName"].ToString();
                                        page1.ReportPage.txtCus2.Text = hash["CusAddress"].ToString();
                                        page1.ReportPage.txtCus3.Text = hash["CusCity"].ToString();
                                        page1.ReportPage.txtCus4.Text = hash["MeasureName"].ToString();
                                        page1.ReportPage.txtCus5.Text = hash["MeasureAddress"].ToString();
                                        page1.ReportPage.txtCus6.Text = hash["MeasureCity"].ToString();

                                        page1.ReportPage.txtCom1.Text = hash["ComName"].ToString();
                                        page1.ReportPage.txtCom2.Text = hash["ComAddress"].ToString();
                                        page1.ReportPage.txtCom3.Text = hash["ComCity"].ToString();
                                        page1.ReportPage.txtCom4.Text = hash["ComTel"].ToString();
                                        page1.ReportPage.txtCom5.Text = hash["ComEmail"].ToString();

                                        page1.ReportPage.txtMeasure.Text = hash["Description"].ToString();
                                        page1.ReportPage.txtComment.Text = hash["Comment"].ToString();
                                        string logo1 = hash["Logo"].ToString();
                                        if (logo1 != "")
                                        {
                                            byte[] tmpBuffer = Convert.FromBase64String(logo1);
                                            // The logo is converted to a WPF ImageSource inside
                                            // the using block, while the stream behind img is
                                            // still open.
                                            using (MemoryStream imgStream = new MemoryStream(tmpBuffer))
                                            {
                                                System.Drawing.Image img = System.Drawing.Image.FromStream(imgStream);
                                                page1.ReportPage.ImgLogo.Source = BitmapToImageSource((Bitmap)img);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        System.Windows.MessageBox.Show(string.Format("File:{0} no exist!", path2));
                                    }

                                    break;
                                //报告生成的形式
                                case 1:
                                    #region  报告打开设置
                                    // Layout 1 reads title, font and optional logo like layout 4,
                                    // then hands the images to frmRMA instead of opening tabs.
                                    Templates.ProjectName = hash["Title"].ToString();
                                    Templates.fontName = hash["Font"].ToString();
                                    //位置
                                    string logo2 = hash["Logo"].ToString();
                                    if (logo2 != "")
                                    {
                                        byte[] tmpBuffer = Convert.FromBase64String(logo2);
                                        Templates.Logo = Templates.BytesToImage(tmpBuffer);
                                    }
                                    //是报告打开,报告详细数据
                                    string data4 = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(t[t.Length - 1]));
                                    // Details are records separated by ';' with the trailing piece
                                    // skipped. Each record holds ',' separated "key=value" fields
                                    // read by position: two paths for RmaImage, then a comment.
                                    // Both maps are keyed by the first path, so a repeated path
                                    // throws in Add and is reported by the outer catch.
                                    t = data4.Split(';');
                                    for (int i = 0; i < t.Length - 1; i++)
                                    {
                                        string tmp = t[i].Split(',')[0].Split('=')[1];
                                        string tmp2 = t[i].Split(',')[1].Split('=')[1];
                                        string tmp3 = t[i].Split(',')[2].Split('=')[1];
                                        tmp = tmp.Replace(@"\\", @"\");
                                        tmp2 = tmp2.Replace(@"\\", @"\");
                                        RmaImage rma = new RmaImage(tmp, tmp2);
                                        dicImgData.Add(tmp, rma);
                                        dicCommentData.Add(tmp, tmp3);
                                    }
                                    frmRMA rma1 = new frmRMA(dicImgData, dicCommentData, hash);
                                    rma1.Show();
                                    #endregion
                                    break;
                                default:
                                    // Any other Type value, including 0 for a missing key, is
                                    // parsed exactly like layout 1.
                                    Templates.ProjectName = hash["Title"].ToString();
                                    Templates.fontName = hash["Font"].ToString();
                                    //位置
                                    string logo3 = hash["Logo"].ToString();
                                    if (logo3 != "")
                                    {
                                        byte[] tmpBuffer = Convert.FromBase64String(logo3);
                                        Templates.Logo = Templates.BytesToImage(tmpBuffer);
                                    }
                                    //是报告打开,报告详细数据
                                    string data5 = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(t[t.Length - 1]));
                                    t = data5.Split(';');
                                    for (int i = 0; i < t.Length - 1; i++)
                                    {
                                        string tmp = t[i].Split(',')[0].Split('=')[1];
                                        string tmp2 = t[i].Split(',')[1].Split('=')[1];
                                        string tmp3 = t[i].Split(',')[2].Split('=')[1];
                                        tmp = tmp.Replace(@"\\", @"\");
                                        tmp2 = tmp2.Replace(@"\\", @"\");
                                        RmaImage rma = new RmaImage(tmp, tmp2);
                                        dicImgData.Add(tmp, rma);
                                        dicCommentData.Add(tmp, tmp3);
                                    }
                                    frmRMA rma2 = new frmRMA(dicImgData, dicCommentData, hash);
                                    rma2.Show();
                                    break;
                            }

                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Bad base64, missing keys, short records and duplicate paths all end here and
                // show only the exception message.
                System.Windows.MessageBox.Show(ex.Message);
            }

        }

        #endregion

        /// <summary>
        /// Opens each startup path as a tab, probing it first with IRPictureBoxLibrary.OpenImage;
        /// paths that fail are skipped without a message, and duplicates are not checked.
        /// </summary>
        private void mainWindow_Loaded_1(object sender, RoutedEventArgs e)
        {
            foreach (var s in openPath)
            {
                IRPictureBoxLibrary irPic = new IRPictureBoxLibrary();

                if (irPic.OpenImage(s))
                {
                    TabItem tabItem = new TabItem();
                    tabItem.Value = s;
                    TextBlock tb = new TextBlock();
                    tb.Text = Path.GetFileName(tabItem.Value.ToString());
                    tb.TextTrimming = TextTrimming.CharacterEllipsis;
                    tb.TextWrapping = TextWrapping.NoWrap;
                    tabItem.Header = tb;
                    tabItem.Content = new TabPage(tabItem.Value.ToString());
                    Tabcontrol.Items.Add(tabItem);
                    btnImg_Click_1(null, new RoutedEventArgs());
                    btnImg.IsChecked = true;
                }
            }
        }


        /// <summary>
        /// Keeps the toolbar in step with the view last used on the newly selected tab: Index 0 for
        /// image, 1 for data, 2 for report. Any other value falls back to image. SelectedIndex is
        /// -1 when no tab remains.
        /// </summary>
        private void Tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = Tabcontrol.SelectedIndex;

            if (index != -1)
            {
                var item = Tabcontrol.Items[index];
                TabPage page = (TabPage)((TabItem)item).Content;
                if (page != null)
                {
                    switch (page.index)
                    {
                        case 0:
                            btnImg.IsChecked = true;
                            ReportBtn.Visibility = Visibility.Hidden;
                            break;
                        case 1:
                            btnData.IsChecked = true;
                            ReportBtn.Visibility = Visibility.Hidden;
                            break;
                        case 2:
                            btnReport.IsChecked = true;
                            ReportBtn.Visibility = Visibility.Visible;
                            break;
                        default:
                            btnImg.IsChecked = true;
                            ReportBtn.Visibility = Visibility.Hidden;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the page's resources before the tab is removed; this assumes every tab's
        /// Content is a TabPage.
        /// </summary>
        private void Tabcontrol_TabItemClosing(object sender, TabItemCancelEventArgs e)
        {
            TabPage page = (TabPage)e.TabItem.Content;

            page.Dispose();
        }

        private void tabControl_TabItemClosed(object sender, TabItemEventArgs e)
        {
            // Nothing is done yet when the last tab closes.
            if (Tabcontrol.Items.Count == 0)
            {
            }
        }

        private void btnHelp_Click_1(object sender, RoutedEventArgs e)
        {
            // Shows the cmButton context menu below the help button; cm_Closed clears the button's
            // checked state when the menu closes.
            ContextMenu contextMenu = this.FindResource("cmButton") as ContextMenu;
            contextMenu.PlacementTarget = sender as RadioButton;
            contextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            contextMenu.Closed += new RoutedEventHandler(cm_Closed);
            contextMenu.IsOpen = true;

        }

        private void cm_Closed(object sender, RoutedEventArgs e)
        {
            btnHelp.IsChecked = false;
        }

        /// <summary>
        /// 开启helo文件打开
        /// </summary>
        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            // Only zh-CN gets the Chinese help file; every other language, including an empty
            // setting, opens the English one.
            xmlConfig config = new xmlConfig();
            string lang = config.ReadConfig("Language");
            switch (lang)
            {
                case "zh-CN":
                    OpenHelpFile("Help_cn.chm");
                    break;
                case "en-US":
                    OpenHelpFile("Help_en.chm");
                    break;
                default:
                    OpenHelpFile("Help_en.chm");
                    break;
            }
        }

        public void OpenHelpFile(string fileName)
        {
            // The help path is built from the process's current directory, which can differ from
            // the program folder; a missing file is silently ignored.
            string Path = Environment.CurrentDirectory + @"\HELP\" + fileName;
            if (File.Exists(Path))
            {
                System.Diagnostics.Process.Start(Path);
            }
        }


        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            try
            {
                // The About window is shown modeless and centered on the main window; any
                // exception from creating it is shown in full as text.
                about2 dig = new about2();
                dig.Owner = this;
                dig.ShowInTaskbar = false;
                dig.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dig.Show();
            }
            catch (Exception ei)
            { System.Windows.MessageBox.Show(ei.ToString()); }
        }

        public static ImageSource BitmapToImageSource(Bitmap bitmap)
        {
            // GetHbitmap creates a GDI handle that must be released with DeleteObject after the
            // WPF source has been created from it. A false return is turned into a Win32Exception,
            // so callers get either an ImageSource or an exception.
            IntPtr ptr = bitmap.GetHbitmap();
            ImageSource result = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                      ptr, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            if (!DeleteObject(ptr))
            {
                throw new System.ComponentModel.Win32Exception();
            }
            return result;
        }

        private System.Drawing.Image ImageSourceToImage(ImageSource imageSource)
        {
            // Encodes the source as BMP into a memory stream and loads it with System.Drawing. The
            // source must be a BitmapSource, since any other type turns into null for
            // BitmapFrame.Create. The stream is left open, because GDI+ needs it for as long as
            // the returned image is used.
            MemoryStream stream = new MemoryStream();

            BmpBitmapEncoder encoder = new BmpBitmapEncoder();

            encoder.Frames.Add(BitmapFrame.Create(imageSource as BitmapSource));

            encoder.Save(stream);
            stream.Flush();
            return System.Drawing.Image.FromStream(stream);
        }

        private void btnVideo_Click_1(object sender, RoutedEventArgs e)
        {
            // Opens the video dialog modally, so the main window is blocked until it closes.
            IRVideo.VideoDialog dig = new IRVideo.VideoDialog();
            dig.Owner = this;
            dig.ShowInTaskbar = false;
            dig.ShowDialog();
        }


    }
}
