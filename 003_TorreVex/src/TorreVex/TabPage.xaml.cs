/*
 * Drives one tab that shows a saved thermal image. The constructor opens the file into an
 * IRPictureBoxLibrary (irPic) and creates a picPage, dataPage and reportPage that all work from
 * it. Edits in the parameter and span boxes are converted with Templates and pushed into
 * irPic.IRImageLibrary, after which the legend gradient, the labels and the measurement list are
 * refreshed. Drawing events from irPic add, move, select or delete rows in the dataPage list,
 * which is kept grouped by object type and matched by Key. Two isotherms live at indices 0 and 1
 * of the picPage colour view and are kept in step with their min/max boxes in both directions.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Shapes;
using Path = System.IO.Path;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Navigation;
using ZedGraph;
using IRMeterLibrary;
using IRImageView;
using System.Windows.Forms;
using IRImageView.DrawIRObj;
using IRColorView;
using System.Runtime.Remoting.Contexts;
using System.Threading;
using System.Drawing;
using System.Globalization;
using System.Windows.Threading;
using itext_4._2._0;
using UserControl = System.Windows.Controls.UserControl;
using Color = System.Windows.Media.Color;
using Brush = System.Windows.Media.Brush;
using Point = System.Drawing.Point;
using Clipboard = System.Windows.Forms.Clipboard;

namespace TorreVex
{
    /// TabPage.xaml 的交互逻辑
    public partial class TabPage : UserControl,IDisposable
    {
        #region 变量
        /// <summary>
        /// Set once Dispose has run, so a second Dispose call does nothing.
        /// </summary>
        private bool m_disposed;//资源释放标识符           
        #endregion
        #region 图片数据
        //图像参数备份（用于取消操作时恢复原来参数设置）
        public IR160struct._IR_Para_Setup Back_IRPara;//备份红外相机参数
        /// <summary>
        /// The level span the library chose when the image was opened; chkAuto_Checked_1 reapplies
        /// these two values, so they are only written in initControl.
        /// </summary>
        float AutoMinLevelSpan;//图像自动跨距和层级设置
        float AutoMaxLevelSpan;
        #endregion
        #region 图像处理封装控件
        /// 图像处理对象
        public IRPictureBoxLibrary irPic;
        /// 页面页码
        public int index;

        /// <summary>
        /// Same object as the irPic field; both names are used below, and Dispose clears it through
        /// this setter.
        /// </summary>
        public IRPictureBoxLibrary IrPic
        {
            get
            {
                return irPic;
            }
            set
            {
                irPic = value;
            }
        }


        /// <summary>
        /// Decides what ComboBox_SelectionChanged_1 takes frame.Content to be: 0 for picPage and 1
        /// for dataPage; any other value makes palette changes do nothing here.
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        #endregion
        #region 依赖属性
        #region PicPage

        /// <summary>
        /// The three page properties default to null and are filled in initControl, so no member
        /// that touches PicPage, DataPage or ReportPage may run before it.
        /// </summary>
        public readonly static DependencyProperty PicPageProperty =
           DependencyProperty.Register("PicPage", typeof(picPage), typeof(TabPage), new UIPropertyMetadata(null));

        public picPage PicPage
        {
            get { return (picPage)GetValue(PicPageProperty); }
            set { SetValue(PicPageProperty, value); }
        }
        #endregion

        #region DataPage

        public readonly static DependencyProperty DataPageProperty =
                          DependencyProperty.Register("DataPage", typeof(dataPage), typeof(TabPage), new UIPropertyMetadata(null));

        public dataPage DataPage
        {
            get { return (dataPage)GetValue(DataPageProperty); }
            set { SetValue(DataPageProperty, value); }
        }
        #endregion

        #region reportPage
        public readonly static DependencyProperty reportPageProperty =
                  DependencyProperty.Register("ReportPage", typeof(reportPage), typeof(TabPage), new UIPropertyMetadata(null));
        /// 报告页面属性

        public reportPage ReportPage
        {
            get { return (reportPage)GetValue(reportPageProperty); }
            set { SetValue(reportPageProperty, value); }
        }
        #endregion
        #region Value

        /// <summary>
        /// Holds the image path passed to the constructor.
        /// </summary>
        public readonly static DependencyProperty ValueProperty =
                   DependencyProperty.Register("Value", typeof(string), typeof(TabPage), new UIPropertyMetadata(null));
        /// 给TabPage绑定一个路径

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        #endregion
        #endregion
        #region 调色板改变时调用
        //调色板改变时调用
        private void ComboBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            // This also runs when initControl sets cboColor.SelectedIndex, when frame may have no
            // content yet, hence the null check; a failed cast in either branch is swallowed by
            // the empty catch.
            if (Index == 0)
            {
                try
                {
                    if (frame != null && frame.Content != null)
                    {
                        ((picPage)frame.Content).ColorType = cboColor.SelectedIndex;
                    }
                }
                catch { }
            }
            else if (Index == 1)
            {
                try
                {
                    if (frame != null)
                    {
                        ((dataPage)frame.Content).ColorType = cboColor.SelectedIndex;
                    }
                }
                catch { }
            }
        }
        #endregion
        #region 保存图像信息
        //保存图片参数
        private void btnSave_Click_1(object sender, RoutedEventArgs e)
        {
            // Starts from the backed-up parameters so that fields not shown in the boxes keep
            // their opened values, then overwrites the five that the user can edit.
            IR160struct._IR_Para_Setup ir_para = Back_IRPara;
            #region 写入图片参数;

            // Converts from display units back to stored form: distance through the length unit,
            // humidity from percent to a fraction (45 becomes 0.45), and temperatures through
            // SetTemp, the inverse of the GetTemp used to fill these boxes.
            ir_para.Dist = Templates.GetLength(TextNum5.Num, TextNum5.Unit);
            ir_para.Humid = TextNum4.Num / 100;
            ir_para.Env = Templates.SetTemp(TextNum2.Num);
            ir_para.Emiss = TextNum1.Num;
            ir_para.Reflec = Templates.SetTemp(TextNum3.Num);
            // All parameters are applied in one call; the list is refreshed afterwards so every
            // row's temperatures reflect the new emissivity and environment.
            IrPic.IRImageLibrary.SetIrParaSetupAll(ir_para);
            UpdataListViewDataAll();
            #endregion
        }
        #endregion
        #region 参数初始化
        /// <summary>
        /// Rebuilds the vertical legend gradient on both pages from the library's current palette
        /// table, which needs at least 256 rows of RGB values in 0–255, or the indexing or
        /// Convert.ToByte throws.
        /// </summary>
        public void SetLabelColor()
        {
            int[,] colorArr = IrPic.IRImageLibrary.ColorArray;
            List<System.Windows.Media.Color> coloradd = new List<System.Windows.Media.Color>();
            //初始化颜色列表
            for (int i = 0; i < colorArr.GetLength(0); i++)
            {
                // Reverses the table, so coloradd[0] is palette row 255 and coloradd[255] is row
                // 0.
                coloradd.Add(Color.FromRgb(System.Convert.ToByte(colorArr[255 - i, 0]), System.Convert.ToByte(colorArr[255 - i, 1]), System.Convert.ToByte(colorArr[255 - i, 2])));
            }
            GradientStopCollection current_GradientColorToSelected = new GradientStopCollection();//建立一个渐变显示的颜色组
            //变色渐变显示
            for (int i = 0; i < (254); i++)
            {
                // Offsets step by about 1/255: i = 100 gives 0.392 and i = 253 gives 0.99176, and
                // the last stop is then pinned at exactly 1.
                current_GradientColorToSelected.Add(new GradientStop(coloradd[i], i * 0.00392));
            }
            current_GradientColorToSelected.Add(new GradientStop(coloradd[255], 1));
            // An angle of 90 degrees runs the gradient from top to bottom, so coloradd[0] is drawn
            // at the top of the legend.
            Brush current_LinearGradientBrush_col = new LinearGradientBrush(current_GradientColorToSelected, 90);
            PicPage.color.Background = current_LinearGradientBrush_col;
            DataPage.color1.Background = current_LinearGradientBrush_col;
        }
        /// <summary>
        /// Order matters: initControl needs the named controls from InitializeComponent, and the
        /// numChange handlers are attached only after initControl has filled the boxes and their
        /// limits.
        /// </summary>
        public TabPage(string path)
        {
            InitializeComponent();
            m_disposed = false;
            this.frame.NavigationUIVisibility = NavigationUIVisibility.Hidden;
            this.Value = path;
            initControl(path);
            minTemp.numChange += MinTemp_NumChange;
            maxTemp.numChange += MaxTemp_NumChange;
            minAnalysis1.numChange += minAnalysis1_NumChange;
            maxAnalysis1.numChange += maxAnalysis1_NumChange;
            minAnalysis2.numChange += minAnalysis2_NumChange;
            maxAnalysis2.numChange += maxAnalysis2_NumChange;
        }
        private void MinTemp_NumChange()
        {
            // Keeps the max box at least 0.05 above the new minimum in stored units (a minimum of
            // 20.0 floors the maximum at 20.05). It then applies both bounds as the colour span,
            // redraws the legend and updates the min labels on both pages.
            maxTemp.MinNum = Templates.GetTemp(Templates.SetTemp(minTemp.Num) + 0.05F);
            IrPic.IRImageLibrary.SetLevel_Span(Templates.SetTemp(minTemp.Num), Templates.SetTemp(maxTemp.Num));
            SetLabelColor();
            PicPage.lblMin.Content = Templates.GetTemp(IrPic.IRImageLibrary.LevelSpanMinTemp).ToString("F1") + Templates.TempUnit;
            DataPage.lblMin.Content = Templates.GetTemp(IrPic.IRImageLibrary.LevelSpanMinTemp).ToString("F1") + Templates.TempUnit;
        }
        private void MaxTemp_NumChange()
        {
            // Caps the minimum box at the current maximum; the 0.05 gap is enforced only from the
            // minimum side.
            minTemp.MaxNum = Templates.GetTemp(Templates.SetTemp(maxTemp.Num));
            IrPic.IRImageLibrary.SetLevel_Span(Templates.SetTemp(minTemp.Num), Templates.SetTemp(maxTemp.Num));
            SetLabelColor();
            PicPage.lblMax.Content = Templates.GetTemp(IrPic.IRImageLibrary.LevelSpanMaxTemp).ToString("F1") + Templates.TempUnit;
            DataPage.lblMax.Content = Templates.GetTemp(IrPic.IRImageLibrary.LevelSpanMaxTemp).ToString("F1") + Templates.TempUnit;
        }
        private void minAnalysis1_NumChange()
        {
            // Same 0.05 floor for isotherm 1's upper box; the isotherm itself is redrawn only
            // while its checkbox is ticked.
            maxAnalysis1.MinNum = Templates.GetTemp(Templates.SetTemp(minAnalysis1.Num) + 0.05F);
            if (chk_Analysis1.IsChecked == true)
            {
                EquAnalysisUpdata();
            }
        }
        private void maxAnalysis1_NumChange()
        {
            minAnalysis1.MaxNum = Templates.GetTemp(Templates.SetTemp(maxAnalysis1.Num));
            if (chk_Analysis1.IsChecked == true)
            {
                EquAnalysisUpdata();
            }
        }
        private void minAnalysis2_NumChange()
        {
            // Same rule for isotherm 2, redrawn through EquAnalysisUpdata2 only while it is
            // enabled.
            maxAnalysis2.MinNum = Templates.GetTemp(Templates.SetTemp(minAnalysis2.Num) + 0.05F);
            if (chk_Analysis2.IsChecked == true)
            {
                EquAnalysisUpdata2();
            }
        }
        private void maxAnalysis2_NumChange()
        {
            minAnalysis2.MaxNum = Templates.GetTemp(Templates.SetTemp(maxAnalysis2.Num));
            if (chk_Analysis2.IsChecked == true)
            {
                EquAnalysisUpdata2();
            }
        }
        #region 初始化控件
        /// <summary>
        /// Creates the pages and the WinForms picture control, then opens the file at path a. Only
        /// when that succeeds does it fill the report fields, read display settings from the
        /// config, copy the camera parameters into the boxes, and set up the span and isotherm
        /// limits.
        /// </summary>
        private void initControl(string a)
        {
            PicPage = new picPage();
            DataPage = new dataPage();
            ReportPage = new reportPage();
            //初始化控件
            irPic = new IRPictureBoxLibrary
            {
                Width = 200,
                Height = 200,
                PenLineWidth = 2,
            };
            #region 将图像显示控件的右键菜单功能重定义
            // Maps the global unit string onto the control's temperature type; any other string
            // leaves IrTempType at its default.
            switch (Templates.TempUnit)
            {
                case "°C":
                    IrPic.IrTempType = TempType.C;
                    break;
                case "°F":
                    IrPic.IrTempType = TempType.F;
                    break;
                case "K":
                    IrPic.IrTempType = TempType.K;
                    break;
            }
            #region 图像显示控件右键菜单赋值
            // The handlers are wired by position, so item 0 must stay Save and item 1 Copy; both
            // captions come from resources, and FindResource throws if a key is missing.
            System.Windows.Forms.ContextMenu cmuPopup = new System.Windows.Forms.ContextMenu();
            cmuPopup.MenuItems.Add(FindResource("lblSaveTitle").ToString());
            cmuPopup.MenuItems[0].Click += saveImg;
            cmuPopup.MenuItems.Add(FindResource("lblCopy").ToString());
            cmuPopup.MenuItems[1].Click += CopyImg;
            irPic.ContextMenu = cmuPopup;
            #endregion
            #endregion

            #region 响应图像进行编辑控件绘制对像时事件
            // These events keep the dataPage list in step with the drawing: a click selects a row,
            // a delete removes it, a move refreshes its temperatures, and a finished drawing adds
            // one.
            irPic.onDrawClickObj += IrViewClickEvent;
            irPic.onDrawDeleteObj += IrViewDelEvent;
            irPic.onDrawMoveObj += IrViewMoveEvent;
            irPic.ondrawOverObj += ListViewAddData;
            #endregion
            #region 刷新图像
            #region 图像控件鼠标左键放开图像刷新
            irPic.MouseUp += IrImgMouseUp;
            #endregion
            #endregion
            // The colour view is handed irPic before the image opens, so it is attached even when
            // opening fails.
            PicPage.colorView11.setIRLibrary(irPic);
            if (irPic.OpenImage(a))
            {
                #region 显示报告相关参数
                // The report title is the file name without its last extension plus " report"; a
                // name with no dot makes LastIndexOf return -1 and Substring throw
                // ArgumentOutOfRangeException.
                ReportPage.txtData1.Text = irPic.IRImageLibrary.FileName.Substring(0, irPic.IRImageLibrary.FileName.LastIndexOf(".")) + " report";
                // Save_Time must be exactly 14 digits in year, month, day, hour, minute, second
                // order; any other text makes ParseExact throw FormatException out of the
                // constructor.
                DateTime dateTime = DateTime.ParseExact(irPic.IRImageLibrary.FilePara.Save_Time, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
                ReportPage.txtData2.Text = dateTime.ToString().Trim();
                // The report date is today's UTC date in the current culture's short format.
                ReportPage.txtData3.Text = (DateTime.UtcNow).ToShortDateString().Trim();
                // In each device field, every U+F8F5 character becomes a space and trailing NUL
                // characters are trimmed.
                ReportPage.txtData4.Text = irPic.IRImageLibrary.byte2str(irPic.IRImageLibrary.FilePara.Flag).Replace('\uF8F5', ' ').TrimEnd('\0');
                ReportPage.txtData5.Text = irPic.IRImageLibrary.FilePara.Serial_Num.Replace('\uF8F5', ' ').TrimEnd('\0');
                ReportPage.txtData6.Text = irPic.IRImageLibrary.FilePara.Producer.Replace('\uF8F5', ' ').TrimEnd('\0');
                #endregion
                #region 读取配置文件信息更新图片显示属性
                // Colours are read as HTML colour strings such as #FF0000, and flags through
                // Convert.ToBoolean, which accepts only True or False in any case; malformed text
                // in either makes the constructor throw.
                xmlConfig serializer = new xmlConfig();
                irPic.DrawIRobjColor = ColorTranslator.FromHtml(serializer.ReadConfig("UnSelColor"));
                irPic.DrawIRobjSelectColor = ColorTranslator.FromHtml(serializer.ReadConfig("SelectColor"));
                irPic.MaxTempColor = ColorTranslator.FromHtml(serializer.ReadConfig("MaxTempColor"));
                irPic.MinTempColor = ColorTranslator.FromHtml(serializer.ReadConfig("MinTempColor"));
                irPic.DrawIRRecColor = ColorTranslator.FromHtml(serializer.ReadConfig("BorderColor"));
                irPic.DoubleLock = Convert.ToBoolean(serializer.ReadConfig("Lock"));
                irPic.ShowTemp = Convert.ToBoolean(serializer.ReadConfig("ShowTemp"));
                irPic.ShowDefaulMaxMin = true;
                irPic.ShowRectMaxTemp = Convert.ToBoolean(serializer.ReadConfig("ShowMaxTemp"));
                irPic.ShowRectMinTemp = Convert.ToBoolean(serializer.ReadConfig("ShowMinTemp"));
                #endregion
                #region 获取红外环境参数
                // Snapshot of the camera parameters at open; Restore reapplies it, and Save starts
                // from it.
                Back_IRPara = new IR160struct._IR_Para_Setup();
                Back_IRPara = irPic.IRImageLibrary.IrParaSetupAll();
                UpdataListViewDataAll();
                IsOpen = true;
                TextNum1.Num = Back_IRPara.Emiss;
                TextNum2.Unit = Templates.TempUnit;
                TextNum2.Num = Templates.GetTemp(Back_IRPara.Env);
                TextNum3.Unit = Templates.TempUnit;
                TextNum3.Num = Templates.GetTemp(Back_IRPara.Reflec);
                // Humidity is stored as a fraction and shown in percent, so 0.45 shows as 45.
                TextNum4.Num = Back_IRPara.Humid * 100;
                TextNum5.Unit = Templates.LengthUnit;
                TextNum5.Num = Templates.GetLength(Back_IRPara.Dist);
                #endregion
                #region 刷新图像显示
                // Both previews are turned into WPF image sources; a null bitmap leaves that Image
                // empty.
                irImg.Source = GetImageBrushFrom_PResource(irPic.IrImage);
                visibleImg.Source = GetImageBrushFrom_PResource(irPic.VisibleImage);
                #endregion
                #region 显示图像编辑属性
                cboColor.SelectedIndex = irPic.ColorType;
                minTemp.Unit = Templates.TempUnit;
                maxTemp.Unit = Templates.TempUnit;
                // Remembered for the Auto option, which returns the span to these values.
                AutoMinLevelSpan = irPic.IRImageLibrary.LevelSpanMinTemp;
                AutoMaxLevelSpan = irPic.IRImageLibrary.LevelSpanMaxTemp;
                // The span boxes start at the opened span and are limited to it, with the max box
                // floored 0.05 above the minimum.
                minTemp.Num = Templates.GetTemp(irPic.IRImageLibrary.LevelSpanMinTemp);
                maxTemp.Num = Templates.GetTemp(irPic.IRImageLibrary.LevelSpanMaxTemp);
                minTemp.MinNum = Templates.GetTemp(irPic.IRImageLibrary.LevelSpanMinTemp);
                maxTemp.MinNum = Templates.GetTemp(irPic.IRImageLibrary.LevelSpanMinTemp + 0.05F);
                minTemp.MaxNum = Templates.GetTemp(irPic.IRImageLibrary.LevelSpanMaxTemp);
                maxTemp.MaxNum = Templates.GetTemp(irPic.IRImageLibrary.LevelSpanMaxTemp);

                minAnalysis1.Unit = Templates.TempUnit;
                maxAnalysis1.Unit = Templates.TempUnit;
                // Isotherm 1 starts from the rectangle minimum up to the span maximum, while
                // isotherm 2 starts at the rectangle minimum and maximum; both are limited to the
                // rectangle range.
                minAnalysis1.Num = Templates.GetTemp(irPic.IRImageLibrary.RectMinTemp);
                maxAnalysis1.Num = Templates.GetTemp(irPic.IRImageLibrary.LevelSpanMaxTemp);
                minAnalysis1.MinNum = Templates.GetTemp(irPic.IRImageLibrary.RectMinTemp);
                maxAnalysis1.MinNum = Templates.GetTemp(irPic.IRImageLibrary.RectMinTemp + 0.05F);
                minAnalysis1.MaxNum = Templates.GetTemp(irPic.IRImageLibrary.RectMaxTemp);
                maxAnalysis1.MaxNum = Templates.GetTemp(irPic.IRImageLibrary.RectMaxTemp);

                minAnalysis2.Unit = Templates.TempUnit;
                maxAnalysis2.Unit = Templates.TempUnit;
                minAnalysis2.Num = Templates.GetTemp(irPic.IRImageLibrary.RectMinTemp);
                maxAnalysis2.Num = Templates.GetTemp(irPic.IRImageLibrary.RectMaxTemp);
                minAnalysis2.MinNum = Templates.GetTemp(irPic.IRImageLibrary.RectMinTemp);
                maxAnalysis2.MinNum = Templates.GetTemp(irPic.IRImageLibrary.RectMinTemp + 0.05F);
                minAnalysis2.MaxNum = Templates.GetTemp(irPic.IRImageLibrary.RectMaxTemp);
                maxAnalysis2.MaxNum = Templates.GetTemp(irPic.IRImageLibrary.RectMaxTemp);

                // Ticking Auto raises chkAuto_Checked_1, which locks the span boxes and reapplies
                // the opened span; index 0 puts both isotherms in Above mode.
                chkAuto.IsChecked = true;
                chkSet.IsChecked = false;
                cbo_Analysis1.SelectedIndex = 0;
                cbo_Analysis2.SelectedIndex = 0;
                PicPage.ColorType = irPic.ColorType;
                DataPage.ColorType = irPic.ColorType;
                // Emissivity edits made on the data page come back through textNumChang.
                DataPage.textNumChange += new dataPage.TextNumChange(textNumChang);
                PicPage.lblMin.Content = DataPage.lblMin.Content = Templates.GetTemp(irPic.IRImageLibrary.LevelSpanMinTemp).ToString("0.0") + Templates.TempUnit;
                PicPage.lblMax.Content = DataPage.lblMax.Content = Templates.GetTemp(irPic.IRImageLibrary.LevelSpanMaxTemp).ToString("0.0") + Templates.TempUnit;
                #endregion
                #region 初始化图片上的等温条
                // Creates two isotherm objects at indices 0 and 1, the indices used by
                // EquAnalysisUpdata and EquAnalysisUpdata2; both start disabled and transparent.
                // Changes made on the bar come back through colorView_onIrEqualTempUpdata.
                PicPage.colorView11.onIrEqualTempUpdata += colorView_onIrEqualTempUpdata;
                PicPage.colorView11.AddEqualTemp(new EqualTempObj());
                PicPage.colorView11.UpdataEqualTemp(0, false, Templates.SetTemp(minAnalysis1.Num), Templates.SetTemp(maxAnalysis1.Num), System.Windows.Media.Colors.Transparent, IRMeterLibrary.EqualTempObj.EqualMode.Between); ;
                PicPage.colorView11.AddEqualTemp(new EqualTempObj());
                PicPage.colorView11.UpdataEqualTemp(1, false, Templates.SetTemp(minAnalysis2.Num), Templates.SetTemp(maxAnalysis2.Num), System.Windows.Media.Colors.Transparent, IRMeterLibrary.EqualTempObj.EqualMode.Between); ;
                #endregion
            }
            else
            {
                // On failure the page stays with IsOpen false, and the control's image is closed.
                IsOpen = false;
                IrPic.CloseImage();
            }
        }
        #endregion
        #endregion
        #region 图像控件的相关事件
        /// 鼠标按下放开时刷新图像和 曲线数据
        private void IrImgMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // After a mouse release on the image, for example at the end of a drag, the curve
            // graph on the data page is redrawn.
            DataPage.UpdataZedGraph();
        }
        /// <summary>
        /// Applies the emissivity typed into the clicked object's row to that object, then rewrites
        /// the row's three temperatures. float.Parse uses the current culture, so Emis must be
        /// written in that format, or it throws.
        /// </summary>
        private void textNumChang()
        {
            IRDrawBaseObj baseObj = irPic.ClickObj;
            if (baseObj != null)
            {
                ListViewData item = selectListObj(irPic.ClickObj);
                if (item != null)
                {
                    irPic.setClickObjParameter(float.Parse(item.Emis));
                    item.AvgTemp = Templates.GetTemp(baseObj.Tempobj.AvgTemp).ToString("0.0") + Templates.TempUnit;
                    item.MaxTemp = Templates.GetTemp(baseObj.Tempobj.MaxTemp).ToString("0.0") + Templates.TempUnit;
                    item.MinTemp = Templates.GetTemp(baseObj.Tempobj.MinTemp).ToString("0.0") + Templates.TempUnit;
                }
            }
        }
        #endregion
        #region 等温线事件方法
        /// 等温视图更新,增加更新图像显示的事件
        private void colorView_onIrEqualTempUpdata(uint fileHandle, string fileName, EqualTempObj eobj)
        {
            // Compares the bar's new bounds with the boxes, in stored units, to find which end
            // moved, and rewrites only that box while moving the other box's limit to keep a gap;
            // if both or neither differ, both are rewritten. Example: boxes at 20 and 30 with the
            // bar reporting 20 and 35 take the first branch, capping the min box at 34.9 and
            // setting the max box to 35.
            if (eobj.Index == 0)
            {
                if (Templates.SetTemp(minAnalysis1.Num) == eobj.Temp1 && Templates.SetTemp(maxAnalysis1.Num) != eobj.Temp2)
                {
                    minAnalysis1.MaxNum = Templates.GetTemp(eobj.Temp2 - 0.1f);
                    maxAnalysis1.Num = Templates.GetTemp(eobj.Temp2);
                }
                else if (Templates.SetTemp(minAnalysis1.Num) != eobj.Temp1 && Templates.SetTemp(maxAnalysis1.Num) == eobj.Temp2)
                {
                    maxAnalysis1.MinNum = Templates.GetTemp(eobj.Temp1 + 0.1f);
                    minAnalysis1.Num = Templates.GetTemp(eobj.Temp1);
                }
                else
                {
                    float i32Temp = eobj.Temp2;
                    minAnalysis1.Num = Templates.GetTemp(eobj.Temp1);
                    minAnalysis1.MaxNum = Templates.GetTemp(i32Temp - 0.1f);
                    maxAnalysis1.MinNum = Templates.GetTemp(eobj.Temp1 + 0.1f);
                    maxAnalysis1.Num = Templates.GetTemp(i32Temp);
                }
            }
            else
            {
                // Same check for isotherm 2, but with a 0.05 gap on the min side and the min box
                // capped at the new maximum itself.
                if (Templates.SetTemp(minAnalysis2.Num) == eobj.Temp1 && Templates.SetTemp(maxAnalysis2.Num) != eobj.Temp2)
                {
                    minAnalysis2.MaxNum = Templates.GetTemp(eobj.Temp2);
                    maxAnalysis2.Num = Templates.GetTemp(eobj.Temp2);
                }
                else if (Templates.SetTemp(minAnalysis2.Num) != eobj.Temp1 && Templates.SetTemp(maxAnalysis2.Num) == eobj.Temp2)
                {
                    maxAnalysis2.MinNum = Templates.GetTemp(eobj.Temp1 + 0.05F);
                    minAnalysis2.Num = Templates.GetTemp(eobj.Temp1);
                }
                else
                {
                    float i32Temp = eobj.Temp2;
                    minAnalysis2.Num = Templates.GetTemp(eobj.Temp1);
                    minAnalysis2.MaxNum = Templates.GetTemp(i32Temp);
                    maxAnalysis2.MinNum = Templates.GetTemp(eobj.Temp1 + 0.05F);
                    maxAnalysis2.Num = Templates.GetTemp(i32Temp);
                }
            }
        }
        #endregion
        #region Get_Temp传入温度转化为实际温度
        /// <summary>
        /// Decodes a value held in tenths with an offset of 100: 1250 gives 125.0 - 100 = 25.0, and
        /// 0 gives -100.
        /// </summary>
        public float GetTemp(int tmp)
        {
            float vale = tmp / 10f - 100;

            return vale;
        }
        #endregion
        #region GetImageSource类型的图片资源
        /// 获得ImageSource类型的图片资源
        public ImageSource GetImageBrushFrom_PResource(System.Drawing.Bitmap imgSrc)
        {
            // Copies the bitmap, takes a GDI handle from the copy, builds a WPF BitmapSource from
            // that handle and frees the handle in finally; without DeleteObject, each call would
            // leave a GDI handle behind. A null input returns null.
            System.Windows.Media.ImageSource imageSource = null;
            if (imgSrc != null)
            {
                using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(imgSrc))
                {
                    System.IntPtr ip = bmp.GetHbitmap();
                    try
                    {
                        imageSource = Imaging.CreateBitmapSourceFromHBitmap(
                        ip,
                        IntPtr.Zero,
                        Int32Rect.Empty,
                        System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    }
                    finally
                    {
                        DeleteObject(ip);
                    }
                }
            }
            return imageSource;
        }
        #endregion
        #region 手动设置图像温度范围
        /// <summary>
        /// Manual mode: the span boxes become editable, and their numChange handlers then drive
        /// SetLevel_Span.
        /// </summary>
        private void chkSet_Checked_1(object sender, RoutedEventArgs e)
        {
            chkAuto.IsChecked = false;
            minTemp.IsEnabled = true;
            maxTemp.IsEnabled = true;
        }
        #endregion
        #region 自动设置图像温度范围
        /// <summary>
        /// Auto mode locks the span boxes and widens their limits to the library's full
        /// MinRange–MaxRange. It then shows the span stored at open and applies it to the image
        /// again.
        /// </summary>
        private void chkAuto_Checked_1(object sender, RoutedEventArgs e)
        {
            chkSet.IsChecked = false;
            minTemp.IsEnabled = false;
            maxTemp.IsEnabled = false;
            minTemp.MinNum = Templates.GetTemp(irPic.IRImageLibrary.MinRange);
            minTemp.MaxNum = Templates.GetTemp(irPic.IRImageLibrary.MaxRange);
            minTemp.Num = Templates.GetTemp(AutoMinLevelSpan);
            maxTemp.MinNum = Templates.GetTemp(irPic.IRImageLibrary.MinRange);
            maxTemp.MaxNum = Templates.GetTemp(irPic.IRImageLibrary.MaxRange);
            maxTemp.Num = Templates.GetTemp(AutoMaxLevelSpan);
            this.IrPic.IRImageLibrary.SetLevel_Span(AutoMinLevelSpan, AutoMaxLevelSpan);
        }
        /// <summary>
        /// Together with chkSet_Unchecked, this keeps exactly one of Auto and Manual ticked:
        /// unticking one ticks the other, and ticking one unticks the other through its Checked
        /// handler.
        /// </summary>
        private void chkAuto_Unchecked(object sender, RoutedEventArgs e)
        {
            if (chkSet.IsChecked == false)
                chkSet.IsChecked = true;
        }
        #endregion
        #region 调色板与温度范围事件处理
        private void chkSet_Unchecked(object sender, RoutedEventArgs e)
        {
            if (chkAuto.IsChecked == false)
                chkAuto.IsChecked = true;
        }
        #endregion
        #region 等温线分析1相关方法

        /// <summary>
        /// Draws the isotherm first, then sets which bound boxes can be edited for the current
        /// mode.
        /// </summary>
        private void chk_Analysis1_Checked_1(object sender, RoutedEventArgs e)
        {
            EquAnalysisUpdata();
            BtnAnalysis1_IsEnable();
        }
        /// <summary>
        /// Reads the colour from the swatch checkbox's background, which must be a SolidColorBrush
        /// or the cast throws. Combo index 0 maps to temp_high (Above), 2 to temp_low (Below), and
        /// anything else, including -1, to temp_band. Isotherm 0 is then enabled with both box
        /// values converted to stored units.
        /// </summary>
        private void EquAnalysisUpdata()
        {
            EqualTempObj.EqualMode mode = IRMeterLibrary.EqualTempObj.EqualMode.Between;
            SolidColorBrush solColor = (SolidColorBrush)(cboColor_Analysis1.Background);
            Color selectColor = Color.FromArgb(solColor.Color.A, solColor.Color.R, solColor.Color.G, solColor.Color.B);

            switch (cbo_Analysis1.SelectedIndex)
            {
                case 0:
                    mode = IRMeterLibrary.EqualTempObj.EqualMode.Above;
                    break;
                case 2:
                    mode = IRMeterLibrary.EqualTempObj.EqualMode.Less;
                    break;
                default:
                    mode = IRMeterLibrary.EqualTempObj.EqualMode.Between;
                    break;
            }
            PicPage.colorView11.UpdataEqualTemp(0, true, Templates.SetTemp(minAnalysis1.Num), Templates.SetTemp(maxAnalysis1.Num), selectColor, mode);
        }
        #endregion
        /// <summary>
        /// Same as EquAnalysisUpdata, but for the second swatch, combo and boxes, writing isotherm
        /// index 1.
        /// </summary>
        private void EquAnalysisUpdata2()
        {
            EqualTempObj.EqualMode mode = IRMeterLibrary.EqualTempObj.EqualMode.Between;
            SolidColorBrush solColor = (SolidColorBrush)(cboColor_Analysis2.Background);
            Color selectColor = Color.FromArgb(solColor.Color.A, solColor.Color.R, solColor.Color.G, solColor.Color.B);

            switch (cbo_Analysis2.SelectedIndex)
            {
                case 0:
                    mode = IRMeterLibrary.EqualTempObj.EqualMode.Above;
                    break;
                case 2:
                    mode = IRMeterLibrary.EqualTempObj.EqualMode.Less;
                    break;
                default:
                    mode = IRMeterLibrary.EqualTempObj.EqualMode.Between;
                    break;
            }
            PicPage.colorView11.UpdataEqualTemp(1, true, Templates.SetTemp(minAnalysis2.Num), Templates.SetTemp(maxAnalysis2.Num), selectColor, mode);
        }
        /// <summary>
        /// Hides isotherm 0 by disabling it with a transparent colour, keeps its bounds, and locks
        /// both boxes.
        /// </summary>
        private void chk_Analysis1_Unchecked_1(object sender, RoutedEventArgs e)
        {
            PicPage.colorView11.UpdataEqualTemp(0, false, Templates.SetTemp(minAnalysis1.Num), Templates.SetTemp(maxAnalysis1.Num), System.Windows.Media.Colors.Transparent, IRMeterLibrary.EqualTempObj.EqualMode.Between);
            minAnalysis1.IsEnabled = false;
            maxAnalysis1.IsEnabled = false;
        }
        /// <summary>
        /// Mode changes only act while isotherm 1 is ticked, so the box enabling waits until it is
        /// turned on.
        /// </summary>
        private void cbo_Analysis1_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            if (chk_Analysis1.IsChecked == true)
            {
                EquAnalysisUpdata();
                BtnAnalysis1_IsEnable();
            }
        }
        /// <summary>
        /// Above pins the upper box to the rectangle maximum so only the lower bound is edited,
        /// Below pins the lower box to the rectangle minimum, and Between frees both; index -1
        /// changes nothing.
        /// </summary>
        private void BtnAnalysis1_IsEnable()
        {
            switch (cbo_Analysis1.SelectedIndex)
            {
                case 0:
                    maxAnalysis1.Num = Templates.GetTemp(irPic.IRImageLibrary.RectMaxTemp);
                    maxAnalysis1.IsEnabled = false;
                    minAnalysis1.IsEnabled = true;
                    break;
                case 2:
                    minAnalysis1.Num = Templates.GetTemp(irPic.IRImageLibrary.RectMinTemp);
                    minAnalysis1.IsEnabled = false;
                    maxAnalysis1.IsEnabled = true;
                    break;
                case 1:
                    maxAnalysis1.IsEnabled = true;
                    minAnalysis1.IsEnabled = true;
                    break;
                default:
                    break;
            }
        }
        #region 等温线分析2相关方法

        private void chk_Analysis2_Checked_1(object sender, RoutedEventArgs e)
        {
            EquAnalysisUpdata2();
            BtnAnalysis2_IsEnable();
        }

        /// <summary>
        /// Disables isotherm 1 at the colour view, keeps its bounds, and locks both of its boxes.
        /// </summary>
        private void chk_Analysis2_Unchecked_1(object sender, RoutedEventArgs e)
        {
            PicPage.colorView11.UpdataEqualTemp(1, false, Templates.SetTemp(minAnalysis2.Num), Templates.SetTemp(maxAnalysis2.Num), System.Windows.Media.Colors.Transparent, IRMeterLibrary.EqualTempObj.EqualMode.Between);
            minAnalysis2.IsEnabled = false;
            maxAnalysis2.IsEnabled = false;
        }

        /// <summary>
        /// Unlike isotherm 1, the box enabling here runs even while the isotherm is turned off.
        /// </summary>
        private void cbo_Analysis2_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            if (chk_Analysis2.IsChecked == true)
            {
                EquAnalysisUpdata2();
            }
            BtnAnalysis2_IsEnable();
        }
        private void BtnAnalysis2_IsEnable()
        {
            switch (cbo_Analysis2.SelectedIndex)
            {
                case 0:
                    maxAnalysis2.Num = Templates.GetTemp(irPic.IRImageLibrary.RectMaxTemp);
                    maxAnalysis2.IsEnabled = false;
                    minAnalysis2.IsEnabled = true;
                    break;
                case 2:
                    minAnalysis2.Num = Templates.GetTemp(irPic.IRImageLibrary.RectMinTemp);
                    minAnalysis2.IsEnabled = false;
                    maxAnalysis2.IsEnabled = true;
                    break;
                case 1:
                    maxAnalysis2.IsEnabled = true;
                    minAnalysis2.IsEnabled = true;
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region 图像显示控件绘制编辑区域事件
        /// <summary>
        /// Only highlights the matching row; the returned row is not used.
        /// </summary>
        private void IrViewClickEvent(object sender, IRDrawBaseObj BaseObj)
        {
            selectListObj(BaseObj);

        }
        /// <summary>
        /// A moved object covers new pixels, so its row's temperatures are recomputed.
        /// </summary>
        private void IrViewMoveEvent(object sender, IRDrawBaseObj BaseObj)
        {
            ListViewData item = selectListObj(BaseObj);
            if (item != null)
            {
                setListViewItem(ref item);
            }
        }
        /// <summary>
        /// Removes the object's row and hides the graph panel; an object with no row changes
        /// nothing.
        /// </summary>
        private void IrViewDelEvent(object sender, IRDrawBaseObj BaseObj)
        {
            ListViewData item = selectListObj(BaseObj);
            if (item != null)
            {
                if (DataPage.listView1.ItemsSource != null)
                {
                    ObservableCollection<ListViewData> obvCurrentList = (ObservableCollection<ListViewData>)DataPage.listView1.ItemsSource;
                    obvCurrentList.Remove(item);
                }
                DataPage.zedPanel.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        /// <summary>
        /// Recomputes every row from its drawn object; called after the camera parameters change so
        /// that all temperatures follow.
        /// </summary>
        public void UpdataListViewDataAll()
        {
            if (DataPage.listView1.ItemsSource != null)
            {
                ObservableCollection<ListViewData> obvCurrentList = (ObservableCollection<ListViewData>)DataPage.listView1.ItemsSource;
                for (int i = 0; i < obvCurrentList.Count; i++)
                {
                    ListViewData item = obvCurrentList[i];
                    setListViewItem(ref item);
                }
            }
        }
        /// 设置listviewitem值
        private void setListViewItem(ref ListViewData listdata)
        {
            // Fills a row from its drawn object. The name is a type letter plus the object's Index
            // (P point, L line, D point-to-point, R rectangle), and Index holds the object's Key,
            // which selectListObj matches on. Temperatures get one decimal and the global unit,
            // while humidity and reflected temperature come from the global parameters, so they
            // are the same on every row.
            IRDrawBaseObj item = (IRDrawBaseObj)listdata.IrDrawObj;
            if (item != null)
            {
                #region 更新参数类空间值
                IR160struct._IR_Para_Setup ir_Para = IrPic.IRImageLibrary.IrParaSetupAll();
                // A stored humidity of 0.45 is shown as 45%.
                string strHum = (ir_Para.Humid * 100) + "%";
                string strRef = Templates.GetTemp(ir_Para.Reflec).ToString("0.0") + Templates.TempUnit;
                #region 点对像参数更新
                if (item is IRPointObj)
                {
                    IRPointObj Point = (IRPointObj)item;
                    listdata.Name = "P" + Point.Index;
                    listdata.Index = Point.Key;
                    listdata.AvgTemp = Templates.GetTemp(Point.Tempobj.AvgTemp).ToString("0.0") + Templates.TempUnit;
                    listdata.MaxTemp = Templates.GetTemp(Point.Tempobj.MaxTemp).ToString("0.0") + Templates.TempUnit;
                    listdata.MinTemp = Templates.GetTemp(Point.Tempobj.MinTemp).ToString("0.0") + Templates.TempUnit;
                    listdata.RefTemp = strRef;
                    listdata.Hum = strHum;
                    listdata.Type = (int)Point.Type;
                    listdata.Emis = Point.Tempobj.Eess.ToString();
                }
                #endregion
                #region 线线对像参数更新
                else if (item is IRLineObj)
                {
                    IRLineObj Line = (IRLineObj)item;
                    listdata.Name = "L" + Line.Index;
                    listdata.Index = Line.Key;
                    listdata.AvgTemp = Templates.GetTemp(Line.Tempobj.AvgTemp).ToString("0.0") + Templates.TempUnit;
                    listdata.MaxTemp = Templates.GetTemp(Line.Tempobj.MaxTemp).ToString("0.0") + Templates.TempUnit;
                    listdata.MinTemp = Templates.GetTemp(Line.Tempobj.MinTemp).ToString("0.0") + Templates.TempUnit;
                    listdata.RefTemp = strRef;
                    listdata.Hum = strHum;
                    listdata.Type = (int)Line.Type;
                    listdata.Emis = Line.Tempobj.Eess.ToString();
                }
                #endregion
                #region 点对点对像参数更新
                else if (item is IRPointToPointObj)
                {
                    IRPointToPointObj Point = (IRPointToPointObj)item;
                    listdata.Name = "D" + Point.Index;
                    listdata.Index = Point.Key;
                    listdata.AvgTemp = Templates.GetTemp(Point.Tempobj.AvgTemp).ToString("0.0") + Templates.TempUnit;
                    listdata.MaxTemp = Templates.GetTemp(Point.Tempobj.MaxTemp).ToString("0.0") + Templates.TempUnit;
                    listdata.MinTemp = Templates.GetTemp(Point.Tempobj.MinTemp).ToString("0.0") + Templates.TempUnit;
                    listdata.RefTemp = strRef;
                    listdata.Hum = strHum;
                    listdata.Type = (int)Point.Type;
                    listdata.Emis = Point.Tempobj.Eess.ToString();
                }
                #endregion;
                #region 矩形对像参数更新
                else if (item is IRRectObj)
                {
                    IRRectObj Rect = (IRRectObj)item;
                    listdata.Name = "R" + Rect.Index;
                    listdata.Index = Rect.Key;
                    listdata.AvgTemp = Templates.GetTemp(Rect.Tempobj.AvgTemp).ToString("0.0") + Templates.TempUnit;
                    listdata.MaxTemp = Templates.GetTemp(Rect.Tempobj.MaxTemp).ToString("0.0") + Templates.TempUnit;
                    listdata.MinTemp = Templates.GetTemp(Rect.Tempobj.MinTemp).ToString("0.0") + Templates.TempUnit;
                    listdata.RefTemp = strRef;
                    listdata.Hum = strHum;
                    listdata.Type = (int)Rect.Type;
                    listdata.Emis = Rect.Tempobj.Eess.ToString();
                }
                #endregion
                #endregion
            }
        }
        #region 红外对像添加
        /// <summary>
        /// Creates the list on first use, builds a row for the new object and inserts it so the
        /// rows stay grouped as points, lines, rectangles, then point-to-point. The position is the
        /// number of objects up to and including the new object's type, minus one: with 2 points
        /// and the new line making 1 line, the row goes at 2, right after the points.
        /// </summary>
        private void ListViewAddData(object sender, IRDrawBaseObj BaseObj)
        {
            ObservableCollection<ListViewData> obvCurrentList;
            if (DataPage.listView1.ItemsSource != null)
            {
                obvCurrentList = (ObservableCollection<ListViewData>)DataPage.listView1.ItemsSource;
            }
            else
            {
                obvCurrentList = new ObservableCollection<ListViewData>();
                DataPage.listView1.ItemsSource = obvCurrentList;
            }
            ListViewData tEditListView = new ListViewData();
            tEditListView.IrDrawObj = BaseObj;
            setListViewItem(ref tEditListView);

            int Pk = IrPic.ListPoint.Count;
            int Lk = IrPic.ListLine.Count;
            int Rk = IrPic.ListRect.Count;
            int PtoP = IrPic.ListPointToPoint.Count;
            int index = 0;
            switch (BaseObj.Type)
            {
                case IRObjType.Point:
                    {
                        index = Pk; break;
                    }
                case IRObjType.Line:
                    {
                        index = Pk + Lk; break;
                    }
                case IRObjType.Rect:
                    { index = Pk + Lk + Rk; break; }
                case IRObjType.PointToPoint:
                    { index = Pk + Lk + Rk + PtoP; break; }
            }
            index = index - 1;
            obvCurrentList.Insert(index, tEditListView);
            // When the control reports a clicked object, the data page's selection toggle is
            // switched on and the new row selected.
            if (IrPic.ClickObj != null)
            {
                DataPage.btn_Select.IsChecked = true;
                selectListObj(BaseObj);
            }
        }
        #endregion
        /// 列表选中项选择
        private ListViewData selectListObj(IRDrawBaseObj BaseObj)
        {
            // Linear search by Key: selects and returns the first matching row, or returns null
            // for a null object or when no row matches.
            if (BaseObj != null)
                foreach (ListViewData item in ((ObservableCollection<ListViewData>)DataPage.listView1.ItemsSource))
                {
                    ListViewData tItem = item;
                    if (tItem.Index == BaseObj.Key)
                    {
                        DataPage.listView1.SelectedItem = item;
                        return tItem;
                    }
                }
            return null;
        }
        #endregion
        #region 还原操作将参数设置成初始状态
        private void btnReturn_Click_1(object sender, RoutedEventArgs e)
        {
            // Reapplies the snapshot taken at open, reads the parameters back from the library
            // into Back_IRPara, and refreshes the five boxes and every row from that.
            IrPic.IRImageLibrary.SetIrParaSetupAll(Back_IRPara);
            Back_IRPara = irPic.IRImageLibrary.IrParaSetupAll();
            TextNum1.Num = Back_IRPara.Emiss;
            TextNum2.Num = Templates.GetTemp(Back_IRPara.Env);
            TextNum3.Num = Templates.GetTemp(Back_IRPara.Reflec);
            TextNum4.Num = Back_IRPara.Humid * 100;
            TextNum5.Num = Templates.GetLength(Back_IRPara.Dist);
            UpdataListViewDataAll();
        }
        #endregion
        #region 保存图像控件中的图片
        /// <summary>
        /// Renders the picture control, drawn objects included, at its current size through
        /// DrawToBitmap and writes it to the chosen file name.
        /// </summary>
        private void saveImg(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "*.jpg|*.jpg";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                Bitmap b = new System.Drawing.Bitmap(irPic.Width, irPic.Height);
                irPic.DrawToBitmap(b, new System.Drawing.Rectangle(0, 0, irPic.Width, irPic.Height));
                b.Save(sfd.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
        }
        #endregion
        #region 复制到浏览器
        private void CopyImg(object sender, EventArgs e)
        {
            try
            {
                // Takes the picture from the screen instead of the bitmap, so drawn objects are
                // included; the half-second pause gives the context menu time to close before
                // CopyFromScreen grabs those pixels.
                System.Threading.Thread.Sleep(500);
                int Src_Width = IrPic.Image.Width;
                int Src_Height = IrPic.Image.Height;
                int Dst_Width = 0;
                int Dst_Height = 0;
                // Leave trims a 2-pixel border from each side of the capture.
                int Leave = 2;
                Bitmap dstbitmap;
                Graphics dstGraphics;
                Point srcPoint;
                Point dstPoint;

                // The image's longer side fills the control minus the border, and the other side
                // follows the image's aspect ratio. Example: a 320x240 image in a 200x200 control
                // gives a width of 196 and a height of 240*196/320 - 4 = 143, starting at screen
                // row (200-143)/2 = 28 plus 2.
                if (Src_Width > Src_Height)
                {
                    Dst_Width = IrPic.Width - Leave * 2;
                    Dst_Height = Src_Height * Dst_Width / Src_Width - Leave * 2;
                    dstbitmap = new Bitmap(Dst_Width, Dst_Height);
                    dstGraphics = Graphics.FromImage(dstbitmap);
                    srcPoint = IrPic.PointToScreen(new Point(0, (IrPic.Height - Dst_Height) / 2));
                    srcPoint.X += Leave;
                    srcPoint.Y += +Leave;
                    dstPoint = new Point(0, 0);
                    dstGraphics.CopyFromScreen(srcPoint, dstPoint, new System.Drawing.Size(Dst_Width, Dst_Height));
                }
                else
                {
                    Dst_Height = IrPic.Height - Leave * 2;
                    Dst_Width = Src_Width * Dst_Height / Src_Height - Leave * 2;
                    dstbitmap = new Bitmap(Dst_Width, Dst_Height);
                    dstGraphics = Graphics.FromImage(dstbitmap);
                    srcPoint = IrPic.PointToScreen(new Point((IrPic.Width - Dst_Width) / 2, 0));
                    srcPoint.X += Leave;
                    srcPoint.Y += Leave;
                    dstPoint = new Point(0, 0);
                    dstGraphics.CopyFromScreen(srcPoint, dstPoint, new System.Drawing.Size(Dst_Width, Dst_Height));
                }
                // Any failure, including a zero-sized bitmap, is swallowed and the clipboard is
                // left as it was.
                Clipboard.SetImage(dstbitmap);
            }
            catch { }
        }
        #endregion

        #region 复选框取消
        /// <summary>
        /// The swatch's IsChecked is bound two-way to its popup's IsOpen, so it unticks when the
        /// picker closes; the isotherm is then redrawn with the swatch's current background.
        /// </summary>
        private void cboColor_Analysis2_Unchecked_1(object sender, RoutedEventArgs e)
        {
            if (chk_Analysis2.IsChecked == true)
            {
                EquAnalysisUpdata2();
            }
        }

        private void cboColor_Analysis1_Unchecked_1(object sender, RoutedEventArgs e)
        {
            if (chk_Analysis1.IsChecked == true)
            {
                EquAnalysisUpdata();
            }
        }

        #endregion
        #region DeleteObject
        /// <summary>
        /// Frees the GDI bitmap handle that GetHbitmap creates in GetImageBrushFrom_PResource.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);
        #endregion

        /// <summary>
        /// True only after OpenImage succeeded in initControl.
        /// </summary>
        public bool IsOpen { get; private set; }

        #region 资源区释放
        /// 释放资源
        public void Dispose()
        { 
            // Suppressing finalization after a full dispose stops the finalizer from running
            // Dispose(false) later.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Managed teardown runs only from Dispose(); from the finalizer it only sets the flag,
        /// because the objects it would touch may already be finalized.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    // Disposes the hosted controls on both pages, clears the previews and unhooks
                    // the box handlers so the boxes stop calling into this page; irPic is disposed
                    // last.
                    PicPage.wifIR.Dispose();
                    PicPage.wifIR = null;
                    DataPage.wifIR.Dispose();
                    DataPage.wifIR = null;
                    irImg.Source = null;
                    visibleImg.Source = null;
                    minTemp.numChange -= MinTemp_NumChange;
                    maxTemp.numChange -= MaxTemp_NumChange;
                    minAnalysis1.numChange -= minAnalysis1_NumChange;
                    maxAnalysis1.numChange -= maxAnalysis1_NumChange;
                    minAnalysis2.numChange -= minAnalysis2_NumChange;
                    maxAnalysis2.numChange -= maxAnalysis2_NumChange;
                    IrPic.Dispose();
                    IrPic = null;
                }
                m_disposed = true;
            }

        }
        ~TabPage()
        {
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// Switches the side panel to the Image tab.
        /// </summary>
        private void TabItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
           item2.IsSelected = true;
        }
    }

}
