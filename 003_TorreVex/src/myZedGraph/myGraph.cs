/*
 * Fills a ZedGraphControl with one of two charts, first clearing its old curves and overlay
 * objects so repeated calls replace the plot instead of stacking it. LineGraph plots temperatures
 * against their position along a line. RectGraph sorts a region's raw values into five bands and
 * draws one gradient bar per band, labelled with temperatures between the given minimum and
 * maximum. Both style the pane alike, add a bold index caption near the lower left and end with
 * AxisChange then Refresh, so scales are fitted to the new data before drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;


using ZedGraph;
using itext_4._2._0;

namespace myZedGraph
{
    public class myGraph
    {

        /// <summary>
        /// 핫스팟 Line
        /// </summary>
        public static void LineGraph(ZedGraphControl zedGraphControl, List<float> DataList, int index)
        {
            
            // Clearing both lists removes the old curve and the old caption; without it each call
            // would add another of each.
            zedGraphControl.GraphPane.CurveList.Clear();
            zedGraphControl.GraphPane.GraphObjList.Clear();
            
            PointPairList list = new PointPairList();

            for (int i = 0; i < DataList.Count; i++)
            {
                // X is the sample index and Y the value passed through Templates.GetTemp, matching
                // the unit named in the Y title.
                list.Add(i, Templates.GetTemp(DataList[i]));
            }


            GraphPane myPane = zedGraphControl.GraphPane;
            myPane.Chart.Fill.IsVisible = false;

            myPane.Legend.IsVisible = false;
            
            myPane.XAxis.Title.Text = "Graph from the starting point to end";
            myPane.XAxis.Title.FontSpec.Size = 26;
            myPane.XAxis.Title.FontSpec.IsAntiAlias = true;
            myPane.XAxis.Title.FontSpec.IsBold = false;
            
            myPane.YAxis.Title.Text = "Temp( " + Templates.TempUnit + " )";
            myPane.XAxis.Scale.FontSpec.Size = 26;

            myPane.YAxis.Scale.FontSpec.Size = 26;

            myPane.Title.Text = "  ";

            
            myPane.YAxis.MajorGrid.IsVisible = true;

            myPane.YAxis.Title.FontSpec.Size = 26;
            myPane.YAxis.Title.FontSpec.IsAntiAlias = true;
            
            myPane.XAxis.Type = AxisType.Linear;

            LineItem myLine = zedGraphControl.GraphPane.AddCurve("My Curve", list, Color.Yellow);
            myLine.Symbol = new Symbol(SymbolType.Circle, Color.Yellow);
            
            
            myPane.Fill = new Fill(Color.White, Color.Gray, 45f);

            TextObj textObj = new TextObj();

            textObj.Text = "Line " + index.ToString();
            textObj.FontSpec.Size = 24;
            textObj.FontSpec.IsBold = true;

            textObj.FontSpec.Border.IsVisible = false;

            textObj.FontSpec.Fill = new Fill(Color.FromArgb(0, 225, 225, 225));

            

            textObj.Location = new Location(0.08, 0.89, CoordType.PaneFraction);
            

            myPane.GraphObjList.Add(textObj);

            // AxisChange must come after AddCurve so the axis ranges fit the new points before
            // Refresh repaints.
            zedGraphControl.AxisChange();
            zedGraphControl.Refresh(); 
        }


        /// <summary>
        /// 핫스팟 Rectangle
        /// </summary>
        public static void RectGraph(ZedGraphControl zedGraphControl, List<int> DataList, float maxTemp, float minTemp, int[,] colorArray, int index)
        {

            // DataList holds raw values, while maxTemp and minTemp only set the temperatures the
            // five bands are placed and labelled at.
            zedGraphControl.GraphPane.CurveList.Clear();
            zedGraphControl.GraphPane.GraphObjList.Clear();
            

            PointPairList list1 = new PointPairList();
            PointPairList list2 = new PointPairList();
            PointPairList list3 = new PointPairList();
            PointPairList list4 = new PointPairList();
            PointPairList list5 = new PointPairList();

            int[,] ColorArr = colorArray;
            List<Color> color = new List<Color>();

            // The bar fills below read up to color[255], so the table needs at least 256 rows.
            for (int i = 0; i < ColorArr.GetLength(0); i++)
            {
                color.Add(Color.FromArgb(ColorArr[i, 0], ColorArr[i, 1], ColorArr[i, 2]));
            }

            float maxTmp = maxTemp;
            float minTmp = minTemp;
            float rangeTmp = (maxTmp - minTmp) / 5;

            

            // Max and Min throw InvalidOperationException on an empty list, so at least one value
            // is required.
            int maxValue = DataList.Max();
            int minValue = DataList.Min();

            // Integer division floors the band width and the remainder falls into band five: min
            // 100 and max 112 give rangeValue 2, so 108 to 112 all count in band five. A spread
            // under 5 gives 0, and every value lands in band five.
            int rangeValue = (maxValue - minValue) / 5;


            int count1 = 0;
            int count2 = 0;
            int count3 = 0;
            int count4 = 0;
            int count5 = 0;


            foreach (int value in DataList)
            {
                // Values are compared after a UInt16 cast, so they are expected within 0 to 65535.
                UInt16 v = (UInt16)value;

                if (minValue <= v && v < minValue + rangeValue)
                    count1++;

                else if (minValue + rangeValue <= v && v < minValue + rangeValue * 2)
                    count2++;

                else if (minValue + rangeValue * 2 <= v && v < minValue + rangeValue * 3)
                    count3++;

                else if (minValue + rangeValue * 3 <= v && v < minValue + rangeValue * 4)
                    count4++;

                else
                    count5++;
            }

            // With minTemp 20 and maxTemp 30, rangeTmp is 2 and the bars are placed at 20, 22, 24,
            // 26 and 30.
            list1.Add(minTmp, count1);
            list2.Add(minTmp + rangeTmp, count2);
            list3.Add(minTmp + rangeTmp * 2, count3);
            list4.Add(minTmp + rangeTmp * 3, count4);
            list5.Add(maxTmp, count5);
           

            GraphPane myPane = zedGraphControl.GraphPane;
            myPane.Chart.Fill.IsVisible = false;

            myPane.Legend.IsVisible = false;

            myPane.XAxis.Title.Text = "Statistical graph of regional temperature";
            myPane.XAxis.Title.FontSpec.Size = 26;
            myPane.XAxis.Title.FontSpec.IsAntiAlias = true;
            myPane.XAxis.Title.FontSpec.IsBold = false;

            myPane.YAxis.Title.IsVisible = false;
            myPane.XAxis.Scale.FontSpec.Size = 26;

            myPane.YAxis.Scale.FontSpec.Size = 26;

            myPane.Title.Text = "  ";


            myPane.YAxis.MajorGrid.IsVisible = true;

            myPane.XAxis.Type = AxisType.Text;
            myPane.BarSettings.Type = BarType.Cluster;


            
            TextObj[] textObj = new TextObj[5];
            // Labels show minTmp + rangeTmp × i through Templates.GetTemp, so 20, 22, 24, 26 and
            // 28 before conversion for the example above; X is in axis-scale units from 0.62 in
            // steps of 0.175.
            for (int i = 0; i < 5; i++)
            {
                textObj[i] = new TextObj();
                textObj[i].Text = Templates.GetTemp(minTmp + rangeTmp*i).ToString("0.0");
                textObj[i].FontSpec.Size = 24;
                textObj[i].FontSpec.Border.IsVisible = false;
                textObj[i].FontSpec.Fill = new Fill(Color.FromArgb(0, 225, 225, 225));
                textObj[i].Location = new Location(0.62 + i*0.175, 0.82, CoordType.AxisXYScale);
                myPane.GraphObjList.Add(textObj[i]);
            }

            

    
            BarItem myBar = myPane.AddBar("My Curve", list1, Color.Red);
            // Each bar gets a three-colour gradient from its own slice of the table, rows 0 to 43
            // for the lowest band up to 170 to 255 for the highest.
            myBar.Bar.Fill = new Fill(color[0], color[21], color[43]);

            BarItem myBar2 = myPane.AddBar("My Curve2", list2, Color.Red);
            myBar2.Bar.Fill = new Fill(color[44], color[66], color[86]);

            BarItem myBar3 = myPane.AddBar("My Curve3", list3, Color.GreenYellow);
            myBar3.Bar.Fill = new Fill(color[87], color[106], color[126]);

            BarItem myBar4 = myPane.AddBar("My Curve4", list4, Color.Gray);
            myBar4.Bar.Fill = new Fill(color[127], color[149], color[169]);

            BarItem myBar5 = myPane.AddBar("My Curve5", list5, Color.Green);
            myBar5.Bar.Fill = new Fill(color[170], color[192], color[255]);

           
            
            myPane.Fill = new Fill(Color.White, Color.Gray, 45f);
            
            TextObj textObj2 = new TextObj();

            textObj2.Text = "Rect " + index.ToString();
            textObj2.FontSpec.Size = 24;
            textObj2.FontSpec.IsBold = true;
            
            textObj2.FontSpec.Border.IsVisible = false;

            textObj2.FontSpec.Fill = new Fill(Color.FromArgb(0, 225, 225, 225));

            
            textObj2.Location = new Location(0.08, 0.89, CoordType.PaneFraction);
            

            myPane.GraphObjList.Add(textObj2);
            
            zedGraphControl.AxisChange();
            zedGraphControl.Refresh(); 
        }

    }
}
