/*
 * Wraps an infrared image library object in a picture-box control: it opens a thermal image file,
 * rebuilds the user's saved measurement shapes from it, shows the coloured bitmap and writes the
 * shapes and view settings back on save. OpenImage resets the control's state, loads the file
 * through irdata, converts each stored point, line, rectangle and two-point record into a drawing
 * object and applies the saved base settings. The irdata update event delivers each new bitmap,
 * which subclasses may edit before it is shown. SaveImage runs the reverse conversion, and in its
 * default mode writes only when something changed since opening. Shape edits from the base class
 * come back through the overridden hooks, which fill in missing parameters and recompute the
 * temperatures from irdata.
 */
using System;
using System.Collections.Generic;

namespace IRImageView
{
    public class IRPictureBoxLibrary : IRPictureBox
    {

        #region 本类私有数据
        /// <summary>
        /// Owns the loaded image data and does all temperature lookups; set to null once the
        /// control is disposed, so members that use it must not run after disposal.
        /// </summary>
        private IRMeterLibrary.IrImageLibrary irdata;
        /// <summary>
        /// User block read from the file on open and reused as the container that is filled and
        /// written on save; it is null when the file carried none.
        /// </summary>
        private IRMeterLibrary.IRObject.ReadUserIRObject userData;
        /// <summary>
        /// Copy of the whole-image parameters taken at open or at the last setIrImageParameter
        /// call; the float setters change fields here and then push the whole value to irdata.
        /// </summary>
        private IRMeterLibrary.IR160struct._IR_Para_Setup irSetup;
        /// <summary>
        /// Image show type and colour type recorded at open, so the default save can tell whether
        /// the user changed either one.
        /// </summary>
        private int openUserImageType;
        private int openColorType;
        /// <summary>
        /// Guard that makes CloseImage run only once per opened image; OpenImage clears it right
        /// after its own CloseImage call.
        /// </summary>
        private bool closeImage;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数 
        /// </summary>
        public IRPictureBoxLibrary()
        {
            // The bitmap event is subscribed once here for the control's lifetime, so every bitmap
            // irdata produces, on open or on refresh, goes through irdata_IrBitmapUpdata.
            irdata = new IRMeterLibrary.IrImageLibrary();

            irdata.IrBitmapUpdata += new IRMeterLibrary.Irimage_data.IrImageUpdataEventHandler(irdata_IrBitmapUpdata);
            SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // Releasing the image and the bitmaps is tied to the control's own disposal, so a form
            // that disposes the control does not have to call CloseImage.
            base.Disposed += new EventHandler(IRPictureBoxLibrary_Disposed);
        }
        void IRPictureBoxLibrary_Disposed(object sender, EventArgs e)
        {
            // CloseImage has to run before irdata is cleared, because it calls irdata.CloseImage.
            CloseImage();
            irdata = null;
        }
        #endregion

        #region 可视化红外图片关闭
        /// <summary>
        /// 关闭红外图片文件
        /// </summary>
        public void CloseImage()
        {
            // A second call does nothing until OpenImage clears the flag. The flag starts false,
            // so the first call also reaches irdata.CloseImage even if no image was ever opened.
            if (!closeImage)
            {
                closeImage = true;
                //释放显示的图片
                Image = null;
                //释放缓存的数据
                ClearAllObj();
                // The displayed Image is cleared before the bitmaps are disposed below, so the
                // control is not left painting a disposed bitmap.
                IrImage = null;

                irdata.CloseImage();

                if (visibleImage != null)
                {
                    // iRImage holds the bitmap handed in by the irdata event, and this control
                    // disposes it here.
                    visibleImage.Dispose();
                }
                visibleImage = null;
                if (iRImage != null)
                {
                    iRImage.Dispose();
                }
                iRImage = null;
            }
        }
        #endregion

        #region irdata更新事件处理函数
        /// <summary>
        /// Runs for every bitmap irdata delivers. Pixels are locked as 32-bit ARGB for read and
        /// write, DrawBitMapHandler edits them in place, the lock is released, and DrawFinish then
        /// draws on the finished bitmap.
        /// </summary>
        void irdata_IrBitmapUpdata(uint fileHandle, string filename, System.Drawing.Bitmap bmp)
        {
            // The bitmap is kept in iRImage as well as shown, so CloseImage can dispose it later.
            iRImage = bmp; //显示的图片需要，所以需要单独传给主界面和irdata。
            System.Drawing.Imaging.BitmapData rb = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height),
                System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            DrawBitMapHandler(rb);
            // UnlockBits must come before DrawFinish, because drawing on a bitmap through GDI+
            // needs it unlocked. The rb passed on still carries the size and stride of the lock.
            bmp.UnlockBits(rb);
            DrawFinish(bmp, rb);
            // When imageShowType is 1 the new bitmap is not put into Image here. In every other
            // mode it is shown, and ImageShowType is set again so the base property setter runs
            // for the new bitmap.
            if (imageShowType != 1)
            {
                Image = bmp;
                ImageShowType = imageShowType;
            }
        }
        /// <summary>
        /// 位图着色后，子类可直接改写像素
        /// </summary>
        protected virtual void DrawBitMapHandler(System.Drawing.Imaging.BitmapData rb) { }
        /// <summary>
        /// 位图完成后，子类可在位图上绘制
        /// </summary>
        protected virtual void DrawFinish(System.Drawing.Bitmap bitmap, System.Drawing.Imaging.BitmapData rb) { }
        /// <summary>
        /// 清除绘制的内容
        /// </summary>
        public virtual void ClearDrawObj()
        {
            // The overridable hook simply forwards to the base class's ClearAllObj.
            ClearAllObj();
        }
        #endregion

        #region OpenImage 打开一般红外图片
        /// <summary>
        /// 打开红外图像
        /// </summary>
        /// <param name="imagepath"></param>
        public bool OpenImage(string imagepath)
        {

            // Any exception while loading is written to the console and turns into a false return.
            // The shapes and settings applied before the failure stay in place.
            try
            {
                #region 变量过程
                // Selection, click target and key state from the previous image are cleared so no
                // stale object refers to the new image.
                keyid = 0;
                selectobj = null;
                clickObj = null;
                // Kept false while shapes are rebuilt from the file, so loading alone does not
                // mark the image as changed for the default save.
                updataObj = false; //加载时不需要更新

                imageShowType = 0;
                openUserImageType = 0;
                openColorType = 0;
                IRUserOffsetx = 0;
                IRUserOffsety = 0;
                #endregion

                #region "打开红外图片"
                // The old image is closed first, then the guard is cleared so the CloseImage call
                // for this new image will run.
                CloseImage();
                closeImage = false;

                irdata.OpenImage(imagepath);
                // The parameters are read only after irdata has opened the file, so the cached
                // copy matches the new image.
                irSetup = irdata.IrParaSetupAll();
                //本操作类要用的参数
                loadBaseData();


                rectMaxMinObj.MaxTempPoint = irdata.RectMaxTempPoint;
                rectMaxMinObj.MinTempPoint = irdata.RectMinTempPoint;
                rectMaxMinObj.MidTempPoint = irdata.RectMidTempPoint;
                // Mix zoom values are stored as percentages and become factors here: a stored 150
                // gives a factor of 1.5f.
                setIRImageSize(irdata.FilePara.IR_Width, irdata.FilePara.IR_Height);
                VisibleImage = irdata.VisibleImage;
                iR_Zoom = irdata.FilePara.Mix_IR_Zoom / 100f;
                visible_Zoom = irdata.FilePara.Mix_Visible_Zoom / 100f;
                iR_Hor_Offset = irdata.FilePara.Mix_IR_Hor_Offset;
                iR_Ver_Offset = irdata.FilePara.Mix_IR_Ver_Offset;
                visible_Hor_Offset = irdata.FilePara.Mix_Visible_Hor_Offset;
                visible_ver_Offset = irdata.FilePara.Mix_Visible_Ver_Offset;
                isMerge = irdata.isMerge;


                //读取用户数据
                userData = irdata.getUserSaveObject();
                if (userData != null)
                {

                    //读取用户数据并保存对象
                    //点对象处理
                    if (userData.PointListData != null && userData.PointListData.Count > 0)
                    {
                        // Points take their temperature from the file rather than recomputing it.
                        // Eess above 1 is a percentage and becomes a fraction, so 95 becomes 0.95,
                        // while a value already at or below 1 is kept.
                        foreach (IRMeterLibrary.IRObject.IR_Point_Struct item in userData.PointListData)
                        {
                            DrawIRObj.IRPointObj tempPoint = new DrawIRObj.IRPointObj();
                            tempPoint.Islock = item.Lock == 1 ? true : false;
                            tempPoint.PointX = item.PointX;
                            tempPoint.PointY = item.PointY;
                            tempPoint.Tempobj.AvgTemp = item.Temp;
                            tempPoint.Tempobj.Dist = item.Dist;
                            float eess = item.Eess;
                            if (eess > 1)
                            {
                                eess = item.Eess / 100f;
                            }
                            tempPoint.Tempobj.Eess = eess;
                            // Offset is stored as (offset + 100) × 10: a stored 1025 decodes to
                            // 2.5. A stored 0 decodes to −100 and a stored 1000 decodes to 0, and
                            // both fall back to the header Offset_Temp, decoded the same way.
                            tempPoint.Tempobj.Offset = (item.Offset / 10f - 100f);
                            if (tempPoint.Tempobj.Offset == -100 || tempPoint.Tempobj.Offset == 0)
                            {
                                tempPoint.Tempobj.Offset = irdata.IRHeader.Offset_Temp / 10f - 100f;
                            }
                            tempPoint.Index = item.ID;
                            AddDrawObj(tempPoint);
                        }
                    }
                    //线对象
                    if (userData.LineListData != null && userData.LineListData.Count > 0)
                    {
                        foreach (IRMeterLibrary.IRObject.IR_Line_Struct item in userData.LineListData)
                        {
                            DrawIRObj.IRLineObj tempLine = new DrawIRObj.IRLineObj();
                            tempLine.Islock = item.Lock == 1 ? true : false;
                            tempLine.StartX = item.StartPointX;
                            tempLine.StartY = item.StartPointY;
                            tempLine.EndX = item.EndPointX;
                            tempLine.EndY = item.EndPointY;
                            tempLine.Tempobj.MaxTemp = item.MaxTemp;
                            tempLine.Tempobj.MinTemp = item.MinTemp;
                            tempLine.Tempobj.AvgTemp = item.AvgTemp;

                            // Max, min and average come from the file, but the marker positions
                            // for the hottest and coldest pixel are found again from the image
                            // data along the line's points.
                            IRMeterLibrary.IRObject.IrRectDataObj rectTemp = irdata.getRectTemp(tempLine.getAllPoint(), item.Eess / 100f, item.Dist, irdata.IRHeader.Offset_Temp);
                            tempLine.Tempobj.MaxTempPoint = rectTemp.MaxTempPoint;
                            tempLine.Tempobj.MinTempPoint = rectTemp.MinTempPoint;
                            tempLine.Tempobj.ShowMark = item.ShowMark == 1 ? true : false;
                            tempLine.Tempobj.ShowAvgTemp = item.ShowAvg == 1 ? true : false;
                            tempLine.Tempobj.ShowMaxTemp = item.ShowMax == 1 ? true : false;
                            tempLine.Tempobj.ShowMinTemp = item.ShowMin == 1 ? true : false;
                            tempLine.Tempobj.Dist = item.Dist;
                            float eess = item.Eess;
                            if (eess > 1)
                            {
                                eess = item.Eess / 100f;
                            }
                            tempLine.Tempobj.Eess = eess;
                            tempLine.Tempobj.Offset = (item.Offset / 10f - 100f);
                            if (tempLine.Tempobj.Offset == -100 || tempLine.Tempobj.Offset == 0)
                            {
                                tempLine.Tempobj.Offset = irdata.IRHeader.Offset_Temp / 10f - 100f;
                            }
                            tempLine.Index = item.ID;
                            AddDrawObj(tempLine);

                        }
                    }
                    //矩形对象
                    if (userData.RectListData != null && userData.RectListData.Count > 0)
                    {
                        // Rectangles are rebuilt the same way as lines. Their offset test uses <=
                        // −100, so any stored value of 0 or less takes the header default.
                        foreach (IRMeterLibrary.IRObject.IR_Rect_Struct item in userData.RectListData)
                        {
                            DrawIRObj.IRRectObj tempRect = new DrawIRObj.IRRectObj();
                            tempRect.Islock = item.Lock == 1 ? true : false;
                            tempRect.Left = item.Left;
                            tempRect.Top = item.Top;
                            tempRect.Right = item.Right;
                            tempRect.Bottom = item.Bottom;
                            tempRect.Tempobj.MaxTemp = item.MaxTemp;
                            tempRect.Tempobj.MinTemp = item.MinTemp;
                            tempRect.Tempobj.AvgTemp = item.AvgTemp;
                            // The max and min positions are looked up again inside the rectangle,
                            // while the temperature values are taken from the file.
                            IRMeterLibrary.IRObject.IrRectDataObj rectTemp = irdata.getRectTemp(tempRect.getAllPoint(), item.Eess / 100f, item.Dist, irdata.IRHeader.Offset_Temp);
                            tempRect.Tempobj.MaxTempPoint = rectTemp.MaxTempPoint;
                            tempRect.Tempobj.MinTempPoint = rectTemp.MinTempPoint;
                            tempRect.Tempobj.ShowMark = item.ShowMark == 1 ? true : false;
                            tempRect.Tempobj.ShowAvgTemp = item.ShowAvg == 1 ? true : false;
                            tempRect.Tempobj.ShowMaxTemp = item.ShowMax == 1 ? true : false;
                            tempRect.Tempobj.ShowMinTemp = item.ShowMin == 1 ? true : false;
                            tempRect.Tempobj.Dist = item.Dist;
                            float eess = item.Eess;
                            if (eess > 1)
                            {
                                eess = item.Eess / 100f;
                            }
                            tempRect.Tempobj.Eess = eess;
                            tempRect.Tempobj.Offset = (item.Offset / 10f - 100f);
                            if (tempRect.Tempobj.Offset <= -100 || tempRect.Tempobj.Offset == 0)
                            {
                                tempRect.Tempobj.Offset = irdata.IRHeader.Offset_Temp / 10f - 100f;
                            }
                            tempRect.Index = item.ID;
                            AddDrawObj(tempRect);
                        }
                    }
                    //两点对象
                    if (userData.PointToPointListData != null && userData.PointToPointListData.Count > 0)
                    {
                        // Two-point objects reuse the temperature fields: MaxTemp holds point A,
                        // MinTemp holds point B, and AvgTemp holds their difference. The show
                        // flags map the same way.
                        foreach (IRMeterLibrary.IRObject.IR_PointToPoint_Struct item in userData.PointToPointListData)
                        {
                            DrawIRObj.IRPointToPointObj tempLine = new DrawIRObj.IRPointToPointObj();
                            tempLine.Islock = item.Lock == 1 ? true : false;
                            tempLine.StartX = item.StartPointX;
                            tempLine.StartY = item.StartPointY;
                            tempLine.EndX = item.EndPointX;
                            tempLine.EndY = item.EndPointY;
                            tempLine.Tempobj.MaxTemp = item.PointATemp;
                            tempLine.Tempobj.MinTemp = item.PointBTemp;
                            tempLine.Tempobj.AvgTemp = item.DeltaTemp;
                            tempLine.Tempobj.ShowMark = item.ShowMark == 1 ? true : false;
                            tempLine.Tempobj.ShowAvgTemp = item.showDelta == 1 ? true : false;
                            tempLine.Tempobj.ShowMaxTemp = item.showPointA == 1 ? true : false;
                            tempLine.Tempobj.ShowMinTemp = item.showPointB == 1 ? true : false;
                            tempLine.Tempobj.Dist = item.Dist;
                            float eess = item.Eess;
                            if (eess > 1)
                            {
                                eess = item.Eess / 100f;
                            }
                            tempLine.Tempobj.Eess = eess;
                            tempLine.Tempobj.Offset = (item.Offset / 10f - 100f);
                            if (tempLine.Tempobj.Offset == -100 || tempLine.Tempobj.Offset == 0)
                            {
                                tempLine.Tempobj.Offset = irdata.IRHeader.Offset_Temp / 10f - 100f;
                            }
                            tempLine.Index = item.ID;
                            AddDrawObj(tempLine);

                        }
                    }
                    if (userData != null)
                    {

                        // In the base block, 0 means show, which is the reverse of the per-object
                        // flags. SaveImage writes them with the same reversal.
                        rectMaxMinObj.ShowMaxTemp = userData.IRBaseData.ShowMax == 0 ? true : false;
                        rectMaxMinObj.ShowMinTemp = userData.IRBaseData.ShowMin == 0 ? true : false;
                        irdata.ColorType = userData.IRBaseData.UserColor;
                        openUserImageType = userData.IRBaseData.UserImageType;
                        IRUserOffsetx = userData.IRBaseData.IrUserOffsetX;
                        IRUserOffsety = userData.IRBaseData.IrUserOffsetY;
                        // The saved ShowDataType is one less than the enum value, so a stored 0
                        // becomes enum value 1. SaveImage subtracts the 1 again.
                        showIrObjType = (IRObjShowType)(userData.IRBaseData.ShowDataType + 1);
                        // The open-time show and colour types are recorded here so SaveImage's
                        // default mode can compare against them.
                        ImageShowType = openUserImageType;
                        openColorType = userData.IRBaseData.UserColor;
                        // Level and span are restored last, after the colour type has been set on
                        // irdata.
                        irdata.SetLevel_Span(userData.IRBaseData.MinTemp, userData.IRBaseData.MaxTemp);
                    }
                }
                else
                {
                    // A file without a user block is marked as changed, so the first default save
                    // writes one.
                    updataObj = true;
                }
                // The colour bar is built after any level and span change, so its end labels use
                // the final range temperatures.
                ColorToBmp();
                return true;
                #endregion
            }
            catch (Exception ex)
            {
                Console.WriteLine("打开图片失败：" + ex.Message);
            }
            return false;
        }
        private void loadBaseData()
        {
            // Copies the range extremes out of irdata. It must run again whenever the image
            // parameters change, because these values depend on them.
            rectMaxMinObj.MaxTemp = irdata.RectMaxTemp;
            rectMaxMinObj.MinTemp = irdata.RectMinTemp;
            rectMaxMinObj.MidTemp = irdata.RectMidTemp;
        }
        #endregion

        /// <summary>
        /// irdata 数据实体类
        /// </summary>
        public IRMeterLibrary.IrImageLibrary IRImageLibrary
        {
            get
            {
                // Returns null after the control has been disposed.
                return irdata;
            }
        }
        #region "刷新图片"

        /// <summary>
        /// 主动刷新图片。需要到处刷新图片等情况可以用这个函数。
        /// </summary>
        public void IRRefresh()
        {
            // Only asks irdata to refresh. Any new bitmap that follows reaches the display through
            // irdata_IrBitmapUpdata.
            irdata.RefreshBitmap();
        }
        #endregion
        #region 当前使用伪彩
        /// <summary>
        /// 当前使用伪彩
        /// </summary>
        public int ColorType
        {
            get
            {
                return irdata.ColorType;
            }
            set
            {
                // The colour bar is rebuilt for the new colour type. For show types above 1 the
                // image rectangle is recalculated for the control's current size before the
                // repaint.
                irdata.ColorType = value;
                ColorToBmp();
                if (imageShowType > 1)
                {
                    getZoomScale(Width, Height, ref IrImageRect);
                }
                Invalidate();
            }
        }

        /// <summary>
        /// 伪彩图
        /// </summary>
        private void ColorToBmp()
        {
            // The previous colour bar is disposed before it is replaced, so repeated colour
            // changes do not leave GDI bitmaps behind.
            if (irColorBmp != null)
            {
                irColorBmp.Dispose();
            }
            irColorBmp
                = IRMeterLibrary.Colordata.getColorImage(
                irdata.ColorType,
                tempToString(irdata.RectMaxTemp),
                tempToString(irdata.RectMinTemp), System.Drawing.Color.White);
        }
        /// <summary>
        /// 温度转字符串
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        protected override string tempToString(float temp)
        {
            // tempType is passed to IR_Tools.TempToString as an int.
            return IRMeterLibrary.IR_Tools.TempToString(temp, (int)tempType);
        }

        #endregion

        #region 图片保存
        /// <summary>
        /// 保存原有图片
        /// </summary>
        public bool SaveImage()
        {

            // Saves back over the path irdata opened from, using the default change-only mode.
            return SaveImage(irdata.FilePath);
        }
        /// <summary>
        /// 保存图片到指定路径
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool SaveImage(string path)
        {

            return SaveImage(path, true);
        }
        /// <summary>
        /// 保存图片到指定路径
        /// </summary>
        /// <param name="path"></param>
        /// <param name="auto">是否智能保存</param>
        /// <returns></returns>
        public bool SaveImage(string path, bool auto)
        {

            // A null or empty path returns false and changes no state.
            if (path != null && path != "")
            {
                // With auto on, the file is written only if objects were marked changed or if the
                // show type or colour type differs from what was opened. Otherwise the method
                // returns true without writing. With auto off, it always writes.
                if (!auto || updataObj || openUserImageType != imageShowType || openColorType != irdata.ColorType)
                {
                    updataObj = false;

                    //保存用户数据
                    #region 更新用户数据
                    //保存的时候时需要更新对象
                    //基础数据
                    IRMeterLibrary.IRObject.IR_UserBasic_Struct userIRBase;
                    // With no user block from the file, a new block and a new base record are
                    // made. Otherwise the existing base record is updated, so fields this method
                    // never sets keep their loaded values.
                    if (userData == null)
                    {
                        userData = new IRMeterLibrary.IRObject.ReadUserIRObject();
                        userIRBase = new IRMeterLibrary.IRObject.IR_UserBasic_Struct();
                    }
                    else
                        userIRBase = this.userData.IRBaseData;

                    //点对象处理
                    if (irPointList != null && irPointList.Count > 0)
                    {
                        if (userData.PointListData == null)
                        {
                            userData.PointListData = new List<IRMeterLibrary.IRObject.IR_Point_Struct>();
                        }
                        // Each list is cleared and rebuilt from the current objects. When a kind
                        // has no objects its list is set to null, so objects deleted since opening
                        // are not written again.
                        userData.PointListData.Clear();
                        for (int i = 0; i < irPointList.Count; i++)
                        {
                            IRMeterLibrary.IRObject.IR_Point_Struct tempPoint = new IRMeterLibrary.IRObject.IR_Point_Struct();
                            DrawIRObj.IRPointObj tempPointobj = irPointList[i];
                            tempPoint.Lock = (byte)(tempPointobj.Islock ? 1 : 0);
                            tempPoint.ShowPoint = (byte)(tempPointobj.Tempobj.ShowAvgTemp ? 1 : 0);
                            tempPoint.PointX = tempPointobj.PointX;
                            tempPoint.PointY = tempPointobj.PointY;
                            tempPoint.Temp = tempPointobj.Tempobj.AvgTemp;
                            tempPoint.Dist = tempPointobj.Tempobj.Dist;
                            float eess = tempPointobj.Tempobj.Eess;
                            // This reverses the load conversion: a fraction becomes a percentage
                            // before truncating to int, so 0.5 is written as 50. A value of 1 or
                            // more is written as it is.
                            if (eess < 1)
                            {
                                eess = tempPointobj.Tempobj.Eess * 100;
                            }
                            tempPoint.Eess = (int)eess;
                            // Encodes the offset as (offset + 100) × 10 truncated to int, so 2.5
                            // is written as 1025.
                            tempPoint.Offset = (int)((tempPointobj.Tempobj.Offset + 100) * 10);
                            tempPoint.ID = (ushort)tempPointobj.Index;
                            userData.PointListData.Add(tempPoint);
                        }
                    }
                    else
                    {
                        userData.PointListData = null;
                    }
                    //线对象
                    if (irLineList != null && irLineList.Count > 0)
                    {
                        if (userData.LineListData == null)
                        {
                            userData.LineListData = new List<IRMeterLibrary.IRObject.IR_Line_Struct>();
                        }
                        userData.LineListData.Clear();
                        for (int i = 0; i < irLineList.Count; i++)
                        {
                            IRMeterLibrary.IRObject.IR_Line_Struct tempLine = new IRMeterLibrary.IRObject.IR_Line_Struct();
                            DrawIRObj.IRLineObj tempLineobj = irLineList[i];
                            tempLine.Lock = (ushort)(tempLineobj.Islock ? 1 : 0);
                            tempLine.StartPointX = tempLineobj.StartX;
                            tempLine.StartPointY = tempLineobj.StartY;
                            tempLine.EndPointX = tempLineobj.EndX;
                            tempLine.EndPointY = tempLineobj.EndY;
                            tempLine.MaxTemp = tempLineobj.Tempobj.MaxTemp;
                            tempLine.MinTemp = tempLineobj.Tempobj.MinTemp;
                            tempLine.AvgTemp = tempLineobj.Tempobj.AvgTemp;
                            tempLine.ShowMark = (byte)(tempLineobj.Tempobj.ShowMark ? 1 : 0);
                            tempLine.ShowAvg = (byte)(tempLineobj.Tempobj.ShowAvgTemp ? 1 : 0);
                            tempLine.ShowMax = (byte)(tempLineobj.Tempobj.ShowMaxTemp ? 1 : 0);
                            tempLine.ShowMin = (byte)(tempLineobj.Tempobj.ShowMinTemp ? 1 : 0);
                            tempLine.Dist = tempLineobj.Tempobj.Dist;
                            float eess = tempLineobj.Tempobj.Eess;
                            if (eess < 1)
                            {
                                eess = tempLineobj.Tempobj.Eess * 100;
                            }
                            tempLine.Eess = (int)eess;
                            tempLine.Offset = (int)((tempLineobj.Tempobj.Offset + 100) * 10);
                            tempLine.ID = (ushort)tempLineobj.Index;
                            userData.LineListData.Add(tempLine);
                        }
                    }
                    else
                    {
                        userData.LineListData = null;
                    }
                    //矩形对象
                    if (irRectList != null && irRectList.Count > 0)
                    {
                        if (userData.RectListData == null)
                        {
                            userData.RectListData = new List<IRMeterLibrary.IRObject.IR_Rect_Struct>();
                        }
                        userData.RectListData.Clear();
                        for (int i = 0; i < irRectList.Count; i++)
                        {
                            IRMeterLibrary.IRObject.IR_Rect_Struct tempRect = new IRMeterLibrary.IRObject.IR_Rect_Struct();
                            DrawIRObj.IRRectObj tempRectobj = irRectList[i];
                            tempRect.Lock = (ushort)(tempRectobj.Islock ? 1 : 0);
                            tempRect.Top = tempRectobj.Top;
                            tempRect.Left = tempRectobj.Left;
                            tempRect.Right = tempRectobj.Right;
                            tempRect.Bottom = tempRectobj.Bottom;
                            tempRect.MaxTemp = tempRectobj.Tempobj.MaxTemp;
                            tempRect.MinTemp = tempRectobj.Tempobj.MinTemp;
                            tempRect.AvgTemp = tempRectobj.Tempobj.AvgTemp;
                            tempRect.ShowMark = (byte)(tempRectobj.Tempobj.ShowMark ? 1 : 0);
                            tempRect.ShowAvg = (byte)(tempRectobj.Tempobj.ShowAvgTemp ? 1 : 0);
                            tempRect.ShowMax = (byte)(tempRectobj.Tempobj.ShowMaxTemp ? 1 : 0);
                            tempRect.ShowMin = (byte)(tempRectobj.Tempobj.ShowMinTemp ? 1 : 0);
                            tempRect.Dist = tempRectobj.Tempobj.Dist;
                            float eess = tempRectobj.Tempobj.Eess;
                            if (eess < 1)
                            {
                                eess = tempRectobj.Tempobj.Eess * 100;
                            }
                            tempRect.Eess = (int)eess;
                            tempRect.Offset = (int)((tempRectobj.Tempobj.Offset + 100) * 10);
                            tempRect.ID = (ushort)tempRectobj.Index;
                            userData.RectListData.Add(tempRect);
                        }
                    }
                    else
                    {
                        userData.RectListData = null;
                    }
                    //两点对象
                    if (irPointToPointList != null && irPointToPointList.Count > 0)
                    {
                        if (userData.PointToPointListData == null)
                        {
                            userData.PointToPointListData = new List<IRMeterLibrary.IRObject.IR_PointToPoint_Struct>();
                        }
                        userData.PointToPointListData.Clear();
                        for (int i = 0; i < irPointToPointList.Count; i++)
                        {
                            IRMeterLibrary.IRObject.IR_PointToPoint_Struct tempLine = new IRMeterLibrary.IRObject.IR_PointToPoint_Struct();
                            DrawIRObj.IRPointToPointObj tempLineobj = irPointToPointList[i];
                            tempLine.Lock = (ushort)(tempLineobj.Islock ? 1 : 0);
                            tempLine.StartPointX = tempLineobj.StartX;
                            tempLine.StartPointY = tempLineobj.StartY;
                            tempLine.EndPointX = tempLineobj.EndX;
                            tempLine.EndPointY = tempLineobj.EndY;
                            // Two-point objects write the start point, end point and their
                            // difference from the reused MaxTemp, MinTemp and AvgTemp fields.
                            tempLine.PointATemp = tempLineobj.Tempobj.MaxTemp;
                            tempLine.PointBTemp = tempLineobj.Tempobj.MinTemp;
                            tempLine.DeltaTemp = tempLineobj.Tempobj.AvgTemp;
                            tempLine.ShowMark = (byte)(tempLineobj.Tempobj.ShowMark ? 1 : 0);
                            tempLine.showDelta = (byte)(tempLineobj.Tempobj.ShowAvgTemp ? 1 : 0);
                            tempLine.showPointA = (byte)(tempLineobj.Tempobj.ShowMaxTemp ? 1 : 0);
                            tempLine.showPointB = (byte)(tempLineobj.Tempobj.ShowMinTemp ? 1 : 0);
                            tempLine.Dist = tempLineobj.Tempobj.Dist;
                            float eess = tempLineobj.Tempobj.Eess;
                            if (eess < 1)
                            {
                                eess = tempLineobj.Tempobj.Eess * 100;
                            }
                            tempLine.Eess = (int)eess;
                            tempLine.Offset = (int)((tempLineobj.Tempobj.Offset + 100) * 10);
                            tempLine.ID = (ushort)tempLineobj.Index;
                            userData.PointToPointListData.Add(tempLine);
                        }
                    }
                    else
                    {
                        userData.PointToPointListData = null;
                    }
                    // The base record takes the current show type, colour, level and span, and
                    // user offsets, so reopening the file restores this view.
                    userIRBase.UserImageType = (ushort)imageShowType;
                    userIRBase.MaxTemp = irdata.LevelSpanMaxTemp;
                    userIRBase.MinTemp = irdata.LevelSpanMinTemp;
                    userIRBase.UserColor = (ushort)irdata.ColorType;
                    userIRBase.UserLevel = irdata.UserLevel;
                    userIRBase.UserSpan = irdata.UserSpan;
                    // Written reversed to match the loading code: a shown maximum is stored as 0.
                    userIRBase.ShowMax = (byte)(rectMaxMinObj.ShowMaxTemp ? 0 : 1);
                    userIRBase.ShowMin = (byte)(rectMaxMinObj.ShowMinTemp ? 0 : 1);
                    userIRBase.IrUserOffsetX = IRUserOffsetx;
                    userIRBase.IrUserOffsetY = IRUserOffsety;
                    userIRBase.ShowDataType = (short)((int)showIrObjType - 1);
                    // A record with VersionCode 0, including a newly created one, is given
                    // VersionCode 1.
                    if (userIRBase.VersionCode == 0)
                    {
                        userIRBase.VersionCode = 1;
                    }
                    userData.IRBaseData = userIRBase;
                    #endregion

                    // SaveAs returns 0 on success. A nonzero result leaves updataObj true, so the
                    // next default save tries again instead of being skipped.
                    int ret = irdata.SaveAs(path, GetIRDrawImage(), userData, imageShowType);

                    updataObj = ret != 0;
                    if (ret != 0)
                    {
                        return false;
                    }

                }

                return true;
            }
            return false;

        }
        #endregion
        #region 一般红外温度测量对象

        /// <summary>
        /// 添加绘图对象
        /// </summary>
        /// <param name="obj"></param>
        public override void AddDrawObj(DrawIRObj.IRDrawBaseObj obj)
        {
            // Missing parameters are filled in before the base class stores the object, so later
            // temperature calls always get a Tempobj with Eess and Dist set.
            possObjPam(obj);
            base.AddDrawObj(obj);
        }

        protected override void onMoveObj(DrawIRObj.IRDrawBaseObj obj)
        {
            // After a move or a finished drawing, the temperatures are recomputed for the object's
            // new position before the base class handles it.
            possTemp(obj);
            base.onMoveObj(obj);
        }

        protected override void onDrawOver(DrawIRObj.IRDrawBaseObj obj)
        {
            possTemp(obj);
            base.onDrawOver(obj);
        }

        protected override void onClickObj(DrawIRObj.IRDrawBaseObj obj)
        {
            // Clicking only normalizes the object's parameters and does not recompute its
            // temperatures.
            possObjPam(obj);
            base.onClickObj(obj);
        }

        /// <summary>
        /// Creates Tempobj when it is null and fills Eess and Dist from irdata's image-wide
        /// parameters when they are 0. An Eess above 1 is then scaled down, so 95 becomes 0.95.
        /// These steps run in order, so a default taken from the image is also scaled if it is
        /// above 1.
        /// </summary>
        private void possObjPam(DrawIRObj.IRDrawBaseObj obj)
        {
            if (obj.Tempobj == null)
            {
                obj.Tempobj = new DrawIRObj.Ir_Temp_obj();
            }

            //设置发射率
            if (obj.Tempobj.Eess == 0)
            {
                obj.Tempobj.Eess = irdata.IrParaSetupAll().Emiss;
            }
            //设置距离
            if (obj.Tempobj.Dist == 0)
            {
                obj.Tempobj.Dist = irdata.IrParaSetupAll().Dist;
            }
            if (obj.Tempobj.Eess > 1)
            {

                obj.Tempobj.Eess = (obj.Tempobj.Eess) / 100;
            }
        }
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.None)
            {
                // Maps the cursor from control coordinates to image pixels. With a rectangle at
                // left 10 and width 320 and an image 160 pixels wide, e.X = 170 gives (160 / 320)
                // × 160 = 80.
                float X = (float)((e.X - IrImageRect.Left) / IrImageRect.Width * iRImageWith);
                float Y = (float)((e.Y - IrImageRect.Top) / IrImageRect.Height * irImageHight);
                // Positions left of or above the image map to negative pixels and are skipped, so
                // the previous mouse reading stays.
                if (X >= 0 && Y >= 0)
                {
                    if (mouseTemp == null)
                    {
                        mouseTemp = new DrawIRObj.ShowTempObj();
                    }
                    mouseTemp.MouseTemp = tempToString(irdata.getPointTemp((int)X, (int)Y));
                    mouseTemp.MouseX = X;
                    mouseTemp.MouseY = Y;
                }
            }
            // The base handler always runs, whether or not the mouse reading was updated.
            base.OnMouseMove(e);

        }
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (mouseTemp == null)
            {
                mouseTemp = new DrawIRObj.ShowTempObj();
            }
            // Clears the readout text when a button goes down, since the readout is only refreshed
            // while no button is held.
            mouseTemp.MouseTemp = "";
            base.OnMouseDown(e);
        }
        /// <summary>
        /// 温度处理过程
        /// </summary>
        private void possTemp(DrawIRObj.IRDrawBaseObj obj)
        {
            //点和线
            if (obj.Type == IRObjType.PointToPoint)
            {
                obj.getAllPoint();
                DrawIRObj.IRPointToPointObj temp = obj as DrawIRObj.IRPointToPointObj;
                // Start and end spot temperatures go into MaxTemp and MinTemp, and their
                // difference into AvgTemp. For example, 40.2 and 35.0 give 5.2.
                temp.Tempobj.MaxTemp = irdata.getSpotTemp_para(new System.Drawing.Point((int)temp.StartX, (int)temp.StartY), obj.Tempobj.Eess, obj.Tempobj.Dist, obj.Tempobj.Offset);
                temp.Tempobj.MinTemp = irdata.getSpotTemp_para(new System.Drawing.Point((int)temp.EndX, (int)temp.EndY), obj.Tempobj.Eess, obj.Tempobj.Dist, obj.Tempobj.Offset);
                temp.Tempobj.AvgTemp = temp.Tempobj.MaxTemp - temp.Tempobj.MinTemp;
            }
            else
            {
                // Every other shape is measured over all its points, using the object's own Eess,
                // Dist and Offset.
                IRMeterLibrary.IRObject.IrRectDataObj temp = irdata.getRectTemp(
                    obj.getAllPoint(),
                    obj.Tempobj.Eess,
                    obj.Tempobj.Dist,
                    obj.Tempobj.Offset);
                // A null result leaves the object's earlier temperatures and marker positions
                // unchanged.
                if (temp != null)
                {
                    obj.Tempobj.MaxTempPoint = temp.MaxTempPoint;
                    obj.Tempobj.MinTempPoint = temp.MinTempPoint;
                    obj.Tempobj.MaxTemp = temp.MaxTemp;
                    obj.Tempobj.MinTemp = temp.MinTemp;
                    obj.Tempobj.AvgTemp = temp.AvgTemp;
                }
            }


        }

        /// <summary>
        /// 设置某个图元参数
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="ess"></param>
        public override void setObjParameter(DrawIRObj.IRDrawBaseObj obj, float ess, float dist, float offset)
        {

            // The base class applies the new parameters first, and the temperatures are then
            // recomputed with them before the repaint.
            base.setObjParameter(obj, ess, dist, offset);
            possTemp(obj);
            this.Invalidate();
        }
        #endregion

        #region irdata公共参数




        /// <summary>
        /// 获取热图参数
        /// </summary>
        public IRMeterLibrary.IR160struct._IR_Para_Setup getIrImageParameter()
        {
            // Returns the cached copy. Changes to the returned value reach irdata only through
            // setIrImageParameter.
            return this.irSetup;

        }

        /// <summary>
        /// 设置热图参数(更新整个图片参数)
        /// </summary>
        /// <param name="irSetup"></param>
        public void setIrImageParameter(IRMeterLibrary.IR160struct._IR_Para_Setup irSetup)
        {
            this.irSetup = irSetup;
            // Pushes the whole parameter set to irdata, then reloads the cached range extremes so
            // the max, min and mid values reflect it.
            irdata.SetIrParaSetupAll(irSetup);
            loadBaseData();
        }
        /// <summary>
        /// 设置整个图片的参数
        /// </summary>
        /// <param name="emiss">发射率</param>
        /// <param name="env">环境温度</param>
        /// <param name="humid">相对湿度</param>
        /// <param name="reflec">反射温度</param>
        /// <param name="dist">距离</param>
        /// <param name="offset">偏移</param>
        public void setIrImageParameter( float emiss,float env,float humid,float reflec,float dist,float offset)
        {
            // Changes only these six fields of the cached parameters and keeps the rest, then
            // applies the whole set through the struct overload.
            irSetup.Emiss = emiss;
            irSetup.Env = env;
            irSetup.Humid = humid;
            irSetup.Reflec = reflec;
            irSetup.Dist = dist;
            irSetup.Offset = offset;
            setIrImageParameter(irSetup);
        }

        /// <summary>
        /// 设置整个图片的参数
        /// </summary>
        /// <param name="emiss"></param>
        public void setIrImageParameter(float emiss)
        {
            // Changes only Emiss in the cached parameters and applies the whole set again, so the
            // other fields keep their cached values.
            irSetup.Emiss = emiss;
            setIrImageParameter(irSetup);

        }
        #endregion


    }
}
