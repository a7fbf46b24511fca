/*
 * A plain data holder for one measurement's results: the maximum, minimum and average
 * temperatures, the points where the maximum and minimum lie, four display flags, and the values
 * Eess, Dist and Offset. Every setter stores its value unchecked, and no field depends on another,
 * so callers must keep the values consistent themselves. Temperatures and the three extra floats
 * start at 0, both points start at (0,0) and all four flags start as true, so a new instance shows
 * everything until told otherwise.
 */
namespace IRImageView.DrawIRObj
{
    /// <summary>
    /// ir 温度对象
    /// </summary>
    public class Ir_Temp_obj
    {
        /// <summary>
        /// The temperatures stay at 0 until something assigns results, so a 0 here can also mean
        /// not yet measured.
        /// </summary>
        private float maxTemp = 0;
        private float minTemp = 0;
        private float avgTemp = 0;
        public float MaxTemp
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

        public float MinTemp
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

        public float AvgTemp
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

        /// <summary>
        /// All four flags start true. BaseEditView's ShowMeterDefData toggles the same ShowMaxTemp
        /// and ShowMinTemp pair on its whole-image object.
        /// </summary>
        bool showMax = true;
        bool showMin = true;
        bool showAvg = true;
        bool showMark = true;

        public bool ShowMaxTemp
        {
            set
            {
                showMax = value;
            }
            get
            {
                return showMax;
            }
        }

        public bool ShowMinTemp
        {
            set
            {
                showMin = value;
            }
            get
            {
                return showMin;
            }
        }

        public bool ShowAvgTemp
        {
            set
            {
                showAvg = value;
            }
            get
            {
                return showAvg;
            }
        }

        public bool ShowMark
        {
            set
            {
                showMark = value;
            }
            get
            {
                return showMark;
            }
        }

        /// <summary>
        /// PointF is a value type, so the getters return copies and a caller must assign a whole
        /// new point to change one.
        /// </summary>
        System.Drawing.PointF maxTempPoint = new System.Drawing.PointF();
        System.Drawing.PointF minTempPoint = new System.Drawing.PointF();

        public System.Drawing.PointF MaxTempPoint
        {
            set
            {
                maxTempPoint = value;
            }
            get
            {
                return maxTempPoint;
            }
        }

        public System.Drawing.PointF MinTempPoint
        {
            set
            {
                minTempPoint = value;
            }
            get
            {
                return minTempPoint;
            }
        }

        /// <summary>
        /// Eess, Dist and Offset are stored exactly as given; this class does nothing with them.
        /// </summary>
        private float eess;
        public float Eess
        {
            set
            {
                eess = value;
            }
            get
            {
                return eess;
            }
        }

        private float dist;
        public float Dist
        {
            set
            {
                dist = value;
            }
            get
            {
                return dist;
            }
        }

        private float offset;
        public float Offset
        {
            set
            {
                offset = value;
            }
            get
            {
                return offset;
            }
        }
    }
}
