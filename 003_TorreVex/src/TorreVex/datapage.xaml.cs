/*
 * Shows an infrared image hosted in wifIR, lets the user choose how new point, line, rectangle or
 * point-to-point measurement objects are drawn, and plots data for the object picked in listView1.
 * Picking an item runs UpdataZedGraph, which reads the object's pixel positions from the picture
 * box. It turns them into temperatures or raw values and hands them to the static line or
 * RectGraph builders, which redraw the one shared GraphPane. Setting ColorType stores the
 * dependency property, then pushes it into the picture box and rebuilds the color1 gradient; that
 * same step caches the picture box in irPic. The constructor wires the chart's tooltip and
 * context-menu handlers, and Dispose unhooks them by the same menu indices.
 */
namespace TorreVex
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;
    using IRImageView;
    using IRImageView.DrawIRObj;
    using IRMeterLibrary;
    using itext_4._2._0;
    using ZedGraph;
    using System.Windows.Input;
    using System.Windows.Threading;

    public partial class dataPage : Page, IDisposable
    {
        /// <summary>
        /// Cached picture box, assigned only inside test(), so it stays null until ColorType has
        /// been set once; while it is null PointValueEvent returns an empty tooltip.
        /// </summary>
        public IRPictureBoxLibrary irPic;
        /// <summary>
        /// 温度类型切换事件
        /// </summary>
        public event TextNumChange textNumChange;
        /// <summary>
        /// Parameterless signature, so subscribers learn only that a change happened and must read
        /// any new state themselves.
        /// </summary>
        public delegate void TextNumChange();
        /// <summary>
        /// Registered without a change callback, so only the CLR ColorType setter forwards the
        /// palette to the picture box; a binding or a direct SetValue stores the value but does not
        /// run test().
        /// </summary>
        public static readonly DependencyProperty ColorTypeProperty = DependencyProperty.Register("ColorType", typeof(int), typeof(dataPage), new UIPropertyMetadata(0));

        public dataPage()
        {
            this.InitializeComponent();
            // The chart stays hidden until a line or rectangle object is selected in
            // UpdataZedGraph.
            this.zedPanel.Visibility = Visibility.Collapsed;
            // Enables ZedGraph's hover tooltips; their text comes from PointValueEvent rather than
            // the default formatting.
            this.zedGraphControl.IsShowPointValues = true;
            zedGraphControl.PointValueEvent += PointValueEvent;
            // A WinForms menu is needed because ZedGraphControl is a WinForms control and takes a
            // System.Windows.Forms.ContextMenu.
            System.Windows.Forms.ContextMenu menuToUse = new System.Windows.Forms.ContextMenu();
            // These item texts double as the command keys matched in saveImg, so renaming one here
            // means changing that switch too.
            menuToUse.MenuItems.Add("saveAs");
            menuToUse.MenuItems.Add("print");
            menuToUse.MenuItems.Add("zoomOut");
            menuToUse.MenuItems.Add("zoomAllOut");
            menuToUse.MenuItems.Add("RestoreScale");
            // All five items share one handler that dispatches on the clicked item's text; Dispose
            // unhooks them by these same indices, so the order of the Add calls must stay aligned
            // with it.
            menuToUse.MenuItems[0].Click += new EventHandler(saveImg);
            menuToUse.MenuItems[1].Click += new EventHandler(saveImg);
            menuToUse.MenuItems[2].Click += new EventHandler(saveImg);
            menuToUse.MenuItems[3].Click += new EventHandler(saveImg);
            menuToUse.MenuItems[4].Click += new EventHandler(saveImg);
            zedGraphControl.ContextMenu = menuToUse;

        }

        /// <summary>
        /// 鼠标移动到线段上，显示该温度
        /// LIB Color1
        /// </summary>
        /// <param name="zedgraph">ZedGraphControl对像</param>
        /// <param name="graphPane">当前区域容器</param>
        /// <param name="curve">鼠标所在的曲线</param>
        /// <param name="iPt">列表编号</param>
        /// <returns>泡泡显示的文字</returns>
        private string PointValueEvent(ZedGraphControl zedgraph, GraphPane graphPane, CurveItem curve, int iPt)
        {
            string value = "";
            // With no cached picture box the unit is unknown, so the tooltip stays empty.
            if (irPic != null)
            {
                try
                {
                    // Bar items from RectGraph get no tooltip text; only the line profile shows a
                    // temperature.
                    if (!curve.IsBar)//整体是线的测温温度
                    {
                        string tempType = "";
                        // A unit not matched below leaves the suffix empty, so only the number is
                        // shown.
                        switch (irPic.IrTempType)
                        {
                            case TempType.C:
                                tempType = "°C";
                                break;
                            case TempType.F:
                                tempType = "°F";
                                break;
                            case TempType.K:
                                tempType = "K";
                                break;
                        }
                        // For example Y = 36.456 with TempType.C gives "Temp:36.5°C"; F1 rounds to
                        // one decimal place.
                        value = "Temp:" + string.Format("{0:F1}", curve.Points[iPt].Y) + tempType;//显示泡泡
                    }
                }
                catch
                {
                }
            }
            // Any exception inside the try leaves value as "", because the assignment happens only
            // after the formatting succeeds.
            return value;
        }
        /// <summary>
        /// 变更伪彩
        /// </summary>
        public int ColorType
        {
            set
            {
                // The value must be stored first, because test() reads it back through GetValue
                // rather than taking it as an argument.
                this.SetValue(ColorTypeProperty, value);
                test();
            }
            get
            {
                return (int)this.GetValue(ColorTypeProperty);
            }
        }
        /// <summary>
        /// 变更伪彩
        /// </summary>
        public void test()
        {
            // Re-reads the hosted child on each call and refreshes the cache; the cast throws if
            // the child is some other control, and a null child skips the update.
            irPic = (IRPictureBoxLibrary)wifIR.Child;
            if (irPic != null)
            {
                irPic.ColorType =(int)GetValue(ColorTypeProperty);
                //繪製label顏色
                SetLabelColor();
            }
        }
        /// <summary>
        /// 重设label彩色条  LIB Color1
        /// </summary>
        public void SetLabelColor()
        {
            // Each row of the palette is an R, G, B triple; the 255 - i indexing below requires
            // exactly 256 rows, so list entry 0 holds palette row 255 and entry 255 holds row 0.
            int[,] colorarray = irPic.IRImageLibrary.ColorArray;
            List<System.Windows.Media.Color> c = new List<System.Windows.Media.Color>();
            for (int i = 0; i < colorarray.GetLength(0); i++)
            {
                c.Add(System.Windows.Media.Color.FromRgb(Convert.ToByte(colorarray[255 - i, 0]), Convert.ToByte(colorarray[255 - i, 1]), Convert.ToByte(colorarray[255 - i, 2])));
            }
            GradientStopCollection myGradientStopCollection = new GradientStopCollection();
            // Offsets step by about 1/255, so i = 253 lands at 0.99176; the final stop then pins
            // entry 255 (palette row 0) at exactly 1.
            for (int i = 0; i < 254; i++)
            {
                myGradientStopCollection.Add(
                    new GradientStop(c[i], i * 0.00392));
            }
            myGradientStopCollection.Add(
                new GradientStop(c[255], 1));
            // An angle of 90 runs the gradient top to bottom, so the top of color1 shows palette
            // row 255 and the bottom shows row 0.
            System.Windows.Media.Brush GradientBrushTest
                = new LinearGradientBrush(
                    myGradientStopCollection, 90);
            color1.Background = GradientBrushTest;

        }
        /// <summary>
        /// 画直线条胶卷图
        /// </summary>
        /// <param name="zedGraphControl">绘图控件</param>
        /// <param name="DataList">绘图数据列表</param>
        /// <param name="index">点选操作索引</param>
        public static void line(ZedGraphControl zedGraphControl, List<float> DataList, int index)
        {
            // The same pane is reused by RectGraph, so curves and text labels from the previous
            // chart must be removed first.
            zedGraphControl.GraphPane.CurveList.Clear();
            zedGraphControl.GraphPane.GraphObjList.Clear();

            System.Drawing.Color labelColor = System.Drawing.Color.FromArgb(173, 175, 178);
            System.Drawing.Color majorGridColor = System.Drawing.Color.FromArgb(122, 122, 122);

            //初始化列表
            PointPairList list = new PointPairList();
            // X is the point's position along the line, from 0 to Count - 1; Y is the sample
            // passed through Templates.GetTemp.
            for (int i = 0; i < DataList.Count; i++)
            {
                list.Add(i, Templates.GetTemp(Convert.ToSingle(DataList[i])));
            }
            LineItem myCurve;
            GraphPane myPane = zedGraphControl.GraphPane;

            myPane.Chart.Fill.IsVisible = false;
            myPane.Chart.Border.IsVisible = false;
            myPane.Legend.IsVisible = false;
            myPane.XAxis.Title.FontSpec.Size = 26;
            myPane.XAxis.Title.FontSpec.IsAntiAlias = true;
            myPane.XAxis.Title.FontSpec.IsBold = false;
            myPane.XAxis.Title.FontSpec.FontColor = labelColor;
            myPane.XAxis.Scale.FontSpec.Size = 24;
            myPane.XAxis.Scale.FontSpec.FontColor = labelColor;
            myPane.XAxis.MajorTic.Color = labelColor;
            // Tick marks are turned off on every side, so only the grid and the scale labels mark
            // values.
            myPane.XAxis.MajorTic.IsInside = false;
            myPane.XAxis.MajorTic.IsOutside = false;
            myPane.XAxis.MajorTic.IsOpposite = false;
            myPane.XAxis.Title.Text = "Pxl";
            myPane.YAxis.MajorTic.IsOpposite = false;
            myPane.YAxis.MajorTic.IsInside = false;
            myPane.YAxis.MajorTic.IsOutside = false;

            // The Y title follows the stored TempUnit setting; an unmatched value leaves whatever
            // title the pane already had.
            xmlConfig config = new xmlConfig();
            string ss = config.ReadConfig("TempUnit");
            switch (ss)
            {
                case "°C":
                    myPane.YAxis.Title.Text = "T[°C]";
                    break;
                case "°F":
                    myPane.YAxis.Title.Text = "T[°F]";
                    break;
                case "K":
                    myPane.YAxis.Title.Text = "T[K]";
                    break;
            }
            myPane.YAxis.Title.FontSpec.FontColor = labelColor;
            myPane.YAxis.Scale.FontSpec.Size = 24;
            myPane.YAxis.MajorGrid.IsVisible = true;
            myPane.YAxis.MajorGrid.Color = majorGridColor;
            myPane.YAxis.MajorTic.Color = labelColor;
            myPane.YAxis.Title.FontSpec.Size = 26;
            myPane.YAxis.Title.FontSpec.IsAntiAlias = true;
            myPane.YAxis.Scale.FontSpec.FontColor = labelColor;
            myPane.YAxis.Type = AxisType.Linear;
            myPane.XAxis.Type = AxisType.Linear;
            myPane.Title.Text = "";
            myCurve = zedGraphControl.GraphPane.AddCurve("My Curve", list, System.Drawing.Color.FromArgb(196, 250, 10));
            // SymbolType.None draws only the connecting line, with no marker at each sample.
            myCurve.Symbol = new Symbol(SymbolType.None, System.Drawing.Color.FromArgb(196, 250, 10));
            myPane.Fill = new Fill(System.Drawing.Color.Black);
            myPane.XAxis.Color = labelColor;
            myPane.YAxis.Color = labelColor;
            myPane.Border.IsVisible = true;
            // AxisChange recalculates the scale ranges for the new data; without it the axes keep
            // the previous chart's range before Refresh repaints.
            zedGraphControl.AxisChange();
            zedGraphControl.Refresh();

        }
        /// <summary>
        /// 画柱状图
        /// </summary>
        /// <param name="zedGraphControl">绘图控件</param>
        /// <param name="DataList">数据列表</param>
        /// <param name="index">点选选取序列</param>
        public static void RectGraph(ZedGraphControl zedGraphControl, List<int> DataList, float maxTemp, float minTemp, int[,] colorArray, int index)
        {
            // Clears the line profile or the previous histogram, including the five text labels
            // added below.
            zedGraphControl.GraphPane.CurveList.Clear();
            zedGraphControl.GraphPane.GraphObjList.Clear();
            #region 整体是矩形框的测温统计图
            PointPairList list = new PointPairList();
            PointPairList list2 = new PointPairList();
            PointPairList list3 = new PointPairList();
            PointPairList list4 = new PointPairList();
            PointPairList list5 = new PointPairList();
            // Palette rows are R, G, B triples; the bar fills below read up to row 255, so at
            // least 256 rows are required.
            int[,] tempColorArray = colorArray;//温度颜色表
            List<System.Drawing.Color> colorList = new List<System.Drawing.Color>();//像素颜色列表
            for (int i = 0; i < tempColorArray.GetLength(0); i++)
            {//转换为列表
                colorList.Add(System.Drawing.Color.FromArgb(tempColorArray[i, 0], tempColorArray[i, 1], tempColorArray[i, 2]));
            }

            float maxtemp = maxTemp;
            float mintemp = minTemp;
            // The temperature span is cut into five equal steps used only for bar positions and
            // labels; for example MinTemp 20 and MaxTemp 70 give a step of 10.
            float intervalTemp = (maxtemp - mintemp) / 5f;//每个区间的温度
            // Max and Min throw InvalidOperationException on an empty list, so the rectangle must
            // yield at least one point.
            int maxobjTemp = DataList.Max();//最大值
            int minobjTemp = DataList.Min();//最小值
            // Bins are over the raw values, not temperatures: values from 1000 to 1500 give a
            // width of 100, so bins start at 1000, 1100, 1200 and 1300, and 1400 to 1500 inclusive
            // falls to the else branch.
            float intervalObjTemp = (maxobjTemp - minobjTemp) / 5f;//每个区间的像素
            int zj1 = 0;//第1的个数
            int zj2 = 0;//第2的个数
            int zj3 = 0;//第3的个数
            int zj4 = 0;//第4的个数
            int zj5 = 0;//第5的个数
            foreach (var i in DataList)
            {
                UInt16 j = (UInt16)i;

                // Each bin is half-open; when all values are equal the width is 0, every test
                // fails and all points are counted in zj5.
                if (minobjTemp <= j && j < minobjTemp + intervalObjTemp)
                {
                    zj1++;
                }
                else if ((minobjTemp + intervalObjTemp) <= j && j < minobjTemp + intervalObjTemp * 2)
                {
                    zj2++;
                }
                else if ((minobjTemp + intervalObjTemp * 2) <= j && j < minobjTemp + intervalObjTemp * 3)
                {
                    zj3++;
                }
                else if ((minobjTemp + intervalObjTemp * 3) <= j && j < minobjTemp + intervalObjTemp * 4)
                {
                    zj4++;
                }
                else
                {
                    zj5++;
                }
            }
            // Each bin gets its own list so each bar can receive its own fill below; X is the
            // bin's start temperature, except the fifth bar, which uses MaxTemp.
            list.Add(mintemp, zj1);
            list2.Add((mintemp + intervalTemp), zj2);
            list3.Add((mintemp + intervalTemp * 2), zj3);
            list4.Add((mintemp + intervalTemp * 3), zj4);
            list5.Add(maxtemp, zj5);
            System.Drawing.Color labelColor = System.Drawing.Color.FromArgb(173, 175, 178);
            GraphPane myPane = zedGraphControl.GraphPane;
            xmlConfig config = new xmlConfig();
            myPane.Chart.Fill.IsVisible = false;
            myPane.Chart.Border.IsVisible = false;
            myPane.Legend.IsVisible = false;
            string ss = config.ReadConfig("TempUnit");
            switch (ss)
            {
                case "°C":
                    myPane.XAxis.Title.Text = ("T[°C]");
                    break;
                case "°F":
                    myPane.XAxis.Title.Text = ("T[°F]");
                    break;
                case "K":
                    myPane.XAxis.Title.Text = ("T[K]");
                    break;
            }

            myPane.XAxis.Title.FontSpec.Size = (24);
            myPane.XAxis.Title.FontSpec.IsAntiAlias = (true);
            myPane.XAxis.Title.FontSpec.IsBold = (false);
            myPane.XAxis.Title.FontSpec.FontColor = labelColor;
            myPane.XAxis.MajorTic.Color = labelColor;
            myPane.YAxis.MajorTic.Color = System.Drawing.Color.Red;
            myPane.XAxis.MajorTic.IsInside = false;
            myPane.XAxis.MajorTic.IsOutside = false;
            myPane.XAxis.MajorTic.IsOpposite = false;
            myPane.YAxis.MajorTic.IsOpposite = false;
            myPane.YAxis.MajorTic.IsInside = false;
            myPane.YAxis.MajorTic.IsOutside = false;
            myPane.YAxis.Title.IsVisible = true;
            myPane.XAxis.Scale.FontSpec.Size = 26;
            myPane.YAxis.Scale.FontSpec.Size = 26;
            myPane.YAxis.Scale.FontSpec.FontColor = labelColor;
            myPane.XAxis.Color = labelColor;
            myPane.YAxis.Color = labelColor;
            // A blank title reserves the title area at the top of the pane.
            myPane.Title.Text = "  ";
            myPane.YAxis.Title.Text = "Pxl";
            myPane.YAxis.Title.FontSpec.Size = (26);
            myPane.YAxis.Title.FontSpec.FontColor = labelColor;
            myPane.YAxis.MajorGrid.IsVisible = true;
            myPane.YAxis.MajorGrid.Color = System.Drawing.Color.FromArgb(66, 65, 66);
            // Text axis type together with Cluster bars lays the five single-point series side by
            // side.
            myPane.XAxis.Type = AxisType.Text;
            myPane.BarSettings.Type = BarType.Cluster;
            TextObj[] t = new TextObj[5];
            for (int i = 0; i < 5; i++)
            {
                t[i] = new TextObj();
                // Labels read mintemp plus i steps, so with 20 and 70 they show 20.0, 30.0, 40.0,
                // 50.0 and 60.0.
                t[i].Text = Templates.GetTemp(mintemp + intervalTemp * i).ToString("0.0");
                t[i].FontSpec.Size = 24;
                t[i].FontSpec.Border.IsVisible = false;
                // Alpha 0 makes the label background fully transparent over the black pane fill.
                t[i].FontSpec.Fill = new Fill(System.Drawing.Color.FromArgb(0, 225, 225, 225));
                t[i].FontSpec.FontColor = labelColor;
                t[i].Location = new Location(0.600 + (i * 0.175), 0.88, CoordType.PaneFraction);
                zedGraphControl.GraphPane.GraphObjList.Add(t[i]);
            }

            BarItem myBar = myPane.AddBar("My Curve", list, System.Drawing.Color.Red);
            // Each bar is filled with a three-color gradient taken from one fifth of the palette,
            // for example rows 10, 21 and 43 for the lowest bin.
            myBar.Bar.Fill = new Fill(colorList[10], colorList[21], colorList[43]);
            BarItem myBar2 = myPane.AddBar("My Curve2", list2, System.Drawing.Color.Red);
            myBar2.Bar.Fill = new Fill(colorList[44], colorList[66], colorList[86]);
            BarItem myBar3 = myPane.AddBar("My Curve3", list3, System.Drawing.Color.GreenYellow);
            myBar3.Bar.Fill = new Fill(colorList[87], colorList[106], colorList[126]);
            BarItem myBar4 = myPane.AddBar("My Curve4", list4, System.Drawing.Color.Gray);
            myBar4.Bar.Fill = new Fill(colorList[127], colorList[149], colorList[169]);
            BarItem myBar5 = myPane.AddBar("My Curve5", list5, System.Drawing.Color.Green);
            myBar5.Bar.Fill = new Fill(colorList[170], colorList[192], colorList[255]);
            myPane.Fill = new Fill(System.Drawing.Color.Black);
            zedGraphControl.AxisChange();
            zedGraphControl.Refresh();
            #endregion

        }

        /// <summary>
        /// 當用鼠標點選的物件修改時，ZedGraph圖相應重繪
        /// </summary>
        public void listView1_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            UpdataZedGraph();
        }

        /// <summary>
        /// 點選LIST條目，刷新胶片圖
        /// </summary>
        public void UpdataZedGraph()
        {
            // With nothing selected, for example after the clear button nulls ItemsSource, neither
            // the chart nor the picture box is touched.
            if (this.listView1.SelectedItem != null)//按了條目
            {
                // Items must be ListViewData wrapping an IRDrawBaseObj, otherwise these casts
                // throw.
                ListViewData selectObj = (ListViewData)this.listView1.SelectedItem;
                IRDrawBaseObj iri = (IRDrawBaseObj)selectObj.IrDrawObj;
                IRPictureBoxLibrary pir = (IRPictureBoxLibrary)this.wifIR.Child;
                switch (iri.Type)
                {
                    //点差按钮
                    case IRObjType.PointToPoint:
                        // Point and point-to-point objects have no chart, so the panel is hidden.
                        this.zedPanel.Visibility = Visibility.Collapsed;
                        // If the picture box is filtered to another object type, it switches to
                        // this type so the selected object is visible; the All filter is left
                        // alone.
                        if (pir.ShowIrObjType != IRObjShowType.All && pir.ShowIrObjType != IRObjShowType.PointToPoint)
                        {
                            pir.ShowIrObjType = IRObjShowType.PointToPoint;
                        }
                        break;
                    //点测点物件
                    case IRObjType.Point:
                        this.zedPanel.Visibility = Visibility.Collapsed;
                        if (pir.ShowIrObjType != IRObjShowType.All && pir.ShowIrObjType != IRObjShowType.Point)
                        {
                            pir.ShowIrObjType = IRObjShowType.Point;
                        }
                        break;
                    //线测点物件
                    case IRObjType.Line://線測策略
                        //线Zedgraph图,与线段上点的温度
                        this.zedPanel.Visibility = Visibility.Visible;
                        if (pir.ShowIrObjType != IRObjShowType.All && pir.ShowIrObjType != IRObjShowType.Line)
                        {
                            pir.ShowIrObjType = IRObjShowType.Line;
                        }
                        IRLineObj iriLine = (IRLineObj)iri;
                        // Positions are rounded with Convert.ToInt32, which rounds halves to even,
                        // so 2.5 becomes 2 and 3.5 becomes 4.
                        List<System.Drawing.PointF> Lines = iriLine.getAllPoint(); //用线条工具绘制的那些点的cell坐标-此处可是直接使用象素坐标
                        List<float> el = new List<float>();
                        for (int j = 0; j < Lines.Count; j++)
                        {
                            // One temperature per point along the line, in the order getAllPoint
                            // returns them, which becomes the X order of the profile.
                            el.Add(pir.IRImageLibrary.getPointTemp(Convert.ToInt32(Lines[j].X), Convert.ToInt32(Lines[j].Y)));
                        }
                        // Passes the Index of the first entry in ListLine, so that list must not
                        // be empty here.
                        dataPage.line(zedGraphControl, el, pir.ListLine[0].Index);
                        break;
                    //区域
                    case IRObjType.Rect://区域统计策略
                        this.zedPanel.Visibility = Visibility.Visible;
                        if (pir.ShowIrObjType != IRObjShowType.All && pir.ShowIrObjType != IRObjShowType.Rect)
                        {
                            pir.ShowIrObjType = IRObjShowType.Rect;
                        }
                        //区域Zedgrpah图
                        int[,] twoColoarArray = pir.IRImageLibrary.ColorArray;//LIB Color1
                        IRRectObj iriRect = (IRRectObj)iri;
                        List<System.Drawing.PointF> rectPoint = iriRect.getAllPoint(); //用矩形区域工具绘制的那些点的cell坐标-此处可是直接使用象素坐标
                        List<int> ListTemp = new List<int>();
                        foreach (System.Drawing.PointF p in rectPoint)
                        {
                            // PointToAD yields raw values, so the histogram bins raw counts while
                            // its labels come from the object's MaxTemp and MinTemp.
                            ListTemp.Add(pir.IRImageLibrary.PointToAD(Convert.ToInt32(p.X), Convert.ToInt32(p.Y)));
                        }
                        dataPage.RectGraph(zedGraphControl, ListTemp, iriRect.Tempobj.MaxTemp, iriRect.Tempobj.MinTemp, twoColoarArray, iriRect.Index);
                        break;
                    default:
                        break;
                }
                // Set after the chart is built so the picture box marks the selected object on the
                // following repaint.
                pir.ClickObj = iri;
                pir.Refresh();
            }
        }
        /// <summary>
        /// 点按钮,测点按钮处理
        /// </summary>
        private void btn_Point_Click_1(object sender, RoutedEventArgs e)
        {
            IRPictureBoxLibrary irp = (IRPictureBoxLibrary)wifIR.Child;

            // Same filter rule as in UpdataZedGraph: a narrowed filter switches to this type,
            // while All stays as it is.
            if (irp.ShowIrObjType != IRObjShowType.All && irp.ShowIrObjType != IRObjShowType.Point)
            {
                irp.ShowIrObjType = IRObjShowType.Point;
            }
            // DrawMode chooses which kind of object the next drawing gesture on the picture box
            // creates.
            irp.DrawMode = IRObjType.Point;
        }
        /// <summary>
        /// 点按钮,线按钮处理
        /// </summary>
        private void btn_Line_Click_1(object sender, RoutedEventArgs e)
        {
            // Same filter-then-mode steps as the point button, for line objects.
            IRPictureBoxLibrary irp = (IRPictureBoxLibrary)wifIR.Child;
            if (irp.ShowIrObjType != IRObjShowType.All && irp.ShowIrObjType != IRObjShowType.Line)
            {
                irp.ShowIrObjType = IRObjShowType.Line;
            }
            irp.DrawMode = IRObjType.Line;
        }
        /// <summary>
        /// 点按钮,区域按钮处理
        /// </summary>
        private void btn_Rect_Click_1(object sender, RoutedEventArgs e)
        {
            // Same filter-then-mode steps as the point button, for rectangle objects.
            IRPictureBoxLibrary irp = (IRPictureBoxLibrary)wifIR.Child;
            if (irp.ShowIrObjType != IRObjShowType.All && irp.ShowIrObjType != IRObjShowType.Rect)
            {
                irp.ShowIrObjType = IRObjShowType.Rect;
            }
            irp.DrawMode = IRObjType.Rect;
        }
        private void btn_Clear_Click_1(object sender, RoutedEventArgs e)
        {
            string oi = "";
            // The dialog text is empty and its title comes from the page's "MessageBox" resource;
            // nothing is cleared unless the dialog returns true.
            string s1 = this.FindResource("MessageBox").ToString();
            bool oa1 = MessageBox1.Show(oi, s1).Value;
            if (oa1)
            {
                IRPictureBoxLibrary irp = (IRPictureBoxLibrary)wifIR.Child;
                // Removes every measurement object from the picture box, then repaints it without
                // them.
                irp.ClearAllObj();
                irp.Refresh();
                // Dropping the source also drops the selection, so the next SelectionChanged finds
                // nothing and leaves the chart as it is.
                this.listView1.ItemsSource = null;//清空列表选项
            }
        }
        /// <summary>
        /// 点按钮,差值按钮处理
        /// </summary>
        private void btn_Diff_Click_1(object sender, RoutedEventArgs e)
        {
            // Same filter-then-mode steps as the point button, for point-to-point objects.
            IRPictureBoxLibrary irp = (IRPictureBoxLibrary)wifIR.Child;
            if (irp.ShowIrObjType != IRObjShowType.All && irp.ShowIrObjType != IRObjShowType.PointToPoint)
            {
                irp.ShowIrObjType = IRObjShowType.PointToPoint;
            }
            irp.DrawMode = IRObjType.PointToPoint;
        }

        /// <summary>
        /// 点按钮,切换显示的物件类型
        /// </summary>
        private void btn_All_Click_1(object sender, RoutedEventArgs e)
        {
            //编历到不为空的
            IRPictureBoxLibrary irp = (IRPictureBoxLibrary)wifIR.Child;
            // Builds the cycle from the object types that currently exist, in the fixed order
            // Point, Line, PointToPoint, Rect, with All always last.
            List<IRObjShowType> ListType = new List<IRObjShowType>();
            if (irp.ListPoint.Count != 0)
                ListType.Add(IRObjShowType.Point);
            if (irp.ListLine.Count != 0)
                ListType.Add(IRObjShowType.Line);
            if (irp.ListPointToPoint.Count != 0)
                ListType.Add(IRObjShowType.PointToPoint);
            if (irp.ListRect.Count != 0)
                ListType.Add(IRObjShowType.Rect);
            ListType.Add(IRObjShowType.All);
            // For example with points and rectangles the cycle is Point, Rect, All: Point goes to
            // Rect, Rect to All, and All back to Point. A current type missing from the cycle
            // gives -1, which moves to the first entry; with no objects the cycle is only All.
            int index = ListType.FindIndex(s => s == irp.ShowIrObjType);
            if (index != ListType.Count - 1)
            {
                irp.ShowIrObjType = ListType[index + 1];
            }
            else
            {
                irp.ShowIrObjType = ListType[0];
            }
        }
        /// <summary>
        /// 物件叠图中保存  LIB 7 zedChart_1199
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveImg(object sender, EventArgs e)
        {

            // The clicked item's text selects the action, so the strings here must match those
            // added in the constructor.
            string str = ((System.Windows.Forms.MenuItem)sender).Text;
            switch (str)
            {
                case "saveAs":
                    // Opens ZedGraph's save dialog, with the argument passed as its default file
                    // name.
                    zedGraphControl.SaveAs(".png");
                    break;
                case "print":
                    zedGraphControl.DoPrintPreview();
                    break;
                case "zoomOut":
                    // ZoomOut steps back one saved zoom state, ZoomOutAll returns to the full
                    // scale and RestoreScale resets the axes to automatic ranges.
                    zedGraphControl.ZoomOut(zedGraphControl.GraphPane);
                    break;
                case "zoomAllOut":
                    zedGraphControl.ZoomOutAll(zedGraphControl.GraphPane);
                    break;
                case "RestoreScale":
                    zedGraphControl.RestoreScale(zedGraphControl.GraphPane);
                    break;
            }
        }

        private void btn_Select_Click_1(object sender, RoutedEventArgs e)
        {
            // None stops creating new objects, so mouse clicks on the picture box no longer add
            // measurements.
            IRPictureBoxLibrary irp = (IRPictureBoxLibrary)wifIR.Child;
            //取消正常绘图模式
            irp.DrawMode = IRObjType.None;
        }

        /// <summary>
        /// 关闭清除订阅
        /// </summary>
        public void Dispose()
        {
            //清除物件
            zedGraphControl.PointValueEvent -= PointValueEvent;
            // Removing a new delegate works because delegates compare equal by target and method;
            // this relies on the menu still having the five items in constructor order.
            zedGraphControl.ContextMenu.MenuItems[0].Click -= new EventHandler(saveImg);
            zedGraphControl.ContextMenu.MenuItems[1].Click -= new EventHandler(saveImg);
            zedGraphControl.ContextMenu.MenuItems[2].Click -= new EventHandler(saveImg);
            zedGraphControl.ContextMenu.MenuItems[3].Click -= new EventHandler(saveImg);
            zedGraphControl.ContextMenu.MenuItems[4].Click -= new EventHandler(saveImg);
        }


        internal void TextNum1_numChange_1()
        {
            // The null check skips raising the event when nobody has subscribed.
            if (textNumChange != null)
            {
                textNumChange();
            }
        }

        private void btn_Voice_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // Plays the image's attached audio bytes through SoundPlayer, which expects WAV
                // data; missing audio, a null irPic or unplayable data is swallowed by the catch.
                byte[] value = irPic.IRImageLibrary.AudioFile;
                if (value != null)
                {
                    using (MemoryStream stream = new System.IO.MemoryStream(value))
                    {
                        System.Media.SoundPlayer s = new System.Media.SoundPlayer(stream);
                        s.Play();
                    }
                }
            }
            catch
            {
            }
        }

        private void btn_Text_Click_1(object sender, RoutedEventArgs e)
        {
            // Shows the image's stored user text; an empty or null string shows no dialog.
            string txt = irPic.IRImageLibrary.getUserStr;
            if (txt != "" && txt != null)
            {
                string Title = this.FindResource("TxtAnnotation") as string;
                // The box's title comes from the page's "TxtAnnotation" resource, with trailing
                // spaces appended.
                System.Windows.Forms.MessageBox.Show(txt, Title + "                    ", System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        internal void TextNum1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The clicked LsvTextNum's DataContext is taken as the row's ListViewData; making
                // it the selection raises SelectionChanged, which redraws the chart. A sender of
                // any other type throws here and is ignored by the catch.
                ListViewData lastOnItem = (ListViewData)(sender as LsvTextNum).DataContext;
                listView1.SelectedItem = lastOnItem;
            }
            catch { }
        }
    }
}
