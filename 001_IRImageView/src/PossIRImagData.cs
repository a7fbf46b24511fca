/*
 * Editable view for placing, selecting, dragging, locking and deleting temperature-measuring
 * points, lines, rectangles and point-to-point lines over an infrared image. Mouse positions are
 * mapped from control pixels to image coordinates through IrImageRect. A left press either
 * hit-tests existing objects with containsObj or, in a draw mode, creates and selects a new object
 * through AddDrawObj. A left drag then reshapes the selection in possSelectObj, and release resets
 * the draw mode to None. Moves without a button hit-test for hover and set the cursor. selectobj
 * is the hover or drag target; clickObj is the last pressed object, used by the parameter setters
 * and by Delete.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IRImageView.DrawIRObj;

namespace IRImageView
{
    /// <summary>
    /// 可编辑的热成像数据显示视图
    /// 用户可以通过鼠标绘制 (编辑) 测温对象
    /// </summary>
    public class PossIRImagData : BaseEditView
    {
        /// <summary>
        /// One list per object type. Adding, removing, hit-testing and naming all pick the list by
        /// the object's Type, and AddDrawObj casts by Type, so an object whose Type disagrees with
        /// its class throws there.
        /// </summary>
        protected List<IRPointObj> irPointList;   // 坐标点测温对象集合
        protected List<IRLineObj> irLineList;    // 直线测温对象集合
        protected List<IRRectObj> irRectList;    // 矩形测温对象集合
        protected List<IRPointToPointObj> irPointToPointList; //点到点测温对象集合

        /// <summary>
        /// Set by hover hit tests and by presses. It is cleared when a locked object or nothing is
        /// hovered, when a press lands outside the image, on locking and on Delete. possSelectObj
        /// reshapes only this object.
        /// </summary>
        protected IRDrawBaseObj selectobj;       // 选中的测温对象
        /// <summary>
        /// Incremented on every AddDrawObj call, including calls the size cap rejects, and not
        /// reset by the clear methods.
        /// </summary>
        protected int keyid = 0;                  // 测温对象生成的序号,依次递增
        /// <summary>
        /// Image coordinates of the press in selection mode. A press that creates a new object sets
        /// them to 0 instead.
        /// </summary>
        private float mouseDownX =0;             // 鼠标按下时的坐标X
        private float mouseDownY =0;		          // 鼠标按下时的坐标Y
        /// <summary>
        /// Client-pixel position of the press. During a left drag with a selection, mouseMoveLength
        /// rises to the larger of the horizontal and vertical distance from here whenever that
        /// beats the previous maximum; a drag of 5 by 3 pixels gives 5.
        /// </summary>
        private float clientDownX =0;              // 鼠标按下时的坐标X
        private float clientDownY=0;  	          // 鼠标按下时的坐标Y
        private float mouseMoveLength=0;         // 鼠标移动的距离
        /// <summary>
        /// Last object pressed; it is kept after release and is the target of setClickObjParameter
        /// and the Delete key. A press in selection mode that hits nothing clears it.
        /// </summary>
        protected IRDrawBaseObj clickObj=null;   // 鼠标按下时点选的对象

        /// <summary>
        /// Gates Delete handling. It is set on a press, or on hover while the control already has
        /// focus, and cleared when the mouse leaves.
        /// </summary>
        private bool haveFocus = false;          // 控件是否获得焦点

        /// <summary>
        /// 构造
        /// </summary>
        public PossIRImagData()
        {
            // The lists must exist before any add, hit test or key press, so they are created
            // during construction.
            initview();
        }

        /// <summary>
        /// 控件中的参数初始化
        /// </summary>
        private void initview()
        {
            paint = new Pen(drawIRobjColor);

            irPointList = new List<IRPointObj>();
            irLineList = new List<IRLineObj>();
            irRectList = new List<IRRectObj>();
            irPointToPointList = new List<IRPointToPointObj>();
        }

        /// <summary>
        /// 向视图中添加显示对象
        /// </summary>
        /// <param name="obj">要添加的对象</param>
        public virtual void AddDrawObj(IRDrawBaseObj obj)
        {
            //根据原始图像跟当前图像的宽度比值,来设置图形的大小
            float pravewidth = iRImageWith;
            // Handle size is scaled by the image width relative to 80: a 160-wide image gives
            // ratio 2, so Recsize 8 becomes 16. The scaling is applied on every call, so passing
            // the same object twice scales it twice.
            float ratio = pravewidth / 80;
            obj.Recsize = ratio * obj.Recsize;

            // The key advances even when the cap below rejects the object.
            keyid++;
            obj.Key = keyid;
            switch (obj.Type)
            {
                case IRObjType.Point:
                    // A maxDrawObjLength of 0 or less means no limit; otherwise a full list drops
                    // the object without notice. For points, the name is assigned only if the
                    // point was added.
                    if ((maxDrawObjLength <= 0) || (irPointList.Count < maxDrawObjLength))
                    {
                        irPointList.Add((IRPointObj)obj);
                        // Index 0 means no number has been assigned yet, and a nonzero Index set
                        // by the caller is kept. The new point is already in the list with Index
                        // 0, which never matches a candidate, since numbering starts at 1.
                        if (obj.Index == 0)
                        {
                            obj.setName(getPointNameIndex());
                        }
                    }
                    break;
                    
                case IRObjType.Line:
                    if ((maxDrawObjLength <= 0) || (irLineList.Count < maxDrawObjLength))
                    {
                        irLineList.Add((IRLineObj)obj);
                    }
                    // For lines, rectangles and point-to-point lines, the name is assigned even
                    // when the cap rejected the object.
                    if (obj.Index == 0)
                    {
                        obj.setName(getLineNameIndex());
                    }
                    break;
                case IRObjType.Rect:
                    if ((maxDrawObjLength <= 0) || (irRectList.Count < maxDrawObjLength))
                    {
                        irRectList.Add((IRRectObj)obj);
                    }
                    if (obj.Index == 0)
                    {
                        obj.setName(getRecteNameIndex());
                    }
                    break;
                case IRObjType.PointToPoint:
                    if ((maxDrawObjLength <= 0) || (irPointToPointList.Count < maxDrawObjLength))
                    {
                        irPointToPointList.Add((IRPointToPointObj)obj);
                    }
                    if (obj.Index == 0)
                    {
                        obj.setName(getPointToPointNameIndex());
                    }
                    break;
            }
            // onDrawOver is raised on every call, including for objects the cap did not add.
            onDrawOver(obj);
        }

        /// <summary>
        /// 分析自动生成一个坐标点名称
        /// </summary>
        /// <returns></returns>
        private int getPointNameIndex()
        {
            // Finds the smallest positive number not used as an Index in irPointList. Indexes
            // {1,2,4} give: 1 used, 2 used, 3 free, so 3. An empty list gives 1.
            int nameIndex = 1;   //名称重1开始

            //获取所有坐标点的名称编号
            List<int> integerlist = new List<int>();

            foreach (IRPointObj nameobj in irPointList)
            {
                integerlist.Add(nameobj.Index);
            }

            //从小到大查找编号是否已经存在,取出第一个没有使用的编号
            foreach (int usedIndex in integerlist)
            {
                // The loop runs once per entry, so n entries try at most n+1 candidates. n entries
                // can block at most n of the numbers 1..n+1, so a free number is always found;
                // duplicates such as {1,1} give 2.
                if (!integerlist.Contains(nameIndex))
                {// 如果这个编号没有使用
                    break;
                }
                // 这个编号已经被使用,稍递增
                nameIndex = nameIndex + 1;
            }
            return nameIndex;
        }

        /// <summary>
        /// 分析自动生成一个直线名称
        /// </summary>
        /// <returns></returns>
        private int getLineNameIndex()
        {
            // Same smallest-unused search as for points, over irLineList.
            int nameIndex = 1;
            List<int> integerlist = new List<int>();
            foreach (IRLineObj nameobj in irLineList)
            {
                integerlist.Add(nameobj.Index);
            }

            foreach (int usedIndex in integerlist)
            {
                if (!integerlist.Contains(nameIndex))
                {
                    break;
                }
                nameIndex = nameIndex + 1;
            }
            return nameIndex;
        }

        /// <summary>
        /// 分析自动生成一个矩形名称
        /// </summary>
        /// <returns></returns>
        private int getRecteNameIndex()
        {
            // Same smallest-unused search, over irRectList.
            int nameIndex = 1;
            List<int> integerlist = new List<int>();
            foreach (IRRectObj nameobj in irRectList)
            {
                integerlist.Add(nameobj.Index);
            }

            foreach (int usedIndex in integerlist)
            {
                if (!integerlist.Contains(nameIndex))
                {
                    break;
                }
                nameIndex = nameIndex + 1;
            }
            return nameIndex;
        }

        /// <summary>
        /// 分析自动生成一个点到点名称
        /// </summary>
        /// <returns></returns>
        private int getPointToPointNameIndex()
        {
            // Same smallest-unused search, over irPointToPointList.
            int nameIndex = 1;
            List<int> integerlist = new List<int>();
            foreach (IRPointToPointObj nameobj in irPointToPointList)
            {
                integerlist.Add(nameobj.Index);
            }

            foreach (int usedIndex in integerlist)
            {
                if (!integerlist.Contains(nameIndex))
                {
                    break;
                }
                nameIndex = nameIndex + 1;
            }
            return nameIndex;
        }

        /// <summary>
        /// 从视图中移除一个显示对象
        /// </summary>
        /// <param name="obj">要移除的对象</param>
        public void RemoveDrawObj(IRDrawBaseObj obj)
        {
            // null is ignored. Otherwise updataObj is set, onDeleteObj is raised and the view
            // repaints even if the object was not in its list; List.Remove then just returns
            // false.
            if (obj != null)
            {
                updataObj = true;
                switch (obj.Type)
                {
                    case IRObjType.Point:
                        irPointList.Remove(obj as IRPointObj);
                        break;
                    case IRObjType.Line:
                        irLineList.Remove(obj as IRLineObj);
                        break;
                    case IRObjType.Rect:
                        irRectList.Remove(obj as IRRectObj);
                        break;
                    case IRObjType.PointToPoint:
                        irPointToPointList.Remove(obj as IRPointToPointObj);
                        break;
                }
                onDeleteObj(obj);
                this.Invalidate();
            }
        }

        /// <summary>
        /// 清除所有type类型的图形测温对象
        /// </summary>
        public void ClearObj(IRObjType type)
        {
            // Sets updataObj only when the list had entries. It neither repaints nor raises
            // onDeleteObj for the removed objects.
            switch (type)
            {
                case IRObjType.Point:
                    if (irPointList.Count > 0)
                    {
                        updataObj = true;
                    }
                    irPointList.Clear();
                    break;
                case IRObjType.Line:
                    if (irLineList.Count > 0)
                    {
                        updataObj = true;
                    }
                    irLineList.Clear();
                    break;
                case IRObjType.Rect:
                    if (irRectList.Count > 0)
                    {
                        updataObj = true;
                    }
                    irRectList.Clear();
                    break;
                case IRObjType.PointToPoint:
                    if (irPointToPointList.Count > 0)
                    {
                        updataObj = true;
                    }
                    irPointToPointList.Clear();
                    break;

            }
        }

        /// <summary>
        /// 清除所有的显示对象
        /// </summary>
        public void ClearAllObj()
        {
            // Same rule across all four lists. keyid, selectobj and clickObj are left unchanged.
            if (irPointList.Count > 0 || irLineList.Count > 0 || irRectList.Count > 0 || irPointToPointList.Count > 0)
            {
                updataObj = true;
            }
            irPointList.Clear();
            irLineList.Clear();
            irRectList.Clear();
            irPointToPointList.Clear();
        }

        /// <summary>
        /// 对选中的图形或点对鼠标操作,移动,改变大小或旋转
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void possSelectObj(float x, float y)
        {
            // Nothing happens without a selection or with a locked one, so locked objects cannot
            // be dragged. x and y arrive already clamped to the image by MousePoss.
            if (selectobj != null && (!selectobj.Islock))
            {
                switch (selectobj.Type)
                {
                    case IRObjType.Point:
                        IRPointObj point = (IRPointObj)selectobj;
                        // The point moves by the cursor's offset from the press, added to its
                        // position at press time, and is then clamped to the image. Pressed at
                        // (20,30) on a point at (22,31), moving to (25,30) gives (27,31).
                        float mx = x - mouseDownX + point.MouseDownx;
                        float my = y - mouseDownY + point.MouseDowny;
                        if (mx < 0)
                        {
                            mx = 0;
                        }
                        else if (mx > iRImageWith)
                        {
                            mx = iRImageWith;
                        }
                        if (my < 0)
                        {
                            my = 0;
                        }
                        else if (my > irImageHight)
                        {
                            my = irImageHight;
                        }
                        point.setPoint(mx, my);
                        break;
                    case IRObjType.Line:
                        IRLineObj line = (IRLineObj)selectobj;
                        // The part recorded by the last hit test decides the edit: Move shifts
                        // both endpoints, while Point1 and Point2 put the start or the end at the
                        // cursor.
                        PointRect lineHandle =selectobj.PointRect;
                        switch (lineHandle)
                        {
                            case PointRect.Move:
                                float offsetX = x - mouseDownX;
                                float offsetY = y - mouseDownY;
                                float LineLeft = line.MouseDownStartX + offsetX;
                                float LineTop = line.MouseDownStartY + offsetY;
                                float LineRight = line.MouseDownEndX + offsetX;
                                float LineBottom = line.MouseDownEndY + offsetY;
                                // Each axis is shifted only if both endpoints stay inside the
                                // image on that axis, so at an edge the line stops along that axis
                                // but still follows the other. With width 80 and endpoints at X 5
                                // and 40, a drag of -10 would put the start at -5, so X stays put
                                // while Y still moves.
                                if (LineLeft >= 0 && LineRight <= iRImageWith && LineRight >= 0 && LineLeft <= iRImageWith)
                                {
                                    line.StartX = LineLeft;
                                    line.EndX = LineRight;
                                }
                                if (LineTop >= 0 && LineBottom <= irImageHight && LineBottom >= 0 && LineTop <= irImageHight)
                                {
                                    line.StartY = LineTop;
                                    line.EndY = LineBottom;
                                }
                                break;
                            case PointRect.Point1:
                                line.StartX = x;
                                line.StartY = y;
                                break;
                            case PointRect.Point2:
                                line.EndX = x;
                                line.EndY = y;
                                break;
                        }
                        break;

                    case IRObjType.Rect:
                        IRRectObj rect = (IRRectObj)selectobj;
                        PointRect rectpoint=selectobj.PointRect;
                        switch (rectpoint)
                        {
                            // A whole-rectangle move adds the drag offset to the press-time edges,
                            // with the same per-axis bounds test as the line.
                            case PointRect.Move:
                                float RecoffsetX = x - mouseDownX;
                                float RecoffsetY = y - mouseDownY;
                                float Recleft = rect.MouseDownleft + RecoffsetX;
                                float Rectop = rect.MouseDowntop + RecoffsetY;
                                float Recright = rect.MouseDownright + RecoffsetX;
                                float Recbottom = rect.MouseDownbottom + RecoffsetY;
                                if (Recleft >= 0 && Recright <= iRImageWith&&Recright>=0&&Recleft<=iRImageWith)
                                {
                                    rect.Left = Recleft;
                                    rect.Right = Recright;
                                }
                                if (Recbottom <= irImageHight && Rectop >= 0 && Recbottom >= 0 && Rectop <= irImageHight)
                                {
                                    rect.Top = Rectop;
                                    rect.Bottom = Recbottom;
                                }
                                break;
                            // Corner handles, judged by the edges each one sets: Point1 is
                            // top-left, Point2 top-right, Point3 bottom-left and Point4
                            // bottom-right. Edge handles move a single side, taken straight from
                            // the cursor.
                            case PointRect.Point1:
                                rect.Left = x;
                                rect.Top = y;
                                break;
                            case PointRect.Point2:
                                rect.Right = x;
                                rect.Top = y;
                                break;
                            case PointRect.Point3:
                                rect.Left = x;
                                rect.Bottom = y;
                                break;
                            case PointRect.Point4:
                                rect.Right = x;
                                rect.Bottom = y;
                                break;
                            case PointRect.PointRecLeft:
                                rect.Left = x;
                                break;
                            case PointRect.PointRecTop:
                                rect.Top = y;
                                break;
                            case PointRect.PointRecRight:
                                rect.Right = x;
                                break;
                            case PointRect.PointRecBottom:
                                rect.Bottom = y;
                                break;
                        }
                        break;

                    case IRObjType.PointToPoint:
                        IRPointToPointObj point2point = (IRPointToPointObj)selectobj;
                        PointRect pointToPointHandle=selectobj.PointRect;
                        // Same handling as the line case, using the press-time endpoints that
                        // IRPointToPointObj.isContainsPoint stored.
                        switch (pointToPointHandle)
                        {
                            case PointRect.Move:
                                float ppoffsetX = x - mouseDownX;
                                float ppoffsetY = y - mouseDownY;
                                float ppLineLeft = point2point.MouseDownStartX + ppoffsetX;
                                float ppLineTop = point2point.MouseDownStartY + ppoffsetY;
                                float ppLineRight = point2point.MouseDownEndX + ppoffsetX;
                                float ppLineBottom = point2point.MouseDownEndY + ppoffsetY;
                                System.Console.WriteLine("==>" + ppLineLeft + "," + ppLineRight);
                                if (ppLineLeft >= 0 && ppLineRight <= iRImageWith && ppLineRight >= 0 && ppLineLeft <= iRImageWith)
                                {
                                    point2point.StartX = ppLineLeft;
                                    point2point.EndX = ppLineRight;
                                }
                                if (ppLineTop >= 0 && ppLineBottom <= irImageHight && ppLineBottom >= 0 && ppLineTop <= irImageHight)
                                {
                                    point2point.StartY = ppLineTop;
                                    point2point.EndY = ppLineBottom;
                                }
                                break;
                            case PointRect.Point1:
                                point2point.StartX = x;
                                point2point.StartY = y;
                                break;
                            case PointRect.Point2:
                                point2point.EndX = x;
                                point2point.EndY = y;
                                break;
                        }
                        break;
                }
                // Runs after any drag of an unlocked selection, even when its part matched no
                // case, so updataObj, onMoveObj and a repaint follow every move event.
                updataObj = true;
                onMoveObj(selectobj);
                this.Invalidate();
            }
        }

        /// <summary>
        /// 分析是否点下了一个测温对象
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>如果有则返回相应的测温对象信息</returns>
        private IRDrawBaseObj containsObj(float x, float y)
        {
            // Holds the preferred locked hit. An unlocked hit is returned at once, so unlocked
            // objects win over locked ones, and earlier types win in the order points, lines,
            // rectangles, point-to-point lines.
            IRDrawBaseObj returnobjlock = null;

            //IRPointObj
            if ((showIrObjType == IRObjShowType.All) || (showIrObjType == IRObjShowType.Point))
            {
                // Points count only while their temperature object shows an average. The last
                // locked point hit replaces an earlier one, whereas the other types keep the first
                // locked hit.
                foreach (IRPointObj pointobj in irPointList)
                {
                    if (pointobj.Tempobj.ShowAvgTemp && pointobj.isContainsPoint(x, y))
                    {
                        if (!pointobj.Islock)
                        {
                            return pointobj;
                        }
                        else
                        {
                            returnobjlock = pointobj;
                        }
                    }
                }
            }

            //IRLineObj 
            if ((showIrObjType == IRObjShowType.All) || (showIrObjType == IRObjShowType.Line))
            {
                foreach (IRLineObj ilineobj in irLineList)
                {
                    if (ilineobj.isContainsPoint(x, y))
                    {
                        if (!ilineobj.Islock)
                        {
                            return ilineobj;
                        }
                        else if (returnobjlock == null)
                        {
                            returnobjlock = ilineobj;
                        }
                    }
                }
            }

            //IRRect 
            if ((showIrObjType == IRObjShowType.All) || (showIrObjType == IRObjShowType.Rect))
            {
                foreach (IRRectObj irectobj in irRectList)
                {
                    if (irectobj.isContainsPoint(x, y))
                    {
                        if (!irectobj.Islock)
                        {
                            return irectobj;
                        }
                        else if (returnobjlock == null)
                        {
                            returnobjlock = irectobj;
                        }
                        // Among locked rectangles, one lying strictly inside the remembered locked
                        // rectangle replaces it, so the innermost of nested locked rectangles is
                        // returned. A remembered locked point or line is not replaced.
                        if (returnobjlock != null && returnobjlock.Type == IRObjType.Rect)
                        {
                            IRRectObj lockrect = (IRRectObj)returnobjlock;
                            if ((lockrect.Left < irectobj.Left)
                                && (lockrect.Top < irectobj.Top)
                                && (lockrect.Right > irectobj.Right)
                                && (lockrect.Bottom > irectobj.Bottom))
                            {
                                returnobjlock = irectobj;
                            }
                        }
                    }
                }
            }

            //IRPointToPointObj 
            if ((showIrObjType == IRObjShowType.All) || (showIrObjType == IRObjShowType.PointToPoint))
            {
                foreach (IRPointToPointObj pointToPointObj in irPointToPointList)
                {
                    // isContainsPoint also records the hit part and copies the endpoints for
                    // dragging, on every object tested, not only on the one returned.
                    if (pointToPointObj.isContainsPoint(x, y))
                    {
                        if (!pointToPointObj.Islock)
                        {
                            return pointToPointObj;
                        }
                        else if (returnobjlock == null)
                        {
                            returnobjlock = pointToPointObj;
                        }
                    }
                }
            }

            // May return a locked object. Hover discards it in PossCursor, but a press keeps it as
            // both selectobj and clickObj.
            return returnobjlock;
        }

        /// <summary>
        /// 控件尺寸改变的事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Recomputes IrImageRect, the control-pixel area every mouse mapping divides by, so
            // positions stay aligned after a resize.
            getZoomScale(this.Width, this.Height, ref IrImageRect);
        }

        /// <summary>
        /// 鼠标离开控件的事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            haveFocus = false;

            // mouseTemp is created if missing, so clearing its text cannot fail; the repaint then
            // shows the emptied text.
            if (mouseTemp == null)
            {
                mouseTemp = new ShowTempObj();
            }
            mouseTemp.MouseTemp = "";

            this.Invalidate();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// 鼠标悬停的事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseHover(EventArgs e)
        {
            // Hovering marks focus only when the control already holds keyboard focus.
            if (this.Focused)
            {
                haveFocus = true;
            }
            base.OnMouseHover(e);
        }

        /// <summary>
        /// 鼠标按下的事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Takes keyboard focus on a press so that the Delete key reaches OnKeyDown.
            if (!this.Focused)
            {
                this.Focus();
            }
            haveFocus = true;
            base.OnMouseDown(e);

            MousePoss(e, MouseType.Down);
        }

        /// <summary>
        /// 鼠标松开的事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            MousePoss(e, MouseType.Up);
        }

        /// <summary>
        /// 鼠标移动的事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // With the left button down, the move drags. Otherwise, unless imageShowType is 1, the
            // cursor is hit-tested for hover feedback.
            if (e.Button == MouseButtons.Left)
            {
                MousePoss(e, MouseType.Move);
            }
            else if (imageShowType != 1)
            {
                // Control pixels map to image coordinates by their fraction across IrImageRect:
                // with Left 10, Width 320 and image width 80, e.X = 90 gives 0.25 and image X 20.
                // Unlike a press, no bounds check is made here.
                float ox = (float)(e.X - IrImageRect.Left) / IrImageRect.Width;
                float oy = (float)(e.Y - IrImageRect.Top) / IrImageRect.Height;

                float imgx = ox * iRImageWith;
                float imgy = oy * irImageHight;
                // Coordinates are truncated before the hover test; 12.7 becomes 12.
                selectobj = containsObj((int)imgx, (int)imgy);

                PossCursor(selectobj);
                this.Invalidate();
            }
        }

        /// <summary>
        /// 根据测温对象得到用户指针样式
        /// </summary>
        /// <param name="obj"></param>
        private void PossCursor(IRDrawBaseObj obj)
        {
            // A miss or a locked hit clears the hover selection. The crosshair shows only when
            // drawing is possible: imageShowType is not 1 and both images are present.
            if (obj == null || obj.Islock)
            {
                selectobj = null;
                if ( imageShowType != 1 && Image != null && iRImage != null)
                {
                    this.Cursor = Cursors.Cross;
                }
                else
                {
                    this.Cursor = Cursors.Default;
                }
                return;
            }

            switch (obj.Type)
            {
                case IRObjType.Point:
                    this.Cursor = Cursors.SizeAll;
                    break;
                case IRObjType.Line:
                    IRLineObj line = (IRLineObj)obj;
                    // A part not listed, such as None, leaves the cursor unchanged.
                    switch (line.PointRect)
                    {
                        case PointRect.Point1:
                            this.Cursor = Cursors.Arrow;
                            break;
                        case PointRect.Point2:
                            this.Cursor = Cursors.Arrow;
                            break;
                        case PointRect.Move:
                            this.Cursor = Cursors.SizeAll;
                            break;
                    }
                    break;
                case IRObjType.Rect:
                    IRRectObj rect = (IRRectObj)obj;
                    switch (rect.PointRect)
                    {
                        // The diagonal cursors match the corner pairs set in possSelectObj:
                        // top-left and bottom-right resize along NW-SE, top-right and bottom-left
                        // along NE-SW.
                        case PointRect.Point1:
                        case PointRect.Point4:
                            this.Cursor = Cursors.SizeNWSE;
                            break;
                        case PointRect.Point2:
                        case PointRect.Point3:
                            this.Cursor = Cursors.SizeNESW;
                            break;
                        case PointRect.Move:
                            this.Cursor = Cursors.SizeAll;
                            break;
                        case PointRect.PointRecTop:
                        case PointRect.PointRecBottom:
                            this.Cursor = Cursors.SizeNS;
                            break;
                        case PointRect.PointRecLeft:
                        case PointRect.PointRecRight:
                            this.Cursor = Cursors.SizeWE;
                            break;
                    }
                    break;
                case IRObjType.PointToPoint:
                    IRPointToPointObj ptp = (IRPointToPointObj)obj;
                    switch (ptp.PointRect)
                    {
                        case PointRect.Point1:
                            this.Cursor = Cursors.Arrow;
                            break;
                        case PointRect.Point2:
                            this.Cursor = Cursors.Arrow;
                            break;
                        case PointRect.Move:
                            this.Cursor = Cursors.SizeAll;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// 根据当前的操作 对测温对象 进行处理
        /// </summary>
        /// <param name="e"></param>
        private void MousePoss(MouseEventArgs e, MouseType type)
        {
            // Only the left button is handled; x and y are the cursor's image coordinates.
            if (e.Button == MouseButtons.Left)
            {
                RectangleF rect = IrImageRect;
                float x = (float)(e.X - rect.Left) / rect.Width * iRImageWith;
                float y = (float)(e.Y - rect.Top) / rect.Height * irImageHight;

                switch (type)
                {
                    case MouseType.Down:
                        // A press counts only inside the image, with the upper bounds exclusive. A
                        // press outside drops the selection but keeps clickObj.
                        if (x >= 0 && x < iRImageWith && y >= 0 && y < irImageHight)
                        {
                            mouseMoveLength = 0;
                            clientDownX = e.X;
                            clientDownY = e.Y;
                            switch (mDrawmode)
                            {
                                case IRObjType.None:
                                    // In selection mode, a hit becomes both the hover target and
                                    // the clicked object, and the press position is kept for
                                    // offset drags; a miss clears clickObj.
                                    selectobj = containsObj(x, y);
                                    if (selectobj == null)
                                    {
                                        clickObj = null;
                                        this.Invalidate();
                                        break;
                                    }
                                    clickObj = selectobj;
                                    onClickObj(selectobj);
                                    mouseDownX = x;
                                    mouseDownY = y;
                                    break;
                                case IRObjType.Point:
                                    // Draw modes create the object at the cursor, select it and
                                    // add it, so the rest of the same drag edits it.
                                    IRPointObj point = new IRPointObj();
                                    point.setPoint(x, y);
                                    selectobj = point;
                                    mouseDownX = 0;
                                    mouseDownY = 0;
                                    clickObj = point;
                                    updataObj = true;
                                    AddDrawObj(point);
                                    this.Invalidate();
                                    break;
                                case IRObjType.Line:
                                    IRLineObj line = new IRLineObj();
                                    // Lines and rectangles start as a 10-unit diagonal from the
                                    // press point.
                                    line.setLine(x, y, x + 10, y + 10);
                                    selectobj = line;
                                    mouseDownX = 0;
                                    mouseDownY = 0;
                                    clickObj = line;
                                    updataObj = true;
                                    AddDrawObj(line);
                                    this.Invalidate();
                                    break;
                                case IRObjType.Rect:
                                    IRRectObj rectobj = new IRRectObj();
                                    rectobj.setRect(x, y, x + 10, y + 10);
                                    selectobj = rectobj;
                                    mouseDownX = 0;
                                    mouseDownY = 0;
                                    clickObj = rectobj;
                                    updataObj = true;
                                    AddDrawObj(rectobj);
                                    this.Invalidate();
                                    break;
                                case IRObjType.PointToPoint:
                                    IRPointToPointObj pointToPointObj = new IRPointToPointObj();
                                    // setLine leaves the end handle active, so the drag after the
                                    // press moves the end. Pressing at (30,40) makes
                                    // (30,40)-(40,50), and dragging to (60,45) gives
                                    // (30,40)-(60,45).
                                    pointToPointObj.setLine(x, y, x + 10, y + 10);
                                    selectobj = pointToPointObj;
                                    mouseDownX = 0;
                                    mouseDownY = 0;
                                    clickObj = pointToPointObj;
                                    updataObj = true;
                                    AddDrawObj(pointToPointObj);
                                    this.Invalidate();
                                    break;
                            }
                        }
                        else
                        {
                            selectobj = null;
                            this.Invalidate();
                        }
                        break;
                    case MouseType.Move:
                        // Moves are clamped to the image with width and height included, unlike
                        // the press test.
                        if (x < 0)
                        {
                            x = 0;
                        }
                        else if (x > iRImageWith)
                        {
                            x = iRImageWith;
                        }
                        if (y < 0)
                        {
                            y = 0;
                        }
                        else if (y > irImageHight)
                        {
                            y = irImageHight;
                        }
                        if (selectobj != null)
                        {
                            float xval = Math.Abs(e.X - clientDownX);
                            float yval = Math.Abs(e.Y - clientDownY);
                            if ((xval > yval) && xval > mouseMoveLength)
                            {
                                mouseMoveLength = xval;
                            }
                            else if (yval > mouseMoveLength)
                            {
                                mouseMoveLength = yval;
                            }
                        }
                        // possSelectObj is called even with no selection, and then does nothing.
                        possSelectObj(x, y);
                        break;
                    case MouseType.Up:
                        // Release always ends the draw mode, even when a press outside the image
                        // created nothing, so each draw mode yields at most one object.
                        mDrawmode = IRObjType.None;
                        break;
                }
            }
        }

        /// <summary>
        /// 鼠标双击事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // With doubleLock set, a double click toggles the lock of selectobj, and locking also
            // deselects it. A press can select a locked object, so double-clicking one unlocks it.
            if (doubleLock)
            {
                if (selectobj != null)
                {
                    selectobj.Islock = !selectobj.Islock;
                    if (selectobj.Islock)
                    {
                        selectobj = null;
                    }
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// 设置选中对象的参数
        /// </summary>
        /// <param name="ess"></param>
        /// <param name="dist"></param>
        /// <param name="offset"></param>
        public void setClickObjParameter(float ess, float dist, float offset)
        {
            // A null clickObj is ignored by setObjParameter.
            setObjParameter(clickObj, ess, dist, offset);
        }

        /// <summary>
        /// 设置选中对象的参数
        /// </summary>
        /// <param name="ess"></param>
        public void setClickObjParameter(float ess)
        {
            // Only the emissivity changes; distance and offset are read back from clickObj's
            // temperature object.
            if (clickObj != null)
                setObjParameter(clickObj, ess, clickObj.Tempobj.Dist, clickObj.Tempobj.Offset);
        }

        /// <summary>
        /// 设置任意测温对象的参数
        /// </summary>
        /// <param name="ess">辐射率</param>
        /// <param name="dist">距离</param>
        /// <param name="offset">补偿</param>
        public virtual void setObjParameter(IRDrawBaseObj obj, float ess, float dist, float offset)
        {
            // null is ignored; the three values are stored on the object's temperature object.
            if (obj != null)
            {
                obj.Tempobj.Eess = ess;
                obj.Tempobj.Dist = dist;
                obj.Tempobj.Offset = offset;
            }
        }

        /// <summary>
        /// 获取当前所有的坐标点测温对象集合
        /// </summary>
        public List<IRPointObj> ListPoint
        {
            // The live list is returned, so items added through it skip AddDrawObj's key, size
            // scaling, naming and cap.
            get { return irPointList; }
        }

        /// <summary>
        /// 获取当前所有的直线测温对象集合
        /// </summary>
        public List<IRLineObj> ListLine
        {
            get { return irLineList; }
        }

        /// <summary>
        /// 获取当前所有的矩形测温对象集合
        /// </summary>
        public List<IRRectObj> ListRect
        {
            get { return irRectList; }
        }

        /// <summary>
        /// 获取当前所有点到点测温对象集合
        /// </summary>
        public List<IRPointToPointObj> ListPointToPoint
        {
            get { return irPointToPointList; }
        }

        /// <summary>
        /// 获取鼠标按下选中的测温对象
        /// </summary>
        public IRDrawBaseObj ClickObj
        {
            get
            {
                return clickObj;
            }
            // Setting this changes the target of setClickObjParameter and of the Delete key.
            set { clickObj = value; }
        }

        /// <summary>
        /// 按键按下的事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Keys are handled only when enabled and the mouse has given the control focus. Delete
            // with no modifier removes clickObj, which RemoveDrawObj ignores when null, and clears
            // both references so neither still points at the removed object.
            if (enableKeyDown && haveFocus)
            {
                switch (e.KeyCode)
                {
                    case Keys.Delete:
                        if (!e.Control && !e.Shift && !e.Alt)
                        {
                            RemoveDrawObj(clickObj);
                            clickObj = null;
                            selectobj = null;
                        }
                        break;
                }
            }
        }
    }
}
