/*
 * Writes an RTF report with iTextSharp's RtfWriter2 to Templates.Savepath: a cover page, a
 * base-information section, then one page per image in dic. Each image page is built from a single
 * reused IRPictureBoxLibrary. It holds the rendered thermal view beside a visible image, a
 * 4-column information table whose layout depends on Templates.type, and the comment from the
 * comment dictionary keyed by IR path. It also has an advanced section with an overlay image, one
 * chart per line and rectangle and detail tables per object kind. After the loop the same Base64
 * subject metadata as the other report method is attached, and the progress form is closed on
 * success and on error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using iTextSharp.text;
using System.Drawing;
using IRMeterLibrary;
using iTextSharp.text.rtf;
using static IRMeterLibrary.IR160struct;
using IRImageView;
using IRImageView.DrawIRObj;
using System.IO;
using System.Drawing.Imaging;
using iTextSharp.text.rtf.headerfooter;
using ZedGraph;
using Image = iTextSharp.text.Image;
namespace itext_4._2._0
{
    partial class RTFheard
    {
       /// <summary>
       /// dic is walked in its Values order; comment maps an image's IRImagePath to its text, and a
       /// missing key means no comment for that image.
       /// </summary>
       public void CreateRTF3(Dictionary<string,RmaImage> dic, Dictionary<string,string> comment)
        {
            Document document = new Document(PageSize.A4, 50, 50, 50, 50);

            try
            {
                // Holds the empty delegate passed to the progress form at the end of each image.
                Action threadActionBar = null;

                // The font is loaded first because every Fontt call below builds phrases from it.
                baseFont = LoadBaseFont();
                var rtfWriter = RtfWriter2.GetInstance(document, new FileStream(Templates.Savepath, FileMode.Create));
                rtfWriter.GetDocumentSettings().SetDataCacheStyle(1);
                RtfHeaderFooterGroup header = CreateRTFHeard();

                // Header and footer must be set before Open to apply from the first page.
                document.Header = header;
                document.Footer = this.Foot();

                document.Open();
                cover(document);
                document.NewPage();
                RTFBaseInfomation(document);
                // 1-based image number used in the thermal/visible captions, the section headings
                // and the check that suppresses the page break after the last image.
                int count = 1;
                // One picture-box control is created once and reused for every image; each pass
                // opens a file into it and CloseImage releases it at the end of the pass.
                IRPictureBoxLibrary irPictureBoxLibrary1 = new IRPictureBoxLibrary();
                irPictureBoxLibrary1.Width = 600;
                irPictureBoxLibrary1.Height = 600;
                irPictureBoxLibrary1.SizeMode = PictureBoxSizeMode.Zoom;
                irPictureBoxLibrary1.PenLineWidth = 2;
                foreach (var v in dic.Values)
                {
                    RmaImage im = v;
                    // Opening the file fills IRHeader, FilePara, the temperature values and the
                    // object lists that everything below reads, so it must come first.
                    irPictureBoxLibrary1.OpenImage(im.IRImagePath);
                    IR_Header_t irHeader = irPictureBoxLibrary1.IRImageLibrary.IRHeader;
                    File_Para_t filePara = irPictureBoxLibrary1.IRImageLibrary.FilePara;
                    // saveTime is later split on a space into a date part and a time part, so the
                    // time cell reads index 1 of that split.
                    string saveTime = Templates.GetTime(filePara.Save_Time);
                    // The control is drawn off-screen into a bitmap of its own size, converted
                    // with Jpeg and scaled into a 200x200 box; the bitmap is disposed only after
                    // Image.GetInstance has read it.
                    ImageControl ic = new ImageControl(irPictureBoxLibrary1, Templates.TempUnit);
                    Bitmap btemp = new Bitmap(ic.Width, ic.Height);
                    ic.DrawToBitmap(btemp, new System.Drawing.Rectangle(0, 0, ic.Width, ic.Height));
                    Image img = Image.GetInstance(Jpeg(btemp));
                    img.ScaleToFit(200, 200);
                    btemp.Dispose();
                    Cell cell1 = new Cell(img);
                    Cell cell2 = null;
                    // Visible image source in order of preference: the explicit path in the
                    // record, then the visible image carried by the opened IR file, then an empty
                    // cell so the 2x2 grid keeps its shape.
                    if (im.VisibleImagePath != "")
                    {
                        Image img1 = Image.GetInstance(im.VisibleImagePath);
                        img1.ScaleToFit(200, 200);
                        cell2 = new Cell(img1);
                    }
                    else if (irPictureBoxLibrary1.VisibleImage != null)
                    {
                        Image img2 = Image.GetInstance(Jpeg(irPictureBoxLibrary1.VisibleImage));
                        img2.ScaleToFit(200, 200);
                        cell2 = new Cell(img2);
                    }
                    else
                    {
                        cell2 = new Cell();
                    }

                    // Captions append the image number directly, so the third image gets
                    // strThermalImage followed by "3".
                    Cell cell_3 = new Cell(new Phrase(strThermalImage+count, Fontt(3)));
                    Cell cell_4 = new Cell(new Phrase(strVisibleImage+count, Fontt(3)));

                    // Two columns of equal width: the images form the first row and their captions
                    // the second, added in that order.
                    Table tableImage = new Table(2, 2);
                    tableImage.Cellspacing = 0;
                    tableImage.Cellpadding = 2;
                    tableImage.Width = 100f;
                    tableImage.DefaultHorizontalAlignment = Element.ALIGN_CENTER;
                    tableImage.DefaultVerticalAlignment = Element.ALIGN_MIDDLE;
                    int[] widthsImage = new int[] { 50, 50 };
                    tableImage.SetWidths(widthsImage);
                    tableImage.AddCell(cell1);
                    tableImage.AddCell(cell2);
                    tableImage.AddCell(cell_3);
                    tableImage.AddCell(cell_4);

                    Cell cell0 = new Cell(new Phrase(strFileName, Fontt(3)));
                    // Shows only the last segment of the path after '\', e.g.
                    // "dir\sub\IR_0001.irg" gives "IR_0001.irg".
                    Cell cell1_0 = new Cell(new Phrase(im.IRImagePath.Split('\\')[im.IRImagePath.Split('\\').Length - 1], Fontt(1)));
                    Cell cell_0 = new Cell(new Phrase(strAmbient, Fontt(3)));
                    Cell cell1_1;
                    // An ambient value of 0 prints "-"; other values are converted by
                    // Templates.GetTemp and formatted with one optional decimal, so 23.46 prints
                    // "23.5" before the unit.
                    if (irHeader.Env == 0)
                    {
                        cell1_1 = new Cell(new Phrase("-", Fontt(1)));
                    }
                    else
                    {
                        cell1_1 = new Cell(new Phrase(Templates.GetTemp(irHeader.Env).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                    }
                    Cell cell_2 = new Cell(new Phrase(strSaveDate, Fontt(3)));
                    Cell cell1_2 = new Cell(new Phrase(string.Format("{0}", saveTime.Split(' ')[0]), Fontt(1)));
                    Cell cell_4_1 = new Cell(new Phrase(strRelf, Fontt(3)));
                    // Reflected temperature has no zero check and is always printed as a converted
                    // value.
                    Cell cell1_3 = new Cell(new Phrase(Templates.GetTemp(irHeader.Ref_Temp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                    Cell cell_5 = new Cell(new Phrase(strSaveHour, Fontt(3)));
                    Cell cell1_4 = new Cell(new Phrase(string.Format("{0}", saveTime.Split(' ')[1]), Fontt(1)));
                    Cell cell_6 = new Cell(new Phrase(strHum, Fontt(3)));
                    Cell cell1_5;
                    // A humidity of 0 prints "-"; otherwise the raw number is followed by "%",
                    // e.g. 45 gives "45%".
                    if (irHeader.Humid == 0)
                    {
                        cell1_5 = new Cell(new Phrase("-", Fontt(1)));
                    }
                    else
                    {
                        cell1_5 = new Cell(new Phrase(string.Format("{0}%", irHeader.Humid), Fontt(1)));
                    }
                    Cell cell_7 = new Cell(new Phrase(strEmis, Fontt(3)));
                    // Emissivity is stored in hundredths, so 95 prints as 0.95.
                    Cell cell1_6 = new Cell(new Phrase(string.Format("{0}", irHeader.Emiss / 100f), Fontt(1)));
                    Cell cell_9 = new Cell(new Phrase(strDistance, Fontt(3)));
                    Cell cell_9_1 = new Cell(new Phrase(Templates.GetLength(irHeader.Dist).ToString("0.#") + Templates.LengthUnit, Fontt(1)));
                    Cell cell_max_temp = new Cell(new Phrase(strMaxTemp, Fontt(3)));
                    // Max and min come from the library's rectangle values and are used only in
                    // the type 1 layout below.
                    Cell cell_max_temp1 = new Cell(new Phrase(Templates.GetTemp(irPictureBoxLibrary1.IRImageLibrary.RectMaxTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                    Cell cell_min_temp = new Cell(new Phrase(strMinTemp, Fontt(3)));
                    Cell cell_min_temp1 = new Cell(new Phrase(Templates.GetTemp(irPictureBoxLibrary1.IRImageLibrary.RectMinTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                    // Blank filler so a hidden value still occupies its column and the 4-column
                    // rows stay aligned.
                    Cell cell_null = new Cell(new Phrase(""));
                    // Four columns holding label/value pairs, two pairs per row, with widths 25,
                    // 32, 30 and 12.
                    Table tableInfo = new Table(4);
                    tableInfo.Width = 100f;
                    tableInfo.Cellspacing = 0;
                    tableInfo.Cellpadding = 2;
                    tableInfo.DefaultHorizontalAlignment = Element.ALIGN_LEFT;
                    int[] widths2 = new int[] { 25, 32, 30, 12 };
                    tableInfo.SetWidths(widths2);
                    // Type 1 adds 20 cells (5 rows), including max and min, each replaced by the
                    // blank cell when its Show flag is off; any other type adds 16 cells (4 rows)
                    // without max and min.
                    if (Templates.type == 1)
                    {
                        tableInfo.AddCell(cell0);
                        tableInfo.AddCell(cell1_0);
                        tableInfo.AddCell(cell_7);
                        tableInfo.AddCell(cell1_6);
                        tableInfo.AddCell(cell_2);
                        tableInfo.AddCell(cell1_2);
                        tableInfo.AddCell(cell_0);
                        tableInfo.AddCell(cell1_1);
                        tableInfo.AddCell(cell_5);
                        tableInfo.AddCell(cell1_4);
                        tableInfo.AddCell(cell_4_1);
                        tableInfo.AddCell(cell1_3);
                        tableInfo.AddCell(cell_max_temp);
                        if (irPictureBoxLibrary1.ShowRectMaxTemp)
                            tableInfo.AddCell(cell_max_temp1);
                        else
                            tableInfo.AddCell(cell_null);

                        tableInfo.AddCell(cell_6);
                        tableInfo.AddCell(cell1_5);
                        tableInfo.AddCell(cell_min_temp);
                        if (irPictureBoxLibrary1.ShowRectMinTemp)
                            tableInfo.AddCell(cell_min_temp1);
                        else
                            tableInfo.AddCell(cell_null);
                        tableInfo.AddCell(cell_9);
                        tableInfo.AddCell(cell_9_1);
                        // The image table is added here in both layouts, while the info table is
                        // added only after its heading below.
                        document.Add(tableImage);
                    }
                    else
                    {
                        tableInfo.AddCell(cell0);
                        tableInfo.AddCell(cell1_0);
                        tableInfo.AddCell(cell_0);
                        tableInfo.AddCell(cell1_1);
                        tableInfo.AddCell(cell_2);
                        tableInfo.AddCell(cell1_2);
                        tableInfo.AddCell(cell_4_1);
                        tableInfo.AddCell(cell1_3);
                        tableInfo.AddCell(cell_5);
                        tableInfo.AddCell(cell1_4);
                        tableInfo.AddCell(cell_6);
                        tableInfo.AddCell(cell1_5);
                        tableInfo.AddCell(cell_7);
                        tableInfo.AddCell(cell1_6);
                        tableInfo.AddCell(cell_9);
                        tableInfo.AddCell(cell_9_1);

                        document.Add(tableImage);

                    }
                    // Two empty paragraphs give vertical spacing between the image table and the
                    // heading.
                    for (int i = 0; i < 2; i++)
                    {
                        document.Add(new Paragraph());
                    }
                    // Heading is strGeneral, a space and the image number.
                    Paragraph p1 = new Paragraph(string.Format("{0} {1}",strGeneral, count), Fontt(3));
                    document.Add(p1);
                    document.Add(tableInfo);
                    for (int i = 0; i < 2; i++)
                    {
                        Paragraph p = new Paragraph();
                        document.Add(p);
                    }
                    Paragraph p4;
                    // The comment text follows the strComments label directly; with no entry only
                    // the label is printed.
                    if (comment.ContainsKey(im.IRImagePath))
                        p4 = new Paragraph(string.Format("{0}{1}",strComments,comment[im.IRImagePath]), Fontt(1));
                    else
                        p4 = new Paragraph(strComments, Fontt(1));
                    document.Add(p4);
                    document.Add(new Paragraph(" "));//空行
                    document.Add(new Paragraph(strAdvanced, Fontt(3)));
                    // The picture box's temperature type follows the unit string before the
                    // overlay image and charts are drawn; a unit other than these three leaves the
                    // type unchanged.
                    if (Templates.TempUnit == "°C") irPictureBoxLibrary1.IrTempType = IRImageView.TempType.C;
                    if (Templates.TempUnit == "°F") irPictureBoxLibrary1.IrTempType = IRImageView.TempType.F;
                    if (Templates.TempUnit == "K") irPictureBoxLibrary1.IrTempType = IRImageView.TempType.K;

                    int[,] pixelValue;
                    List<IRPointObj> listPoint;
                    List<IRLineObj> listLine;
                    List<IRRectObj> listRect;
                    List<IRPointToPointObj> listPointToPoint;
                    // The pixel array is passed to the rectangle charts below.
                    pixelValue = irPictureBoxLibrary1.IRImageLibrary.ColorArray;
                    listPoint = irPictureBoxLibrary1.ListPoint;
                    listLine = irPictureBoxLibrary1.ListLine;
                    listRect = irPictureBoxLibrary1.ListRect;
                    listPointToPoint = irPictureBoxLibrary1.ListPointToPoint;
                    // Each object list is ordered by Index compared as an int, so indices 10 and 2
                    // come out as 2 then 10; an Index that Convert.ToInt32 cannot read throws and
                    // ends in the catch block.
                    listPoint.Sort(delegate(IRPointObj a, IRPointObj b)
                    {
                        int temp1 = Convert.ToInt32(a.Index);
                        int temp2 = Convert.ToInt32(b.Index);
                        return temp1.CompareTo(temp2);
                    });
                    listLine.Sort(delegate(IRLineObj a, IRLineObj b)
                    {
                        int temp1 = Convert.ToInt32(a.Index);
                        int temp2 = Convert.ToInt32(b.Index);
                        return temp1.CompareTo(temp2);
                    });
                    listRect.Sort(delegate(IRRectObj a, IRRectObj b)
                    {
                        int temp1 = Convert.ToInt32(a.Index);
                        int temp2 = Convert.ToInt32(b.Index);
                        return temp1.CompareTo(temp2);
                    });
                    listPointToPoint.Sort(delegate(IRPointToPointObj a, IRPointToPointObj b)
                    {
                        int temp1 = Convert.ToInt32(a.Index);
                        int temp2 = Convert.ToInt32(b.Index);
                        return temp1.CompareTo(temp2);
                    });
                    // The overlay image, charts and detail tables appear only if the file holds at
                    // least one object; otherwise the advanced heading stands alone.
                    if (listPoint.Count != 0 || listLine.Count != 0 || listRect.Count != 0 || listPointToPoint.Count != 0)
                    {
                        // A single-column table stacking the overlay image, one chart per line and
                        // then one chart per rectangle; points and point-to-point objects get no
                        // chart.
                        Table tabel = new Table(1);
                        tabel.Width = 100;
                        tabel.Padding = 5;
                        tabel.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        tabel.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                        // The overlay bitmap is disposed once it has been converted into the PDF
                        // image.
                        Bitmap btemp2 = irPictureBoxLibrary1.GetIRDrawImage();
                        Image img11 = Image.GetInstance(Jpeg(btemp2));
                        img11.ScaleToFit(250, 200);
                        tabel.AddCell(new Cell(img11));
                        btemp2.Dispose();
                        foreach (IRLineObj line in listLine)
                        {
                            IRLineObj m = line;
                            // Each chart image is disposed after conversion, as the overlay bitmap
                            // is.
                            System.Drawing.Image img1 = Graph(irPictureBoxLibrary1, m);
                            Image imgChart = Image.GetInstance(Jpeg(img1));
                            imgChart.ScaleToFit(250, 200);
                            tabel.AddCell(new Cell(imgChart));
                            img1.Dispose();
                        }
                        foreach (IRRectObj rect in listRect)
                        {
                            System.Drawing.Image img1 = Graph(irPictureBoxLibrary1, rect, pixelValue);
                            Image imgChart = Image.GetInstance(Jpeg(img1));
                            imgChart.ScaleToFit(250, 200);
                            tabel.AddCell(new Cell(imgChart));
                            img1.Dispose();
                        }
                        document.Add(tabel);
                        document.Add(new Paragraph(" "));//空行
                        // Details heading is strDetails, a space, the image number and a colon.
                        document.Add(new Phrase(string.Format("{0} {1}:",strDetails, count), Fontt(3)));
                        document.Add(new Paragraph(" "));
                        if (listPoint.Count != 0)
                        {
                            // Seven columns whose widths add up to 100: name, temperature,
                            // emissivity, reflected, ambient, humidity and distance.
                            Table tableAdvancedPoint = new Table(7);
                            int[] widths = new int[] { 16, 24, 12, 14, 14, 10, 10 };
                            tableAdvancedPoint.SetWidths(widths);
                            tableAdvancedPoint.Width = 100;
                            tableAdvancedPoint.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            tableAdvancedPoint.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                            tableAdvancedPoint.AddCell(new Phrase(strObjName, Fontt(3)));
                            tableAdvancedPoint.AddCell(new Phrase(strTemp, Fontt(3)));
                            tableAdvancedPoint.AddCell(new Phrase(strEmis2, Fontt(3)));
                            tableAdvancedPoint.AddCell(new Phrase(strRelf2, Fontt(3)));
                            tableAdvancedPoint.AddCell(new Phrase(strAmbient2, Fontt(3)));
                            tableAdvancedPoint.AddCell(new Phrase(strHum2, Fontt(3)));
                            tableAdvancedPoint.AddCell(new Phrase(strDistance2, Fontt(3)));
                            foreach (IRPointObj point in listPoint)
                            {
                                tableAdvancedPoint.AddCell(new Phrase(string.Format("{0} {1}",strPoint, point.Index), Fontt(1)));
                                // The average is printed when the object's flag is on or when
                                // Templates.type is 2; otherwise a blank cell keeps the row at
                                // seven cells.
                                if (point.Tempobj.ShowAvgTemp || Templates.type == 2)
                                {
                                    tableAdvancedPoint.AddCell(new Phrase(Templates.GetTemp(point.Tempobj.AvgTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                else
                                {
                                    tableAdvancedPoint.AddCell(new Phrase(""));
                                }
                                // The object's own emissivity is formatted with up to two
                                // decimals, so 0.95 prints "0.95" and 0.9 prints "0.9".
                                tableAdvancedPoint.AddCell(new Phrase(point.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                                // Reflected, ambient and humidity come from the file header and
                                // repeat on every row; only emissivity, temperature and distance
                                // are per object.
                                tableAdvancedPoint.AddCell(new Phrase(Templates.GetTemp(irHeader.Ref_Temp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                if (irHeader.Env == 0)
                                {
                                    tableAdvancedPoint.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tableAdvancedPoint.AddCell(new Phrase(Templates.GetTemp(irHeader.Env).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                if (irHeader.Humid == 0)
                                {
                                    tableAdvancedPoint.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tableAdvancedPoint.AddCell(new Phrase(irHeader.Humid + "%", Fontt(1)));
                                }
                                tableAdvancedPoint.AddCell(new Phrase(Templates.GetLength(point.Tempobj.Dist).ToString("0.#") + Templates.LengthUnit, Fontt(1)));
                            }
                            document.Add(tableAdvancedPoint);
                            document.Add(new Paragraph(" "));//空行
                        }
                        // Shared widths for the three 9-column tables below; they add up to 100.
                        int[] widths1 = new int[] { 16, 8, 8, 8, 12, 14, 14, 10, 10 };

                        if (listLine.Count != 0)
                        {
                            Table tableAdvancedLine = new Table(9);
                            tableAdvancedLine.SetWidths(widths1);
                            tableAdvancedLine.Width = 100;
                            tableAdvancedLine.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            tableAdvancedLine.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                            tableAdvancedLine.AddCell(new Phrase(strObjName, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strMaxValue, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strMinValue, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strAvgValue, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strEmis2, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strRelf2, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strAmbient2, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strHum2, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strDistance2, Fontt(3)));
                            foreach (IRLineObj line in listLine)
                            {
                                IRLineObj m = line;
                                tableAdvancedLine.AddCell(new Phrase(string.Format("{0} {1}",strLine, m.Index), Fontt(1)));
                                // Max and min are blank unless their flag is on or Templates.type
                                // is 2; the average is always printed.
                                if (m.Tempobj.ShowMaxTemp || Templates.type == 2)
                                {
                                    tableAdvancedLine.AddCell(new Phrase(Templates.GetTemp(m.Tempobj.MaxTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                else
                                {
                                    tableAdvancedLine.AddCell(new Phrase(""));
                                }
                                if (m.Tempobj.ShowMinTemp || Templates.type == 2)
                                {
                                    tableAdvancedLine.AddCell(new Phrase(Templates.GetTemp(m.Tempobj.MinTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                else
                                {
                                    tableAdvancedLine.AddCell(new Phrase(""));
                                }
                                tableAdvancedLine.AddCell(new Phrase(Templates.GetTemp(m.Tempobj.AvgTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                tableAdvancedLine.AddCell(new Phrase(m.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                                tableAdvancedLine.AddCell(new Phrase(Templates.GetTemp(irHeader.Ref_Temp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                if (irHeader.Env == 0)
                                {
                                    tableAdvancedLine.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tableAdvancedLine.AddCell(new Phrase(Templates.GetTemp(irHeader.Env).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                if (irHeader.Humid == 0)
                                {
                                    tableAdvancedLine.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tableAdvancedLine.AddCell(new Phrase(irHeader.Humid + "%", Fontt(1)));
                                }
                                tableAdvancedLine.AddCell(new Phrase(Templates.GetLength(m.Tempobj.Dist).ToString("0.#") + Templates.LengthUnit, Fontt(1)));
                            }
                            // A blank paragraph separates each detail table from the next.
                            document.Add(tableAdvancedLine);
                            document.Add(new Paragraph(" "));
                        }
                        if (listRect.Count != 0)
                        {
                            Table tableAdvancedRect = new Table(9);
                            tableAdvancedRect.SetWidths(widths1);
                            tableAdvancedRect.Width = 100;
                            tableAdvancedRect.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            tableAdvancedRect.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                            tableAdvancedRect.AddCell(new Phrase(strObjName, Fontt(3)));
                            tableAdvancedRect.AddCell(new Phrase(strMaxValue, Fontt(3)));
                            tableAdvancedRect.AddCell(new Phrase(strMinValue, Fontt(3)));
                            tableAdvancedRect.AddCell(new Phrase(strAvgValue, Fontt(3)));
                            tableAdvancedRect.AddCell(new Phrase(strEmis2, Fontt(3)));
                            tableAdvancedRect.AddCell(new Phrase(strRelf2, Fontt(3)));
                            tableAdvancedRect.AddCell(new Phrase(strAmbient2, Fontt(3)));
                            tableAdvancedRect.AddCell(new Phrase(strHum2, Fontt(3)));
                            tableAdvancedRect.AddCell(new Phrase(strDistance2, Fontt(3)));
                            foreach (IRRectObj rect in listRect)
                            {
                                // Rectangles are labelled strArea plus their index.
                                tableAdvancedRect.AddCell(new Phrase(string.Format("{0} {1}", strArea, rect.Index), Fontt(1)));
                                if (rect.Tempobj.ShowMaxTemp || Templates.type == 2)
                                {
                                    tableAdvancedRect.AddCell(new Phrase(Templates.GetTemp(rect.Tempobj.MaxTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                else
                                {
                                    tableAdvancedRect.AddCell(new Phrase(""));
                                }
                                if (rect.Tempobj.ShowMinTemp || Templates.type == 2)
                                {
                                    tableAdvancedRect.AddCell(new Phrase(Templates.GetTemp(rect.Tempobj.MinTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                else
                                {
                                    tableAdvancedRect.AddCell(new Phrase(""));
                                }
                                tableAdvancedRect.AddCell(new Phrase(Templates.GetTemp(rect.Tempobj.AvgTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                tableAdvancedRect.AddCell(new Phrase(rect.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                                tableAdvancedRect.AddCell(new Phrase(Templates.GetTemp(irHeader.Ref_Temp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                if (irHeader.Env == 0)
                                {
                                    tableAdvancedRect.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tableAdvancedRect.AddCell(new Phrase(Templates.GetTemp(irHeader.Env).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                if (irHeader.Humid == 0)
                                {
                                    tableAdvancedRect.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tableAdvancedRect.AddCell(new Phrase(irHeader.Humid + "%", Fontt(1)));
                                }
                                tableAdvancedRect.AddCell(new Phrase(Templates.GetLength(rect.Tempobj.Dist).ToString("0.#") + Templates.LengthUnit, Fontt(1)));
                            }
                            document.Add(tableAdvancedRect);
                            document.Add(new Paragraph(" "));
                        }
                        if (listPointToPoint.Count != 0)
                        {
                            // The point-to-point table reuses the line table's layout and widths.
                            // The columns under the start, end and difference headings are filled
                            // from the object's MaxTemp, MinTemp and AvgTemp, in that order.
                            Table tableAdvancedLine = new Table(9);
                            tableAdvancedLine.SetWidths(widths1);
                            tableAdvancedLine.Width = 100;
                            tableAdvancedLine.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            tableAdvancedLine.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                            tableAdvancedLine.AddCell(new Phrase(strObjName, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strStart, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strEnd, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strTempDiffValue, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strEmis2, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strRelf2, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strAmbient2, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strHum2, Fontt(3)));
                            tableAdvancedLine.AddCell(new Phrase(strDistance2, Fontt(3)));
                            foreach (IRPointToPointObj point in listPointToPoint)
                            {
                                tableAdvancedLine.AddCell(new Phrase(string.Format("{0} {1}", strTempDiff, point.Index), Fontt(1)));
                                if (point.Tempobj.ShowMaxTemp || Templates.type == 2)
                                {
                                    tableAdvancedLine.AddCell(new Phrase(Templates.GetTemp(point.Tempobj.MaxTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                else
                                {
                                    tableAdvancedLine.AddCell(new Phrase(""));
                                }
                                if (point.Tempobj.ShowMinTemp || Templates.type == 2)
                                {
                                    tableAdvancedLine.AddCell(new Phrase(Templates.GetTemp(point.Tempobj.MinTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                else
                                {
                                    tableAdvancedLine.AddCell(new Phrase(""));
                                }
                                tableAdvancedLine.AddCell(new Phrase(Templates.GetTemp(point.Tempobj.AvgTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                tableAdvancedLine.AddCell(new Phrase(point.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                                tableAdvancedLine.AddCell(new Phrase(Templates.GetTemp(irHeader.Ref_Temp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                if (irHeader.Env == 0)
                                {
                                    tableAdvancedLine.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tableAdvancedLine.AddCell(new Phrase(Templates.GetTemp(irHeader.Env).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                if (irHeader.Humid == 0)
                                {
                                    tableAdvancedLine.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tableAdvancedLine.AddCell(new Phrase(irHeader.Humid + "%", Fontt(1)));
                                }
                                tableAdvancedLine.AddCell(new Phrase(Templates.GetLength(point.Tempobj.Dist).ToString("0.#") + Templates.LengthUnit, Fontt(1)));
                            }
                            // This is the last detail table, so no spacing paragraph follows it.
                            document.Add(tableAdvancedLine);
                        }
                    }
                    // A page break is added between images only: once count equals dic.Count the
                    // last image ends the content without an empty trailing page.
                    if (count != dic.Count)
                    {
                        document.NewPage();
                    }
                    // Releases the file before the next pass opens another one into the same
                    // control.
                    irPictureBoxLibrary1.CloseImage();
                    // The empty delegate runs no work; Invoke only waits until the progress form's
                    // thread has run it.
                    frmRMA.pro.Invoke(threadActionBar = () => { });
                    count++;
                }
                // Builds the same subject metadata as the other report method: logo, company,
                // customer, equipment and an encoded per-image list.
                string type = "";
                string logo = "";
                string com = "";
                string cus = "";
                string ins = "";
                if (Templates.Logo != null)
                {
                    System.Drawing.Image img = Templates.Logo;
                    logo = Convert.ToBase64String(Templates.ImageToBytes(img));
                }
                string desc = "";
                foreach (var v in dic.Values)
                {
                    RmaImage im = v;
                    if (comment.ContainsKey(im.IRImagePath))
                        desc += string.Format("irPath={0},visiblePath={1},comment={2};", im.IRImagePath, im.VisibleImagePath, comment[im.IRImagePath]);
                    else
                        desc += string.Format("irPath={0},visiblePath={1},comment={2};", im.IRImagePath, im.VisibleImagePath, "");
                }
                // The per-image list is Base64-encoded so its ';' and ',' separators do not mix
                // with the outer ';'-separated fields.
                desc = Convert.ToBase64String(Encoding.UTF8.GetBytes(desc));
                com = string.Format("ComName:{0};ComTel:{1};ComEmail:{2};ComCity:{3};ComAddress:{4};ComOperator:{5}",
                    Templates.CompanyName, Templates.CompanyTel, Templates.CompanyEMial,
                    Templates.CompanyCity, Templates.CompanyAddress,
                    Templates.CompanyOperator);
                cus = string.Format("CusName:{0};CusCity:{1};CusAddress:{2};CusEmail:{3};CusFax:{4};CusTel:{5}",
                   Templates.CusName, Templates.CusCity, Templates.CusAddress,
                   Templates.CusEMial, Templates.CusFax, Templates.CusTel);
                ins = string.Format("Manufacturer:{0};Model:{1};SerialNum:{2}",
                    Templates.Manufacturer, Templates.Model, Templates.SerialNum);
                type = string.Format("Type:{0};Title:{1};Font:{2};Logo:{3};{4};{5};{6};{7}",
                    Templates.type, Templates.ProjectName, Templates.fontName, logo, com, cus, ins, desc);
                // The full subject is Base64-encoded once more and wrapped in '<' and '>' before
                // it is stored.
                type = "<" + Convert.ToBase64String(Encoding.UTF8.GetBytes(type)) + ">";
                document.AddSubject(type);
                // The progress form is closed before document.Close writes the file.
                frmRMA.pro.Invoke(new Action(() => { frmRMA.pro.Close(); }));
                document.Close();
            }
            catch(Exception e)
            {
                // On any failure, including a missing image file or an unreadable Index, the form
                // and document are closed and only the message is shown.
                frmRMA.pro.Invoke(new Action(() => { frmRMA.pro.Close(); }));
                document.Close();
                MessageBox.Show(e.Message);
            }
        }
    }
}
