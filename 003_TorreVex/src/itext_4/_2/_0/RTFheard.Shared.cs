/*
 * Supplies the parts that the RTF and PDF report builders share: sized fonts cut from one static
 * baseFont, a header phrase, a page-number footer, JPEG conversion of System.Drawing images for
 * iText, and off-screen ZedGraph charts for a line or a rectangle. LoadBaseFont has to run before
 * Fontt, because every Fontt call reads baseFont; both report entry points load it first.
 * DrawIRImageClass renders an ImageControl into a bitmap, which the per-image pages then embed.
 * PDFfast copies comments onto the images, hands them to WpfPDFfast, and then moves the progress
 * bar.
 */
using System.Windows.Threading;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using IRImageView;
using IRImageView.DrawIRObj;
using ZedGraph;
using Font = iTextSharp.text.Font;
using Image = iTextSharp.text.Image;

namespace itext_4._2._0
{
    partial class RTFheard
    {
        /// <summary>
        /// 报告字体：1 表格文字，2 封面标题，3 粗体标签，4 分隔线，5 章节标题
        /// </summary>
        public static Font Fontt(int kind)
        {
            // A new Font is built on every call, so a later change of baseFont affects fonts made
            // afterwards. Any kind not listed, including 1 and 0, gets 9pt normal. For example,
            // Fontt(5) gives 14pt bold and Fontt(7) gives 9pt normal.
            switch (kind)
            {
                case 2: return new Font(baseFont, 26, Font.BOLD);
                case 3: return new Font(baseFont, 10, Font.BOLD);
                case 4: return new Font(baseFont, 10, Font.NORMAL);
                case 5: return new Font(baseFont, 14, Font.BOLD);
                default: return new Font(baseFont, 9, Font.NORMAL);
            }
        }

        /// <summary>
        /// 按Templates.fontName取Unicode字体：SimSun、gulim用内置的中、韩文字体，其余用Arial(没有时用DejaVu Sans)
        /// </summary>
        public static BaseFont LoadBaseFont()
        {
            // The match on fontName is exact and case-sensitive, so "simsun" falls through to the
            // Arial branch. The two CJK fonts are created NOT_EMBEDDED, so the viewer must supply
            // their glyphs.
            switch (Templates.fontName)
            {
                case "SimSun":
                    return BaseFont.CreateFont("STSong-Light", "UniGB-UCS2-H", BaseFont.NOT_EMBEDDED);
                case "gulim":
                    return BaseFont.CreateFont("HYGoThic-Medium", "UniKS-UCS2-H", BaseFont.NOT_EMBEDDED);
                default:
                    // Arial is looked up in the system Fonts folder. Only if that file is missing
                    // is the DejaVu path used, and that path is not checked for existence.
                    string font = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf");
                    if (!File.Exists(font))
                        font = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";
                    // IDENTITY_H with EMBEDDED writes glyphs by Unicode identity and puts the font
                    // into the output, so any character the font has can be shown.
                    return BaseFont.CreateFont(font, BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
            }
        }

        /// <summary>
        /// PDF页眉：日期 | 工程名 | 标志(CreateRTFHeard的PDF版)
        /// </summary>
        private static Phrase HeadTable()
        {
            // The timestamp uses the current culture's default format. Fixed runs of spaces
            // separate it from the project name and from the logo chunk that may be added next.
            Phrase head = new Phrase(DateTime.Now.ToString() + "        " + Templates.ProjectName + "        ", Fontt(3));
            if (Templates.Logo != null)
            {
                Image logo = Image.GetInstance(Jpeg(Templates.Logo));
                // ScaleToFit keeps the aspect ratio and shrinks or grows the logo to fit inside
                // 100 by 20 points.
                logo.ScaleToFit(100, 20);
                head.Add(new Chunk(logo, 0, 0));
            }
            return head;
        }

        /// <summary>
        /// 页脚：居中页码
        /// </summary>
        private HeaderFooter Foot()
        {
            // The phrase is empty and numbered is true, so the footer shows only the page number.
            HeaderFooter foot = new HeaderFooter(new Phrase("", Fontt(1)), true);
            foot.Border = iTextSharp.text.Rectangle.NO_BORDER;
            foot.Alignment = Element.ALIGN_CENTER;
            return foot;
        }

        /// <summary>
        /// System.Drawing图像转JPEG数据，供Image.GetInstance(byte[])使用
        /// </summary>
        private static byte[] Jpeg(System.Drawing.Image image)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Re-encoding as JPEG drops any transparency in the source image, and the stream
                // is read back before it is disposed.
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 线的温度曲线图
        /// </summary>
        public static System.Drawing.Image Graph(IRPictureBoxLibrary pic, IRLineObj line)
        {
            List<float> temps = new List<float>();
            // Each point is rounded with Convert.ToInt32, which rounds halves to even: 2.5 becomes
            // 2 and 3.5 becomes 4. The temperature is then read at that pixel, so the list keeps
            // the line's point order.
            foreach (PointF p in line.getAllPoint())
                temps.Add(pic.IRImageLibrary.getPointTemp(Convert.ToInt32(p.X), Convert.ToInt32(p.Y)));
            // Drawn only into an image: a visible control would paint on the report thread, which has no message loop.
            using (ZedGraphControl zed = new ZedGraphControl { Width = 800, Height = 500, Visible = false })
            {
                // The chart is snapshotted with GetImage inside the using block, before the
                // control is disposed. The returned image belongs to the caller.
                myZedGraph.myGraph.LineGraph(zed, temps, line.Index);
                return zed.GetImage();
            }
        }

        /// <summary>
        /// 区域的温度分布图
        /// </summary>
        public static System.Drawing.Image Graph(IRPictureBoxLibrary pic, IRRectObj rect, int[,] colors)
        {
            // Raw AD values are collected per pixel, not temperatures. RectGraph also receives the
            // rectangle's max and min temperature and the colour table.
            List<int> ads = new List<int>();
            foreach (PointF p in rect.getAllPoint())
                ads.Add(pic.IRImageLibrary.PointToAD(Convert.ToInt32(p.X), Convert.ToInt32(p.Y)));
            // Drawn only into an image: a visible control would paint on the report thread, which has no message loop.
            using (ZedGraphControl zed = new ZedGraphControl { Width = 800, Height = 500, Visible = false })
            {
                myZedGraph.myGraph.RectGraph(zed, ads, rect.Tempobj.MaxTemp, rect.Tempobj.MinTemp, colors, rect.Index);
                return zed.GetImage();
            }
        }

        /// <summary>
        /// PDF极速模式：注释取自comment字典(RTFfast的PDF版)
        /// </summary>
        private void PDFfast(Document document, Dictionary<string, RmaImage> dic, Dictionary<string, string> comment)
        {
            // Only images whose IRImagePath is a key in comment get their Comment replaced; the
            // others keep their current value. The RmaImage objects in dic are changed in place.
            foreach (RmaImage image in dic.Values)
            {
                if (comment.ContainsKey(image.IRImagePath))
                    image.Comment = comment[image.IRImagePath];
            }
            WpfPDFfast(document, dic);
            // Invoke runs the increment on the thread that owns the progress control and blocks
            // until it has run. The full 100 is added once, after every page is written.
            frmRMA.pro.Invoke(new Action(() => { frmRMA.pro.Increment(100); }));
        }
    }

    /// <summary>
    /// 报告用红外图：ImageControl(放大图、最高最低温标记、色条)绘制成位图
    /// </summary>
    public class DrawIRImageClass
    {
        /// <summary>
        /// The bitmap matches the control's size and is returned to the caller to own. The control
        /// is disposed as soon as it has drawn itself.
        /// </summary>
        public Bitmap DrawIRImage(IRPictureBoxLibrary pic, string unit)
        {
            using (ImageControl control = new ImageControl(pic, unit))
            {
                Bitmap bitmap = new Bitmap(control.Width, control.Height);
                control.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, control.Width, control.Height));
                return bitmap;
            }
        }
    }
}
