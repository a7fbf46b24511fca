/*
 * Models an axis-aligned rectangle given by left, top, right and bottom, with hit testing that
 * tells corners, edges and the interior apart. getAllPoint puts the edges in order in locals and
 * emits every unit-step grid point into the shared allpoint list. isContainsPoint copies the edges
 * into the MouseDown properties, swaps the stored edges so that left <= right and top <= bottom,
 * and records in _pointRect which part was hit. Hit testing therefore changes the rectangle's own
 * coordinates, while the MouseDown values keep the order from before the call.
 */
using System.Collections.Generic;
using System.Drawing;


namespace IRImageView.DrawIRObj
{
    public class IRRectObj : IRDrawBaseObj
    {
        private float left;
        private float top;
        private float right;
        private float bottom;
        private float mouseDownleft;
        private float mouseDowntop;
        private float mouseDownright;
        private float mouseDownbottom;
        /// <summary>
        /// Pool of PointF entries kept in step with allpoint by index; it only grows.
        /// </summary>
        private List<PointF> listpoint;
        private RectangleF rectLine;

        public IRRectObj()
        {
            type = IRObjType.Rect;
            listpoint = new List<PointF>();
            rectLine = new RectangleF(0, 0, recsize, recsize);
        }

        public void setRect(float left, float top, float right, float bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
            // Marks the bottom-right corner as the active handle, matching what isContainsPoint
            // sets for that corner.
            _pointRect = PointRect.Point4;
        }

        public float Left
        {
            get { return left; }
            set { left = value; }
        }

        public float Top
        {
            get { return top; }
            set { top = value; }
        }

        public float Right
        {
            get { return right; }
            set { right = value; }
        }

        public float Bottom
        {
            get { return bottom; }
            set { bottom = value; }
        }

        public float MouseDownleft
        {
            get { return mouseDownleft; }
            set { mouseDownleft = value; }
        }

        public float MouseDowntop
        {
            get { return mouseDowntop; }
            set { mouseDowntop = value; }
        }

        public float MouseDownright
        {
            get { return mouseDownright; }
            set { mouseDownright = value; }
        }

        public float MouseDownbottom
        {
            get { return mouseDownbottom; }
            set { mouseDownbottom = value; }
        }

        public override List<PointF> getAllPoint()
        {
            if (allpoint == null)
            {
                allpoint = new List<PointF>();
            }
            allpoint.Clear();
            float xStart = left;
            float yStart = top;
            float xEnd = right;
            float yEnd = bottom;
            // Puts the edges in order in local copies only; the fields keep whatever order they
            // were set in.
            if (left > right)
            {
                xStart = right;
                xEnd = left;
            }
            if (top > bottom)
            {
                yStart = bottom;
                yEnd = top;
            }

            int index = 0;
            // Goes row by row in whole-unit steps from the top-left: left=2, right=4, top=1,
            // bottom=2 gives x = 2, 3, 4 for y = 1 and 2, six points in all. The count grows with
            // width times height, so a large rectangle yields a long list.
            for (float y = yStart; y <= yEnd; y++)
            {
                for (float x = xStart; x <= xEnd; x++)
                {
                    PointF pt;
                    if (listpoint.Count > index)
                    {
                        pt = listpoint[index];
                    }
                    else
                    {
                        pt = new PointF();
                        listpoint.Add(pt);
                    }
                    pt.X = x;
                    pt.Y = y;
                    allpoint.Add(pt);
                    index++;
                }
            }

            return base.getAllPoint();
        }

        public override bool isContainsPoint(float x, float y)
        {
            mouseDownleft = left;
            mouseDowntop = top;
            mouseDownright = right;
            mouseDownbottom = bottom;
            // The swaps read the values copied just above, so both sides come from before the
            // call; a rectangle set with left=50 and right=10 ends up with left=10 and right=50.
            if (top > bottom)
            {
                top = mouseDownbottom;
                bottom = mouseDowntop;
            }
            if (left > right)
            {
                left = mouseDownright;
                right = mouseDownleft;
            }

            bool ishave = false;
            float dw = recsize / 2;

            // Probe squares of side recsize centred on each corner come first; the order of the
            // tests sets priority, so corners beat edges and edges beat the interior.
            rectLine.Width = recsize;
            rectLine.Height = recsize;

            //point
            rectLine.X = left - dw;
            rectLine.Y = top - dw;
            // With left=10, top=20, right=50, bottom=60 and recsize 6, dw is 3, and the top-left
            // probe covers x from 7 up to 13 and y from 17 up to 23.
            if (rectLine.Contains(x, y))
            {
                _pointRect = PointRect.Point1;
                ishave = true;
            }
            else
            {
                rectLine.X = right - dw;
                rectLine.Y = top - dw;
                if (rectLine.Contains(x, y))
                {
                    _pointRect = PointRect.Point2;
                    ishave = true;
                }
                else
                {
                    rectLine.X = left - dw;
                    rectLine.Y = bottom - dw;
                    if (rectLine.Contains(x, y))
                    {
                        _pointRect = PointRect.Point3;
                        ishave = true;
                    }
                    else
                    {
                        rectLine.X = right - dw;
                        rectLine.Y = bottom - dw;
                        if (rectLine.Contains(x, y))
                        {
                            _pointRect = PointRect.Point4;
                            ishave = true;
                        }
                        else
                        {
                            // Edge strips are recsize wide and start at the corner probe's origin;
                            // with the numbers above, the left strip covers x from 7 up to 13 and
                            // y from 17 up to 57.
                            rectLine.X = left - dw;
                            rectLine.Y = top - dw;
                            rectLine.Height = bottom - top;
                            rectLine.Width = recsize;
                            if (rectLine.Contains(x, y))
                            {
                                _pointRect = PointRect.PointRecLeft;
                                ishave = true;
                            }
                            else
                            {
                                rectLine.X = left - dw;
                                rectLine.Y = top - dw;
                                rectLine.Width = right - left;
                                rectLine.Height = recsize;
                                // A click at (30,20) misses every corner and the left strip, then
                                // falls in the top strip (x from 7 up to 47, y from 17 up to 23)
                                // and reports PointRecTop.
                                if (rectLine.Contains(x, y))
                                {
                                    _pointRect = PointRect.PointRecTop;
                                    ishave = true;
                                }
                                else
                                {
                                    rectLine.X = right - dw;
                                    rectLine.Y = top - dw;
                                    rectLine.Height = bottom - top;
                                    rectLine.Width = recsize;
                                    if (rectLine.Contains(x, y))
                                    {
                                        _pointRect = PointRect.PointRecRight;
                                        ishave = true;
                                    }
                                    else
                                    {
                                        rectLine.X = left - dw;
                                        rectLine.Y = bottom - dw;
                                        rectLine.Width = right - left;
                                        rectLine.Height = recsize;
                                        if (rectLine.Contains(x, y))
                                        {
                                            _pointRect = PointRect.PointRecBottom;
                                            ishave = true;
                                        }
                                        else
                                        {
                                            // The interior test uses the bare rectangle without
                                            // the handle margin; a point outside every area tested
                                            // resets _pointRect to None.
                                            rectLine.X = left;
                                            rectLine.Y = top;
                                            rectLine.Width = right - left;
                                            rectLine.Height = bottom - top;
                                            if (rectLine.Contains(x, y))
                                            {
                                                ishave = true;
                                                _pointRect = PointRect.Move;
                                            }
                                            else
                                            {
                                                _pointRect = PointRect.None;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return ishave;
        }
    }
}
