/*
 * Draws an infrared image enlarged three times and scaled to 1000 pixels wide. It marks the
 * rectangle's hottest point with a red cross and label and its coldest point with a blue one, then
 * fills a vertical colour bar on the right with both temperatures beside it. The constructor
 * builds the enlarged bitmap and the scale factor once, and OnPaint reuses them, mapping picture
 * points by the same 3 × rat. Every shown temperature passes through GetTemp and follows the
 * current tempUnit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using System.Drawing.Drawing2D;

using IRColorView;
using IRMeterLibrary;
using IRImageView;


namespace itext_4._2._0
{
    public class ImageControl : Control
    {
        IRImageView.IRPictureBoxLibrary irPic;

        Bitmap IR_hd;
        /// <summary>
        /// Scale from the enlarged bitmap to the 1000-pixel drawing width; a 160-pixel-wide source
        /// gives a 480-wide bitmap and rat of about 2.083.
        /// </summary>
        float rat;

        /// <summary>
        /// Suffix for every label; GetTemp converts only for "°F" and "K", and any other string
        /// leaves values unchanged.
        /// </summary>
        public string tempUnit; //°F, K

        private System.ComponentModel.IContainer components = null; //컨테이너 인스턴스 만들기

        public ImageControl(IRPictureBoxLibrary IrPic, string TempUnit)
        {
            InitializeComponent();

            irPic = IrPic;

            IR_hd = KiResizeImage(irPic.IrImage, irPic.IrImage.Width * 3, irPic.IrImage.Height * 3);

            rat = 1000.0f / IR_hd.Width;

            // Keeps the image's aspect at 1000 pixels wide plus a 10-pixel margin: a
            // 120-pixel-high source gives 360 × 2.083 = 750, so Height is 760; the extra 80 of the
            // 1080 width holds the colour bar.
            this.Height = (int)(rat * IR_hd.Height) + 10;
            this.Width = 1080;

            this.BackColor = Color.White;
            this.tempUnit = TempUnit;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            System.Drawing.Graphics g = pe.Graphics;

            

            g.DrawImage(IR_hd, new Rectangle(new Point(5, 5), new Size(Width - 80, Height - 10)));


            Point p1 = irPic.IRImageLibrary.RectMaxTempPoint;
            // Source pixel coordinates are multiplied by 3 for the enlargement and by rat for the
            // drawing scale.
            int p1_x = (int)(p1.X * 3 * rat);
            int p1_y = (int)(p1.Y * 3 * rat);

            Point p2 = irPic.IRImageLibrary.RectMinTempPoint;
            int p2_x = (int)(p2.X * 3 * rat);
            int p2_y = (int)(p2.Y * 3 * rat);

            
            // 빨간 십자 표시
            g.DrawLine(new Pen(Color.Red, 3), new Point(p1_x - 20, p1_y), new Point(p1_x + 20, p1_y));                
            g.DrawLine(new Pen(Color.Red, 3), new Point(p1_x, p1_y - 20), new Point(p1_x, p1_y + 20));

            // Moves only the label 100 pixels left when it would pass the 1000-pixel image edge;
            // the cross stays put.
            if ((p1_x + 100) > 1000)
                p1_x -= 100;

            if ((p1_y + 50) > Height)  //왼쪽 하단만 온도값이 표시 되서 화면 밖을 나가서 고정 시킴
                p1_y -= 35;    

            g.DrawString(GetTemp(irPic.IRImageLibrary.RectMaxTemp).ToString("0.0")+tempUnit, new Font("Arial", 18), new SolidBrush(Color.Red), new Point(p1_x + 5, p1_y + 5));

            // 파란 십자 표시
            g.DrawLine(new Pen(Color.Blue, 3), new Point(p2_x - 20, p2_y), new Point(p2_x + 20, p2_y));
            g.DrawLine(new Pen(Color.Blue, 3), new Point(p2_x, p2_y - 20), new Point(p2_x, p2_y + 20));

            if ((p2_x + 100) > 1000)
                p2_x -= 100;

            if ((p2_y + 50) > Height)
                p2_y -= 50;


            g.DrawString(GetTemp(irPic.IRImageLibrary.RectMinTemp).ToString("0.0")+tempUnit, new Font("Arial", 18), new SolidBrush(Color.Blue), new Point(p2_x + 5, p2_y + 5));


            //오른쪽 위의 온도값
            g.DrawString(GetTemp(irPic.IRImageLibrary.RectMaxTemp).ToString("0.0") + tempUnit, new Font("Arial", 15), new SolidBrush(Color.Black), new Point(Width - 70, 10));

            //오른쪽 아래의 온도값
            g.DrawString(GetTemp(irPic.IRImageLibrary.RectMinTemp).ToString("0.0") + tempUnit, new Font("Arial", 15), new SolidBrush(Color.Black), new Point(Width - 70, Height - 35));


            // Temp bar 그리기
            Rectangle rect = new Rectangle(this.Width - 65, 35, 50, this.Height - 70);

            LinearGradientBrush b = new LinearGradientBrush(rect, Color.Transparent, Color.Transparent, LinearGradientMode.Vertical);

            int[,] colorArr = irPic.IRImageLibrary.ColorArray;

            List<Color> color = new List<Color>();

            // Rows are read from 255 down to 0, so the last table entry lands at the top beside
            // the maximum label; this assumes exactly 256 rows.
            for (int i = 0; i < colorArr.GetLength(0); i++)
            {
                color.Add(Color.FromArgb(Convert.ToByte(colorArr[255 - i, 0]), Convert.ToByte(colorArr[255 - i, 1]), Convert.ToByte(colorArr[255 - i, 2])));
            }

            ColorBlend cBlend = new ColorBlend();

            List<float> position = new List<float>();

            // Yields 256 positions, 0 up to 254 × 0.00392 = 0.99568 and then 1, since a ColorBlend
            // needs one position per colour, starting at 0 and ending at 1.
            for (int i = 0; i < 255; i++)
                position.Add((float)(i * 0.00392));
            
            position.Add(1f);

            cBlend.Positions = position.ToArray();
            cBlend.Colors = color.ToArray();
            b.InterpolationColors = cBlend;

            g.FillRectangle(b, rect);
            b.Dispose();
            

        }


        /// <summary>
        /// Scales bmp to newW by newH with bicubic interpolation into a new bitmap; any exception
        /// while creating or drawing returns null.
        /// </summary>
        public static Bitmap KiResizeImage(Bitmap bmp, int newW, int newH)
        {
            try
            {
                Bitmap b = new Bitmap(newW, newH);
                Graphics g = Graphics.FromImage(b);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(bmp, new Rectangle(0, 0, newW, newH),
                    new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
                g.Dispose();

                return b;
            }
            catch
            {
                return null;
            }
        }




        /// <summary>
        /// Treats tmp as Celsius: 25 becomes 77 for "°F" and 298.15 for "K", and an unrecognised
        /// unit returns tmp unchanged.
        /// </summary>
        public float GetTemp(float tmp)
        {
            float ret = tmp;

            switch (tempUnit)
            {
                case "°F":
                    ret = (float)(ret * 1.8 + 32);
                    break;

                case "K":
                    ret = (float)(ret + 273.15);
                    break;
            }
            return ret;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) //Dispose 가 상속되면 참조값 삭제
            {
                components.Dispose();
            }
            base.Dispose(disposing); //Dispose 삭제
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
