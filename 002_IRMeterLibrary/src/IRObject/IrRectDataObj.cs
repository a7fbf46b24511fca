/*
 * Holds the results and display options for one area measurement: the max, min and average
 * temperatures, where the max and min were found, which labels to show, and emissivity and
 * distance. Clear returns every field to the value its initializer gives, so a cleared object
 * matches a new one. Any field added here needs a matching line in Clear to keep that true.
 */
using System.Drawing;

namespace IRMeterLibrary.IRObject
{
    // 区域测温辅助类
    public class IrRectDataObj
    {
        // 最大温度
        private float maxTemp = 0;

        public float MaxTemp
        {
            get { return maxTemp; }
            set { maxTemp = value; }
        }
        // 最小温度
        private float minTemp = 0;

        public float MinTemp
        {
            get { return minTemp; }
            set { minTemp = value; }
        }
        // 平均温度
        private float avgTemp = 0;

        public float AvgTemp
        {
            get { return avgTemp; }
            set { avgTemp = value; }
        }
        // 最大温度显示标签
        private bool showMax = true;

        /// <summary>
        /// All four display flags start true, so a new or cleared object shows every label and the
        /// area mark.
        /// </summary>
        public bool ShowMaxTemp
        {
            get { return showMax; }
            set { showMax = value; }
        }
        // 最小温度显示标签
        private bool showMin = true;

        public bool ShowMinTemp
        {
            get { return showMin; }
            set { showMin = value; }
        }
        // 平均温度显示标签
        private bool showAvg = true;

        public bool ShowAvgTemp
        {
            get { return showAvg; }
            set { showAvg = value; }
        }
        // 区域显示开关
        private bool showMark = true;

        public bool ShowMark
        {
            get { return showMark; }
            set { showMark = value; }
        }
        // 最大温度坐标
        private PointF maxTempPoint = Point.Empty;

        public PointF MaxTempPoint
        {
            get { return maxTempPoint; }
            set { maxTempPoint = value; }
        }
        // 最小温度坐标
        private PointF minTempPoint = Point.Empty;

        public PointF MinTempPoint
        {
            get { return minTempPoint; }
            set { minTempPoint = value; }
        }

        // 发射率
        private int eess = 0;

        /// <summary>
        /// Stored as an int, unlike the float temperatures and distance; no scaling is applied
        /// here.
        /// </summary>
        public int Eess
        {
            get { return eess; }
            set { eess = value; }
        }
        // 距离
        private float dist = 0;

        public float Dist
        {
            get { return dist; }
            set { dist = value; }
        }


        public void Clear()
        {
            maxTemp = 0;
            minTemp = 0;
            avgTemp = 0;
            showMax = true;
            showMin = true;
            showAvg = true;
            showMark = true;
            // Point.Empty converts implicitly to a PointF at (0, 0), the same value the field
            // initializers use.
            maxTempPoint = Point.Empty;
            minTempPoint = Point.Empty;
            eess = 0;
            dist = 0;
        }
    }
}
