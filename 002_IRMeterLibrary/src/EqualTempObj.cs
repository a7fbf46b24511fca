/*
 * Holds one isotherm band setting: an index, an enable switch, two temperature limits with their
 * AD counterparts, a colour and a comparison mode. It can also copy itself. Setting Enable, Temp1,
 * Temp2, Color or Mode raises isUpdata, and reading any of those five clears it. Code that polls
 * for changes must therefore check isUpdata before reading them. Index, Temp1AD and Temp2AD
 * neither raise nor clear the flag.
 */
using System;
using System.Drawing;

namespace IRMeterLibrary
{
    /// <summary>
    /// 用户温宽缓存对象
    /// </summary>
    public class EqualTempObj : ICloneable
    {
        public enum EqualMode
        {
            /// <summary>
            /// 大于
            /// </summary>
            Above,
            /// <summary>
            /// 小于
            /// </summary>
            Less,
            /// <summary>
            /// 之间
            /// </summary>
            Between
        }
        private int index;
        public int Index
        {
            get => index;
            set => index = value;
        }
        private bool updated = false;
        /// <summary>
        /// The setter is private; only the accessors of the five flagged properties change it.
        /// </summary>
        public bool isUpdata
        {
            get => updated;
            private set => updated = value;
        }

        private bool enable = true;

        public bool Enable
        {
            get { isUpdata = false; return enable; }
            set { enable = value; isUpdata = true; }
        }
        private float temp1;

        public float Temp1
        {
            get { isUpdata = false; return temp1; }
            set { temp1 = value; isUpdata = true; }
        }
        private int temp1AD;

        public int Temp1AD
        {
            get { return temp1AD; }
            set { temp1AD = value; }
        }

        private float temp2;

        public float Temp2
        {
            get { isUpdata = false; return temp2; }
            set { temp2 = value; isUpdata = true; }
        }
        private int temp2AD;

        public int Temp2AD
        {
            get { return temp2AD; }
            set { temp2AD = value; }
        }

        private Color color;

        public Color Color
        {
            get { isUpdata = false; return color; }
            set { color = value; isUpdata = true; }
        }

        private EqualMode mode;

        public EqualMode Mode
        {
            get { isUpdata = false; return mode; }
            set { mode = value; isUpdata = true; }
        }

        /// <summary>
        /// Copies only the colour, enable flag, mode and the two temperatures, writing the fields
        /// directly so the flag is not touched. The clone therefore starts with isUpdata false, and
        /// with Index, Temp1AD and Temp2AD at zero.
        /// </summary>
        public object Clone()
        {
            EqualTempObj obj = new EqualTempObj();
            obj.color = this.color;
            obj.enable = this.enable;
            obj.mode = this.mode;
            obj.temp1 = this.temp1;
            obj.temp2 = this.temp2;
            return obj;
        }
    }
}
