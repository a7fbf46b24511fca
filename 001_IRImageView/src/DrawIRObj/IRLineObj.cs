/*
 * Models a drawable straight line by its two endpoints and turns it into sampled points for hit
 * testing. getAllPoint walks the longer axis in unit steps, fills the shared allpoint list and
 * then hands off to the base implementation. isContainsPoint first copies the current endpoints
 * into the MouseDown properties. It then tests the start handle, the end handle and the sampled
 * points in that order, and records which one was hit in _pointRect.
 */
using System.Collections.Generic;
using System.Drawing;

namespace IRImageView.DrawIRObj {
    public class IRLineObj : IRDrawBaseObj {
        private float startX;
        private float startY;
        private float endX;
        private float endY;
        private float mouseDownStartX;
        private float mouseDownStartY;
        private float mouseDownEndX;
        private float mouseDownEndY;
        /// <summary>
        /// Pool of PointF entries indexed in step with allpoint; it only grows, so it holds as many
        /// entries as the longest line sampled so far.
        /// </summary>
        private List<PointF> listpoint;
        private RectangleF rectLine;

        public IRLineObj() {
            type = IRObjType.Line;
            listpoint = new List<PointF>();
            rectLine = new RectangleF(0, 0, recsize, recsize);
        }
        public void setLine(float startX, float startY, float endX, float endY) {
            this.startX = startX;
            this.startY = startY;
            this.endX = endX;
            this.endY = endY;
            // Marks the end point as the active handle, the same value isContainsPoint assigns
            // when the end handle is hit.
            _pointRect = PointRect.Point2;
        }
        public float StartX {
            get { return startX; }
            set { startX = value; }
        }
        public float StartY {
            get { return startY; }
            set { startY = value; }
        }
        public float EndX {
            get { return endX; }
            set { endX = value; }
        }
        public float EndY {
            get { return endY; }
            set { endY = value; }
        }
        public float MouseDownStartX {
            get { return mouseDownStartX; }
            set { mouseDownStartX = value; }
        }

        public float MouseDownStartY {
            get { return mouseDownStartY; }
            set { mouseDownStartY = value; }
        }

        public float MouseDownEndX {
            get { return mouseDownEndX; }
            set { mouseDownEndX = value; }
        }

        public float MouseDownEndY {
            get { return mouseDownEndY; }
            set { mouseDownEndY = value; }
        }
        public override List<PointF> getAllPoint() {
            if (allpoint == null) {
                allpoint = new List<PointF>();
            }
            allpoint.Clear();
            float startx = startX;
            float starty = startY;
            float endx = endX;
            float endy = endY;
            int index = 0;
            // Steps along whichever axis spans more, so consecutive samples are at most one unit
            // apart on the other axis; for (0,0) to (4,2) this branch runs x = 0..4 with slope
            // 0.5, giving y = 0, 0.5, 1, 1.5, 2.
            if (System.Math.Abs(endx - startx) > System.Math.Abs(endy - starty)) {
                double sle = 0;
                if ((endx - startx) != 0) {
                    sle = (endy - starty) * 1.0 / (endx - startx);
                }
                float xmin = System.Math.Min(startx, endx);
                float xmax = System.Math.Max(startx, endx);
                // Whole-unit steps from the smaller end: with xmin 0.5 and xmax 3 the samples fall
                // at 0.5, 1.5 and 2.5, so the far end is sampled only when the span is a whole
                // number.
                for (float x = xmin; x <= xmax; x++) {
                    float y = (float)((x - startx) * sle + starty);
                    PointF pt;
                    if (listpoint.Count > index) {
                        pt = listpoint[index];
                    }
                    else {
                        pt = new PointF();
                        listpoint.Add(pt);
                    }
                    pt.X = x;
                    pt.Y = y;
                    allpoint.Add(pt);
                    index++;
                }
            }
            else {

                // Taken when |dy| >= |dx|, which covers vertical lines and zero length; if start
                // equals end, dy is zero, the slope stays 0 and the loop yields the single point
                // (startX, startY).
                double sle = 0;
                if ((endy - starty) != 0) {
                    sle = (endx - startx) * 1.0 / (endy - starty);
                }
                float ymin = System.Math.Min(starty, endy);
                float ymax = System.Math.Max(starty, endy);
                for (float y = ymin; y <= ymax; y++) {
                    float x = (float)((y - starty) * sle + startx);
                    PointF pt;
                    if (listpoint.Count > index) {
                        pt = listpoint[index];
                    }
                    else {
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
        public override bool isContainsPoint(float x, float y) {
            bool ishave = false;
            mouseDownStartX = startX;
            mouseDownStartY = startY;
            mouseDownEndX = endX;
            mouseDownEndY = endY;
            float dw = recsize / 2;

            rectLine.X = startX - dw;
            rectLine.Y = startY - dw;
            // The start handle is tested first, so when both endpoints lie within one handle of
            // each other the start wins.
            if (rectLine.Contains(x, y)) {
                _pointRect = PointRect.Point1;
                ishave = true;
            }
            else {
                rectLine.X = endX - dw;
                rectLine.Y = endY - dw;
                if (rectLine.Contains(x, y)) {
                    _pointRect = PointRect.Point2;
                    ishave = true;
                }
                else {
                    // Samples are built only when allpoint is still null; otherwise the list from
                    // the latest getAllPoint call is tested.
                    if (allpoint == null) {
                        getAllPoint();
                    }
                    rectLine.Width = recsize;
                    rectLine.Height = recsize;
                    // Stops at the first sample whose centred square contains the point; a hit
                    // anywhere along the line reports Move rather than an endpoint.
                    foreach (PointF pt in allpoint) {
                        rectLine.X = pt.X - dw;
                        rectLine.Y = pt.Y - dw;
                        if (rectLine.Contains(x, y)) {
                            _pointRect = PointRect.Move;
                            ishave = true;
                            break;
                        }
                    }
                    if (!ishave) {
                        _pointRect = PointRect.None;
                    }
                }
            }

            return ishave;

        }
    }
}
