/*
 * Holds a rectangle as a position and a size plus an offset that shifts it without changing X or
 * Y; the four edge properties report the shifted edges.
 */
namespace IRImageView.DrawIRObj
{
    /// <summary>
    /// 显示热成像信息的矩形框
    /// </summary>
    public class IRShowRectObj
    {
        public IRShowRectObj()
        {
        }

        public IRShowRectObj(float x, float y, float w, float h)
        {
            X = x;
            Y = y;
            Width = w;
            Height = h;
        }

        /// <summary>
        /// 左,上,右,下的偏移坐标
        /// </summary>
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }

        /// <summary>
        /// Example: X = 10, Width = 20 and OffsetX = 5 give Left 15 and Right 35.
        /// </summary>
        public float Left { get { return X + OffsetX; } }
        public float Top { get { return Y + OffsetY; } }
        public float Right { get { return X + Width + OffsetX; } }
        public float Bottom { get { return Y + Height + OffsetY; } }

        public float X { get; set; }
        public float Y { get; set; }
        public float Width { set; get; }
        public float Height { set; get; }
    }
}
