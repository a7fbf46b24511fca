/*
 * Extends the base picture box with text labels for the maximum, minimum and middle temperatures.
 * Three flags choose which labels appear: ShowMaxAndMin sets all three from a mask, the properties
 * set them one at a time, and ClearDrawObj turns them off. DrawBitMapHandler passes the locked
 * bitmap data, the image library and its colour array to FastBitMap.DrawBitmap.SetTempBitmap.
 * DrawFinish then paints the enabled labels onto the finished bitmap through GraphicsText.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using IRMeterLibrary;
using IRImageView.DrawIRObj;
using System.Drawing.Text;

namespace IRImageView
{
    public class IRTempPictureBox : IRPictureBoxLibrary
    {
        private bool showMaxTemp = false;
        private bool showMinTemp = false;
        private bool showMidTemp = false;
        internal PointF mouseLeftDownPoint = new PointF(-1, -1);

        public IRTempPictureBox() :base() {
        }

        public void ShowMaxAndMin(IRShowTempMaxMin tempMaxMin) {
            // A flag is on only when every bit of its value is present in tempMaxMin.
            showMaxTemp = (tempMaxMin & IRShowTempMaxMin.SHOW_MAX) == IRShowTempMaxMin.SHOW_MAX;
            showMinTemp = (tempMaxMin & IRShowTempMaxMin.SHOW_MIN) == IRShowTempMaxMin.SHOW_MIN;
            showMidTemp = (tempMaxMin & IRShowTempMaxMin.SHOW_MID) == IRShowTempMaxMin.SHOW_MID;
        }

        protected override void DrawBitMapHandler(System.Drawing.Imaging.BitmapData rb) {
            FastBitMap.DrawBitmap.SetTempBitmap(rb, this.IRImageLibrary, this.IRImageLibrary.ColorArray);
        }

        /// <summary>
        /// Only the three label flags are reset here.
        /// </summary>
        public override void ClearDrawObj() {
            showMaxTemp = false;
            showMinTemp = false;
            showMidTemp = false;
        }

        protected override void DrawFinish(Bitmap bitmap, BitmapData rb2) {
            // No Graphics, font or brush is created when no label is enabled.
            if (showMaxTemp || showMinTemp || showMidTemp) {
                Graphics g = Graphics.FromImage(bitmap);
                Font font = new Font(Font.FontFamily, 12);
                SolidBrush brush = new SolidBrush(Color.White);
                StringFormat format = new StringFormat();
                try {
                    if (showMaxTemp) {
                        Point maxpt = this.IRImageLibrary.RectMaxTempPoint;
                        // The max label goes up and to the left of its point; if either coordinate
                        // would be at or below zero, it moves 20 pixels right and down instead, so
                        // a maximum at (50,200) gives (-50,120) and falls back to (70,220).
                        Point midpt = new Point(maxpt.X - 100, maxpt.Y - 80);
                        if ((midpt.X <= 0) || (midpt.Y <= 0)) {
                            midpt = new Point(maxpt.X + 20, maxpt.Y + 20);
                        }
                        // A 200 by 16 box with a default StringFormat and angle 0, so GraphicsText
                        // centres the text half its measured size in from the box's top-left
                        // corner.
                        Rectangle rect = new Rectangle(midpt.X, midpt.Y, 200, 16);
                        GraphicsText gtext = new GraphicsText();
                        gtext.Graphics = g;
                        gtext.DrawString("MaxTemp:" + this.tempToString(this.IRImageLibrary.RectMaxTemp),
                            font, brush, rect, format, 0);
                    }
                    if (showMinTemp) {
                        Point minpt = this.IRImageLibrary.RectMinTempPoint;
                        Point midpt = new Point(minpt.X + 20, minpt.Y + 20);
                        Rectangle rect = new Rectangle(midpt.X, midpt.Y, 200, 16);
                        GraphicsText gtext = new GraphicsText();
                        gtext.Graphics = g;
                        gtext.DrawString("MinTemp:" + this.tempToString(this.IRImageLibrary.RectMinTemp),
                            font, brush, rect, format, 0);
                    }
                    if (showMidTemp) {
                        Point midpt = this.IRImageLibrary.RectMidTempPoint;
                        Rectangle rect = new Rectangle(midpt.X, midpt.Y, 200, 16);
                        GraphicsText gtext = new GraphicsText();
                        gtext.Graphics = g;
                        gtext.DrawString("MidTemp:" + this.tempToString(this.IRImageLibrary.RectMidTemp),
                             font, brush, rect, format, 0);
                    }
                }
                catch (System.Exception ex) {

                }
                finally {
                    // Runs whether or not drawing failed; any exception from the label drawing has
                    // already been discarded by the empty catch.
                    g.Dispose();
                    font.Dispose();
                    brush.Dispose();
                    format.Dispose();
                }
            }
        }

        public override bool ShowRectMaxTemp {
            get {
                return showMaxTemp;
            }
            set {
                showMaxTemp = value;
            }
        }

        public override bool ShowRectMinTemp {
            get {
                return showMinTemp;
            }
            set {
                showMinTemp = value;
            }
        }

        public bool ShowMidTemp {
            get {
                return showMidTemp;
            }
            set {
                showMidTemp = value;
            }
        }
    }
}
