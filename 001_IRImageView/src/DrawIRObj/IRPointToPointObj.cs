/*
 * Models a straight measurement line between a start point and an end point, and samples it into
 * one point per unit step along its longer axis. setLine or the coordinate setters place the
 * endpoints, and getAllPoint rebuilds the shared allpoint list from them. isContainsPoint tests a
 * position against the start handle, then the end handle, then the sampled body. It records which
 * part was hit in _pointRect and copies the current endpoints into the MouseDown fields. The
 * editing view reads that part and those copies to move one endpoint or to shift the whole line by
 * the drag offset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace IRImageView.DrawIRObj
{
    public class IRPointToPointObj : IRDrawBaseObj
    {
        /// <summary>
        /// Endpoint coordinates. No order is kept between them, so the start may lie right of or
        /// below the end, and getAllPoint handles either case.
        /// </summary>
        private float startX;
        private float startY;
        private float endX;
        private float endY;

        /// <summary>
        /// Copies of the endpoints taken on every isContainsPoint call. A whole-line drag adds the
        /// mouse offset to these copies, not to the live endpoints, so offsets from successive move
        /// events do not pile up.
        /// </summary>
        private float mouseDownStartX;
        private float mouseDownStartY;
        private float mouseDownEndX;
        private float mouseDownEndY;

        /// <summary>
        /// 所有坐标点缓存集合
        /// </summary>
        private List<PointF> listpoint;
        private RectangleF rectLine;

        /// <summary>
        /// 构造
        /// </summary>
        public IRPointToPointObj()
        {
            type = IRObjType.PointToPoint;
            listpoint = new List<PointF>();
            rectLine = new RectangleF(0, 0, recsize, recsize);
        }

        /// <summary>
        /// 设置直线坐标
        /// </summary>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        /// <param name="endX"></param>
        /// <param name="endY"></param>
        public void setLine(float startX, float startY, float endX, float endY)
        {
            this.startX = startX;
            this.startY = startY;
            this.endX = endX;
            this.endY = endY;
            // Makes the end handle the active part, so the view's drag that follows moves the end
            // point.
            _pointRect = PointRect.Point2;
        }

        /// <summary>
        /// 直线起始坐标X
        /// </summary>
        public float StartX
        {
            get { return startX; }
            set { startX = value; }
        }

        /// <summary>
        /// 直线起始坐标Y
        /// </summary>
        public float StartY
        {
            get { return startY; }
            set { startY = value; }
        }

        /// <summary>
        /// 直线终点坐标 X
        /// </summary>
        public float EndX
        {
            get { return endX; }
            set { endX = value; }
        }

        /// <summary>
        /// 直线终点坐标 Y
        /// </summary>
        public float EndY
        {
            get { return endY; }
            set { endY = value; }
        }

        /// <summary>
        /// 鼠标按下时起始坐标X
        /// </summary>
        public float MouseDownStartX
        {
            get { return mouseDownStartX; }
            set { mouseDownStartX = value; }
        }

        /// <summary>
        ///  鼠标按下时起始坐标Y
        /// </summary>
        public float MouseDownStartY
        {
            get { return mouseDownStartY; }
            set { mouseDownStartY = value; }
        }

        /// <summary>
        /// 鼠标按下时终点坐标X
        /// </summary>
        public float MouseDownEndX
        {
            get { return mouseDownEndX; }
            set { mouseDownEndX = value; }
        }

        /// <summary>
        /// 鼠标按下时终点坐标Y
        /// </summary>
        public float MouseDownEndY
        {
            get { return mouseDownEndY; }
            set { mouseDownEndY = value; }
        }

        /// <summary>
        /// 获取直线上的所有点坐标
        /// </summary>
        /// <returns></returns>
        public override List<PointF> getAllPoint()
        {
            // The list is created lazily and then reused, but it is cleared and refilled on every
            // call.
            if (allpoint == null)
            {
                allpoint = new List<PointF>();
            }
            allpoint.Clear();

            float sx = startX;                 //起点坐标
            float sy = startY;
            float ex = endX;                   //终点坐标 
            float ey = endY;

            int pointindex = 0;               //每次点数应该从0开始，和上一次点坐标比较
            // Steps along whichever axis spans more, so neighbouring points are at most one unit
            // apart on either axis. For example, start (0,0) and end (4,2) step X over 0..4 with
            // slope 0.5, giving Y values 0, 0.5, 1, 1.5 and 2.
            if (Math.Abs(ex - sx) > Math.Abs(ey - sy))
            { //相差宽度大于高度,则计算所有X相差描绘点坐标
                double OtherPointKoff = 0;     //坐标相差系数,X或者Y
                if (ex - sx != 0)
                {
                    OtherPointKoff = (double)(ey - sy) / (double)(ex - sx);  //根据图片中实际大小较小的计算系数 
                }

                float goodminvalue = Math.Min(sx, ex);
                float goodmaxvalue = Math.Max(sx, ex);
                // Runs from the smaller value to the larger, whichever end is the start. The far
                // end is emitted only when the span is a whole number: from 0.5 to 3.2 the loop
                // yields 0.5, 1.5 and 2.5.
                for (float goodvalue = goodminvalue; goodvalue <= goodmaxvalue; goodvalue++)
                {
                    // The offset is measured from the start point, so one slope works in both
                    // directions. Start (4,2) and end (0,0) give slope 0.5, and at X = 0 the
                    // result is (0-4)*0.5+2 = 0.
                    float Others = (float)((goodvalue - sx) * OtherPointKoff + sy);
                    PointF p;
                    // Slots in listpoint are reused by index, and new ones are appended only when
                    // this line needs more points than any earlier call, so listpoint grows to the
                    // largest count seen.
                    if (listpoint.Count > pointindex)
                    {
                        p = listpoint[pointindex];
                    }
                    else
                    {
                        p = new PointF();
                        listpoint.Add(p);
                    }
                    p.X = goodvalue;
                    p.Y = Others;
                    allpoint.Add(p);
                    pointindex++;
                }
            }
            else
            {                
                //计算高度上的相差系数
                double OtherPointKoff = 0;
                // A zero-length line ends up in this branch with both spans 0; the slope stays 0
                // and the loop yields the single point (startX, startY).
                if (ey - sy != 0)
                {
                    OtherPointKoff = (double)(ex - sx) / (double)(ey - sy);
                }
                float goodminvalue = Math.Min(sy, ey);
                float goodmaxvalue = Math.Max(sy, ey);
                for (float goodvalue = goodminvalue; goodvalue <= goodmaxvalue; goodvalue++)
                {
                    float Others = (float)((goodvalue - sy) * OtherPointKoff + sx);
                    PointF p;
                    if (listpoint.Count > pointindex)
                    {
                        p = listpoint[pointindex];
                    }
                    else
                    {
                        p = new PointF();
                        listpoint.Add(p);
                    }
                    p.X = Others;
                    p.Y = goodvalue;
                    allpoint.Add(p);
                    pointindex++;
                }
            }
            // allpoint has been filled above; the value actually returned comes from the base
            // implementation.
            return base.getAllPoint();
        }

        /// <summary>
        /// 判断坐标是否落在测温对象内
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public override bool isContainsPoint(float x, float y)
        {
            bool contains = false;
            // The snapshot is taken whether or not anything is hit.
            mouseDownStartX = startX;
            mouseDownStartY = startY;
            mouseDownEndX = endX;
            mouseDownEndY = endY;

            // Handles are squares of side recsize centred on a point. With recsize 8 and start
            // (10,10) the box spans 6..14; RectangleF.Contains includes the left and top edges but
            // not the right and bottom ones.
            float pointsize = recsize / 2;
            rectLine.X = startX - pointsize;
            rectLine.Y = startY - pointsize;
            // The start handle is tested first, so where the two handles overlap on a short line,
            // the start wins.
            if (rectLine.Contains(x, y))
            {   //中点在起始坐标
                _pointRect = PointRect.Point1;
                contains = true;
            }
            else
            {
                rectLine.X = endX - pointsize;
                rectLine.Y = endY - pointsize;
                if (rectLine.Contains(x, y))
                {   //中点在终点坐标
                    _pointRect = PointRect.Point2;
                    contains = true;
                }
                else
                {
                    // Points are sampled only if getAllPoint has never run; otherwise the points
                    // from the last getAllPoint call are tested.
                    if (allpoint == null)
                    {
                        getAllPoint();
                    }
                    // Width and Height are refreshed from recsize here; the endpoint tests above
                    // use whatever size rectLine last had.
                    rectLine.Width = recsize;
                    rectLine.Height = recsize;
                    foreach (PointF p in allpoint)
                    {
                        rectLine.X = p.X - pointsize;
                        rectLine.Y = p.Y - pointsize;
                        if (rectLine.Contains(x, y))
                        {
                            _pointRect = PointRect.Move;
                            contains = true;
                            break;
                        }
                    }
                    if (!contains)
                    {
                        _pointRect = PointRect.None;
                    }
                }
            }
            return contains;
        }
    }
}
