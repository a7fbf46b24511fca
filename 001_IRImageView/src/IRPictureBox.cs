/****
 无损显示红外图像控件

 功能说明：兼容各种分辨率红外图像无损显示
******/

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using IRImageView.DrawIRObj;

namespace IRImageView
{
    /// <summary>
    /// Paints measurement overlays over the image inside IrImageRect: whole-image max/min/mid
    /// markers, point, line, rectangle and two-point objects, a legend, a color bar, GPS text and
    /// the mouse temperature. Every object position is stored in image pixels and mapped to control
    /// coordinates through getNewPoint or the same arithmetic. The pen paint and the textBrush
    /// field are shared by all drawing steps, so each step sets their color immediately before it
    /// draws.
    /// </summary>
    public class IRPictureBox : PossIRImagData
    {
        // 保存文字颜色的数据
        private SolidBrush textBrush = new SolidBrush(Color.Black);
        /// <summary>
        /// 绘图
        /// </summary>
        /// <param name="pe"></param>
        /// <returns></returns>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Any exception raised while painting is caught and written to the console, so a
            // failing overlay leaves the frame partly drawn instead of escaping from the paint
            // event.
            try
            {
                // The base paint runs first so that every overlay lands on top of what the base
                // class draws.
                base.OnPaint(pe);
                drawAllImage(pe.Graphics, IrImageRect, drawIRimageRect);
            }
            catch (Exception ex)
            {
                Console.WriteLine("绘图错误：" + ex.Message);
            }
        }

        /// <summary>
        /// 绘制图像
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="imagerect"></param>
        /// <param name="drawIRimageRect"></param>
        private void drawAllImage(Graphics canvas, RectangleF imagerect,bool drawIRimageRect)
        {
            // The shared pen width is reset from lineWith on every paint, before any overlay uses
            // it.
            paint.Width = lineWith;
            // High-quality interpolation, compositing and anti-aliasing apply to every image, line
            // and text drawn on this canvas during the pass.
            canvas.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            canvas.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            canvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // Mode 0 draws overlays only, mode 1 draws nothing here, and modes 2 and 3 first draw
            // the transparency image when merging and then the overlays. Any other value draws
            // nothing.
            switch (imageShowType)
            {
                case 0:
                    if (showDrawObj)
                    {
                        showLock = true;
                        drawIrObj(canvas, imagerect, drawIRimageRect);
                    }
                    break;
                case 1:

                    break;
                case 2://红外图象
                case 3://可见光图象
                    if (isMerge && IRtransparencyImage != null)
                    {
                        // Only an origin is given, so the transparency image is drawn at its own
                        // size from the image rectangle's top-left corner, not stretched to the
                        // rectangle.
                        canvas.DrawImage(IRtransparencyImage, imagerect.X, imagerect.Y);
                    }
                    if (showDrawObj)
                    {
                        showLock = true;
                        drawIrObj(canvas, imagerect, drawIRimageRect);
                    }
                    break;
                     
            }
        }

        /// <summary>
        /// 获取带有画图对象的图像（不含选中状态、锁标识和红外图像框）
        /// </summary>
        /// <returns></returns>
        public Bitmap GetIRDrawImage()
        {
            // In mode 1 the caller receives the visibleImage field itself, with no overlays
            // rendered onto it.
            if (imageShowType == 1)
            {
                return visibleImage;
            }
            // The frame flag, the selection and the lock flag are saved here and cleared below, so
            // the rendered bitmap leaves out the image frame, selection colors and handles, and
            // the saved values are put back before returning.
            bool oldDrawIRimageRect = drawIRimageRect;
            bool oldShowLock = showLock;
            IRDrawBaseObj oldSelectobj = selectobj;
            drawIRimageRect = false;
            selectobj = null;
            showLock = false;
            Bitmap drawImage;
            // DrawToBitmap makes the control repaint itself through OnPaint into a new bitmap the
            // size of the whole control.
            Rectangle drawRect = new Rectangle(0, 0, this.Width, this.Height);
            drawImage = new Bitmap(drawRect.Width, drawRect.Height);
            this.DrawToBitmap(drawImage, drawRect);
            // Every mode except 2 crops the capture to the image rectangle, whose position and
            // size are truncated to whole pixels. Mode 2 returns the full control area.
            if (imageShowType != 2)
            {
                drawImage = CutImage(drawImage, (int)IrImageRect.Left, (int)IrImageRect.Top, (int)IrImageRect.Width, (int)IrImageRect.Height);
            }
            // Restoring the saved values lets later on-screen paints show the frame, selection and
            // lock icons again.
            drawIRimageRect = oldDrawIRimageRect;
            showLock = oldShowLock;
            selectobj = oldSelectobj;
            return drawImage;
        }
        
        /// <summary>
        /// 由OnPain事件调用的方法，遍历所有画图对象和其他图像信息进行绘制
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="imagerect"></param>
        /// <param name="drawIRimageRect"></param>
        private void drawIrObj(Graphics canvas,RectangleF imagerect,bool drawIRimageRect)
        {
            // Nothing is drawn in mode 1, and nothing is drawn when either Image or IrImage is
            // null.
            if (imageShowType != 1)
            {
                if (Image == null)
                {
                    return;
                }
                if (IrImage == null)
                {
                    return;
                }
                // The image frame uses its own color, and every later step sets the pen color
                // again before drawing.
                paint.Color = drawIRRecCOlor;
                if (drawIRimageRect)//显示红外图像框
                {
                    canvas.DrawRectangle(paint, imagerect.Left, imagerect.Top, imagerect.Width, imagerect.Height);
                }
                // The whole-image max and min markers need showDefaulMaxMin plus the object's own
                // flag, while the mid marker is tied to showMeterDefData, the same switch that
                // turns on the legend.
                if (rectMaxMinObj != null)
                {
                    if (showDefaulMaxMin && rectMaxMinObj.ShowMaxTemp)
                    {
                        paint.Color = maxTempColor;
                        // getNewPoint converts the stored image-pixel position into control
                        // coordinates before the cross and the text are drawn.
                        PointF getPoint = getNewPoint(rectMaxMinObj.MaxTempPoint.X, rectMaxMinObj.MaxTempPoint.Y, imagerect);
                        DrawMarkPoint(canvas, getPoint, paint);
                        if (showTemp)
                        {
                            DrawTemp(canvas,imagerect, paint, getPoint.X, getPoint.Y,tempToString(rectMaxMinObj.MaxTemp));

                        }
                    }
                    if (showDefaulMaxMin && rectMaxMinObj.ShowMinTemp)
                    {
                        paint.Color = minTempColor;
                        PointF getPoint = getNewPoint(rectMaxMinObj.MinTempPoint.X, rectMaxMinObj.MinTempPoint.Y, imagerect);
                        DrawMarkPoint(canvas, getPoint, paint);
                        if (showTemp)
                        {
                            DrawTemp(canvas,imagerect, paint, getPoint.X, getPoint.Y, tempToString(rectMaxMinObj.MinTemp));
                        }
                    }
                    if (showMeterDefData && rectMaxMinObj.ShowMidTemp)
                    {
                        paint.Color = midTempColor;
                        PointF getPoint = getNewPoint(rectMaxMinObj.MidTempPoint.X, rectMaxMinObj.MidTempPoint.Y, imagerect);
                        DrawMarkPoint(canvas, getPoint, paint);
                        if (showTemp)
                        {
                            DrawTemp(canvas, imagerect, paint, getPoint.X, getPoint.Y, tempToString(rectMaxMinObj.MidTemp));
                        }
                    }
                }


                // 如果是点类画图对象，就遍历所有点类画图对象进行绘制
                if (showIrObjType == IRObjShowType.All || showIrObjType == IRObjShowType.Point)
                {
                    // Point objects are drawn only when their own ShowAvgTemp flag is set. The
                    // four object kinds are drawn in the order point, line, rectangle, two-point,
                    // so later kinds paint over earlier ones.
                    foreach (IRPointObj item in irPointList)
                    {
                        if (item.Tempobj.ShowAvgTemp)
                        {
                            drawIRPoint(canvas, paint, item, imagerect);
                        }
                    }
                }

                // 如果是线类画图对象，就遍历所有线类画图对象进行绘制
                if (showIrObjType == IRObjShowType.All || showIrObjType == IRObjShowType.Line)
                {
                    foreach (IRLineObj item in irLineList)
                    {
                        drawIRLine(canvas, paint, item, imagerect);
                    }
                }
                // 如果是矩形画图对象，就遍历所有矩行线画图对象进行绘制
                if (showIrObjType == IRObjShowType.All || showIrObjType == IRObjShowType.Rect)
                {
                    foreach (IRRectObj item in irRectList)
                    {
                        drawIRRect(canvas, paint, item, imagerect);
                    }
                }
                // 如果是两点类画图对象，就遍历所有两点类画图对象进行绘制
                if (showIrObjType == IRObjShowType.All || showIrObjType == IRObjShowType.PointToPoint)
                {
                    foreach (IRPointToPointObj item in irPointToPointList)
                    {
                        drawIRPointToPoint(canvas, paint, item, imagerect);
                    }
                }

                //指示图例bmp
                if (showMeterDefData)
                    {
                        // The legend box is white with alpha 50, so the image shows through it.
                        // Its width is the Max text width plus 5 and its height is three text
                        // lines plus 5, placed 5 pixels inside the image's top-left corner.
                        // Example: if the Max text measures 60 by 15, the box is 65 by 50 at
                        // (Left+5, Top+5), and the three lines start at Top+5, Top+20 and Top+35.
                        textBrush.Color = System.Drawing.Color.FromArgb(50, 255, 255, 255);  //部分提高透明度
                        string sMax = "Max:" + tempToString(rectMaxMinObj.MaxTemp);
                        string sMin = "Min:" + tempToString(rectMaxMinObj.MinTemp);
                        string sMid = "Mid:" + tempToString(rectMaxMinObj.MidTemp);

                        SizeF g = canvas.MeasureString(sMax, drawFont);
                        int offset = 5;
                        canvas.FillRectangle(textBrush, imagerect.Left + offset, imagerect.Top + offset, g.Width + offset, g.Height * 3 + offset);
                        paint.Color = maxTempColor;
                        DrawTemp(canvas, imagerect, paint, imagerect.Left + offset, imagerect.Top + offset, sMax);
                        paint.Color = minTempColor;
                        DrawTemp(canvas, imagerect, paint, imagerect.Left + offset, imagerect.Top + g.Height + offset, sMin);
                        // The Mid line of the legend is drawn in white, not in midTempColor.
                        paint.Color = System.Drawing.Color.White;
                        DrawTemp(canvas, imagerect, paint, imagerect.Left + offset, imagerect.Top + g.Height * 2 + offset, sMid);
                    }
                if (showIrColorBMP)
                {
                    if (irColorBmp != null)
                    {
                        // The color bar is right-aligned 10 pixels inside the image's right edge
                        // and centered vertically. Example: a rectangle with top 0 and height 480
                        // and a bar 200 pixels high give a bar top of 140.
                        canvas.DrawImage(irColorBmp, imagerect.Right - irColorBmp.Width - 2 * 5, imagerect.Top + (imagerect.Height - irColorBmp.Height) / 2);
                    }
                }

                //鼠标测温信息
                paint.Width = lineWith;
                if (showGPS && gpsAddress != null)
                {
                    paint.Color = gpsTextColor;
                    // Anchoring at the bottom-right corner always overflows, so DrawTemp moves the
                    // GPS text left by its width plus 5 and up by its height plus 5. The GPS icon
                    // is then placed so its bottom-right corner meets the returned text
                    // rectangle's bottom-right corner.
                    Rectangle getrect = DrawTemp(canvas, imagerect, paint, imagerect.Right, imagerect.Bottom, gpsAddress);
                    if (gpsbmp != null)
                    {
                        canvas.DrawImage(gpsbmp, getrect.Right - gpsbmp.Width, getrect.Bottom - gpsbmp.Height);
                    }    
                }
                // Mouse text is drawn only when it is non-empty and its position lies inside the
                // image's pixel range, with both bounds inclusive.
                if (showMouseTemp && mouseTemp != null && mouseTemp.MouseTemp != "")
                {
                    paint.Color = mouseTempColor;
                    // The bounds are image dimensions, not control size, because MouseX and MouseY
                    // are converted by getNewPoint below.
                    if (mouseTemp.MouseX >= 0 && mouseTemp.MouseX <= iRImageWith
                        && mouseTemp.MouseY >= 0 && mouseTemp.MouseY <= irImageHight)
                    {
                        PointF getPoint = getNewPoint(mouseTemp.MouseX, mouseTemp.MouseY, imagerect);
                        DrawTemp(canvas, imagerect, paint, getPoint.X, getPoint.Y, mouseTemp.MouseTemp);
                    }
                }
        }
        }
        /// <summary>
        /// 获得图像坐标转转换成绘图板图像坐在
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="imagerect"></param>
        /// <returns></returns>
        private PointF getNewPoint(float x,float y,RectangleF imagerect)
        {
            // A non-positive image size is replaced by the rectangle size, which makes the scale
            // 1. The replacement is written to the fields, so it persists for later calls.
            if (iRImageWith <= 0)
            {
                iRImageWith = (int)imagerect.Width;
            }
            if (irImageHight <= 0)
            {
                irImageHight = (int)imagerect.Height;
            }
            // 红外图象原始数据比波林类变换
            float scaleWidth = imagerect.Width / iRImageWith;//鼠标的点坐标一定要放大成实际像素坐标
            float scaleHeight = imagerect.Height / irImageHight;
            float newPointX = scaleWidth * x;//第一步算出绘图板X坐标
            float newPointY = scaleHeight * y;//第一步Y算出绘图板坐标
            float drawpointx = newPointX + imagerect.Left;
            float drawpointy = newPointY + imagerect.Top;//第二部算出图像的绘图坐标X，Y（Point图像左上角开始）
            PointF getpoint = new PointF(drawpointx, drawpointy);
            return getpoint;
        }
        /// <summary>
        ///  画点状画图对象
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="paint"></param>
        /// <param name="obj"></param>
        /// <param name="imagerect"></param>
        private void drawIRPoint(Graphics canvas, Pen paint, IRPointObj obj, RectangleF imagerect)
        {
            // 如果当前点数据绘制对象被选中或者当前点数据绘制对象的ID与点击时创建的绘制对象的ID相同，则用用指定颜色绘制，否则使用缺省颜色绘制
            if ((selectobj != null && obj.Key == selectobj.Key) ||
                (clickObj != null && obj.Key == clickObj.Key))
            {
                // An object is highlighted when its Key matches either the selected object or the
                // clicked object; otherwise it uses the normal color.
                paint.Color = drawIRobjSelectColor;
            }
            else
            {
                paint.Color = drawIRobjColor;
            }

            // 获得当前画图对象在绘图区域中的(X,Y)坐标
            PointF getpoint = getNewPoint(obj.PointX, obj.PointY, imagerect);
            // From here x and y are the point's position in control coordinates.
            float x = getpoint.X;
            float y = getpoint.Y;
            // 绘制当前点数据对象
            float size = drawPointSize;
            float linelenth = drawPointLineLength;
            float halfSize = size / 2f;
            // A circle of diameter drawPointSize is centered on the point, and four ticks of
            // length drawPointLineLength run outward from its edge, up, down, left and right.
            canvas.DrawEllipse(paint, x - halfSize, y - halfSize, size, size);
            canvas.DrawLine(paint, x - halfSize - linelenth, y, x - halfSize, y);
            canvas.DrawLine(paint, x, y - halfSize - linelenth, x, y - halfSize);
            canvas.DrawLine(paint, x + halfSize + linelenth, y, x + halfSize, y);
            canvas.DrawLine(paint, x, y + halfSize + linelenth, x, y + halfSize);


            // The lock icon's top-left corner is placed at the point's center.
            if (obj.Islock && showLock)
            {
                if (lockbmp != null)
                {
                    canvas.DrawImage(lockbmp, x, y);
                }
            }
            // 画点温度
            Rectangle getrect = new Rectangle();
            // getrect stays empty, with Left 0, when no temperature is drawn. The name placement
            // below relies on this.
            if (obj.Tempobj != null && showTemp)
            {
                getrect = DrawTemp(canvas, imagerect, paint, getpoint.X, getpoint.Y,tempToString(obj.Tempobj.AvgTemp));
            }

            // When no temperature text exists, or it sits at X below 1, the name starts
            // drawPointLineLength right of the point. When DrawTemp flipped the text to the left
            // of the point, the name is right-aligned with that text. Otherwise the name starts
            // where the text starts. The name's bottom sits halfSize below the point's center, so
            // it appears above the temperature.
            if (showObjName)//点类画图对象绘制标识
            {
                SizeF namestring = canvas.MeasureString(getObjName(obj), drawFont);
                float drawnamepointx = getrect.Left;
                if (drawnamepointx < 1)
                {
                    drawnamepointx = x + drawPointLineLength;
                }
                else if (drawnamepointx < x)
                {
                    drawnamepointx = getrect.Right - namestring.Width;
                }
                drawName(canvas, paint, obj, new PointF(drawnamepointx, y - namestring.Height + halfSize));
            }
        }

        /// <summary>
        /// 绘制线类对象
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="paint"></param>
        /// <param name="obj"></param>
        /// <param name="imagerect"></param>
        private void drawIRLine(Graphics canvas, Pen paint, IRLineObj obj, RectangleF imagerect)
        {
            // Both endpoints are stored in image pixels and are mapped separately through
            // getNewPoint.
            float startXIR = obj.StartX;
            float startYIR = obj.StartY;
            float endX = obj.EndX;
            float endY = obj.EndY;

            // 计算当前画图对象在绘图区域的(X,Y)坐标
            PointF getpoint = getNewPoint(startXIR, startYIR, imagerect);
            float x1 = getpoint.X;
            float y1 = getpoint.Y;
            PointF getpoint2 = getNewPoint(endX, endY, imagerect);
            float x2 = getpoint2.X;
            float y2 = getpoint2.Y;
            // 如果当前点数据绘制对象被选中或者当前点数据绘制对象的ID与点击时创建的绘制对象的ID相同，则用用指定颜色绘制，否则使用缺省颜色绘制
            if ((selectobj != null && obj.Key == selectobj.Key) ||
                (clickObj != null && obj.Key == clickObj.Key))
            {
                paint.Color = drawIRobjSelectColor;

                // A selected line gets circles of diameter drawClickRec centered on both
                // endpoints. The path is disposed right after drawing because a new one is made
                // each paint.
                GraphicsPath path = new GraphicsPath();
                path.AddEllipse(x1 - drawClickRec / 2, y1 - drawClickRec / 2, drawClickRec, drawClickRec);
                path.AddEllipse(x2 - drawClickRec / 2, y2 - drawClickRec / 2, drawClickRec, drawClickRec);
                canvas.DrawPath(paint, path);
                path.Dispose();
            }
            else
            {
                paint.Color = drawIRobjColor;
            }
            // The line is drawn after the selection circles, in the pen color chosen above.
            canvas.DrawLine(paint, x1, y1, x2, y2);//画线
            if (showObjName)
            {
                // The name is drawn at the start point, not at the midpoint.
                drawName(canvas, paint, obj, getpoint);
            }
            
            // Max and min markers appear only when ShowMark is on, and each needs its own flag.
            // Temperature text for them needs the global showTemp as well.
            if (obj.Tempobj.ShowMark)
            {
                if (obj.Tempobj.ShowMaxTemp)
                {
                    paint.Color = maxTempColor;
                    PointF maxpoint = obj.Tempobj.MaxTempPoint;
                    PointF getPoint = getNewPoint(maxpoint.X, maxpoint.Y, imagerect);
                    DrawMarkPoint(canvas, getPoint, paint);
                    if (showTemp)
                    {
                        DrawTemp(canvas,imagerect, paint, getPoint.X, getPoint.Y, tempToString(obj.Tempobj.MaxTemp));
                    }
                }
                if (obj.Tempobj.ShowMinTemp)
                {
                    paint.Color = minTempColor;
                    PointF maxpoint = obj.Tempobj.MinTempPoint;
                    PointF getPoint = getNewPoint(maxpoint.X, maxpoint.Y, imagerect);
                    DrawMarkPoint(canvas, getPoint, paint);
                    if (showTemp)
                    {                     
                        DrawTemp(canvas, imagerect, paint, getPoint.X, getPoint.Y, tempToString(obj.Tempobj.MinTemp));
                    }
                }
            }
            if (obj.Islock && showLock)
            {
                if (lockbmp != null)
                {
                    // The lock icon goes on the endpoint with the smaller X. On a tie Math.Min
                    // returns x1, so the start point is used.
                    if (Math.Min(x1, x2) == x1)
                    {
                        canvas.DrawImage(lockbmp, x1, y1);
                    }
                    else
                    {
                        canvas.DrawImage(lockbmp, x2, y2);
                    }
                }
            }
        }

        /// <summary>
        /// 绘制图形对象标识
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private string getObjName(IRDrawBaseObj obj)
        {
            // The label is a type letter followed by Index, for example a point with Index 3 gives
            // "P3". A type outside the four listed gives an empty string.
            string name = "";
            if (obj.Type == IRObjType.Point)
            {
                name = "P" + obj.Index;
            }
            else if (obj.Type == IRObjType.Line)
            {
                name = "L" + obj.Index;
            }
            else if (obj.Type == IRObjType.Rect)
            {
                name = "R" + obj.Index;
            }
            else if (obj.Type == IRObjType.PointToPoint)
            {
                name = "D" + obj.Index;
            }
            return name;
        }

        /// <summary>
        /// 绘制图形标识
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="paint"></param>
        /// <param name="obj"></param>
        /// <param name="point"></param>
        private void drawName(Graphics canvas, Pen paint, IRDrawBaseObj obj, PointF point)
        {
            // Name text takes the pen's current color, so it matches the object's highlight or
            // normal color.
            string name = getObjName(obj);
            textBrush.Color = paint.Color;
            canvas.DrawString(name, drawFont, textBrush, point);
        }

        /// <summary>
        /// 绘制红外区域方框类对象 缩放部分
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="paint"></param>
        /// <param name="obj"></param>
        /// <param name="imagerect"></param>
        private void drawIRRect(Graphics canvas, Pen paint, IRRectObj obj, RectangleF imagerect)
        {
             // The rectangle's corners are scaled inline with the same arithmetic as getNewPoint,
             // including writing the image size back to the fields when it is not positive.
             float startX = obj.Left;
             float startY = obj.Top;
             float endX = obj.Right;
             float endY = obj.Bottom;
            if (iRImageWith <= 0)
            {
                iRImageWith = (int)imagerect.Width;
            }
            if (irImageHight <= 0)
            {
                irImageHight = (int)imagerect.Height;
            }
            // 红外图象原始数据比波林类变换
            float scaleWidth = imagerect.Width / iRImageWith;
            float scaleHeight = imagerect.Height / irImageHight;

            float ltPointX = scaleWidth * startX;//第一步算出绘图板X坐标
            float ltPointY = scaleHeight * startY;//第一步Y算出绘图板坐标
            float rbPointX = scaleWidth * endX;
            float rbPointY = scaleHeight * endY;

            // x1, y1 and x2, y2 are the rectangle's stored corners in control coordinates. Nothing
            // here swaps them, so they follow the stored Left, Top, Right and Bottom.
            float x1 = ltPointX + imagerect.Left;
            float y1 = ltPointY + imagerect.Top;
            float x2 = rbPointX + imagerect.Left;
            float y2 = rbPointY + imagerect.Top;

            // Handle width and height both start at drawPointSize and are each clamped to the
            // box's width and height. This keeps a handle from being larger than a very thin box.
            float drawSize = drawPointSize;
            float drawLinesize = drawPointSize;
            if ((selectobj != null && obj.Key == selectobj.Key) || 
                (clickObj != null && obj.Key == clickObj.Key))
            {
                paint.Color = drawIRobjSelectColor;
                if (Math.Abs(x1 - x2) < drawLinesize)
                {
                    drawLinesize = Math.Abs(x1 - x2);
                }
                if (Math.Abs(y1 - y2) < drawSize)
                {
                    drawSize = Math.Abs(y1 - y2);
                }
                // Each corner handle is placed at its first point and extends toward the second
                // point, so all four corner handles fall inside the box. Example: with x1 < x2 and
                // y1 < y2, the first call gives a handle at (x1, y1). The second call starts at
                // x2, which is greater, so drawRec moves the handle left by its width to (x2 - w,
                // y1).
                canvas.DrawRectangle(paint, drawRec(x1, y1, x2, y2, drawLinesize, drawSize));//1左上 2右上 3左下 4右下
                canvas.DrawRectangle(paint, drawRec(x2, y1, x1, y2, drawLinesize, drawSize));//左上
                canvas.DrawRectangle(paint, drawRec(x1, y2, x2, y1, drawLinesize, drawSize));//左下
                canvas.DrawRectangle(paint, drawRec(x2, y2, x1, y1, drawLinesize, drawSize));//右下
                // These are half the signed width and height of the box and are used to reach the
                // midpoints of the edges.
                float widthSubLinesize = (x2 - x1) / 2f;//线长度
                float heigthSubLinesize = (y2 - y1) / 2f;
                //上下左右
                canvas.DrawRectangle(paint, drawRec(x1 + drawLinesize / 2, y1 + heigthSubLinesize, x1 + drawLinesize / 2, y2 + heigthSubLinesize, drawLinesize, drawSize));//左
                   
                // For the top handle the start and end Y are equal, so drawRec subtracts the
                // height and the handle's top is y1 + w/2 - h. Its X starts at the horizontal
                // midpoint. The left handle above works the same way on X: it starts at x1 - w/2
                // and its top is at the vertical midpoint.
                canvas.DrawRectangle(paint, drawRec(x1 + widthSubLinesize, y1 + drawLinesize / 2, x2 + widthSubLinesize, y1 + drawLinesize / 2, drawLinesize, drawSize));//上
                
                // The right handle mirrors the left one on x2. Equal start and end X give X = x2 -
                // w/2.
                canvas.DrawRectangle(paint, drawRec(x2 + drawLinesize / 2, y1 + heigthSubLinesize, x2 + drawLinesize / 2, y2 + heigthSubLinesize, drawLinesize, drawSize));//右
                
                canvas.DrawRectangle(paint, drawRec(x1 + widthSubLinesize, y2 + drawLinesize / 2, x2 + widthSubLinesize, y2 + drawLinesize / 2, drawLinesize, drawSize));//下

            }
            else
            {
                paint.Color = drawIRobjColor;
            }
       
            // The outline is closed from four explicit segments running clockwise from (x1, y1).
            GraphicsPath path = new GraphicsPath();
            path.AddLine(x1, y1, x2, y1);
            path.AddLine(x2, y1, x2, y2);
            path.AddLine(x2, y2, x1, y2);
            path.AddLine(x1, y2, x1, y1);
            // The name is drawn at the first corner before the outline, so the outline paints over
            // the text where they overlap.
            if (showObjName)
            {
                drawName(canvas, paint, obj, new PointF(x1, y1));
            }          
            canvas.DrawPath(paint, path);
            path.Dispose();
            if (obj.Tempobj.ShowMark)
            {
                if (obj.Tempobj.ShowMaxTemp)
                {
                    paint.Color = maxTempColor;
                    PointF maxpoint = obj.Tempobj.MaxTempPoint;
                    PointF getPoint = getNewPoint(maxpoint.X, maxpoint.Y,imagerect);
                    DrawMarkPoint(canvas, getPoint, paint);
                    if (showTemp)
                    {
                        DrawTemp(canvas,imagerect, paint, getPoint.X, getPoint.Y, tempToString(obj.Tempobj.MaxTemp));
                    }
                }
                if (obj.Tempobj.ShowMinTemp)
                {
                    paint.Color = minTempColor;
                    PointF maxpoint = obj.Tempobj.MinTempPoint;
                    PointF getPoint = getNewPoint(maxpoint.X, maxpoint.Y, imagerect);
                    DrawMarkPoint(canvas, getPoint, paint);
                    if (showTemp)
                    {
                        DrawTemp(canvas,imagerect ,paint, getPoint.X, getPoint.Y, tempToString(obj.Tempobj.MinTemp));
                    }
                }
            }
            if (obj.Islock && showLock)
            {
                if (lockbmp != null)
                {
                    // The lock icon goes at the box's top-left in screen terms, whichever stored
                    // corner that is.
                    canvas.DrawImage(lockbmp, Math.Min(x1, x2), Math.Min(y1, y2));
                }
            }
        }

        /// <summary>
        /// 绘制两点类对象(红外图像之间测温差功能）
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="paint"></param>
        /// <param name="obj"></param>
        /// <param name="imagerect"></param>
        private void drawIRPointToPoint(Graphics canvas, Pen paint, IRPointToPointObj obj, RectangleF imagerect)
        {
            // Endpoints are mapped to control coordinates just as they are for line objects.
            float startXIR = obj.StartX;
            float startYIR = obj.StartY;
            float endX = obj.EndX;
            float endY = obj.EndY;

            // 计算当前画图对象在绘图区域的(X,Y)坐标
            PointF getpoint = getNewPoint(startXIR, startYIR, imagerect);
            float x1 = getpoint.X;
            float y1 = getpoint.Y;
            PointF getpoint2 = getNewPoint(endX, endY, imagerect);
            float x2 = getpoint2.X;
            float y2 = getpoint2.Y;
            // 如果当前点数据绘制对象被选中或者当前点数据绘制对象的ID与点击时创建的绘制对象的ID相同，则用用指定颜色绘制，否则使用缺省颜色绘制
            if ((selectobj != null && obj.Key == selectobj.Key) ||
                (clickObj != null && obj.Key == clickObj.Key))
            {
                // Selection highlighting repeats the line object's logic: circles of diameter
                // drawClickRec at both endpoints.
                paint.Color = drawIRobjSelectColor;

                GraphicsPath path = new GraphicsPath();
                path.AddEllipse(x1 - drawClickRec / 2, y1 - drawClickRec / 2, drawClickRec, drawClickRec);
                path.AddEllipse(x2 - drawClickRec / 2, y2 - drawClickRec / 2, drawClickRec, drawClickRec);
                canvas.DrawPath(paint, path);
                path.Dispose();
            }
            else
            {
                paint.Color = drawIRobjColor;
            }
            // Each endpoint also gets a full marker cross in the same color, which plain line
            // objects do not get.
            DrawMarkPoint(canvas, getpoint, paint);
            DrawMarkPoint(canvas, getpoint2, paint);
            canvas.DrawLine(paint, x1, y1, x2, y2);//画线
            // The label combines the optional name with an optional "[△=…]" part holding
            // Tempobj.AvgTemp. DrawAngleText is called even when both parts are off and the label
            // is empty.
            string objname = "";//减去点的温度
            if (showObjName)
            {
                objname = getObjName(obj);
            }
            if (obj.Tempobj.ShowMark)
            {
                objname = objname + "[△=" + tempToString(obj.Tempobj.AvgTemp) + "]";
            }
            DrawAngleText(canvas, objname, getpoint, getpoint2);    
            // As for lines, the lock icon goes on the endpoint with the smaller X, or on the start
            // point on a tie.
            if (obj.Islock && showLock)
            {
                if (lockbmp != null)
                {
                    if (Math.Min(x1, x2) == x1)
                    {
                        canvas.DrawImage(lockbmp, x1, y1);
                    }
                    else
                    {
                        canvas.DrawImage(lockbmp, x2, y2);
                    }
                }
            }
        }

        /// <summary>
        /// 绘制红外两点类对象文本
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="str"></param>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        private void DrawAngleText(Graphics canvas, string str, PointF point1, PointF point2)
        {

            // The slope is dx/dy, so atan gives the angle from the vertical, and 90 minus it in
            // degrees is the line's clockwise angle from the X axis. Example: from (0,0) to
            // (10,10), the slope is 1, atan is 45°, and dAngle is 45. A horizontal line going
            // right has dy = 0, the slope is +infinity, and dAngle is 0.
            float slope = (point2.X - point1.X) / (point2.Y - point1.Y);
            float angle = (float)Math.Atan(slope);
            float dAngle = (float)(90 - angle * 180 / Math.PI);
            Matrix aw = canvas.Transform;

            PointF textpoint = point1;

            // atan keeps dAngle between 0 and 180. Angles above 90 are turned by 180 so the text
            // never reads upside down. Example: from (0,0) to (-10,10), the slope is -1, dAngle is
            // 135, and it becomes 315, which is -45.
            if (dAngle > 90)
        {
              dAngle += 180;
          }
            // The text starts at the leftmost endpoint so it reads left to right along the line.
            if (point2.X < point1.X)
            {
                textpoint = point2;
            }
            // The Graphics.Transform getter returns a copy. The saved copy aw is put back after
            // drawing, and the modified copy is assigned back to the canvas.
            Matrix matrix = canvas.Transform;//获取当前矩阵

            // Rotating about the text start point keeps that point fixed while the text follows
            // the line.
            matrix.RotateAt(dAngle, textpoint);//旋转
            // Translate prepends by default, so the offset runs along the rotated axes: half the
            // click-circle diameter along the line and 3 pixels across it.
            matrix.Translate(drawClickRec / 2, 3);
            canvas.Transform = matrix;//新矩阵放进去
            textBrush.Color = paint.Color;
            // The shared StringFormat field is set to near alignment on every call, so the text's
            // top-left corner is at the transformed start point.
            textformat.Alignment = StringAlignment.Near;
            textformat.LineAlignment = StringAlignment.Near;
            canvas.DrawString(str, drawFont, textBrush, textpoint, textformat);

            // Restoring the saved transform keeps the rotation from affecting anything drawn
            // later. Both matrices are disposed after that.
            canvas.Transform = aw;//恢复原先的状态
            aw.Dispose();
            matrix.Dispose();
        }
            /// <summary>
            /// 绘制突出点
            /// </summary>
            /// <param name="canvas"></param>
            /// <param name="point"></param>
            /// <param name="paint"></param>
        private void DrawMarkPoint(Graphics canvas,PointF point, Pen paint)
        {

            float PointR = drawPointSize;
            float r = drawPointLineLength;
            float minx = point.X - r - PointR;
            float miny = point.Y - r - PointR;
            float maxx = point.X + r + PointR;
            float maxy = point.Y + r + PointR;

            canvas.DrawLine(paint, minx, point.Y, maxx, point.Y);
            canvas.DrawLine(paint, point.X, miny, point.X, maxy);
        }
        /// <summary>
        /// 温度显示格式，子类可重写此方法修改温度显示格式
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        protected virtual string tempToString(float temp)
        {
            // "F1" gives one decimal place, for example 25 becomes "25.0". The decimal separator
            // follows the current culture.
            return temp.ToString("F1");
        }

        /// <summary>
        /// 绘制温度
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="imagerect"></param>
        /// <param name="paint"></param>
        /// <param name="pointx"></param>
        /// <param name="pointy"></param>
        /// <param name="temp"></param>
        private Rectangle DrawTemp(Graphics canvas, RectangleF imagerect, Pen paint, float pointx, float pointy, string temp)
        {
            Rectangle temrect = new Rectangle();

            // The text is measured with drawFont so it can be placed and returned as a rectangle.
            SizeF tempsize = canvas.MeasureString(temp, drawFont);
            temrect.Width = (int)tempsize.Width;
            temrect.Height = (int)tempsize.Height;


            // By default the text starts drawPointLineLength right of the anchor, at the anchor's
            // Y.
            float drawpointx = pointx + drawPointLineLength;
            float drawpointy = pointy;
            float tempWidth = tempsize.Width;
            float tempHigth = tempsize.Height;
            // If the text would cross 5 pixels inside the right edge, it flips to end 5 pixels
            // left of the anchor. Example: an anchor X of 500, a line length of 4, a width of 40
            // and a Right of 510 give 544 > 505, so X becomes 455.
            if ((drawpointx + tempsize.Width) > (imagerect.Right - 5))
            {
                drawpointx = pointx - tempsize.Width - 5;
            }
            // In the same way, text that would cross 5 pixels above the bottom edge is moved up to
            // end 5 pixels above the anchor.
            if ((drawpointy + tempsize.Height) > (imagerect.Bottom - 5))  //框根据字体重新调
            {
                drawpointy = pointy - tempsize.Height - 5;
            }
            // The returned rectangle truncates X, takes Y as the truncated absolute value of Y -
            // 0.5, and rounds the height. Callers use it to place names and icons next to the
            // text.
            temrect.X = (int)drawpointx;
            temrect.Y = (int)Math.Abs(drawpointy - 0.5);
            temrect.Width = (int)tempWidth;
            temrect.Height = (int)(tempHigth + 0.5);
            // Text takes the pen's current color through the shared brush.
            textBrush.Color = paint.Color;
            canvas.DrawString(temp, drawFont, textBrush, drawpointx, drawpointy);
            return temrect;
        }

        /// <summary>
        /// 创建区域点
        /// </summary>
        /// <param name="pointStartX"></param>
        /// <param name="pointStartY"></param>
        /// <param name="pointEndX"></param>
        /// <param name="pointEndY"></param>
        /// <param name="pointwidth"></param>
        /// <param name="pointlenth"></param>
        /// <returns></returns>
        private Rectangle drawRec(float pointStartX, float pointStartY, float pointEndX, float pointEndY,float pointwidth,float pointlenth)
        {
            // The handle is a pointwidth by pointlenth rectangle anchored at the start point. For
            // each axis, if the start is below the end the handle extends forward from it,
            // otherwise it extends backward by its size. Equal values also extend backward. All
            // values are truncated to whole pixels.
            Rectangle rec = new Rectangle();
            if (pointStartX < pointEndX)
            {
                if (pointStartY < pointEndY)
                {
                    rec.X = (int)pointStartX;
                    rec.Y = (int)pointStartY;
                    rec.Width = (int)pointwidth;
                    rec.Height = (int)pointlenth;
                }
                else
                {
                    // Start X is left of end X but start Y is not above end Y, so the handle sits
                    // above the start point.
                    rec.X = (int)pointStartX;
                    rec.Y = (int)(pointStartY - pointlenth);
                    rec.Width = (int)pointwidth;
                    rec.Height = (int)pointlenth;
                }
            }
            else
            {
                if (pointStartY < pointEndY)
                {
                    // Start X is not left of end X while start Y is above end Y, so the handle
                    // sits left of the start point.
                    rec.X = (int)(pointStartX - pointwidth);
                    rec.Y = (int)pointStartY;
                    rec.Width = (int)pointwidth;
                    rec.Height = (int)pointlenth;
                }
                else
                {
                    // Neither start coordinate is below the end one, so the handle sits up and to
                    // the left of the start point.
                    rec.X = (int)(pointStartX - pointwidth);
                    rec.Y = (int)(pointStartY - pointlenth);
                    rec.Width = (int)pointwidth;
                    rec.Height = (int)pointlenth;
                }
            }
            return rec;
        }
        // 保存文字格式的数据
        private StringFormat textformat = new StringFormat();
    }
}
