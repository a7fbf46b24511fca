/*
 * A PictureBox that holds an infrared bitmap and a visible-light bitmap and uses ImageShowType to
 * choose which one becomes the displayed Image. It also computes IrImageRect, the control-space
 * rectangle where the infrared picture lands. getZoomScale does the layout work and is called from
 * setIRImageSize, the ImageShowType setter and the two user-offset setters. In modes 2 and 3 it
 * also rebuilds the semi-transparent overlay in IRtransparencyImage, and in mode 3 it replaces
 * Image with a crop of the visible bitmap. IrImage and VisibleImage only store references, so
 * assign them before ImageShowType or setIRImageSize, because those read both bitmaps. Most
 * appearance setters just store a value and call Invalidate, and several also raise updataObj.
 * Events about drawn objects are raised through protected virtual methods that subclasses call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using IRImageView.DrawIRObj;

namespace IRImageView
{
    public class BaseEditView : PictureBox
    {
        public BaseEditView()
        {
            // Double buffering draws the whole frame off-screen first, which avoids flicker when
            // overlays are repainted.
            this.DoubleBuffered = true;
            rectMaxMinObj = new IRImageView.DrawIRObj.RectMaxMinObj();
            try
            {
                // The lock icon is read from the process working directory. If the file is missing
                // or unreadable the exception is swallowed and lockbmp stays null, so drawing code
                // must handle a null icon.
                lockbmp = (Bitmap)Bitmap.FromFile(Environment.CurrentDirectory + "\\drawobj_lock.png");
            }
            catch (Exception)
            {
            }
        }
        #region 点击事件

        /// <summary>
        /// Every object event passes the sender and the drawn object it concerns; the
        /// temperature-unit event passes the new unit.
        /// </summary>
        public delegate void IrOverDrawObjCallbackEventHandler(object sender, IRDrawBaseObj obj);
        public delegate void IrTempUnitEventHandler(object sender, TempType type);

        /// <summary>
        /// The explicit add/remove accessors keep each delegate in a private field, so only this
        /// class and its protected raise methods can invoke it.
        /// </summary>
        private IrOverDrawObjCallbackEventHandler drawOverObjHandler;
        public event IrOverDrawObjCallbackEventHandler ondrawOverObj
        {
            add
            {
                drawOverObjHandler += value;
            }
            remove
            {
                drawOverObjHandler -= value;
            }
        }

        private IrOverDrawObjCallbackEventHandler drawMoveObjHandler;
        public event IrOverDrawObjCallbackEventHandler onDrawMoveObj
        {
            add
            {
                drawMoveObjHandler += value;
            }
            remove
            {
                drawMoveObjHandler -= value;
            }
        }

        private IrOverDrawObjCallbackEventHandler drawClickObjHandler;
        public event IrOverDrawObjCallbackEventHandler onDrawClickObj
        {
            add
            {
                drawClickObjHandler += value;
            }
            remove
            {
                drawClickObjHandler -= value;
            }
        }

        private IrOverDrawObjCallbackEventHandler drawDeleteObjHandler;
        public event IrOverDrawObjCallbackEventHandler onDrawDeleteObj
        {
            add
            {
                drawDeleteObjHandler += value;
            }
            remove
            {
                drawDeleteObjHandler -= value;
            }
        }

        private IrTempUnitEventHandler tempUnitHandler;
        public event IrTempUnitEventHandler onTempUnitEvent
        {
            add
            {
                tempUnitHandler += value;
            }
            remove
            {
                tempUnitHandler -= value;
            }
        }

        /// <summary>
        /// The null check skips the call when nobody has subscribed, which avoids a
        /// NullReferenceException. The other raise methods below follow the same pattern.
        /// </summary>
        protected virtual void onDrawOver(IRDrawBaseObj obj)
        {
            if (drawOverObjHandler != null)
            {
                drawOverObjHandler(this, obj);
            }

        }
        protected virtual void onMoveObj(IRDrawBaseObj obj)
        {
            if (drawMoveObjHandler != null)
            {
                drawMoveObjHandler(this, obj);
            }
        }

        protected virtual void onClickObj(IRDrawBaseObj obj)
        {
            if (drawClickObjHandler != null)
            {
                drawClickObjHandler(this, obj);
            }
        }

        protected virtual void onDeleteObj(IRDrawBaseObj obj)
        {
            if (drawDeleteObjHandler != null)
            {
                drawDeleteObjHandler(this, obj);
            }
        }

        #endregion

        #region 绘制参数
        protected IRObjType mDrawmode;
        protected int lineWith = 1;
        protected Color drawIRobjColor = Color.FromArgb(255, 255, 255, 255);
        protected Color drawIRobjSelectColor = Color.FromArgb(208, 190, 66);
        protected Color drawIRRecCOlor = Color.FromArgb(0, 0, 255);
        protected int drawPointSize = 5;
        protected int drawPointLineLength = 5;
        protected bool drawIRimageRect = true;
        protected int drawClickRec = 20;
        protected Color maxTempColor = Color.FromArgb(255, 0, 0);
        protected Color minTempColor = Color.FromArgb(0, 0, 255);
        protected Color midTempColor = Color.FromArgb(255, 255, 255);
        //画图相关参数
        protected bool updataObj;
        protected bool showDrawObj = true;
        protected bool showLock = true;
        protected bool showTemp = true;
        protected Bitmap lockbmp;
        protected Bitmap gpsbmp;
        protected string gpsAddress;
        protected bool showGPS;
        protected Color gpsTextColor = Color.FromArgb(255, 255, 255);
        protected bool doubleLock = true;
        #endregion

        protected System.Drawing.Pen paint;
        protected TempType tempType;
        /// <summary>
        /// getZoomScale recomputes this as the smaller of the width and height ratios, which fits
        /// the picture inside the control without distortion. In mode 2 it is replaced by the
        /// infrared-pixel-to-screen factor.
        /// </summary>
        protected float zoomScale = 1;//缩放系数，用以获取图片点中心位置
        /// <summary>
        /// Holds the infrared picture's placement in control coordinates. Only getZoomScale writes
        /// it, and IrDrawRect exposes it.
        /// </summary>
        protected System.Drawing.RectangleF IrImageRect = new System.Drawing.RectangleF();
        protected Bitmap visibleImage;
        protected Bitmap iRImage;
        /// <summary>
        /// 0 shows the infrared bitmap and 1 to 3 show the visible bitmap. Values above 1 survive
        /// the setter only while isMerge is true.
        /// </summary>
        protected int imageShowType = 0;
        protected float iR_Zoom;//ir 数据的缩放系数
        protected float visible_Zoom;//可见光数据的缩放系数
        protected int iR_Hor_Offset = 0;//IR 的水平偏移量
        protected int iR_Ver_Offset = 0;//IR 的垂直偏移量
        protected int visible_Hor_Offset = 0;//可见光的水平偏移量
        protected int visible_ver_Offset = 0;//可见光的垂直偏移量
        /// <summary>
        /// Nothing in this class sets this to true, so unless a subclass changes it the
        /// ImageShowType setter folds modes 2 and 3 back to 0.
        /// </summary>
        protected bool isMerge = false;
        protected bool showMouseTemp = true;
        protected Color mouseTempColor = Color.White;
        protected ShowTempObj mouseTemp;
        protected Font drawFont = new Font("Arial", 16);

        protected bool enableKeyDown = true;

        protected bool showObjName = true;

        protected int maxDrawObjLength = 0;

        /// <summary>
        /// 显示缺省的最大值最小值
        /// </summary>
        protected bool showDefaulMaxMin = true;


        protected Bitmap IRtransparencyImage = null;
        /// <summary>
        /// This is the alpha byte on the 0–255 scale that PossMerge writes into the infrared
        /// overlay; 75 gives a mostly transparent blend.
        /// </summary>
        protected int IRtransparency = 75;
        protected RectMaxMinObj rectMaxMinObj;
        protected float IRUserOffsetx = 0;
        protected float IRUserOffsety = 0;
        protected bool showMeterDefData = false;
        protected bool showIrColorBMP = false;
        protected Bitmap irColorBmp;
        protected IRObjShowType showIrObjType = IRObjShowType.All;
        /// <summary>
        /// ShowObj 名称
        /// </summary>
        public bool ShowObjName
        {
            get { return showObjName; }
            set
            {
                showObjName = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 显示缺省的最大值最小值
        /// </summary>
        public bool ShowDefaulMaxMin
        {
            get { return showDefaulMaxMin; }
            set
            {
                showDefaulMaxMin = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// true switches to the infrared view (mode 0), turns on the whole-image max/min markers,
        /// and hides drawn objects and their temperatures. false reverses this. Both branches write
        /// showIrObjType directly instead of going through ShowIrObjType, so showDrawObj keeps its
        /// current value.
        /// </summary>
        public bool ShowMeterDefData
        {
            set
            {
                showMeterDefData = value;
                if (!showMeterDefData)
                {
                    rectMaxMinObj.ShowMaxTemp = false;//绘制的最大最小值
                    rectMaxMinObj.ShowMinTemp = false;
                    showIrObjType = IRObjShowType.All;
                    showTemp = true;
                }
                else
                {
                    ImageShowType = 0;
                    rectMaxMinObj.ShowMaxTemp = true;//绘制的最大最小值
                    rectMaxMinObj.ShowMinTemp = true;
                    showIrObjType = IRObjShowType.None;
                    showTemp = false;
                }
                showIrColorBMP = showMeterDefData;
                Invalidate();
                updataObj = true;
            }
            get
            {
                return showMeterDefData;
            }
        }

        /// <summary>
        /// 绘制对象显示类型
        /// </summary>
        public IRObjShowType ShowIrObjType
        {
            // None hides drawn objects and any other value shows them, so showDrawObj always
            // matches the new setting.
            set
            {
                showIrObjType = value;
                updataObj = true;
                if (showIrObjType == IRObjShowType.None)
                    showDrawObj = false;
                else
                    showDrawObj = true;
                Invalidate();
            }
            get
            {
                return showIrObjType;
            }
        }

        /// <summary>
        /// 温度单位
        /// </summary>
        public TempType IrTempType
        {
            // Subscribers to onTempUnitEvent are told about the new unit before the control
            // repaints.
            set
            {
                tempType = value;
                updataObj = true;
                if (tempUnitHandler != null)
                {
                    tempUnitHandler(this, value);
                }
                Invalidate();
            }
            get
            {
                return tempType;
            }
        }
        /// <summary>
        /// 画图模式
        /// </summary>
        public IRObjType DrawMode
        {
            set
            {
                mDrawmode = value;
            }
            get
            {
                return mDrawmode;
            }
        }

        /// <summary>
        /// These two properties forward to the shared rectMaxMinObj. Changes made directly through
        /// ImageRectMaxMinObj reach the same object but do not set updataObj or repaint.
        /// </summary>
        public virtual bool ShowRectMaxTemp
        {
            get
            {
                return rectMaxMinObj.ShowMaxTemp;
            }
            set
            {
                updataObj = true;
                rectMaxMinObj.ShowMaxTemp = value;
                Invalidate();
            }
        }

        public virtual bool ShowRectMinTemp
        {
            get
            {
                return rectMaxMinObj.ShowMinTemp;
            }
            set
            {
                rectMaxMinObj.ShowMinTemp = value;
                updataObj = true;
                Invalidate();
            }
        }

        public RectMaxMinObj ImageRectMaxMinObj
        {
            get
            {
                return rectMaxMinObj;
            }
        }

        /// <summary>
        /// The offset is clamped to plus or minus the infrared width; for example, with a width of
        /// 320 a value of 500 becomes 320. The layout is only recomputed in modes 2 and 3, because
        /// the user offsets are only read there.
        /// </summary>
        public float IRUserOffsetX
        {
            get
            {
                return IRUserOffsetx;
            }
            set
            {
                IRUserOffsetx = value;
                updataObj = true;
                if (IRUserOffsetx > iRImageWith)
                    IRUserOffsetx = iRImageWith;
                else if (IRUserOffsetx < -iRImageWith)
                    IRUserOffsetx = -iRImageWith;
                if (ImageShowType == 2 || ImageShowType == 3)
                {
                    getZoomScale(Width, Height, ref IrImageRect);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Works like IRUserOffsetX but clamps to plus or minus the infrared height.
        /// </summary>
        public float IRUserOffsetY
        {
            get
            {
                return IRUserOffsety;
            }
            set
            {
                IRUserOffsety = value;
                updataObj = true;
                if (IRUserOffsety > irImageHight)
                    IRUserOffsety = irImageHight;
                else if (IRUserOffsety < -irImageHight)
                    IRUserOffsety = -irImageHight;
                if (ImageShowType == 2 || ImageShowType == 3)
                {
                    getZoomScale(Width, Height, ref IrImageRect);
                    Invalidate();
                }
            }
        }

        protected int iRImageWith;
        protected int irImageHight;
        /// <summary>
        /// Stores the infrared frame size used by modes 2 and 3 and the offset clamps. getZoomScale
        /// does nothing until both values are positive.
        /// </summary>
        public void setIRImageSize(int w, int h)
        {
            iRImageWith = w;
            irImageHight = h;
            getZoomScale(Width, Height, ref IrImageRect);
        }

        #region 获取缩放
        /// <summary>
        /// Fits the current Image into a w×h area and writes the infrared placement into
        /// IrImageRect. Example in mode 0: an 800×480 control and a 320×240 image give ratios 2.5
        /// and 2, so zoomScale is 2, the rectangle is 640×480, X=(800−640)/2=80 and Y=0. For mode 1
        /// no case matches, so only zoomScale changes and IrImageRect keeps its earlier value.
        /// </summary>
        protected void getZoomScale(int w, int h, ref System.Drawing.RectangleF IrImageRect)
        {
            if (iRImageWith > 0 && irImageHight > 0)
            {
                // With no Image there is nothing to measure, so the rectangle and zoomScale are
                // left as they were.
                if (Image == null)
                {
                    return;
                }
                int imagewith = Image.Width;
                int imageheight = Image.Height;
                float scalew = w * 1.0f / imagewith;
                float scaleh = h * 1.0f / imageheight;
                zoomScale = Math.Min(scalew, scaleh);
                switch (ImageShowType)
                {
                    case 0: //图显模式
                        IrImageRect.Width = imagewith * zoomScale;
                        IrImageRect.Height = imageheight * zoomScale;
                        IrImageRect.X = (w - IrImageRect.Width) / 2;
                        IrImageRect.Y = (h - IrImageRect.Height) / 2;
                        break;
                    case 2:  //混合模式
                        // zoomx maps visible-image pixels to the screen, and zoomScale becomes the
                        // matching infrared-pixel scale. Example: a fit of 2, visible_Zoom 1 and
                        // iR_Zoom 0.5 give zoomx 2 and zoomScale 1, so a 320×240 infrared frame
                        // maps to 320×240. The rectangle is then centred and shifted by the
                        // infrared offset and the user offset, minus twice the visible offset
                        // times zoomx.
                        float zoomx = zoomScale / visible_Zoom;
                        zoomScale = iR_Zoom * zoomx;
                        IrImageRect.Width = iRImageWith * zoomScale;
                        IrImageRect.Height = irImageHight * zoomScale;
                        IrImageRect.X = (w - IrImageRect.Width) / 2 + iR_Hor_Offset * zoomScale - zoomx * visible_Hor_Offset * 2 + IRUserOffsetx * zoomScale;
                        IrImageRect.Y = (h - IrImageRect.Height) / 2 + iR_Ver_Offset * zoomScale - zoomx * visible_ver_Offset * 2 + IRUserOffsety * zoomScale;
                        PossMerge(IrImageRect);
                        break;
                    case 3:
                        // This mode fits the infrared bitmap itself like mode 0, so iRImage must
                        // not be null here.
                        imagewith = iRImage.Width;
                        imageheight = iRImage.Height;
                        scalew = w * 1.0f / imagewith;
                        scaleh = h * 1.0f / imageheight;
                        zoomScale = Math.Min(scalew, scaleh);
                        IrImageRect.Width = imagewith * zoomScale;
                        IrImageRect.Height = imageheight * zoomScale;
                        IrImageRect.X = (w - IrImageRect.Width) / 2;
                        IrImageRect.Y = (h - IrImageRect.Height) / 2;
                        // The previous Image is disposed only when it is an earlier crop. The two
                        // source bitmaps held by VisibleImage and IrImage are never disposed here.
                        Image oldCut = Image;
                        Image = CutImage();
                        if (oldCut != null && oldCut != visibleImage && oldCut != iRImage)
                            oldCut.Dispose();
                        PossMerge(IrImageRect);
                        break;
                }
            }
        }

        /// <summary>
        /// 生成融合图像
        /// </summary>
        /// <param name="IrImageRect"></param>
        private void PossMerge(System.Drawing.RectangleF IrImageRect)
        {
            // The old overlay is released first. If the new rectangle has no positive size, the
            // field is left null.
            if (IRtransparencyImage != null)
            {
                IRtransparencyImage.Dispose();
                IRtransparencyImage = null;
            }
            if (IrImageRect.Width > 0 && IrImageRect.Height > 0)
            {
                // An alpha-adjusted copy of the infrared bitmap is resized to the truncated
                // rectangle size, and the intermediate copy is then disposed.
                Bitmap bp = SetBitmapAlpha(iRImage, IRtransparency);
                IRtransparencyImage = new Bitmap(bp, (int)IrImageRect.Width, (int)IrImageRect.Height);
                bp.Dispose();
            }
        }

        /// <summary>
        /// 设置位图透明度
        /// </summary>
        /// <param name="bitmap">需要设置透明度的位图</param>
        /// <param name="alpha">透明度,从0到255,0表示全透明,255表示不透明</param>
        /// <returns>返回具有指定透明度的位图</returns>
        private Bitmap SetBitmapAlpha(Bitmap bitmap, int alpha)
        {
            // Works on a clone, so the source bitmap is unchanged and the caller owns the returned
            // bitmap. Locking as Format32bppArgb gives four bytes per pixel stored in B, G, R, A
            // order, so index 3 and every fourth byte after it is the alpha byte.
            Bitmap bmp = (Bitmap)bitmap.Clone();
            Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            System.Drawing.Imaging.BitmapData bmpData = bmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            IntPtr ptr = bmpData.Scan0;
            int numBytes = Math.Abs(bmpData.Stride) * bmp.Height;
            byte[] pixels = new byte[numBytes];
            System.Runtime.InteropServices.Marshal.Copy(ptr, pixels, 0, numBytes);//复制图像数字到byte类型的数组里面
            // Alpha is replaced, not scaled, so pixels that were fully transparent also take the
            // new value.
            for (int i = 3; i < pixels.Length; i += 4)
            {
                pixels[i] = (byte)alpha;//注意修改透明度，argb按顺序定义它们占一个字节因此每隔4个字节，就设置一次alpha 从0开始0代表完全透明
            }
            System.Runtime.InteropServices.Marshal.Copy(pixels, 0, ptr, numBytes);
            bmp.UnlockBits(bmpData);
            return bmp;
        }

        Bitmap CutImage()
        {
            // Finds the part of the visible bitmap covered by the infrared picture. Example: a
            // 640×480 visible image and a 320×240 infrared image, both with zoom 1 and no offsets,
            // give X=160, Y=120 and a size of 320×240.
            float W = visibleImage.Width * visible_Zoom;
            float H = visibleImage.Height * visible_Zoom;
            float W1 = iRImage.Width * iR_Zoom;
            float H1 = iRImage.Height * iR_Zoom;
            System.Drawing.RectangleF _myRect = new System.Drawing.RectangleF();
            float visiblezoom = visible_Zoom;
            _myRect.X = ((W - W1) / 2 - iR_Hor_Offset - visible_Hor_Offset * 2) / visiblezoom + IRUserOffsetx * zoomScale;
            _myRect.Y = ((H - H1) / 2 - iR_Ver_Offset - visible_ver_Offset * 2) / visiblezoom + IRUserOffsety * zoomScale;
            _myRect.Width = W1 / visiblezoom;
            _myRect.Height = H1 / visiblezoom;
            return CutImage(visibleImage, (int)_myRect.X, (int)_myRect.Y, (int)_myRect.Width, (int)_myRect.Height);
        }

        protected Bitmap CutImage(Bitmap b, int StartX, int StartY, int iWidth, int iHeight)
        {
            // Returns null for a null bitmap or a start at or past the right or bottom edge. An
            // overhanging size is trimmed to the edge; for example, width 640, StartX 500 and
            // iWidth 320 give 140.
            if (b == null)
            {
                return null;
            }
            int w = b.Width;
            int h = b.Height;
            if (StartX >= w || StartY >= h)
            {
                return null;
            }
            if (StartX + iWidth > w)
            {
                iWidth = w - StartX;
            }
            if (StartY + iHeight > h)
            {
                iHeight = h - StartY;
            }
            try
            {
                // The crop is 24bpp RGB, so alpha is dropped. Any failure, such as a non-positive
                // size that the Bitmap constructor rejects, makes the method return null.
                Bitmap bmp = new Bitmap(iWidth, iHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
                g.DrawImage(b, new Rectangle(0, 0, iWidth, iHeight), new Rectangle(StartX, StartY, iWidth, iHeight), GraphicsUnit.Pixel);
                g.Dispose();
                return bmp;
            }
            catch
            {
                return null;
            }
        }
        #endregion

        public int IrTransparency
        {
            // The value is clamped to 0–255; for example, 300 becomes 255. If an overlay already
            // exists it is rebuilt with the new alpha at once; otherwise the value is used at the
            // next PossMerge.
            set
            {
                IRtransparency = value;
                if (IRtransparency < 0)
                {
                    IRtransparency = 0;
                }
                if (IRtransparency > 255)
                    IRtransparency = 255;
                if (IRtransparencyImage != null)
                {
                    Bitmap oldImage = IRtransparencyImage;
                    IRtransparencyImage = SetBitmapAlpha(oldImage, IRtransparency);
                    oldImage.Dispose();
                    Invalidate();
                }
            }
            get
            {
                return IRtransparency;
            }
        }

        public Bitmap VisibleImage
        {
            set
            {
                visibleImage = value;
            }
            get
            {
                return visibleImage;
            }
        }

        public Bitmap IrImage
        {
            set
            {
                iRImage = value;
            }
            get
            {
                return iRImage;
            }
        }

        public bool IsMerge
        {
            get
            {
                return isMerge;
            }
        }

        public int ImageShowType
        {
            // Without merging, modes above 1 fall back to 0. Image is assigned before getZoomScale
            // runs because that method measures Image; mode 3 then replaces Image with a crop.
            set
            {
                imageShowType = value;
                if (!isMerge)
                {
                    if (imageShowType > 1)
                        imageShowType = 0;
                }

                switch (imageShowType)
                {
                    case 0:
                        Image = iRImage;
                        break;
                    case 1:
                    case 2:
                    case 3:
                        Image = visibleImage;
                        break;

                }
                getZoomScale(Width, Height, ref IrImageRect);
                Invalidate();
            }
            get
            {
                return imageShowType;
            }
        }

        public bool ShowMouseTemp
        {
            set
            {
                showMouseTemp = value;
            }
            get
            {
                return showMouseTemp;
            }
        }

        public Color MouseTempColor
        {
            set
            {
                mouseTempColor = value;
            }
            get
            {
                return mouseTempColor;
            }
        }

        public float TextSize
        {
            set
            {
                // The previous font is disposed before the new one replaces it. The family is
                // always Arial and only the size comes from the value.
                drawFont.Dispose();
                drawFont = new Font("Arial", value);
                Invalidate();
            }
            get
            {
                return drawFont.Size;
            }
        }


        public int PenLineWidth
        {
            set
            {
                lineWith = value;
                Invalidate();
            }
            get
            {
                return lineWith;
            }
        }

        public Color DrawIRobjColor
        {
            set
            {
                drawIRobjColor = value;
                Invalidate();
            }
            get
            {
                return drawIRobjColor;
            }
        }

        public Color DrawIRobjSelectColor
        {
            set
            {
                drawIRobjSelectColor = value;
                Invalidate();
            }
            get
            {
                return drawIRobjSelectColor;
            }
        }

        public Color DrawIRRecColor
        {
            set
            {
                drawIRRecCOlor = value;
                Invalidate();
            }
            get
            {
                return drawIRRecCOlor;
            }
        }

        public bool ShowDrawIRimageRect
        {
            set
            {
                drawIRimageRect = value;
                Invalidate();
            }
            get
            {
                return drawIRimageRect;
            }
        }

        public int DrawPointSize
        {
            set
            {
                drawPointSize = value;
                Invalidate();
            }
            get
            {
                return drawPointSize;
            }
        }

        /// <summary>
        /// 绘制对象顶端连接处长度
        /// </summary>
        public int DrawPointLineLength
        {
            set
            {
                drawPointLineLength = value;
                Invalidate();
            }
            get
            {
                return drawPointLineLength;
            }
        }

        public int DrawSelectObjRec
        {
            get
            {
                return drawClickRec;
            }
            set
            {
                drawClickRec = value;
                Invalidate();
            }
        }

        public Color MaxTempColor
        {
            set
            {
                maxTempColor = value;
                Invalidate();
            }
            get
            {
                return maxTempColor;
            }
        }

        public Color MinTempColor
        {
            set
            {
                minTempColor = value;
                Invalidate();
            }
            get
            {
                return minTempColor;
            }
        }

        public bool ShowDrawObj
        {
            set
            {
                showDrawObj = value;
                Invalidate();
            }
            get
            {
                return showDrawObj;
            }
        }

        public bool ShowLockIco
        {
            set
            {
                showLock = value;
                Invalidate();
            }
            get
            {
                return showLock;
            }
        }

        public bool ShowTemp
        {
            set
            {
                showTemp = value;
                Invalidate();
            }
            get
            {
                return showTemp;
            }
        }

        /// <summary>
        /// Stored without a repaint, like DrawMode, EnableKeyDown and MaxDrawObjLength.
        /// </summary>
        public bool DoubleLock
        {
            set
            {
                doubleLock = value;
            }
            get
            {
                return doubleLock;
            }
        }

        /// <summary>
        /// RectangleF is a struct, so callers get a copy and cannot change the control's layout
        /// through it.
        /// </summary>
        public RectangleF IrDrawRect
        {
            get
            {
                return IrImageRect;
            }
        }

        public bool EnableKeyDown
        {
            set
            {
                enableKeyDown = value;
            }
            get
            {
                return enableKeyDown;
            }
        }
        /// <summary>
        /// 绘图对象数量限制
        /// </summary>
        public int MaxDrawObjLength
        {
            set
            {
                maxDrawObjLength = value;
            }
            get
            {
                return maxDrawObjLength;
            }
        }
    }
}
