/*
 * Holds the max, min and mid temperature readings, each with a pixel position and a show flag; the
 * class has no behaviour of its own.
 */
using System.Drawing;

namespace IRImageView.DrawIRObj
{
    public class RectMaxMinObj
    {
        public float MaxTemp { get; set; }
        public float MinTemp { get; set; }
        public float MidTemp { get; set; }

        public Point MaxTempPoint { get; set; }
        public Point MinTempPoint { get; set; }
        public Point MidTempPoint { get; set; }

        public bool ShowMaxTemp { get; set; }
        public bool ShowMinTemp { get; set; }
        public bool ShowMidTemp { get; set; }
    }
}
