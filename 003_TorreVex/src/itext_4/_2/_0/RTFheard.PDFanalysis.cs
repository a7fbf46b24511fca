/*
 * For each infrared image in the dictionary, the image is loaded into one reused off-screen
 * picture-box control, and its header and its four kinds of measurement objects are read: points,
 * lines, rectangles and point-to-point pairs. An image with at least one object adds a one-column
 * table to the document, holding the drawn image plus one graph per line and per rectangle. A
 * table of readings follows for each object kind present. Shared static state drives the
 * formatting: Templates sets units and conversions, and Fontt and the str label fields set fonts
 * and text. Each image must be opened before its data is read and closed at the end of its
 * iteration, and the progress bar on frmRMA advances once per dictionary entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;

using iTextSharp.text;
using iTextSharp.text.pdf;
using static IRMeterLibrary.IR160struct;

namespace itext_4._2._0
{
    internal partial class RTFheard
    {
        //PDF数据分析部分
        private static void PDFanalysis(Document document, Dictionary<string, RmaImage> dic)
        {
            // The section heading is written once, before any image, whether or not any image
            // later produces content.
            document.Add(new Phrase(strAdvanced, Fontt(3)));
            // One control is configured here and reused for every image, so settings made inside
            // the loop carry over from one image to the next.
            IRImageView.IRPictureBoxLibrary picboxlib = new IRImageView.IRPictureBoxLibrary();
            picboxlib.Width = 600;
            picboxlib.Height = 600;
            picboxlib.PenLineWidth = 2;
            picboxlib.SizeMode = PictureBoxSizeMode.Zoom;
            // One-based position of the current entry in the dictionary's enumeration; it numbers
            // the details heading and decides the page break, and it advances for skipped images
            // too.
            int count = 1;
            foreach (RmaImage img in dic.Values)
            {
                #region 数据导出赋值
                // Opening must come first, because the header, colour array and object lists read
                // below come from the image that is currently open.
                picboxlib.OpenImage(img.IRImagePath);
                picboxlib.ImageShowType = 0;
                picboxlib.ShowIrObjType = IRImageView.IRObjShowType.All;
                // An unrecognised unit string changes nothing, so IrTempType keeps whatever value
                // it had, including the value left by the previous image.
                switch (Templates.TempUnit)
                {
                    case "°C":
                        picboxlib.IrTempType = IRImageView.TempType.C;
                        break;
                    case "°F":
                        picboxlib.IrTempType = IRImageView.TempType.F;
                        break;
                    case "K":
                        picboxlib.IrTempType = IRImageView.TempType.K;
                        break;
                    default:
                        break;
                }
                // The header supplies the reflected temperature, ambient temperature and humidity
                // that are repeated in every row of every table for this image.
                IR_Header_t irheader = picboxlib.IRImageLibrary.IRHeader;
                // The colour array is only passed to the rectangle graphs further down.
                int[,] getColorArray = picboxlib.IRImageLibrary.ColorArray;
                // Sort reorders these lists in place, so the graphs and the table rows both follow
                // ascending Index order.
                List<IRImageView.DrawIRObj.IRPointObj> irpoints = picboxlib.ListPoint;
                List<IRImageView.DrawIRObj.IRLineObj> irlines = picboxlib.ListLine;
                List<IRImageView.DrawIRObj.IRRectObj> irrects = picboxlib.ListRect;
                List<IRImageView.DrawIRObj.IRPointToPointObj> irpointTopoints = picboxlib.ListPointToPoint;
                // Index goes through Convert.ToInt32 so that ordering is numeric: if Index holds
                // text such as "2" and "10", "2" sorts first, whereas a text comparison would put
                // "10" first. A value that cannot be converted throws and stops the whole report.
                irpoints.Sort((IRImageView.DrawIRObj.IRPointObj a, IRImageView.DrawIRObj.IRPointObj b) =>
                {
                    int ai = Convert.ToInt32(a.Index);
                    int bi = Convert.ToInt32(b.Index);
                    return ai.CompareTo(bi);
                });
                // Same numeric Index ordering as for points, applied to the line objects.
                irlines.Sort((IRImageView.DrawIRObj.IRLineObj a, IRImageView.DrawIRObj.IRLineObj b) =>
                {
                    int ai = Convert.ToInt32(a.Index);
                    int bi = Convert.ToInt32(b.Index);
                    return ai.CompareTo(bi);
                });
                // Same numeric Index ordering, applied to the rectangle objects.
                irrects.Sort((IRImageView.DrawIRObj.IRRectObj a, IRImageView.DrawIRObj.IRRectObj b) =>
                {
                    int ai = Convert.ToInt32(a.Index);
                    int bi = Convert.ToInt32(b.Index);
                    return ai.CompareTo(bi);
                });
                // Same numeric Index ordering, applied to the point-to-point objects.
                irpointTopoints.Sort((IRImageView.DrawIRObj.IRPointToPointObj a, IRImageView.DrawIRObj.IRPointToPointObj b) =>
                {
                    int ai = Convert.ToInt32(a.Index);
                    int bi = Convert.ToInt32(b.Index);
                    return ai.CompareTo(bi);
                });
                #endregion
                // An image with no objects of any kind writes nothing and causes no page break,
                // but it still falls through to CloseImage, the progress step and the count
                // increment.
                if (irpoints.Count != 0 || irrects.Count != 0 || irlines.Count != 0 || irpointTopoints.Count != 0)
                {
                    // With a single column, each image sits in its own row: first the drawn image,
                    // then one graph per line, then one per rectangle. Points and point-to-point
                    // objects get no graph.
                    PdfPTable pdfTableImg = new PdfPTable(1);
                    pdfTableImg.WidthPercentage = 100f;
                    pdfTableImg.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    pdfTableImg.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
                    pdfTableImg.DefaultCell.Padding = 3;

                    // The bitmap is converted to JPEG via Jpeg before iText wraps it. It is
                    // disposed only after the cell has been built from that converted form.
                    Bitmap irimgBmp = picboxlib.GetIRDrawImage();
                    iTextSharp.text.Image irImg = iTextSharp.text.Image.GetInstance(Jpeg(irimgBmp));
                    // ScaleToFit keeps the aspect ratio within a 250 by 200 box. For example, a
                    // 640 by 480 bitmap gets the smaller factor, 250/640 ≈ 0.39, and becomes 250
                    // by 187.5.
                    irImg.ScaleToFit(250, 200);
                    PdfPCell irImgCell = new PdfPCell(irImg);
                    irImgCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    irImgCell.VerticalAlignment = Element.ALIGN_TOP;
                    irImgCell.Padding = 5;
                    pdfTableImg.AddCell(irImgCell);
                    irimgBmp.Dispose();

                    foreach (IRImageView.DrawIRObj.IRLineObj line in irlines)
                    {
                        var lines = line;
                        // This overload of Graph takes the control and a single line object and
                        // returns an image that is scaled and placed exactly like the main
                        // picture.
                        System.Drawing.Image tempGraph = Graph(picboxlib, lines);
                        irImg = iTextSharp.text.Image.GetInstance(Jpeg(tempGraph));
                        irImg.ScaleToFit(250, 200);
                        irImgCell = new PdfPCell(irImg);
                        irImgCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        irImgCell.VerticalAlignment = Element.ALIGN_TOP;
                        irImgCell.Padding = 5;
                        pdfTableImg.AddCell(irImgCell);
                        tempGraph.Dispose();
                    }
                    foreach (IRImageView.DrawIRObj.IRRectObj re in irrects)
                    {
                        // The rectangle overload of Graph also receives the image's colour array,
                        // read earlier from the open image.
                        System.Drawing.Image tempGraph = Graph(picboxlib, re, getColorArray);
                        irImg = iTextSharp.text.Image.GetInstance(Jpeg(tempGraph));
                        irImg.ScaleToFit(250, 200);
                        irImgCell = new PdfPCell(irImg);
                        irImgCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        irImgCell.VerticalAlignment = Element.ALIGN_TOP;
                        irImgCell.Padding = 5;
                        pdfTableImg.AddCell(irImgCell);
                        tempGraph.Dispose();
                    }
                    // The picture table goes in before any data table, and the blank paragraph
                    // separates it from the details heading.
                    document.Add(pdfTableImg);
                    document.Add(new Paragraph(" "));
                    // The heading is numbered with count, so skipped images leave gaps in the
                    // numbering. For example, if entry 2 has no objects, the headings read 1 then
                    // 3.
                    document.Add(new Phrase(string.Format("{0} {1}:", strDetails, count), Fontt(3)));
                    if (irpoints.Count != 0)
                    {


                        // Seven columns whose relative widths 16, 24, 12, 14, 14, 10 and 10 sum to
                        // 100. The header row below must add exactly seven cells in the same order
                        // as each data row.
                        PdfPTable point = new PdfPTable(7);
                        int[] pointwidths = { 16, 24, 12, 14, 14, 10, 10 };
                        point.SetWidths(pointwidths);
                        point.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        point.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
                        point.WidthPercentage = 100;
                        point.AddCell(new Phrase(strObjName, Fontt(3)));
                        point.AddCell(new Phrase(strTemp, Fontt(3)));
                        point.AddCell(new Phrase(strEmis2, Fontt(3)));
                        point.AddCell(new Phrase(strRelf2, Fontt(3)));
                        point.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        point.AddCell(new Phrase(strHum2, Fontt(3)));
                        point.AddCell(new Phrase(strDistance2, Fontt(3)));
                        foreach (IRImageView.DrawIRObj.IRPointObj points in irpoints)
                        {
                            point.AddCell(new Phrase(string.Format("{0} {1}", strPoint, points.Index), Fontt(1)));
                            // The average is printed when the object's ShowAvgTemp flag is set or
                            // when Templates.type is 2. Otherwise an empty cell is still added, so
                            // the row keeps exactly seven cells and later columns do not shift.
                            if (points.Tempobj.ShowAvgTemp || Templates.type == 2)
                            {
                                // GetTemp converts the stored value to the report unit, and "0.#"
                                // keeps at most one decimal, so 23.46 becomes "23.5" and 23.0
                                // becomes "23".
                                point.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(points.Tempobj.AvgTemp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            }
                            else
                            {
                                point.AddCell(new Phrase(""));
                            }
                            // Emissivity is formatted with up to two decimals, so 0.95 stays
                            // "0.95" and 0.90 becomes "0.9".
                            point.AddCell(new Phrase(points.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            // The reflected temperature comes from the image header, so every
                            // object on the same image shows the same value.
                            point.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(irheader.Ref_Temp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            // An ambient value of exactly 0 is printed as a dash instead of being
                            // converted; any other value goes through GetTemp.
                            if (irheader.Env == 0)
                            {
                                point.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                point.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(irheader.Env).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            }
                            // Humidity of exactly 0 also prints a dash; any other value is printed
                            // as stored, followed by a percent sign, with no conversion.
                            if (irheader.Humid == 0)
                            {
                                point.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                point.AddCell(new Phrase(string.Format("{0}%", irheader.Humid), Fontt(1)));
                            }
                            // Distance is per object, converted by GetLength and labelled with
                            // Templates.LengthUnit, with one decimal at most.
                            point.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(points.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));
                        }
                        document.Add(point);
                        document.Add(new Paragraph(" "));
                    }
                    // These nine relative widths sum to 100 and are shared by the line, rectangle
                    // and point-to-point tables, which all have nine columns.
                    int[] widths = { 16, 8, 8, 8, 12, 14, 14, 10, 10 };
                    if (irlines.Count != 0)
                    {
                        // Line table: name, max, min, average, emissivity, reflected, ambient,
                        // humidity, distance. Each data row below adds exactly nine cells to
                        // match.
                        PdfPTable pdfTable = new PdfPTable(9);
                        pdfTable.SetWidths(widths);
                        pdfTable.WidthPercentage = 100;
                        pdfTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        pdfTable.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
                        pdfTable.AddCell(new Phrase(strObjName, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strMaxValue, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strMinValue, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strAvgValue, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strEmis2, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strRelf2, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strHum2, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strDistance2, Fontt(3)));
                        foreach (IRImageView.DrawIRObj.IRLineObj line in irlines)
                        {
                            var lines = line;
                            pdfTable.AddCell(new Phrase(string.Format("{0} {1}", strLine, lines.Index), Fontt(1)));
                            // Max and min are each gated by their own Show flag, or by
                            // Templates.type being 2, and fall back to an empty cell so the
                            // columns stay aligned.
                            if (lines.Tempobj.ShowMaxTemp || Templates.type == 2)
                            {
                                pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(lines.Tempobj.MaxTemp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            }
                            else
                            {
                                pdfTable.AddCell(new Phrase(""));
                            }
                            if (lines.Tempobj.ShowMinTemp || Templates.type == 2)
                            {
                                pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(lines.Tempobj.MinTemp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            }
                            else
                            {
                                pdfTable.AddCell(new Phrase(""));
                            }
                            // Unlike max and min, the average cell here is always filled, with no
                            // Show flag check.
                            pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(lines.Tempobj.AvgTemp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            pdfTable.AddCell(new Phrase(lines.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(irheader.Ref_Temp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            if (irheader.Env == 0)
                            {
                                pdfTable.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(irheader.Env).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            }
                            if (irheader.Humid == 0)
                            {
                                pdfTable.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                pdfTable.AddCell(new Phrase(string.Format("{0}%", irheader.Humid), Fontt(1)));
                            }
                            pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(lines.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));
                        }
                        document.Add(pdfTable);
                        document.Add(new Paragraph(" "));
                    }
                    // The rectangle table uses the same nine-column layout and the same fill rules
                    // as the line table, with each row labelled by strArea and the index.
                    if (irrects.Count != 0)
                    {
                        PdfPTable pdfTable = new PdfPTable(9);
                        pdfTable.SetWidths(widths);
                        pdfTable.WidthPercentage = 100;
                        pdfTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        pdfTable.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
                        pdfTable.AddCell(new Phrase(strObjName, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strMaxValue, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strMinValue, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strAvgValue, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strEmis2, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strRelf2, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strHum2, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strDistance2, Fontt(3)));
                        foreach (IRImageView.DrawIRObj.IRRectObj rect in irrects)
                        {
                            pdfTable.AddCell(new Phrase(string.Format("{0} {1}", strArea, rect.Index), Fontt(1)));
                            if (rect.Tempobj.ShowMaxTemp || Templates.type == 2)
                            {
                                pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(rect.Tempobj.MaxTemp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            }
                            else
                            {
                                pdfTable.AddCell(new Phrase(""));
                            }
                            if (rect.Tempobj.ShowMinTemp || Templates.type == 2)
                            {
                                pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(rect.Tempobj.MinTemp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            }
                            else
                            {
                                pdfTable.AddCell(new Phrase(""));
                            }
                            pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(rect.Tempobj.AvgTemp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            pdfTable.AddCell(new Phrase(rect.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(irheader.Ref_Temp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            if (irheader.Env == 0)
                            {
                                pdfTable.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(irheader.Env).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            }
                            if (irheader.Humid == 0)
                            {
                                pdfTable.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                pdfTable.AddCell(new Phrase(string.Format("{0}%", irheader.Humid), Fontt(1)));
                            }
                            pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(rect.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));
                        }
                        document.Add(pdfTable);
                        document.Add(new Paragraph(" "));
                    }
                    // The header row here uses the start, end and difference labels, while each
                    // row beneath is filled from the object's MaxTemp, MinTemp and AvgTemp, with
                    // the same flag gating as the line table.
                    if (irpointTopoints.Count != 0)
                    {
                        PdfPTable pdfTable = new PdfPTable(9);
                        pdfTable.SetWidths(widths);
                        pdfTable.WidthPercentage = 100;
                        pdfTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        pdfTable.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
                        pdfTable.AddCell(new Phrase(strObjName, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strStart, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strEnd, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strTempDiffValue, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strEmis2, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strRelf2, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strHum2, Fontt(3)));
                        pdfTable.AddCell(new Phrase(strDistance2, Fontt(3)));
                        foreach (IRImageView.DrawIRObj.IRPointToPointObj pointTOpoint in irpointTopoints)
                        {
                            pdfTable.AddCell(new Phrase(string.Format("{0} {1}", strTempDiff, pointTOpoint.Index), Fontt(1)));
                            if (pointTOpoint.Tempobj.ShowMaxTemp || Templates.type == 2)
                            {
                                pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(pointTOpoint.Tempobj.MaxTemp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            }
                            else
                            {
                                pdfTable.AddCell(new Phrase(""));
                            }
                            if (pointTOpoint.Tempobj.ShowMinTemp || Templates.type == 2)
                            {
                                pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(pointTOpoint.Tempobj.MinTemp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            }
                            else
                            {
                                pdfTable.AddCell(new Phrase(""));
                            }
                            pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(pointTOpoint.Tempobj.AvgTemp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            pdfTable.AddCell(new Phrase(pointTOpoint.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(irheader.Ref_Temp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            if (irheader.Env == 0)
                            {
                                pdfTable.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(irheader.Env).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                            }
                            if (irheader.Humid == 0)
                            {
                                pdfTable.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                pdfTable.AddCell(new Phrase(string.Format("{0}%", irheader.Humid), Fontt(1)));
                            }
                            pdfTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(pointTOpoint.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));
                        }
                        // No spacer paragraph follows this table, since it is the last one written
                        // for the image.
                        document.Add(pdfTable);
                    }
                    // A page break follows every image with content except when this is the last
                    // dictionary entry, checked by position, not by whether content was written.
                    if (count != dic.Count)
                    {
                        document.NewPage();
                    }
                }
                // Closing releases the current image before the next OpenImage call on the same
                // control.
                picboxlib.CloseImage();
                // Invoke runs the increment on the thread that owns the progress control. The step
                // uses integer division, so with 3 images each step is 33 and the total is 99.
                frmRMA.pro.Invoke(new Action(() =>
                {
                    frmRMA.pro.Increment(100 / dic.Count);
                }));
                // The count advances for every entry, including skipped ones, which keeps it
                // aligned with dic.Count for the page-break test.
                count++;
            }
        }
    }
}
