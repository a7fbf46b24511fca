/*
 * Drives the multimeter display control. Each decoded sample passed to UpdataLCD fills the main
 * row and up to two secondary rows with formatted values, unit text and mode symbols, and is kept
 * in LastSamplingData. UpdataLCD writes the UnitType and DataCount dependency properties, which
 * change state held statically by MainWindow: a change of main unit resets the chart and the
 * collected readings, and a change of reading count rebuilds the list view's columns. The popup's
 * command buttons forward their caption through sendCMDDelegate, which the owner must assign
 * before any command goes out.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Threading;
using ZedGraph;
using System.Windows.Media.Imaging;

using System.Runtime.CompilerServices;

namespace DormeZa
{
    /// <summary>
    /// MeterLCD.xaml 的交互逻辑
    /// </summary>
    public partial class MeterLCD : UserControl
    {

        /// <summary>
        /// Receives the caption of the pressed command button, such as HOLD or RANGE, and the
        /// owning window decides what to send for it.
        /// </summary>
        public delegate void SendCMDDelegate(string Name);
        public SendCMDDelegate sendCMDDelegate = null;

        /// <summary>
        /// These images are built once in the constructor and reused for every sample. UpdataLCD
        /// shows one of them when CEMUnit.GetSymbol returns a matching name, and otherwise shows
        /// the symbol as text.
        /// </summary>
        Image DiodeImg = new Image();
        Image BreakImg = new Image();
        Image ClampImg = new Image();
        Image FlexibleImg = new Image();
        Image HighImg = new Image();

        public MeterLCD()
        {
            InitializeComponent();

            DiodeImg.Source = new BitmapImage(new Uri("Resource\\bdiodes.png", UriKind.Relative));
            BreakImg.Source = new BitmapImage(new Uri("Resource\\bbeep.png", UriKind.Relative));
            ClampImg.Source = new BitmapImage(new Uri("Resource\\bclamp.png", UriKind.Relative));
            FlexibleImg.Source = new BitmapImage(new Uri("Resource\\bflexible.png", UriKind.Relative));
            HighImg.Source = new BitmapImage(new Uri("Resource\\high.png", UriKind.Relative));


        }

        /// <summary>
        /// Bound two-way to the Connect check box in the XAML, so ticking the box sets this
        /// property and setting the property updates the box. It starts as false.
        /// </summary>
        public static readonly DependencyProperty IsConnectProperty =
            DependencyProperty.Register("IsConnect", typeof(bool), typeof(MeterLCD), new UIPropertyMetadata(false));

        public bool IsConnect
        {
            get { return (bool)GetValue(IsConnectProperty); }
            set { SetValue(IsConnectProperty, value); }
        }

        /// <summary>
        /// Holds the legend unit code of the main reading, and starts at byte.MaxValue. The first
        /// sample whose legend unit differs from that value runs UnitTypeCallBack.
        /// </summary>
        public static readonly DependencyProperty UnitTypeProperty =
            DependencyProperty.Register("UnitType", typeof(byte), typeof(MeterLCD), new PropertyMetadata(byte.MaxValue, UnitTypeCallBack));

        public byte UnitType
        {
            get { return (byte)GetValue(UnitTypeProperty); }
            set { SetValue(UnitTypeProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the stored value changes, so the reset happens when the main
        /// reading moves to a different legend unit and not on every sample. It empties the first
        /// chart curve, sets the Y axis back to -1..1 and clears MainWindow.ObsCollect, which drops
        /// history gathered under the old unit. The chart step is skipped while zedControl is null,
        /// but ObsCollect is cleared either way.
        /// </summary>
        static void UnitTypeCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != e.OldValue)
            {
                if (MainWindow.zedControl != null)
                {
                    // CurveList[0] requires the chart to already hold at least one curve.
                    MainWindow.zedControl.GraphPane.CurveList[0].Clear();
                    MainWindow.zedControl.GraphPane.YAxis.Scale.Min = -1;
                    MainWindow.zedControl.GraphPane.YAxis.Scale.Max = 1;
                }
                MainWindow.ObsCollect.Clear();
            }
        }

        /// <summary>
        /// Number of readings in the current sample, from 1 to 3 as set by UpdataLCD. The default
        /// is 1 and the callback runs only on a change, so the one-reading layout is built only
        /// after the count has gone to 2 or 3 and back.
        /// </summary>
        public static readonly DependencyProperty DataCountProperty =
           DependencyProperty.Register("DataCount", typeof(int), typeof(MeterLCD), new PropertyMetadata(1, DataCountCallBack));

        public int DataCount
        {
            get { return (int)GetValue(DataCountProperty); }
            set { SetValue(DataCountProperty, value); }
        }

        /// <summary>
        /// Rebuilds MainWindow.listView's columns to match the reading count: No, main value and
        /// unit, one value/unit pair per secondary reading, then Time. Columns bind by property
        /// name, so the list's row objects must expose the named properties, such as MainValue or
        /// SubUnit2. Any count other than 1, 2 or 3 keeps the current view, and nothing happens
        /// while listView is null.
        /// </summary>
        static void DataCountCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != e.OldValue)
            {

                if (MainWindow.listView != null)
                {
                    switch ((int)e.NewValue)
                    {
                        // One reading gives four columns, with the Time column at 260 instead of
                        // the 150 used in the wider layouts.
                        case 1:
                            {
                                GridView gridView = new GridView();
                                GridViewColumn numColumn = new GridViewColumn();
                                numColumn.Header = "NO.";
                                numColumn.DisplayMemberBinding = new Binding("No");
                                numColumn.Width = 60;
                                GridViewColumn mainValueColumn = new GridViewColumn();
                                mainValueColumn.Header = "MainValue";
                                mainValueColumn.DisplayMemberBinding = new Binding("MainValue");
                                mainValueColumn.Width = 100;
                                GridViewColumn mainUnitColumn = new GridViewColumn();
                                mainUnitColumn.Header = "MainUnit";
                                mainUnitColumn.DisplayMemberBinding = new Binding("MainUnit");
                                mainUnitColumn.Width = 70;
                                GridViewColumn timeColumn = new GridViewColumn();
                                timeColumn.DisplayMemberBinding = new Binding("Time");
                                timeColumn.Header = "Time";
                                timeColumn.Width = 260;
                                gridView.Columns.Add(numColumn);
                                gridView.Columns.Add(mainValueColumn);
                                gridView.Columns.Add(mainUnitColumn);
                                gridView.Columns.Add(timeColumn);
                                MainWindow.listView.View = gridView;
                            }
                            break;
                        // Two readings add the first secondary value and unit between MainUnit and
                        // Time.
                        case 2:
                            {
                                GridView gridView = new GridView();
                                GridViewColumn numColumn = new GridViewColumn();
                                numColumn.Header = "NO.";
                                numColumn.DisplayMemberBinding = new Binding("No");
                                numColumn.Width = 60;
                                GridViewColumn mainValueColumn = new GridViewColumn();
                                mainValueColumn.Header = "MainValue";
                                mainValueColumn.DisplayMemberBinding = new Binding("MainValue");
                                mainValueColumn.Width = 80;
                                GridViewColumn mainUnitColumn = new GridViewColumn();
                                mainUnitColumn.Header = "MainUnit";
                                mainUnitColumn.DisplayMemberBinding = new Binding("MainUnit");
                                mainUnitColumn.Width = 70;
                                GridViewColumn subValueColumn = new GridViewColumn();
                                subValueColumn.Header = "SubValue";
                                subValueColumn.DisplayMemberBinding = new Binding("SubValue");
                                subValueColumn.Width = 70;
                                GridViewColumn subUnitColumn = new GridViewColumn();
                                subUnitColumn.Header = "SubUnit";
                                subUnitColumn.DisplayMemberBinding = new Binding("SubUnit");
                                subUnitColumn.Width = 60;
                                GridViewColumn timeColumn = new GridViewColumn();
                                timeColumn.Header = "Time";
                                timeColumn.DisplayMemberBinding = new Binding("Time");
                                timeColumn.Width = 150;
                                gridView.Columns.Add(numColumn);
                                gridView.Columns.Add(mainValueColumn);
                                gridView.Columns.Add(mainUnitColumn);
                                gridView.Columns.Add(subValueColumn);
                                gridView.Columns.Add(subUnitColumn);
                                gridView.Columns.Add(timeColumn);
                                MainWindow.listView.View = gridView;
                            }
                            break;
                        // Three readings add both secondary pairs, and SubValue2 and SubUnit2 hold
                        // the third reading.
                        case 3:
                            {
                                GridView gridView = new GridView();
                                GridViewColumn numColumn = new GridViewColumn();
                                numColumn.Header = "NO.";
                                numColumn.DisplayMemberBinding = new Binding("No");
                                numColumn.Width = 60;
                                GridViewColumn mainValueColumn = new GridViewColumn();
                                mainValueColumn.Header = "MainValue";
                                mainValueColumn.DisplayMemberBinding = new Binding("MainValue");
                                mainValueColumn.Width = 80;
                                GridViewColumn mainUnitColumn = new GridViewColumn();
                                mainUnitColumn.Header = "MainUnit";
                                mainUnitColumn.DisplayMemberBinding = new Binding("MainUnit");
                                mainUnitColumn.Width = 70;
                                GridViewColumn subValueColumn = new GridViewColumn();
                                subValueColumn.Header = "SubValue";
                                subValueColumn.DisplayMemberBinding = new Binding("SubValue");
                                subValueColumn.Width = 80;
                                GridViewColumn subUnitColumn = new GridViewColumn();
                                subUnitColumn.Header = "SubUnit";
                                subUnitColumn.DisplayMemberBinding = new Binding("SubUnit");
                                subUnitColumn.Width = 70;
                                GridViewColumn subValueColumn2 = new GridViewColumn();
                                subValueColumn2.Header = "SubValue2";
                                subValueColumn2.DisplayMemberBinding = new Binding("SubValue2");
                                subValueColumn2.Width = 80;
                                GridViewColumn subUnitColumn2 = new GridViewColumn();
                                subUnitColumn2.Header = "SubUnit2";
                                subUnitColumn2.DisplayMemberBinding = new Binding("SubUnit2");
                                subUnitColumn2.Width = 70;
                                GridViewColumn timeColumn = new GridViewColumn();
                                timeColumn.Header = "Time";
                                timeColumn.DisplayMemberBinding = new Binding("Time");
                                timeColumn.Width = 150;
                                gridView.Columns.Add(numColumn);
                                gridView.Columns.Add(mainValueColumn);
                                gridView.Columns.Add(mainUnitColumn);
                                gridView.Columns.Add(subValueColumn);
                                gridView.Columns.Add(subUnitColumn);
                                gridView.Columns.Add(subValueColumn2);
                                gridView.Columns.Add(subUnitColumn2);
                                gridView.Columns.Add(timeColumn);
                                MainWindow.listView.View = gridView;
                            }
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Every popup button shares this handler and passes its Content text on as the command
        /// name, so changing a caption in the XAML changes the command the owner receives. If no
        /// delegate is assigned, the click does nothing.
        /// </summary>
        private void BtnSendCMD_Click(object sender, RoutedEventArgs e)
        {
            string name = (sender as Button).Content.ToString();
            if (sendCMDDelegate != null)
            {
                sendCMDDelegate(name);
            }
        }


        /// <summary>
        /// Holds the most recent accepted sample. It starts as an empty MeterData and is replaced
        /// only by a sample with 1 to 3 readings.
        /// </summary>
        public MeterData LastSamplingData = new MeterData();

        /// <summary>
        /// A sample whose DataCount is outside 1..3 is ignored, and the display and
        /// LastSamplingData stay as they were. DataCount and UnitType are set before any label, so
        /// the list layout and the chart reset follow the new sample. Data[1] and Data[2] are read
        /// only when the count says they exist, and unused rows are blanked so that old values do
        /// not stay on screen.
        /// </summary>
        public void UpdataLCD(MeterData meterData)
        {
            if (meterData.DataCount > 0 && meterData.DataCount < 4)
            {
                DataCount = meterData.DataCount;
                LastSamplingData = meterData;


                // Setting UnitType here can clear the chart and the collected readings through
                // UnitTypeCallBack.
                UnitType = CEMUnit.GetLegendUnit(meterData.Data[0].Unit);
                lblGlobalSymbol.Content = CEMUnit.GetOtherSymbol(meterData.GlobalFlag);
                DetailData mainData = meterData.Data[0];
                lblMainValue.Content = GetValueStr(mainData.DecType, mainData.Value, mainData.Unit);
                float mainValue = 0;
                // The alignment depends on whether the text is a number. "12.34" parses and is
                // right-aligned, while "OL" fails to parse and is centred.
                bool flag = float.TryParse(lblMainValue.Content.ToString(), out mainValue);
                if (flag) lblMainValue.HorizontalAlignment = HorizontalAlignment.Right;
                else lblMainValue.HorizontalAlignment = HorizontalAlignment.Center;

                // Unit codes 57 and 58 show the THD label beside the main unit, and any other unit
                // hides it. Visibility is written only when it would change.
                if (mainData.Unit == 57 || mainData.Unit == 58)
                {
                    if (lblTHD.Visibility == Visibility.Hidden)
                    {
                        lblTHD.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (lblTHD.Visibility == Visibility.Visible)
                    {
                        lblTHD.Visibility = Visibility.Hidden;
                    }
                }
                lblMainUnit.Content = CEMUnit.GetUnit(mainData.Unit);
                // Symbol names that match a preloaded image show that image, and any other name is
                // shown as text.
                switch (CEMUnit.GetSymbol(mainData.ShowFlag))
                {
                    case "Diode":
                        lblMainSymbol.Content = DiodeImg;
                        break;
                    case "Break":
                        lblMainSymbol.Content = BreakImg;
                        break;
                    case "G":
                        lblMainSymbol.Content = FlexibleImg;
                        break;
                    case "H":
                        lblMainSymbol.Content = HighImg;
                        break;
                    case "L":
                        lblMainSymbol.Content = ClampImg;
                        break;
                    default:
                        lblMainSymbol.Content = CEMUnit.GetSymbol(mainData.ShowFlag);
                        break;
                }
                // With one reading both secondary rows are cleared, with two the first row is
                // filled and the second cleared, and with three both rows are filled.
                switch (meterData.DataCount)
                {
                    case 1:
                        lblSupValue.Content = "";
                        lblSupUnit.Content = "";
                        lblSupSymbol.Content = "";
                        lblSupValue2.Content = "";
                        lblSupUnit2.Content = "";
                        lblSupSymbol2.Content = "";
                        break;
                    case 2:
                        DetailData subData = meterData.Data[1];
                        lblSupValue.Content = GetValueStr(subData.DecType, subData.Value, subData.Unit);
                        lblSupUnit.Content = CEMUnit.GetUnit(subData.Unit);
                        // In the two-reading case the symbol is always shown as text. Secondary
                        // symbols are mapped to images only in the three-reading case.
                        lblSupSymbol.Content = CEMUnit.GetSymbol(subData.ShowFlag);
                        lblSupValue2.Content = "";
                        lblSupUnit2.Content = "";
                        lblSupSymbol2.Content = "";
                        break;
                    case 3:
                        DetailData subData1 = meterData.Data[1];
                        lblSupValue.Content = GetValueStr(subData1.DecType, subData1.Value, subData1.Unit);
                        lblSupUnit.Content = CEMUnit.GetUnit(subData1.Unit);
                        switch (CEMUnit.GetSymbol(subData1.ShowFlag))
                        {
                            case "Diode":
                                lblSupSymbol.Content = new Image { Source = DiodeImg.Source };
                                break;
                            case "Break":
                                lblSupSymbol.Content = new Image { Source = BreakImg.Source };
                                break;
                            case "G":
                                lblSupSymbol.Content = new Image { Source = FlexibleImg.Source };
                                break;
                            case "H":
                                lblSupSymbol.Content = new Image { Source = HighImg.Source };
                                break;
                            case "L":
                                lblSupSymbol.Content = new Image { Source = ClampImg.Source };
                                break;
                            default:
                                lblSupSymbol.Content = CEMUnit.GetSymbol(subData1.ShowFlag);
                                break;
                        }
                        DetailData subData2 = meterData.Data[2];
                        lblSupValue2.Content = GetValueStr(subData2.DecType, subData2.Value, subData2.Unit);
                        lblSupUnit2.Content = CEMUnit.GetUnit(subData2.Unit);
                        switch (CEMUnit.GetSymbol(subData2.ShowFlag))
                        {
                            case "Diode":
                                lblSupSymbol2.Content = new Image { Source = DiodeImg.Source };
                                break;
                            case "Break":
                                lblSupSymbol2.Content = new Image { Source = BreakImg.Source };
                                break;
                            case "G":
                                lblSupSymbol2.Content = new Image { Source = FlexibleImg.Source };
                                break;
                            case "H":
                                lblSupSymbol2.Content = new Image { Source = HighImg.Source };
                                break;
                            case "L":
                                lblSupSymbol2.Content = new Image { Source = ClampImg.Source };
                                break;
                            default:
                                lblSupSymbol2.Content = CEMUnit.GetSymbol(subData2.ShowFlag);
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Formats one reading. For decType 0 to 3, the value is rescaled by the unit text from
        /// CEMUnit.GetUnit and printed with decType decimal places, and every other decType gives
        /// "OL". For example, 4700 with "KΩ" and decType 2 becomes 4.7, printed "4.70".
        /// </summary>
        public string GetValueStr(byte decType, float value, byte unit)
        {
            float curValue = value;
            string retStr = "";
            string curUnit = CEMUnit.GetUnit(unit);
            switch (decType)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    // Kilo units and nF are divided by 1000, MΩ, MHz and uF by 10^6, mF by 10^9
                    // and F by 10^12. mV is multiplied by 1000 and % by 100, so 0.25 with "%" at
                    // decType 0 prints "25".
                    switch (curUnit)
                    {
                        case "KV":
                        case "KV~":
                        case "KHz":
                        case "KΩ":
                        case "nF":
                            {
                                curValue /= 1000;
                            }
                            break;
                        case "mV":
                        case "mV~":
                            {
                                curValue *= 1000;
                            }
                            break;
                        case "MΩ":
                        case "MHz":
                        case "uF":
                            {
                                curValue = curValue / 1000 / 1000;
                            }
                            break;
                        case "F":
                            {
                                curValue = curValue / 1000 / 1000 / 1000 / 1000;
                            }
                            break;
                        case "mF":
                            {
                                curValue = curValue / 1000 / 1000 / 1000;
                            }
                            break;
                        // °F and K are left unscaled, as is any unit text not listed here.
                        case "°F":
                            {

                            }
                            break;
                        case "K":
                            {

                            }
                            break;
                        case "%":
                            {
                                curValue *= 100;
                            }
                            break;
                    }
                    // decType also sets the precision, so 3 gives the format "F3" and three
                    // decimals.
                    retStr = curValue.ToString("F" + decType);
                    break;
                case 240:
                    retStr = "OL";
                    break;
                case 241:
                    retStr = "OL";
                    break;
                case 255:
                    retStr = "OL";
                    break;
                default:
                    retStr = "OL";
                    break;
            }
            return retStr;
        }
    }
}
