/*
 * Interactive overlay for a video frame. With the left mouse button the user draws points,
 * horizontal or vertical lines and rectangles; the element renders them with their temperatures
 * plus whole-frame maximum and minimum markers. Objects are stored in canvas pixels, converted
 * through the 640×480 video space to camera coordinates by ToDevice and back in OnRender. A press
 * creates or picks an object into selectObj and captures the mouse, moves edit it through its
 * areaType handle, and release ends capture and resets drawType. UserData packs the current
 * objects into one byte buffer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace TorreVex
{
    /// <summary>
    /// 视频画面上的测温画布：用鼠标画点、线、框，显示相机回传的温度
    /// </summary>
    public class objCanvas : FrameworkElement
    {
        // 视频画面坐标范围(相机坐标 ×8)
        private const double VideoWidth = 640, VideoHeight = 480;
        /// <summary>
        /// Caps are checked only when a press creates an object; once a list is full, presses in
        /// that draw mode add nothing.
        /// </summary>
        private const int MaxPoints = 10, MaxLines = 4, MaxRects = 4;

        /// <summary>
        /// Entries hold canvas pixel coordinates as taken from the mouse; ToDevice converts them
        /// only when serializing.
        /// </summary>
        public List<Pointobj> Pointlist = new List<Pointobj>();
        public List<Lineobj> Linelist = new List<Lineobj>();
        public List<Rectobj> Rectlist = new List<Rectobj>();

        /// <summary>
        /// Chooses what the next press creates. OnMouseLeftButtonUp sets it back to None, so each
        /// tool choice draws a single object and later presses select instead.
        /// </summary>
        public DrawType drawType = DrawType.None;

        public Brush BorderBrush = Brushes.Black;
        public Brush MaxBrush = Brushes.Red;
        public Brush MinBrush = Brushes.Blue;
        /// <summary>
        /// Replaces objBrush for whichever object is held in selectObj.
        /// </summary>
        public Brush SelectBrush = Brushes.Yellow;
        public Brush objBrush = Brushes.White;

        // 整幅画面的最高、最低温度点(相机坐标)
        public sPoint MaxTemp;
        /// <summary>
        /// OnRender maps these back with X*8 and Y*8-100 before ChangeXY, the inverse of ToDevice.
        /// UserData writes their Temp values into BaseInfo.
        /// </summary>
        public sPoint MinTemp;

        // 画面有效区域的左上角与右下角
        public Point ValidRectPoint1;
        /// <summary>
        /// Both corners stay at (0,0) until the first size change, which is why ValidWidth and
        /// ValidHeight clamp to 1.
        /// </summary>
        public Point ValidRectPoint2;

        /// <summary>
        /// Object being created or dragged. It is set on press, edited by OnMouseMove, drawn with
        /// SelectBrush, and null when nothing is picked.
        /// </summary>
        private Baseobj selectObj;
        /// <summary>
        /// Last clamped pointer position, so whole-object moves apply only the delta since the
        /// previous move event.
        /// </summary>
        private Point lastPoint;

        /// <summary>
        /// 画布坐标转视频画面坐标
        /// </summary>
        public Point ReverseXY(double x, double y)
        {
            // Example: a 1000×600 canvas has valid corners (100,0) and (900,600). Canvas (500,300)
            // becomes (400*640/800, 300*480/600) = (320,240).
            return new Point((x - ValidRectPoint1.X) * VideoWidth / ValidWidth, (y - ValidRectPoint1.Y) * VideoHeight / ValidHeight);
        }

        /// <summary>
        /// 视频画面坐标转画布坐标
        /// </summary>
        public Point ChangeXY(double x, double y)
        {
            // Exact inverse of ReverseXY; with the same layout, (320,240) maps back to (500,300).
            return new Point(x * ValidWidth / VideoWidth + ValidRectPoint1.X, y * ValidHeight / VideoHeight + ValidRectPoint1.Y);
        }

        /// <summary>
        /// The floor of 1 keeps the divisors nonzero before layout, when both valid corners are
        /// still (0,0).
        /// </summary>
        private double ValidWidth { get { return Math.Max(1, ValidRectPoint2.X - ValidRectPoint1.X); } }
        private double ValidHeight { get { return Math.Max(1, ValidRectPoint2.Y - ValidRectPoint1.Y); } }

        public void ClearAllObj()
        {
            Pointlist.Clear();
            Linelist.Clear();
            Rectlist.Clear();
            // Clearing the selection stops a drag already in progress from editing an object no
            // longer in any list.
            selectObj = null;
            InvalidateVisual();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // 保持4:3的画面居中
            double scale = Math.Min(ActualWidth / VideoWidth, ActualHeight / VideoHeight);
            // scale is the largest factor at which 640×480 fits, and the spare width or height is
            // split evenly on both sides. Example: 1000×600 gives scale min(1.5625, 1.25) = 1.25,
            // an 800×600 area starting at x = 100.
            ValidRectPoint1 = new Point((ActualWidth - VideoWidth * scale) / 2, (ActualHeight - VideoHeight * scale) / 2);
            ValidRectPoint2 = new Point(ValidRectPoint1.X + VideoWidth * scale, ValidRectPoint1.Y + VideoHeight * scale);
        }

        /// <summary>
        /// 按用户数据格式(BaseInfo + UserData段头 + uPoint/uLine/uRect)序列化画布对象，坐标为相机坐标
        /// </summary>
        public byte[] UserData()
        {
            // Output layout: a 4-byte int holding the BaseInfo size, the BaseInfo record, one
            // header per non-empty list, then the item records of those lists in the same order.
            List<byte[]> sections = new List<byte[]>();
            List<UserData> heads = new List<UserData>();
            List<object> points = new List<object>(), lines = new List<object>(), rects = new List<object>();
            foreach (Pointobj p in Pointlist)
            {
                Point d = ToDevice(p.X, p.Y);
                // showPoint is always 1, and the canvas Index becomes the record id, one less than
                // the number in the P label.
                points.Add(new uPoint { id = (short)p.Index, showPoint = 1, pointX = (float)d.X, pointY = (float)d.Y, Temp = (float)p.Temp });
            }
            foreach (Lineobj l in Linelist)
            {
                Point d1 = ToDevice(l.X1, l.Y1), d2 = ToDevice(l.X2, l.Y2);
                lines.Add(new uLine { id = (short)l.Index, startPointX = (float)d1.X, startPointY = (float)d1.Y, endPointX = (float)d2.X, endPointY = (float)d2.Y,
                    showMax = 1, showMin = 1, showAvg = 1, showMark = 1, Maxtemp = (float)l.MaxTemp, Mintemp = (float)l.MinTemp, Avgtemp = (float)l.AvgTemp });
            }
            foreach (Rectobj r in Rectlist)
            {
                // OnMouseMove keeps Width and Height non-negative, so the first converted corner
                // is top-left and the second bottom-right.
                Point d1 = ToDevice(r.X, r.Y), d2 = ToDevice(r.X + r.Width, r.Y + r.Height);
                rects.Add(new uRect { id = (short)r.Index, left = (float)d1.X, top = (float)d1.Y, right = (float)d2.X, bottom = (float)d2.Y,
                    showMax = 1, showMin = 1, showAvg = 1, showMark = 1, Maxtemp = (float)r.MaxTemp, Mintemp = (float)r.MinTemp, Avgtemp = (float)r.AvgTemp });
            }
            // type advances for every list, empty or not, so points, lines and rects always get
            // Type 0, 1 and 2 even when a section is skipped.
            int type = 0;
            foreach (List<object> list in new[] { points, lines, rects })
            {
                if (list.Count > 0)
                {
                    List<byte> bytes = new List<byte>();
                    foreach (object item in list) bytes.AddRange(StructToBytes(item));
                    // All items in a list are the same struct, so the first one's size is the
                    // record size; Count is stored in a byte.
                    heads.Add(new UserData { Type = (byte)type, Count = (byte)list.Count, Size = Marshal.SizeOf(list[0]) });
                    sections.Add(bytes.ToArray());
                }
                type++;
            }
            int baseSize = Marshal.SizeOf(typeof(BaseInfo)), headSize = Marshal.SizeOf(typeof(UserData));
            // The leading 4 bytes hold the BaseInfo size in the machine's byte order, ahead of the
            // BaseInfo record itself.
            List<byte> result = new List<byte>(BitConverter.GetBytes(baseSize));
            result.AddRange(StructToBytes(new BaseInfo { Count = heads.Count, point = baseSize, MaxTemp = MaxTemp.Temp, MinTemp = MinTemp.Temp, versionCode = 1 }));
            // Offsets are computed before the headers are written because each header must hold
            // its section's position. Example: with points and rects only, the point section
            // starts at 4 + baseSize + 2 × headSize, and the rect section starts after the point
            // section's length.
            int pointer = 4 + baseSize + headSize * heads.Count;
            for (int i = 0; i < heads.Count; i++)
            {
                UserData head = heads[i];
                head.pointer = pointer;
                result.AddRange(StructToBytes(head));
                pointer += sections[i].Length;
            }
            // Sections are appended in header order, which keeps the offsets computed above
            // correct.
            foreach (byte[] section in sections) result.AddRange(section);
            return result.ToArray();
        }

        /// <summary>
        /// Canvas to camera coordinates: video space divided by 8, with 100 added to Y first.
        /// Example: video (320,240) becomes (40, 42.5), and OnRender reverses it with X*8 and
        /// Y*8-100.
        /// </summary>
        private Point ToDevice(double x, double y)
        {
            Point p = ReverseXY(x, y);
            return new Point(p.X / 8, (p.Y + 100) / 8);
        }

        /// <summary>
        /// Marshals a layout struct into a temporary unmanaged buffer of its unmanaged size and
        /// copies the bytes out; finally frees the buffer even if marshaling throws. fDeleteOld is
        /// false because the buffer is freshly allocated.
        /// </summary>
        private static byte[] StructToBytes(object obj)
        {
            int size = Marshal.SizeOf(obj);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(obj, buffer, false);
                byte[] bytes = new byte[size];
                Marshal.Copy(buffer, bytes, 0, size);
                return bytes;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// Returns the smallest non-negative index not in use, so freed numbers are reused first.
        /// Example: indices {0,1,3} give 2, shown as label 3; an empty list gives 0.
        /// </summary>
        private static int FreeIndex(IEnumerable<Baseobj> list)
        {
            int index = 0;
            HashSet<int> used = new HashSet<int>();
            foreach (Baseobj o in list) used.Add(o.Index);
            while (used.Contains(index)) index++;
            return index;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Point p = e.GetPosition(this);
            // A press outside the valid area returns before the selection is touched, so the
            // current object stays selected.
            if (p.X < ValidRectPoint1.X || p.Y < ValidRectPoint1.Y || p.X > ValidRectPoint2.X || p.Y > ValidRectPoint2.Y) return;
            lastPoint = p;
            // Cleared first so that a press on empty space deselects.
            selectObj = null;
            switch (drawType)
            {
                // Each new object starts zero-sized at the press point, with the handle the drag
                // should move. A point moves whole, a line drags its second end and a rectangle
                // its bottom-right corner. At the list limit nothing is added and selectObj stays
                // null.
                case DrawType.DrawPoint:
                    if (Pointlist.Count < MaxPoints)
                        Pointlist.Add((Pointobj)(selectObj = new Pointobj(FreeIndex(Pointlist), p.X, p.Y) { areaType = AreaType.Move }));
                    break;
                case DrawType.DrawLine:
                    if (Linelist.Count < MaxLines)
                        Linelist.Add((Lineobj)(selectObj = new Lineobj(FreeIndex(Linelist), p.X, p.Y, p.X, p.Y) { areaType = AreaType.Point2 }));
                    break;
                case DrawType.DrawRect:
                    if (Rectlist.Count < MaxRects)
                        Rectlist.Add((Rectobj)(selectObj = new Rectobj(FreeIndex(Rectlist), p.X, p.Y, 0, 0) { areaType = AreaType.Point4 }));
                    break;
                default:
                    // Every object is tested and the last hit wins, so rectangles take precedence
                    // over lines, and lines over points, where they overlap.
                    foreach (Baseobj o in AllObjects())
                        if (o.IsContainPoint(p)) selectObj = o;
                    break;
            }
            // Capture keeps move and release events arriving when the pointer leaves the element
            // mid-drag.
            if (selectObj != null) CaptureMouse();
            InvalidateVisual();
        }

        /// <summary>
        /// Yields lazily in points, lines, rects order, so the lists must not change while it is
        /// enumerated.
        /// </summary>
        private IEnumerable<Baseobj> AllObjects()
        {
            foreach (Baseobj o in Pointlist) yield return o;
            foreach (Baseobj o in Linelist) yield return o;
            foreach (Baseobj o in Rectlist) yield return o;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Only drags with the left button held edit anything; hover moves are ignored.
            if (selectObj == null || e.LeftButton != MouseButtonState.Pressed) return;
            Point p = e.GetPosition(this);
            // Clamping the pointer keeps dragged points, line ends and rectangle corners inside
            // the valid area. Whole-object moves use deltas between clamped positions.
            p.X = Math.Max(ValidRectPoint1.X, Math.Min(ValidRectPoint2.X, p.X));
            p.Y = Math.Max(ValidRectPoint1.Y, Math.Min(ValidRectPoint2.Y, p.Y));
            double dx = p.X - lastPoint.X, dy = p.Y - lastPoint.Y;
            // lastPoint takes the clamped position before line snapping, so move deltas ignore the
            // snap.
            lastPoint = p;
            Pointobj point = selectObj as Pointobj;
            Lineobj line = selectObj as Lineobj;
            Rectobj rect = selectObj as Rectobj;
            if (point != null)
            {
                point.X = p.X; point.Y = p.Y;
            }
            else if (line != null)
            {
                // 相机只测水平或竖直的线：拖动的一端留在另一端的行或列上，取离指针较近的
                bool first = line.areaType == AreaType.Point1;
                double ox = first ? line.X2 : line.X1, oy = first ? line.Y2 : line.Y1;
                // Example: with the fixed end at (100,100) and the pointer at (130,180), |30| <
                // |80|, so X snaps to 100 and the line becomes vertical. Moving the whole line
                // uses dx and dy, so no snap applies.
                if (Math.Abs(p.X - ox) < Math.Abs(p.Y - oy)) p.X = ox; else p.Y = oy;
                // Point1 holds the first end and Point2 the second. Any other handle moves both
                // ends by the delta.
                if (first) { line.X1 = p.X; line.Y1 = p.Y; }
                else if (line.areaType == AreaType.Point2) { line.X2 = p.X; line.Y2 = p.Y; }
                else { line.X1 += dx; line.Y1 += dy; line.X2 += dx; line.Y2 += dy; }
            }
            else if (rect != null)
            {
                // Working on edges rather than position and size lets each handle change only the
                // sides it owns.
                double left = rect.X, top = rect.Y, right = rect.X + rect.Width, bottom = rect.Y + rect.Height;
                switch (rect.areaType)
                {
                    case AreaType.Move: left += dx; right += dx; top += dy; bottom += dy; break;
                    case AreaType.Point1: left = p.X; top = p.Y; break;
                    case AreaType.Point2: right = p.X; top = p.Y; break;
                    case AreaType.Point3: left = p.X; bottom = p.Y; break;
                    case AreaType.Point4: right = p.X; bottom = p.Y; break;
                    case AreaType.PointRecLeft: left = p.X; break;
                    case AreaType.PointRecRight: right = p.X; break;
                    case AreaType.PointRecTop: top = p.Y; break;
                    case AreaType.PointRecBottom: bottom = p.Y; break;
                }
                // 越过对边时抓住的角或边换到另一侧，对面的角或边不动
                if (right < left)
                    rect.areaType = rect.areaType switch
                    {
                        AreaType.Point1 => AreaType.Point2, AreaType.Point2 => AreaType.Point1,
                        AreaType.Point3 => AreaType.Point4, AreaType.Point4 => AreaType.Point3,
                        AreaType.PointRecLeft => AreaType.PointRecRight, _ => AreaType.PointRecLeft
                    };
                // Runs after the horizontal swap, so a corner dragged past both opposite sides
                // flips twice: Point4 becomes Point3, then Point1. The default arms can only be
                // reached by PointRecRight and PointRecBottom.
                if (bottom < top)
                    rect.areaType = rect.areaType switch
                    {
                        AreaType.Point1 => AreaType.Point3, AreaType.Point3 => AreaType.Point1,
                        AreaType.Point2 => AreaType.Point4, AreaType.Point4 => AreaType.Point2,
                        AreaType.PointRecTop => AreaType.PointRecBottom, _ => AreaType.PointRecTop
                    };
                // Normalizing keeps Width and Height non-negative. Example: a rectangle with left
                // edge 100, dragged by Point4 to x = 80, flips to Point3 and becomes X = 80, Width
                // = 20, with its right side still at 100.
                rect.X = Math.Min(left, right); rect.Y = Math.Min(top, bottom);
                rect.Width = Math.Abs(right - left); rect.Height = Math.Abs(bottom - top);
            }
            InvalidateVisual();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Every release ends capture and drawing mode, even one after a press outside the
            // valid area. selectObj stays set, so the last object remains highlighted.
            ReleaseMouseCapture();
            drawType = DrawType.None;
            base.OnMouseLeftButtonUp(e);
        }

        protected override void OnRender(DrawingContext dc)
        {
            // The fill is almost transparent but non-null, which gives the valid area a
            // hit-testable surface so presses on empty parts of the frame reach the mouse
            // handlers.
            dc.DrawRectangle(new SolidColorBrush(Color.FromArgb(1, 0, 0, 0)), new Pen(BorderBrush, 1), new Rect(ValidRectPoint1, ValidRectPoint2));
            foreach (Pointobj p in Pointlist)
            {
                Pen pen = new Pen(p == selectObj ? SelectBrush : objBrush, 1);
                dc.DrawLine(pen, new Point(p.X - p.radius, p.Y), new Point(p.X + p.radius, p.Y));
                dc.DrawLine(pen, new Point(p.X, p.Y - p.radius), new Point(p.X, p.Y + p.radius));
                // Labels show Index + 1, so index 0 appears as P1; temperatures use one decimal.
                DrawText(dc, "P" + (p.Index + 1) + " " + p.Temp.ToString("0.0"), pen.Brush, new Point(p.X + p.radius, p.Y));
            }
            foreach (Lineobj l in Linelist)
            {
                Pen pen = new Pen(l == selectObj ? SelectBrush : objBrush, 1);
                dc.DrawLine(pen, new Point(l.X1, l.Y1), new Point(l.X2, l.Y2));
                DrawText(dc, "L" + (l.Index + 1) + " " + l.AvgTemp.ToString("0.0"), pen.Brush, new Point(l.X2, l.Y2));
                // Line and rectangle extreme markers are drawn at their stored positions without
                // conversion, unlike the whole-frame markers below.
                DrawMark(dc, MaxBrush, l.MaxTempX, l.MaxTempY, l.MaxTemp);
                DrawMark(dc, MinBrush, l.MinTempX, l.MinTempY, l.MinTemp);
            }
            foreach (Rectobj r in Rectlist)
            {
                Pen pen = new Pen(r == selectObj ? SelectBrush : objBrush, 1);
                dc.DrawRectangle(null, pen, new Rect(r.X, r.Y, r.Width, r.Height));
                DrawText(dc, "R" + (r.Index + 1) + " " + r.AvgTemp.ToString("0.0"), pen.Brush, new Point(r.X, r.Y + r.Height));
                DrawMark(dc, MaxBrush, r.MaxTempX, r.MaxTempY, r.MaxTemp);
                DrawMark(dc, MinBrush, r.MinTempX, r.MinTempY, r.MinTemp);
            }
            // Whole-frame extremes are in camera coordinates. Multiplying by 8 and subtracting 100
            // from Y undoes ToDevice, then ChangeXY maps video space to the canvas.
            Point max = ChangeXY(MaxTemp.X * 8, MaxTemp.Y * 8 - 100), min = ChangeXY(MinTemp.X * 8, MinTemp.Y * 8 - 100);
            DrawMark(dc, MaxBrush, max.X, max.Y, MaxTemp.Temp);
            DrawMark(dc, MinBrush, min.X, min.Y, MinTemp.Temp);
        }

        /// <summary>
        /// Draws an 8-pixel cross centred on (x, y) with the temperature written to its right.
        /// </summary>
        private void DrawMark(DrawingContext dc, Brush brush, double x, double y, double temp)
        {
            Pen pen = new Pen(brush, 1);
            dc.DrawLine(pen, new Point(x - 4, y), new Point(x + 4, y));
            dc.DrawLine(pen, new Point(x, y - 4), new Point(x, y + 4));
            DrawText(dc, temp.ToString("0.0"), brush, new Point(x + 4, y));
        }

        private void DrawText(DrawingContext dc, string text, Brush brush, Point at)
        {
            // A new FormattedText is built on every call, in Arial at size 12 using the current
            // culture.
            dc.DrawText(new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 12, brush), at);
        }
    }
}
