/*
 * Models a single-point marker whose getAllPoint reports just its own position through the shared
 * allpoint list. isContainsPoint copies that position into MouseDownx/MouseDowny before it
 * hit-tests the point.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IRImageView.DrawIRObj
{
    public class IRPointObj : IRDrawBaseObj
    {
        private float pointX;
        private float pointY;
        private float mouseDownx;
        private float mouseDowny;
        private GraphicsPath objpath;
        public IRPointObj()
        {
            type = IRObjType.Point;
        }

        public float PointX
        {
            get { return pointX; }
            set { pointX = value; }
        }

        public float PointY
        {
            get { return pointY; }
            set { pointY = value; }
        }

        public float MouseDownx
        {
            get { return mouseDownx; }
            set { mouseDownx = value; }
        }

        public float MouseDowny
        {
            get { return mouseDowny; }
            set { mouseDowny = value; }
        }

        public void setPoint(float pointX, float pointY)
        {
            this.pointX = pointX;
            this.pointY = pointY;
        }

        public override List<PointF> getAllPoint()
        {
            if (allpoint == null)
            {
                allpoint = new List<PointF>();
            }
            allpoint.Clear();
            allpoint.Add(new PointF(pointX, pointY));
            return base.getAllPoint();
        }

        public override bool isContainsPoint(float x, float y)
        {
            bool ishave = false;
            mouseDownx = pointX;
            mouseDowny = pointY;
            // The path is created once and reset on later calls, so each test starts from just the
            // new ellipse.
            if (objpath == null)
            {
                objpath = new GraphicsPath();
            }
            else
            {
                objpath.Reset();
            }
            objpath.AddEllipse(pointX - recsize / 2, pointY - recsize / 2, recsize, recsize);
            // Tests the ellipse's bounding square rather than the curve: with the point at (10,10)
            // and recsize 8, the hit area runs from 6 up to 14 on both axes, so (13.5,13.5) counts
            // though it lies outside the circle.
            if (objpath.GetBounds().Contains(x, y))
            {
                _pointRect = PointRect.Move;
                ishave = true;
            }
            else
            {
                _pointRect = PointRect.None;
            }
            return ishave;
        }
    }
}
