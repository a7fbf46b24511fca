/*
 * Draws text rotated about a point on a Graphics that must be assigned through the Graphics
 * property before any drawing call. The rectangle overload measures the string and works out the
 * bounding box the rotated text would take up. It places that box's centre inside the layout
 * rectangle from the format's alignments, then calls the point overload with centred alignment to
 * draw and rotate the text around that centre.
 */
using System.Drawing;
using System.Drawing.Drawing2D;


namespace IRImageView
{
    public class GraphicsText
    {
        private Graphics _graphics = null;

        public GraphicsText()
        {

        }

        public Graphics Graphics
        {
            get { return _graphics; }
            set { this._graphics = value; }
        }

        public void DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format, float angle)
        {
            SizeF size = _graphics.MeasureString(s, font);
            SizeF newsize = this.ConvertSize(size, angle);
            PointF realPoint = this.GetRotatePoint(newsize, layoutRectangle, format);

            // Uses a copy with centre alignment because realPoint is the intended centre of the
            // text, not a corner; the caller's format is left unchanged and the copy is disposed
            // after drawing.
            StringFormat fm = new StringFormat(format);
            fm.Alignment = StringAlignment.Center;
            fm.LineAlignment = StringAlignment.Center;
            this.DrawString(s, font, brush, realPoint, fm, angle);
            fm.Dispose();
        }

        public void DrawString(string s, Font font, Brush brush, PointF point, StringFormat format, float angle)
        {
            //save the matrix.
            Matrix oldMatrix = _graphics.Transform;
            // Graphics.Transform returns a copy, so oldMatrix keeps the original for restoring,
            // and newMatrix can be rotated without touching the Graphics until it is assigned
            // back.
            Matrix newMatrix = _graphics.Transform;
            newMatrix.RotateAt(angle, point);
            _graphics.Transform = newMatrix;
            _graphics.DrawString(s, font, brush, point, format);
            _graphics.Transform = oldMatrix;
            oldMatrix.Dispose();
            newMatrix.Dispose();

        }
        /// <summary>
        /// Rotates the four corners of a box centred on the origin and takes their extent: 100 by
        /// 20 at 90 degrees becomes 20 by 100, while at 0 degrees the size is unchanged.
        /// </summary>
        private SizeF ConvertSize(SizeF size, float angle)
        {
            Matrix matrix = new Matrix();
            matrix.Rotate(angle);
            PointF[] points = new PointF[4];
            points[0].X = -size.Width / 2;
            points[0].Y = -size.Height / 2;
            points[1].X = -size.Width / 2;
            points[1].Y = size.Height / 2;
            points[2].X = size.Width / 2;
            points[2].Y = size.Height / 2;
            points[3].X = size.Width / 2;
            points[3].Y = -size.Height / 2;
            matrix.TransformPoints(points);
            matrix.Dispose();
            float xmin = float.MaxValue;
            float xmax = float.MinValue;
            float ymin = float.MaxValue;
            float ymax = float.MinValue;
            foreach (PointF p in points)
            {
                if (p.X < xmin)
                {
                    xmin = p.X;
                }
                if (p.X > xmax)
                {
                    xmax = p.X;
                }
                if (p.Y < ymin)
                {
                    ymin = p.Y;
                }
                if (p.Y > ymax)
                {
                    ymax = p.Y;
                }
            }
            SizeF retSize = new SizeF(xmax - xmin, ymax - ymin);
            return retSize;
        }

        /// <summary>
        /// Returns where the centre of a box of the given size sits in the layout rectangle: for
        /// left 0, right 200 and width 60, Near gives x 30, Center gives 100 and Far gives 170; the
        /// vertical axis works the same way from top and bottom.
        /// </summary>
        private PointF GetRotatePoint(SizeF size, RectangleF layoutRectangle, StringFormat format)
        {
            PointF retPoint = new PointF();
            switch (format.Alignment)
            {
                case StringAlignment.Near:
                    retPoint.X = layoutRectangle.Left + size.Width / 2;
                    break;
                case StringAlignment.Center:
                    retPoint.X = (layoutRectangle.Left + layoutRectangle.Right) / 2;
                    break;
                case StringAlignment.Far:
                    retPoint.X = layoutRectangle.Right - size.Width / 2;
                    break;
                default:
                    break;
            }
            switch (format.LineAlignment)
            {
                case StringAlignment.Near:
                    retPoint.Y = layoutRectangle.Top + size.Height / 2;
                    break;
                case StringAlignment.Center:
                    retPoint.Y = (layoutRectangle.Top + layoutRectangle.Bottom) / 2;
                    break;
                case StringAlignment.Far:
                    retPoint.Y = layoutRectangle.Bottom - size.Height / 2;
                    break;
                default:
                    break;
            }
            return retPoint;
        }
    }
}
