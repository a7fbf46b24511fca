/*
 * Builds the advanced-analysis section of a thermal-image PDF report. For each record in the
 * dictionary it loads the infrared image into one shared picture-box control and reads that
 * image's point, line, area and point-to-point measurement objects. If the image has any objects,
 * it first adds a one-column table holding the annotated image, a chart for each line and a chart
 * for each area. It then adds one details table per object kind. Temperatures and distances pass
 * through Templates for unit conversion and formatting. Records with no objects write nothing, but
 * they still advance the counter that numbers headings and decides page breaks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.rtf;
using System.Drawing;
using ZedGraph;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using IRImageView;
using IRImageView.DrawIRObj;
using IRMeterLibrary;

namespace itext_4._2._0
{
    partial class RTFheard
    {
        /// <summary>
        /// 增值报告
        /// </summary>
        private static void WpfPDFanalysis(Document document, Dictionary<string, RmaImage> dic)
        {
            // Holds the record's 1-based position in dic, not the count of images actually
            // written. It labels each details heading and is compared with dic.Count to decide
            // whether a page break follows.
            int number = 1;
            // The section heading is written once, before any record, so it appears even if no
            // record has objects.
            document.Add(new Phrase(strAdvanced, Fontt(3)));

            // One control is created and reused for every record. Size, pen width and zoom mode
            // are set once here, and each OpenImage call below replaces the image and the object
            // lists it reports.
            IRPictureBoxLibrary irPictureBoxLibrary = new IRPictureBoxLibrary();
            irPictureBoxLibrary.Width = 600;
            irPictureBoxLibrary.Height = 600;
            irPictureBoxLibrary.PenLineWidth = 2;
            irPictureBoxLibrary.SizeMode = PictureBoxSizeMode.Zoom;
            // Only the values are used; the keys are ignored. Record order, and so heading
            // numbers, follow the dictionary's enumeration order.
            foreach (var databaseRecord in dic.Values)
            {
                irPictureBoxLibrary.OpenImage(databaseRecord.IRImagePath);
                // Display type and overlay mode are set after each OpenImage, before the rendered
                // image and the object lists are read.
                irPictureBoxLibrary.ImageShowType = 0;
                //遍历对象
                irPictureBoxLibrary.ShowIrObjType = IRObjShowType.All;

                // Only these three unit strings change IrTempType. Any other string leaves it at
                // the value from the previous record, or at the control's initial value on the
                // first pass.
                switch (Templates.TempUnit)
                {
                    case "°C": irPictureBoxLibrary.IrTempType = TempType.C;
                        break;
                    case "°F": irPictureBoxLibrary.IrTempType = TempType.F;
                        break;
                    case "K": irPictureBoxLibrary.IrTempType = TempType.K;
                        break;
                }

                // The header is read once per image. Its reflected temperature, ambient
                // temperature and humidity fill the same columns in every row of every details
                // table for this image.
                IRMeterLibrary.IR160struct.IR_Header_t irHeader = irPictureBoxLibrary.IRImageLibrary.IRHeader;
                //所有像素值
                int[,] _irColors = irPictureBoxLibrary.IRImageLibrary.ColorArray;
                //获取所有的对象
                List<IRPointObj> listIrPoint = irPictureBoxLibrary.ListPoint;
                // These lists come from the control after OpenImage and are sorted in place below.
                List<IRLineObj> _listLine = irPictureBoxLibrary.ListLine;
                List<IRRectObj> listIrRect = irPictureBoxLibrary.ListRect;
                List<IRPointToPointObj> listIrPointToPoint = irPictureBoxLibrary.ListPointToPoint;

                // Indexes are compared as integers, so indexes 2 and 10 sort as 2, 10 rather than
                // the text order 10, 2. This order drives both the order of the charts and the
                // order of the table rows.
                listIrPoint.Sort(delegate(IRPointObj a, IRPointObj b) { return Convert.ToInt32(a.Index).CompareTo(Convert.ToInt32(b.Index)); });
                _listLine.Sort(delegate(IRLineObj a, IRLineObj b) { return Convert.ToInt32(a.Index).CompareTo(Convert.ToInt32(b.Index)); });
                listIrRect.Sort(delegate(IRRectObj a, IRRectObj b) { return Convert.ToInt32(a.Index).CompareTo(Convert.ToInt32(b.Index)); });
                listIrPointToPoint.Sort(delegate(IRPointToPointObj a, IRPointToPointObj b) { return Convert.ToInt32(a.Index).CompareTo(Convert.ToInt32(b.Index)); });

                // When all four lists are empty, nothing is written for this record, not even a
                // page break. The number still advances further down.
                if (listIrPoint.Count != 0 || listIrRect.Count != 0 || _listLine.Count != 0 || listIrPointToPoint.Count != 0)
                {
                    // A single-column table stacks the annotated image and every chart vertically
                    // across the full page width.
                    PdfPTable taTable = new PdfPTable(1);
                    taTable.WidthPercentage = 100;
                    taTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    taTable.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
                    taTable.DefaultCell.Padding = 3;
                    // The image is rendered with all objects drawn, because ShowIrObjType was set
                    // to All. It is converted with Jpeg before iTextSharp loads it.
                    iTextSharp.text.Image coverImage = iTextSharp.text.Image.GetInstance(Jpeg(irPictureBoxLibrary.GetIRDrawImage()));
                    // ScaleToFit keeps the aspect ratio within 250 by 200 points. For example, a
                    // square image ends up 200 by 200 because the height is the tighter bound.
                    coverImage.ScaleToFit(250f, 200f);
                    PdfPCell coverImageCell = new PdfPCell(coverImage);
                    coverImageCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    coverImageCell.VerticalAlignment = Element.ALIGN_TOP;
                    coverImageCell.Padding = 5f;
                    taTable.AddCell(coverImageCell);

                    //画折线图
                    foreach (IRLineObj item in _listLine)
                    {
                        IRLineObj line = item;
                        // One chart per line object, in sorted index order. Graph builds it from
                        // the control and the line, and it gets the same size limit and cell
                        // styling as the image.
                        iTextSharp.text.Image temLine = iTextSharp.text.Image.GetInstance(Jpeg(Graph(irPictureBoxLibrary, line)));
                        temLine.ScaleToFit(250f, 200f);
                        PdfPCell temLineCell = new PdfPCell(temLine);
                        temLineCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        temLineCell.VerticalAlignment = Element.ALIGN_TOP;
                        temLineCell.Padding = 5f;
                        taTable.AddCell(temLineCell);
                    }

                    //生成直方图
                    foreach (IRRectObj rect in listIrRect)
                    {
                        // Area charts take the full pixel array as well as the area object. Point
                        // and point-to-point objects get no chart at all.
                        iTextSharp.text.Image temLine = iTextSharp.text.Image.GetInstance(Jpeg(Graph(irPictureBoxLibrary, rect, _irColors)));
                        temLine.ScaleToFit(250f, 200f);
                        PdfPCell temLineCell = new PdfPCell(temLine);
                        temLineCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        temLineCell.VerticalAlignment = Element.ALIGN_TOP;
                        temLineCell.Padding = 5f;
                        taTable.AddCell(temLineCell);
                    }
                    // The image-and-chart table goes in ahead of the text tables, followed by a
                    // blank paragraph as a spacer.
                    document.Add(taTable);
                    document.Add(new Paragraph(" "));

                    // The heading number is the record's position in dic. If the first record had
                    // no objects, the first heading actually written reads 2.
                    document.Add(new Phrase(strDetails + " " + number + ":", Fontt(3)));
                    if (listIrPoint.Count != 0)
                    {
                        //文本内容画点数据
                        PdfPTable simpleTable = new PdfPTable(7);
                        // These are relative widths that sum to 100 and are shared out over the
                        // full table width. The name and temperature columns get the most room.
                        int[] column = { 16, 24, 12, 14, 14, 10, 10 };
                        simpleTable.SetWidths(column);
                        simpleTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        simpleTable.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
                        simpleTable.WidthPercentage = 100;
                        //列标题
                        simpleTable.AddCell(new Phrase(strObjName, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strTemp, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strEmis2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strRelf2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strHum2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strDistance2, Fontt(3)));
                        //表格数据
                        foreach (var value in listIrPoint)
                        {
                            // Each row starts with the point label and its Index, so rows read in
                            // the sorted index order.
                            simpleTable.AddCell(new Phrase(strPoint + " " + value.Index, Fontt(1)));
                            // The average is shown when the point's flag is set or when
                            // Templates.type is 2. Otherwise an empty cell is still added, because
                            // PdfPTable fills cells left to right and a skipped cell would push
                            // every later value into the wrong column.
                            if (value.Tempobj.ShowAvgTemp || Templates.type == 2)
                                simpleTable.AddCell(new Phrase(Templates.GetTemp(value.Tempobj.AvgTemp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            else
                                simpleTable.AddCell(new Phrase(""));

                            // Emissivity keeps up to two decimals: 0.95 prints "0.95" and 1.0
                            // prints "1".
                            simpleTable.AddCell(new Phrase(value.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            // GetTemp converts the value before formatting, and "0.#" keeps at
                            // most one decimal: 36.25 prints "36.3" and 36.0 prints "36".
                            simpleTable.AddCell(new Phrase(Templates.GetTemp(irHeader.Ref_Temp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            // An ambient value of exactly 0 is printed as "-", and humidity below
                            // follows the same rule, so a real reading of 0 also shows as "-".
                            if (irHeader.Env == 0)
                                simpleTable.AddCell(new Phrase("-", Fontt(1)));
                            else
                                simpleTable.AddCell(new Phrase(Templates.GetTemp(irHeader.Env).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            if (irHeader.Humid == 0)
                                simpleTable.AddCell(new Phrase("-", Fontt(1)));
                            else
                                simpleTable.AddCell(new Phrase(irHeader.Humid + "%", Fontt(1)));
                            // Distance is converted with GetLength and labeled with LengthUnit,
                            // one decimal at most.
                            simpleTable.AddCell(new Phrase(Templates.GetLength(value.Tempobj.Dist).ToString("0.#") + Templates.LengthUnit, Fontt(1)));

                        }
                        //添加到PDF文档中  
                        document.Add(simpleTable);
                        document.Add(new Paragraph(" "));
                    }
                    // Nine relative widths summing to 100 are shared by the line, area and
                    // point-to-point tables, so their columns line up with one another.
                    var column1 = new int[] { 16, 8, 8, 8, 12, 14, 14, 10, 10 };
                    if (_listLine.Count != 0)
                    {
                        //文本内容画线数据
                        PdfPTable simpleTable = new PdfPTable(9);
                        simpleTable.SetWidths(column1);

                        simpleTable.WidthPercentage = 100;
                        simpleTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        simpleTable.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
                        //列标题
                        simpleTable.AddCell(new Phrase(strObjName, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strMaxValue, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strMinValue, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strAvgValue, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strEmis2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strRelf2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strHum2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strDistance2, Fontt(3)));
                        //表格数据
                        foreach (var value in _listLine)
                        {
                            IRLineObj line = value;
                            simpleTable.AddCell(new Phrase(strLine + " " + line.Index, Fontt(1)));
                            // Max and min each depend on their own flag or on Templates.type being
                            // 2. When a value is hidden, an empty cell keeps the row at nine
                            // cells.
                            if (line.Tempobj.ShowMaxTemp || Templates.type == 2)
                                simpleTable.AddCell(new Phrase(Templates.GetTemp(line.Tempobj.MaxTemp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            else
                                simpleTable.AddCell(new Phrase(""));

                            if (line.Tempobj.ShowMinTemp || Templates.type == 2)
                                simpleTable.AddCell(new Phrase(Templates.GetTemp(line.Tempobj.MinTemp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            else
                                simpleTable.AddCell(new Phrase(""));

                            // The average is always printed for lines, with no flag check, unlike
                            // max and min.
                            simpleTable.AddCell(new Phrase(Templates.GetTemp(line.Tempobj.AvgTemp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            simpleTable.AddCell(new Phrase(line.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            simpleTable.AddCell(new Phrase(Templates.GetTemp(irHeader.Ref_Temp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            if (irHeader.Env == 0)
                                simpleTable.AddCell(new Phrase("-", Fontt(1)));
                            else
                                simpleTable.AddCell(new Phrase(Templates.GetTemp(irHeader.Env).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            if (irHeader.Humid == 0)
                                simpleTable.AddCell(new Phrase("-", Fontt(1)));
                            else
                                simpleTable.AddCell(new Phrase(irHeader.Humid + "%", Fontt(1)));
                            simpleTable.AddCell(new Phrase(Templates.GetLength(line.Tempobj.Dist).ToString("0.#") + Templates.LengthUnit, Fontt(1)));

                        }
                        //添加到PDF文档中  
                        document.Add(simpleTable);
                        // A blank paragraph separates this table from the next.
                        document.Add(new Paragraph(" "));
                    }
                    if (listIrRect.Count != 0)
                    {
                        //文本内容画面数据
                        PdfPTable simpleTable = new PdfPTable(9);
                        simpleTable.SetWidths(column1);

                        simpleTable.WidthPercentage = 100;
                        simpleTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        simpleTable.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
                        //列标题
                        simpleTable.AddCell(new Phrase(strObjName, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strMaxValue, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strMinValue, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strAvgValue, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strEmis2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strRelf2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strHum2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strDistance2, Fontt(3)));
                        //表格数据
                        foreach (var rect in listIrRect)
                        {
                            // Area rows follow the line-row layout: label, max, min, average,
                            // emissivity, then the image-wide reflected, ambient, humidity and
                            // distance cells.
                            simpleTable.AddCell(new Phrase(strArea + " " + rect.Index, Fontt(1)));
                            if (rect.Tempobj.ShowMaxTemp || Templates.type == 2)
                                simpleTable.AddCell(new Phrase(Templates.GetTemp(rect.Tempobj.MaxTemp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            else
                                simpleTable.AddCell(new Phrase(""));

                            if (rect.Tempobj.ShowMinTemp || Templates.type == 2)
                                simpleTable.AddCell(new Phrase(Templates.GetTemp(rect.Tempobj.MinTemp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            else
                                simpleTable.AddCell(new Phrase(""));

                            // As with lines, the area average has no visibility check.
                            simpleTable.AddCell(new Phrase(Templates.GetTemp(rect.Tempobj.AvgTemp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            simpleTable.AddCell(new Phrase(rect.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            simpleTable.AddCell(new Phrase(Templates.GetTemp(irHeader.Ref_Temp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            if (irHeader.Env == 0)
                                simpleTable.AddCell(new Phrase("-", Fontt(1)));
                            else
                                simpleTable.AddCell(new Phrase(Templates.GetTemp(irHeader.Env).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            if (irHeader.Humid == 0)
                                simpleTable.AddCell(new Phrase("-", Fontt(1)));
                            else
                                simpleTable.AddCell(new Phrase(irHeader.Humid + "%", Fontt(1)));
                            simpleTable.AddCell(new Phrase(Templates.GetLength(rect.Tempobj.Dist).ToString("0.#") + Templates.LengthUnit, Fontt(1)));

                        }
                        //添加到PDF文档中  
                        document.Add(simpleTable);
                        document.Add(new Paragraph(" "));
                    }
                    if (listIrPointToPoint.Count != 0)
                    {
                        PdfPTable simpleTable = new PdfPTable(9);
                        simpleTable.SetWidths(column1);

                        simpleTable.WidthPercentage = 100;
                        simpleTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        simpleTable.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
                        //列标题
                        simpleTable.AddCell(new Phrase(strObjName, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strStart, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strEnd, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strTempDiffValue, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strEmis2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strRelf2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strHum2, Fontt(3)));
                        simpleTable.AddCell(new Phrase(strDistance2, Fontt(3)));
                        //表格数据
                        foreach (var point in listIrPointToPoint)
                        {
                            // Rows are labeled with the strTempDiff text and the Index. The next
                            // three cells use the same max, min and average gating as the other
                            // tables.
                            simpleTable.AddCell(new Phrase(strTempDiff + " " + point.Index, Fontt(1)));
                            if (point.Tempobj.ShowMaxTemp || Templates.type == 2)
                                simpleTable.AddCell(new Phrase(Templates.GetTemp(point.Tempobj.MaxTemp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            else
                                simpleTable.AddCell(new Phrase(""));

                            if (point.Tempobj.ShowMinTemp || Templates.type == 2)
                                simpleTable.AddCell(new Phrase(Templates.GetTemp(point.Tempobj.MinTemp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            else
                                simpleTable.AddCell(new Phrase(""));

                            simpleTable.AddCell(new Phrase(Templates.GetTemp(point.Tempobj.AvgTemp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            simpleTable.AddCell(new Phrase(point.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            simpleTable.AddCell(new Phrase(Templates.GetTemp(irHeader.Ref_Temp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            if (irHeader.Env == 0)
                                simpleTable.AddCell(new Phrase("-", Fontt(1)));
                            else
                                simpleTable.AddCell(new Phrase(Templates.GetTemp(irHeader.Env).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                            if (irHeader.Humid == 0)
                                simpleTable.AddCell(new Phrase("-", Fontt(1)));
                            else
                                simpleTable.AddCell(new Phrase(irHeader.Humid + "%", Fontt(1)));
                            // The distance cell closes the ninth column, so the row ends exactly
                            // on the table width.
                            simpleTable.AddCell(new Phrase(Templates.GetLength(point.Tempobj.Dist).ToString("0.#") + Templates.LengthUnit, Fontt(1)));

                        }
                        //添加到PDF文档中  
                        document.Add(simpleTable);
                    }
                    // Every record with objects gets a page break unless its position equals
                    // dic.Count, so the last record adds no trailing page. Because position is
                    // used, if the final record has no objects, the record before it still breaks
                    // to a new page.
                    if (number != dic.Count)
                        document.NewPage();
                }
                // The increment is outside the object check, so every record, written or not,
                // advances the numbering and the page-break test.
                number++;
            }
        }

    }
}
