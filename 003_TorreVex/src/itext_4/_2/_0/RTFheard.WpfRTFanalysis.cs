/*
 * Builds PDF reports with iTextSharp. CreatePDF and CreatePDF2 write a title page and then the
 * report body to Templates.Savepath. WpfRTFanalysis adds an analysis section with one block per
 * infrared image. For each image it loads the file into one reused IRPictureBoxLibrary, reads the
 * header, the array and the point, line, rectangle and point-to-point objects, and emits a picture
 * table followed by one table per object kind. Values go through Templates.GetTemp and
 * Templates.GetLength with Templates.TempUnit and LengthUnit appended, so those shared static
 * settings must be set before a call. Both Create methods run on frmRMA's worker thread and close
 * its progress window through Invoke, on success and on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Drawing.Drawing2D;
using System.Drawing;
using IRImageView.DrawIRObj;
using NPOI.HPSF;
using NPOI.POIFS.FileSystem;
using NPOI.SS.Util;
using System.Windows.Forms;
using NPOI.DDF;
using System.Drawing.Printing;
using NPOI.HSSF.Util;
using IRImageView;
using IRMeterLibrary;

namespace itext_4._2._0
{
    partial class RTFheard
    {
        /// <summary>
        /// Adds the analysis section to an already opened document: a heading, then, for each image
        /// in dic that holds at least one measurement object, a picture grid, a numbered details
        /// heading and a table for each object kind present. Images are visited in dic.Values
        /// order.
        /// </summary>
        private static void WpfRTFanalysis(Document document, Dictionary<string, RmaImage> dic)
        {
            // num is the 1-based position of the current image in dic. It drives both the details
            // heading and the page-break test at the end of the loop.
            int num = 1;
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph(strAdvanced, Fontt(3)));
            // One picture box serves the whole loop, and each OpenImage replaces its content. Its
            // size, pen width and size mode are set once here and kept for every image.
            IRPictureBoxLibrary pc = new IRPictureBoxLibrary();
            pc.Width = 600;
            pc.Height = 600;
            pc.PenLineWidth = 2;
            pc.SizeMode = PictureBoxSizeMode.Zoom;
            foreach (RmaImage ria in dic.Values)
            {
                IR160struct.IR_Header_t mIRHeader;
                pc.OpenImage(ria.IRImagePath);
                // Display type and object visibility are set again after each OpenImage, before
                // the header, array and object lists are read below.
                pc.ImageShowType = 0;
                pc.ShowIrObjType = IRObjShowType.All;

                  // Maps the report's unit text to the box's temperature type. Any other text
                  // leaves IrTempType at whatever the previous image or the default left it.
                  switch (Templates.TempUnit)
               {
                   case "°C":
                       pc.IrTempType = TempType.C;
                       break;
                    case "°F":
                        pc.IrTempType = TempType.F;
                        break;
                    case "K":
                        pc.IrTempType = TempType.K;
                       break;
                  }
                // Header of the opened image. Its Ref_Temp, Env and Humid are repeated on every
                // row of every table for this image.
                mIRHeader = pc.IRImageLibrary.IRHeader;
                // ColorArray is passed only to the rectangle overload of Graph; line graphs take
                // just the box and the line.
                int[,] miIRArr = pc.IRImageLibrary.ColorArray;
                List<IRImageView.DrawIRObj.IRPointObj> mListPoint = pc.ListPoint;
                List<IRImageView.DrawIRObj.IRLineObj> mListLine = pc.ListLine;
                List<IRImageView.DrawIRObj.IRRectObj> mListRect = pc.ListRect;
                List<IRImageView.DrawIRObj.IRPointToPointObj> mListPointToPoint = pc.ListPointToPoint;
                // Each object list is sorted by Index compared as an integer, so index 2 comes
                // before 10 even when Index is held as text. The order of graphs in the picture
                // table and of rows in each table follows this sort.
                mListPoint.Sort((IRPointObj a, IRPointObj b) =>
                {
                    Int32 aValue = Convert.ToInt32(a.Index);
                    Int32 bValue = Convert.ToInt32(b.Index);
                    return aValue.CompareTo(bValue);
                });
                mListLine.Sort((IRLineObj a, IRLineObj b) =>
                {
                    Int32 aValue = Convert.ToInt32(a.Index);
                    Int32 bValue = Convert.ToInt32(b.Index);
                    return aValue.CompareTo(bValue);
                });
                mListRect.Sort((IRRectObj a, IRRectObj b) =>
                {
                    Int32 aValue = Convert.ToInt32(a.Index);
                    Int32 bValue = Convert.ToInt32(b.Index);
                    return aValue.CompareTo(bValue);
                });
                mListPointToPoint.Sort((IRPointToPointObj a, IRPointToPointObj b) =>
                {
                    Int32 aValue = Convert.ToInt32(a.Index);
                    Int32 bValue = Convert.ToInt32(b.Index);
                    return aValue.CompareTo(bValue);
                });
                // An image with no points, lines, rectangles or point-to-point objects produces
                // nothing here: no picture, heading, tables or page break. num still advances
                // below.
                if (mListPoint.Count != 0 || mListLine.Count != 0 || mListRect.Count != 0 || mListPointToPoint.Count != 0)
                {
                    // A single-column, full-width table, so each picture gets its own row. The
                    // snapshot comes first, then one graph per line, then one per rectangle. Point
                    // and point-to-point objects get no graph.
                    Table imageTable = new Table(1);
                    imageTable.Width = 100f;
                    imageTable.Padding = 5;
                    imageTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    imageTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                    // The box snapshot from GetIRDrawImage passes through Jpeg before
                    // Image.GetInstance, as every graph below does.
                    iTextSharp.text.Image mOriginalPic = iTextSharp.text.Image.GetInstance(Jpeg(pc.GetIRDrawImage()));
                    // ScaleToFit keeps the aspect ratio inside 250 by 200 points. For example, a
                    // 640x480 picture scales by min(250/640, 200/480) = 0.39, to 250 by about 188.
                    mOriginalPic.ScaleToFit(250f, 200f);
                    imageTable.AddCell(new Cell(mOriginalPic));
                    foreach (IRLineObj point in mListLine)
                    {
                        IRLineObj iRLine = point;
                        iTextSharp.text.Image img2 = iTextSharp.text.Image.GetInstance(Jpeg(Graph(pc,iRLine)));
                        img2.ScaleToFit(250f, 200f);
                        imageTable.AddCell(new Cell(img2));
                    }
                    foreach (IRRectObj img in mListRect)
                    {
                        iTextSharp.text.Image img3 = iTextSharp.text.Image.GetInstance(Jpeg(Graph(pc,img, miIRArr)));
                        img3.ScaleToFit(250f, 200f);
                        imageTable.AddCell(new Cell(img3));
                    }
                    // Pictures come before the details heading and the tables, so the reader sees
                    // the graphs first.
                    document.Add(imageTable);
                    document.Add(new Paragraph(" "));
                    // The heading number is the image's position in dic. If the second image is
                    // skipped, the next block is numbered 3, not 2.
                    document.Add(new Phrase(string.Format("{0} {1}:", strDetails, num), Fontt(3)));
                    document.Add(new Paragraph(" "));
                    if (mListPoint.Count != 0)
                    {
                        Table pointTable = new Table(7);
                        // Relative widths summing to 100, matched in order to the seven header
                        // cells below. The second column, which holds the temperature, is the
                        // widest.
                        int[] w = new int[] { 16, 24, 12, 14, 14, 10, 10 };
                        pointTable.SetWidths(w);
                        pointTable.Width = 100f;
                        pointTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        pointTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                        pointTable.AddCell(new Phrase(strObjName, Fontt(3)));
                        pointTable.AddCell(new Phrase(strTemp, Fontt(3)));
                        pointTable.AddCell(new Phrase(strEmis2, Fontt(3)));
                        pointTable.AddCell(new Phrase(strRelf2, Fontt(3)));
                        pointTable.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        pointTable.AddCell(new Phrase(strHum2,  Fontt(3)));
                        pointTable.AddCell(new Phrase(strDistance2, Fontt(3)));
                        // Each row must add exactly seven cells, counting an empty one for a
                        // hidden value; otherwise later cells would shift into the wrong columns.
                        foreach (IRPointObj item in mListPoint)
                        {
                            pointTable.AddCell(new Phrase(string.Format("{0} {1}", strPoint, item.Index), Fontt(1)));
                            // The average is printed when the object asks for it or when
                            // Templates.type is 2. frmCreateProject sets type 1, so there the
                            // object's own flag decides.
                            if (item.Tempobj.ShowAvgTemp || Templates.type == 2)
                            {
                                pointTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(item.Tempobj.AvgTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                // The empty cell holds the column position. It carries no font
                                // because it has no text.
                                pointTable.AddCell(new Phrase(""));
                            }
                            // Eess is printed with up to two decimals and no unit: 0.95 stays
                            // 0.95, and 1 prints as 1.
                            pointTable.AddCell(new Phrase(item.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            // Temperatures go through Templates.GetTemp, then the "0.#" format (at
                            // most one decimal), then TempUnit: 36.27 becomes 36.3 and 20 stays
                            // 20.
                            pointTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Ref_Temp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            // A header Env of exactly 0 is printed as "-" instead of being
                            // converted. Humid below follows the same rule.
                            if (mIRHeader.Env == 0)
                            {
                                pointTable.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                pointTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Env).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            if (mIRHeader.Humid == 0)
                            {
                                pointTable.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                // Humidity is printed as stored, followed by a percent sign,
                                // without GetTemp or rounding.
                                pointTable.AddCell(new Phrase(string.Format("{0}%", mIRHeader.Humid), Fontt(1)));
                            }
                            // Distance goes through Templates.GetLength, is printed with at most
                            // one decimal, and has LengthUnit appended.
                            pointTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(item.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));
                        }
                        document.Add(pointTable);
                        document.Add(new Paragraph(" "));
                    }
                    // Relative widths shared by the three nine-column tables below. They sum to
                    // 100 and match the nine header cells in order.
                    int[] ws = new int[] { 16, 8, 8, 8, 12, 14, 14, 10, 10 };
                    if (mListLine.Count != 0)
                    {
                        Table lineTable = new Table(9);
                        lineTable.SetWidths(ws);
                        lineTable.Width = 100f;
                        lineTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        lineTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                        lineTable.AddCell(new Phrase(strObjName, Fontt(3)));
                        lineTable.AddCell(new Phrase(strMaxValue, Fontt(3)));
                        lineTable.AddCell(new Phrase(strMinValue, Fontt(3)));
                        lineTable.AddCell(new Phrase(strAvgValue, Fontt(3)));
                        lineTable.AddCell(new Phrase(strEmis2, Fontt(3)));
                        lineTable.AddCell(new Phrase(strRelf2, Fontt(3)));
                        lineTable.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        lineTable.AddCell(new Phrase(strHum2, Fontt(3)));
                        lineTable.AddCell(new Phrase(strDistance2, Fontt(3)));
                        // Each line row adds nine cells in header order, keeping the columns
                        // aligned even when a value is hidden.
                        foreach (IRLineObj item2 in mListLine)
                        {
                            IRLineObj linef = item2;
                            lineTable.AddCell(new Phrase(string.Format("{0} {1}", strLine, linef.Index), Fontt(1)));
                            // Max and min each follow their own Show flag, and Templates.type 2
                            // overrides both. The average column is filled unconditionally.
                            if (linef.Tempobj.ShowMaxTemp || Templates.type == 2)
                            {
                                lineTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(linef.Tempobj.MaxTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                lineTable.AddCell(new Phrase(""));
                            }
                            if (linef.Tempobj.ShowMinTemp || Templates.type == 2)
                            {
                                lineTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(linef.Tempobj.MinTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                lineTable.AddCell(new Phrase(""));
                            }
                            lineTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(linef.Tempobj.AvgTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            lineTable.AddCell(new Phrase(linef.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            // Reflected, ambient, humidity and distance follow the same formatting
                            // and "-" rules as the point table.
                            lineTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Ref_Temp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            if (mIRHeader.Env == 0)
                            {
                                lineTable.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                lineTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Env).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            if (mIRHeader.Humid == 0)
                            {
                                lineTable.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                lineTable.AddCell(new Phrase(string.Format("{0}%", mIRHeader.Humid), Fontt(1)));
                            }
                            lineTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(linef.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));
                        }
                        document.Add(lineTable);
                        document.Add(new Paragraph(" "));
                    }
                    if (mListRect.Count != 0)
                    {
                        Table rectTable = new Table(9);
                        rectTable.SetWidths(ws);
                        rectTable.Width = 100f;
                        rectTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        rectTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                        rectTable.AddCell(new Phrase(strObjName, Fontt(3)));
                        rectTable.AddCell(new Phrase(strMaxValue, Fontt(3)));
                        rectTable.AddCell(new Phrase(strMinValue, Fontt(3)));
                        rectTable.AddCell(new Phrase(strAvgValue, Fontt(3)));
                        rectTable.AddCell(new Phrase(strEmis2, Fontt(3)));
                        rectTable.AddCell(new Phrase(strRelf2, Fontt(3)));
                        rectTable.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        rectTable.AddCell(new Phrase(strHum2, Fontt(3)));
                        rectTable.AddCell(new Phrase(strDistance2, Fontt(3)));
                        // Rectangle rows use the same nine-cell layout and rules as line rows,
                        // labelled with strArea and the object's Index.
                        foreach (IRRectObj item3 in mListRect)
                        {
                            rectTable.AddCell(new Phrase(string.Format("{0} {1}", strArea, item3.Index), Fontt(1)));
                            if (item3.Tempobj.ShowMaxTemp || Templates.type == 2)
                            {
                                rectTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(item3.Tempobj.MaxTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                rectTable.AddCell(new Phrase(""));
                            }
                            if (item3.Tempobj.ShowMinTemp || Templates.type == 2)
                            {
                                rectTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(item3.Tempobj.MinTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                rectTable.AddCell(new Phrase(""));
                            }
                            rectTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(item3.Tempobj.AvgTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            rectTable.AddCell(new Phrase(item3.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            rectTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Ref_Temp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            if (mIRHeader.Env == 0)
                            {
                                rectTable.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                rectTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Env).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            if (mIRHeader.Humid == 0)
                            {
                                rectTable.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                rectTable.AddCell(new Phrase(string.Format("{0}%", mIRHeader.Humid), Fontt(1)));
                            }
                            rectTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(item3.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));
                        }
                        document.Add(rectTable);
                        document.Add(new Paragraph(" "));
                    }
                    if (mListPointToPoint.Count != 0)
                    {
                        Table pointToPointTable = new Table(9);
                        pointToPointTable.SetWidths(ws);
                        pointToPointTable.Width = 100f;
                        pointToPointTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        pointToPointTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                        pointToPointTable.AddCell(new Phrase(strObjName, Fontt(3)));
                        pointToPointTable.AddCell(new Phrase(strStart, Fontt(3)));
                        pointToPointTable.AddCell(new Phrase(strEnd, Fontt(3)));
                        pointToPointTable.AddCell(new Phrase(strTempDiffValue, Fontt(3)));
                        pointToPointTable.AddCell(new Phrase(strEmis2, Fontt(3)));
                        pointToPointTable.AddCell(new Phrase(strRelf2, Fontt(3)));
                        pointToPointTable.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        pointToPointTable.AddCell(new Phrase(strHum2, Fontt(3)));
                        pointToPointTable.AddCell(new Phrase(strDistance2, Fontt(3)));
                        // Point-to-point rows fill the strStart, strEnd and strTempDiffValue
                        // columns from the object's MaxTemp, MinTemp and AvgTemp. The first two
                        // are gated by ShowMaxTemp and ShowMinTemp, with Templates.type 2
                        // overriding both.
                        foreach (IRPointToPointObj item4 in mListPointToPoint)
                        {
                            pointToPointTable.AddCell(new Phrase(string.Format("{0} {1}", strTempDiff, item4.Index), Fontt(1)));
                            if (item4.Tempobj.ShowMaxTemp || Templates.type == 2)
                            {
                                pointToPointTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(item4.Tempobj.MaxTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                pointToPointTable.AddCell(new Phrase(""));
                            }
                            if (item4.Tempobj.ShowMinTemp || Templates.type == 2)
                            {
                                pointToPointTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(item4.Tempobj.MinTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                pointToPointTable.AddCell(new Phrase(""));
                            }
                            pointToPointTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(item4.Tempobj.AvgTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            pointToPointTable.AddCell(new Phrase(item4.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            pointToPointTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Ref_Temp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            if (mIRHeader.Env == 0)
                            {
                                pointToPointTable.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                pointToPointTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Env).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            if (mIRHeader.Humid == 0)
                            {
                                pointToPointTable.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                pointToPointTable.AddCell(new Phrase(string.Format("{0}%", mIRHeader.Humid), Fontt(1)));
                            }
                            pointToPointTable.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(item4.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));
                        }
                        // Unlike the other three tables, no spacer paragraph follows this one.
                        document.Add(pointToPointTable);
                    }
                    // A new page follows every shown block unless this image is the last entry of
                    // dic. If the trailing images are skipped, the last shown block still ends
                    // with a page break.
                    if (num != dic.Count)
                    {
                        document.NewPage();
                    }
                }
                // num advances for every image, shown or skipped, so it always equals the image's
                // position in dic.
                num++;
            }
        }

        /// <summary>
        /// Writes the fast PDF report to Templates.Savepath: a title page, then PDFfast for dic and
        /// comment. Errors end in a message box rather than an exception to the caller.
        /// </summary>
        public void CreatePDF(Dictionary<string, RmaImage> dic, Dictionary<string, string> comment)
        {
            // A4 page with 50-point margins on all four sides.
            Document document = new Document(PageSize.A4, 50f, 50f, 50f, 50f);
            try
            {
                // baseFont is shared class state. It is loaded here, before HeadTable, Foot and
                // Fontt are called below.
                baseFont = LoadBaseFont();
                // FileMode.Create overwrites any existing file at Savepath. The writer must be
                // attached to the document before Open so that content reaches the stream.
                PdfWriter instance = PdfWriter.GetInstance(document, new FileStream(Templates.Savepath, FileMode.Create));
                // Header and footer are assigned before Open so they apply from the first page,
                // including the title page.
                HeaderFooter header = new HeaderFooter(HeadTable(), false);
                header.Border = 0;
                document.Header = header;
                document.Footer = Foot();
                document.Open();
                // Twenty blank paragraphs push the project name down the title page. Alignment 1
                // is centre alignment in iTextSharp.
                int num = 0;
                while (num < 20)
                {
                    Paragraph para = new Paragraph(" ");
                    document.Add(para);
                    num++;
                }
                Paragraph phrase = new Paragraph(Templates.ProjectName, Fontt(2)) { Alignment = 1 };
                document.Add(phrase);
                // The body starts on a fresh page after the title.
                document.NewPage();
                PDFfast(document, dic, comment);
                // The progress window belongs to the UI thread, so it is closed through Invoke.
                // Here it closes before document.Close.
                frmRMA.pro.Invoke(new Action(() => { frmRMA.pro.Close(); }));
                document.Close();
            }
            catch (System.Exception exception)
            {
                // On failure, the progress window is closed and the document is closed, then the
                // message is shown. The exception is not rethrown, so the worker thread ends
                // normally.
                frmRMA.pro.Invoke(new Action(() => { frmRMA.pro.Close(); }));
                document.Close();
                MessageBox.Show(exception.Message);
            }
        }
        /// <summary>
        /// Standard PDF report in one document, built on frmRMA's worker thread: title page, base
        /// information, the fast section, then the PDFanalysis section on a new page.
        /// </summary>
        public void CreatePDF2(Dictionary<string, RmaImage> dic, Dictionary<string, string> comment)
        {
            Document document = new Document(PageSize.A4, 50f, 50f, 50f, 50f);
            try
            {
                // A Maximum of 200 doubles the room on the bar. With frmRMA's Step of 100 divided
                // by the image count (25 for four images), eight steps fill the bar instead of
                // four.
                frmRMA.pro.Invoke(new Action(() => { frmRMA.pro.progressBar1.Maximum = 200; }));

                baseFont = LoadBaseFont();
                PdfWriter instance = PdfWriter.GetInstance(document, new FileStream(Templates.Savepath, FileMode.Create));
                HeaderFooter header = new HeaderFooter(HeadTable(), false);
                header.Border = 0;
                document.Header = header;
                document.Footer = Foot();
                document.Open();
                int num = 0;
                while (num < 20)
                {
                    Paragraph para = new Paragraph(" ");
                    document.Add(para);
                    num++;
                }
                Paragraph phrase = new Paragraph(Templates.ProjectName, Fontt(2)) { Alignment = 1 };
                document.Add(phrase);
                document.NewPage();
                // Base information comes directly after the title page, ahead of the fast section.
                PDFBaseInformation(document);
                PDFfast(document, dic, comment);
                // PDFanalysis always starts on its own page.
                document.NewPage();
                PDFanalysis(document, dic);
                // Here the document is closed before the progress window, the reverse of the order
                // in CreatePDF.
                document.Close();
                frmRMA.pro.Invoke(new Action(() => { frmRMA.pro.Close(); }));
            }
            catch (System.Exception exception)
            {
                frmRMA.pro.Invoke(new Action(() => { frmRMA.pro.Close(); }));
                document.Close();
                MessageBox.Show(exception.Message);
            }
        }
    }
}
