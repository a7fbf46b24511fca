/*
 * Appends the advanced-analysis section to an iTextSharp PDF, one block per infrared image in the
 * dictionary. A single IRPictureBoxLibrary is reused: each image is opened, set to the report's
 * temperature unit, read for its header, color array and measurement objects, and closed again.
 * Images with at least one object get a one-column table holding the annotated image plus a graph
 * for each line and area. After that come up to four detail tables for points, lines, areas and
 * point-to-point objects. A page break follows each such block except the last dictionary entry's,
 * and a progress label is updated after every image.
 */
using IRImageView;
using itext_4._2._0;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using IRMeterLibrary;

namespace itext_4._2._0
{
    partial class RTFheard
    {
        /// <summary>
        /// The dictionary keys are never read; images are handled in the dictionary's enumeration
        /// order, and count is that 1-based position, not the number of blocks actually written.
        /// </summary>
        private static void RTFanalysis(Document document, Dictionary<string, RmaImage> dic)
        {
            // A one-space paragraph acts as a vertical spacer; the same pattern separates the
            // tables further down.
            document.Add(new Paragraph(" "));

            document.Add(new Paragraph(strAdvanced, Fontt(3)));
            // The viewer is created once and sized before the loop, so every image and graph is
            // rendered at the same 600 by 600 canvas and pen width.
            IRPictureBoxLibrary p = new IRPictureBoxLibrary();
            p.Width = 600;
            p.Height = 600;
            p.PenLineWidth = 2;
            int count = 1;
            foreach (RmaImage i in dic.Values)
            {
                // The image must be opened before the unit, header, color array and object lists
                // below are read, because all of them come from the currently loaded file.
                p.OpenImage(i.IRImagePath);
                p.ImageShowType = 0;
                p.ShowIrObjType = IRObjShowType.All;

                // An unrecognised unit string hits the default branch and leaves IrTempType
                // unchanged, so it keeps the previous image's setting or, for the first image, the
                // library's initial value.
                switch (Templates.TempUnit)
                {
                    case "°C":
                        p.IrTempType = TempType.C;
                        break;
                    case "°F":
                        p.IrTempType = TempType.F;
                        break;
                    case "K":
                        p.IrTempType = TempType.K;
                        break;
                    default:
                        break;
                }
                // The header supplies reflected temperature, ambient temperature and humidity;
                // these values are shared by every row of every detail table for this image.
                IR160struct.IR_Header_t sHeader = p.IRImageLibrary.IRHeader;
                // The color array is only passed to the area graphs; lines and points do not use
                // it.
                int[,] ColorArray = p.IRImageLibrary.ColorArray;
                List<IRImageView.DrawIRObj.IRPointObj> pointlist = p.ListPoint;
                List<IRImageView.DrawIRObj.IRLineObj> linelist = p.ListLine;
                List<IRImageView.DrawIRObj.IRRectObj> rectlist = p.ListRect;
                List<IRImageView.DrawIRObj.IRPointToPointObj> ptplist = p.ListPointToPoint;
                // Each list is sorted by Index converted to int, so rows and graphs come out in
                // numeric order, e.g. indices 2, 10, 1 become 1, 2, 10; an Index that
                // Convert.ToInt32 cannot parse throws and ends the whole report.
                pointlist.Sort(delegate(IRImageView.DrawIRObj.IRPointObj a, IRImageView.DrawIRObj.IRPointObj b)
                {
                    int A = Convert.ToInt32(a.Index);
                    int B = Convert.ToInt32(b.Index);
                    return A.CompareTo(B);
                });
                linelist.Sort(delegate(IRImageView.DrawIRObj.IRLineObj a, IRImageView.DrawIRObj.IRLineObj b)
                {
                    int A = Convert.ToInt32(a.Index);
                    int B = Convert.ToInt32(b.Index);
                    return A.CompareTo(B);
                });
                rectlist.Sort(delegate(IRImageView.DrawIRObj.IRRectObj a, IRImageView.DrawIRObj.IRRectObj b)
                {
                    int A = Convert.ToInt32(a.Index);
                    int B = Convert.ToInt32(b.Index);
                    return A.CompareTo(B);
                });
                ptplist.Sort(delegate(IRImageView.DrawIRObj.IRPointToPointObj a, IRImageView.DrawIRObj.IRPointToPointObj b)
                {
                    int A = Convert.ToInt32(a.Index);
                    int B = Convert.ToInt32(b.Index);
                    return A.CompareTo(B);
                });
                // An image with no measurement objects adds nothing to the document, not even a
                // page break, though it still counts toward count and the progress label.
                if (pointlist.Count != 0 || linelist.Count != 0 || rectlist.Count != 0 || ptplist.Count != 0)
                {
                    // Single-column layout stacks the overview image and every graph vertically;
                    // alignment 1 centres horizontally and 5 centres vertically in iTextSharp's
                    // element constants.
                    Table table = new Table(1);
                    table.Width = 100;
                    table.Padding = 5;
                    table.DefaultCell.HorizontalAlignment = 1;
                    table.DefaultCell.VerticalAlignment = 5;
                    // The drawn image includes the overlays selected by ShowIrObjType.All set
                    // above.
                    System.Drawing.Bitmap bitmap = p.GetIRDrawImage();
                    iTextSharp.text.Image myImage = iTextSharp.text.Image.GetInstance(Jpeg(bitmap));
                    // ScaleToFit keeps the aspect ratio, so a 600 by 600 bitmap becomes 200 by
                    // 200, limited by the 200 height rather than the 250 width.
                    myImage.ScaleToFit(250, 200);
                    table.AddCell(new Cell(myImage));
                    // The GDI+ bitmap is disposed right after conversion, so only one rendered
                    // bitmap is held at a time.
                    bitmap.Dispose();
                    // Only lines and areas get graphs; points and point-to-point objects appear
                    // only in the detail tables.
                    foreach (IRImageView.DrawIRObj.IRLineObj m in linelist)
                    {
                        IRImageView.DrawIRObj.IRLineObj line = m;
                        System.Drawing.Image imAxis = Graph(p, line);
                        iTextSharp.text.Image iTextAxis = iTextSharp.text.Image.GetInstance(Jpeg(imAxis));
                        iTextAxis.ScaleToFit(250, 200);
                        table.AddCell(new Cell(iTextAxis));
                        imAxis.Dispose();
                    }
                    foreach (IRImageView.DrawIRObj.IRRectObj m in rectlist)
                    {
                        // The area overload of Graph also takes the color array, unlike the line
                        // overload above.
                        System.Drawing.Image imAxis = Graph(p, m, ColorArray);
                        iTextSharp.text.Image iTextAxis = iTextSharp.text.Image.GetInstance(Jpeg(imAxis));
                        iTextAxis.ScaleToFit(250, 200);
                        table.AddCell(new Cell(iTextAxis));
                        imAxis.Dispose();
                    }
                    document.Add(table);
                    document.Add(new Paragraph(" "));
                    // The detail heading number is the image's position in the dictionary, so
                    // skipped images leave gaps, e.g. images 1 and 3 with objects give headings 1
                    // and 3.
                    document.Add(new Phrase(string.Format("{0} {1}:", strDetails, count), Fontt(3)));
                    document.Add(new Paragraph(" "));

                    if (pointlist.Count != 0)
                    {
                        // Seven columns whose widths 16+24+12+14+14+10+10 add up to 100, so each
                        // value is a direct percentage of the table width.
                        Table table2 = new Table(7);
                        int[] widths = { 16, 24, 12, 14, 14, 10, 10 };
                        table2.SetWidths(widths);
                        table2.Width = 100;
                        table2.DefaultCell.HorizontalAlignment = 1;
                        table2.DefaultCell.VerticalAlignment = 5;
                        table2.AddCell(new Phrase(strObjName, Fontt(3)));
                        table2.AddCell(new Phrase(strTemp, Fontt(3)));
                        table2.AddCell(new Phrase(strEmis2, Fontt(3)));
                        table2.AddCell(new Phrase(strRelf2, Fontt(3)));
                        table2.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        table2.AddCell(new Phrase(strHum2, Fontt(3)));
                        table2.AddCell(new Phrase(strDistance2, Fontt(3)));
                        foreach (IRImageView.DrawIRObj.IRPointObj j in pointlist)
                        {
                            table2.AddCell(new Phrase(string.Format("{0} {1}", strPoint, j.Index), Fontt(1)));
                            // Templates.type == 2 forces the value to be printed even when the
                            // object's own show flag is off; otherwise an empty cell keeps the row
                            // aligned to seven columns.
                            if (j.Tempobj.ShowAvgTemp || Templates.type == 2)
                            {
                                // Raw temperatures go through Templates.GetTemp before formatting
                                // with one optional decimal, then the unit string is appended,
                                // e.g. a value shown as 36.5 followed by the unit text.
                                table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(j.Tempobj.AvgTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                table2.AddCell(new Phrase(""));
                            }

                            // Emissivity is taken per object and printed with up to two decimals,
                            // unlike the reflected, ambient and humidity values, which come from
                            // the shared header.
                            table2.AddCell(new Phrase(j.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(sHeader.Ref_Temp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            // A stored zero is treated as "not recorded" and shown as a dash,
                            // which also means a genuine reading of exactly zero prints as a dash.
                            if (sHeader.Env == 0)
                            {
                                table2.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(sHeader.Env).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            if (sHeader.Humid == 0)
                            {
                                table2.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                // Humidity is printed raw with a percent sign and is not passed
                                // through any unit conversion.
                                table2.AddCell(new Phrase(string.Format("{0}%", sHeader.Humid), Fontt(1)));
                            }
                            // Distance is converted with Templates.GetLength and labelled with
                            // Templates.LengthUnit, independently of the temperature unit.
                            table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(j.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));

                        }
                        document.Add(table2);
                        document.Add(new Paragraph(" "));

                    }
                    // Shared by the line, area and point-to-point tables; 16+8+8+8+12+14+14+10+10
                    // also adds up to 100, giving three narrow max, min and average columns.
                    int[] tableWidths = { 16, 8, 8, 8, 12, 14, 14, 10, 10 };
                    if (linelist.Count != 0)
                    {
                        Table table2 = new Table(9);
                        table2.SetWidths(tableWidths);
                        table2.Width = 100;
                        table2.DefaultCell.HorizontalAlignment = 1;
                        table2.DefaultCell.VerticalAlignment = 5;
                        table2.AddCell(new Phrase(strObjName, Fontt(3)));
                        table2.AddCell(new Phrase(strMaxValue, Fontt(3)));
                        table2.AddCell(new Phrase(strMinValue, Fontt(3)));
                        table2.AddCell(new Phrase(strAvgValue, Fontt(3)));
                        table2.AddCell(new Phrase(strEmis2, Fontt(3)));
                        table2.AddCell(new Phrase(strRelf2, Fontt(3)));
                        table2.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        table2.AddCell(new Phrase(strHum2, Fontt(3)));
                        table2.AddCell(new Phrase(strDistance2, Fontt(3)));
                        foreach (IRImageView.DrawIRObj.IRLineObj m in linelist)
                        {
                            IRImageView.DrawIRObj.IRLineObj line = m;
                            table2.AddCell(new Phrase(string.Format("{0} {1}", strLine, line.Index), Fontt(1)));
                            // Max and min each have their own show flag, but the average column
                            // further down is always filled.
                            if (line.Tempobj.ShowMaxTemp || Templates.type == 2)
                            {
                                table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(line.Tempobj.MaxTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                table2.AddCell(new Phrase(""));
                            }
                            if (line.Tempobj.ShowMinTemp || Templates.type == 2)
                            {
                                table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(line.Tempobj.MinTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                table2.AddCell(new Phrase(""));
                            }
                            // The average is written unconditionally, unlike max and min above, so
                            // it never falls back to an empty cell.
                            table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(line.Tempobj.AvgTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            table2.AddCell(new Phrase(line.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(sHeader.Ref_Temp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            if (sHeader.Env == 0)
                            {
                                table2.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(sHeader.Env).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            if (sHeader.Humid == 0)
                            {
                                table2.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                table2.AddCell(new Phrase(string.Format("{0}%", sHeader.Humid), Fontt(1)));
                            }
                            table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(line.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));
                        }
                        document.Add(table2);
                        document.Add(new Paragraph(" "));

                    }
                    // The area table repeats the line table's layout and rules; only the row label
                    // and object type differ.
                    if (rectlist.Count != 0)
                    {
                        Table table2 = new Table(9);
                        table2.SetWidths(tableWidths);
                        table2.Width = 100;
                        table2.DefaultCell.HorizontalAlignment = 1;
                        table2.DefaultCell.VerticalAlignment = 5;
                        table2.AddCell(new Phrase(strObjName, Fontt(3)));
                        table2.AddCell(new Phrase(strMaxValue, Fontt(3)));
                        table2.AddCell(new Phrase(strMinValue, Fontt(3)));
                        table2.AddCell(new Phrase(strAvgValue, Fontt(3)));
                        table2.AddCell(new Phrase(strEmis2, Fontt(3)));
                        table2.AddCell(new Phrase(strRelf2, Fontt(3)));
                        table2.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        table2.AddCell(new Phrase(strHum2, Fontt(3)));
                        table2.AddCell(new Phrase(strDistance2, Fontt(3)));
                        foreach (IRImageView.DrawIRObj.IRRectObj m in rectlist)
                        {
                            // Rows are labelled with the area caption plus the object's Index,
                            // matching the numbering on the drawn image and graphs.
                            table2.AddCell(new Phrase(string.Format("{0} {1}", strArea, m.Index), Fontt(1)));
                            if (m.Tempobj.ShowMaxTemp || Templates.type == 2)
                            {
                                table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(m.Tempobj.MaxTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                table2.AddCell(new Phrase(""));
                            }
                            if (m.Tempobj.ShowMinTemp || Templates.type == 2)
                            {
                                table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(m.Tempobj.MinTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                table2.AddCell(new Phrase(""));
                            }
                            table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(m.Tempobj.AvgTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            table2.AddCell(new Phrase(m.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(sHeader.Ref_Temp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            if (sHeader.Env == 0)
                            {
                                table2.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(sHeader.Env).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            if (sHeader.Humid == 0)
                            {
                                table2.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                table2.AddCell(new Phrase(string.Format("{0}%", sHeader.Humid), Fontt(1)));
                            }
                            table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(m.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));

                        }
                        document.Add(table2);
                        document.Add(new Paragraph(" "));

                    }
                    // The point-to-point table uses the same nine-column widths and cell rules,
                    // but its headings are start, end and difference.
                    if (ptplist.Count != 0)
                    {
                        Table table2 = new Table(9);
                        table2.SetWidths(tableWidths);
                        table2.Width = 100;
                        table2.DefaultCell.HorizontalAlignment = 1;
                        table2.DefaultCell.VerticalAlignment = 5;
                        table2.AddCell(new Phrase(strObjName, Fontt(3)));
                        table2.AddCell(new Phrase(strStart, Fontt(3)));
                        table2.AddCell(new Phrase(strEnd, Fontt(3)));
                        table2.AddCell(new Phrase(strTempDiffValue, Fontt(3)));
                        table2.AddCell(new Phrase(strEmis2, Fontt(3)));
                        table2.AddCell(new Phrase(strRelf2, Fontt(3)));
                        table2.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        table2.AddCell(new Phrase(strHum2, Fontt(3)));
                        table2.AddCell(new Phrase(strDistance2, Fontt(3)));
                        foreach (IRImageView.DrawIRObj.IRPointToPointObj m in ptplist)
                        {
                            // The three value columns after the name are filled from MaxTemp,
                            // MinTemp and AvgTemp in that order, and the max and min cells use the
                            // same show-flag and type == 2 rule as the other tables.
                            table2.AddCell(new Phrase(string.Format("{0} {1}", strTempDiff, m.Index), Fontt(1)));
                            if (m.Tempobj.ShowMaxTemp || Templates.type == 2)
                            {
                                table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(m.Tempobj.MaxTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                table2.AddCell(new Phrase(""));
                            }
                            if (m.Tempobj.ShowMinTemp || Templates.type == 2)
                            {
                                table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(m.Tempobj.MinTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                table2.AddCell(new Phrase(""));
                            }
                            table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(m.Tempobj.AvgTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            table2.AddCell(new Phrase(m.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(sHeader.Ref_Temp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            if (sHeader.Env == 0)
                            {
                                table2.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(sHeader.Env).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            if (sHeader.Humid == 0)
                            {
                                table2.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                table2.AddCell(new Phrase(string.Format("{0}%", sHeader.Humid), Fontt(1)));
                            }
                            table2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(m.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));

                        }
                        // No spacer paragraph follows this table, unlike the point, line and area
                        // tables.
                        document.Add(table2);
                    }

                    // Comparing count with dic.Count skips the page break only after the last
                    // dictionary entry; an earlier image with objects always gets one, even if
                    // every later image turns out to have none.
                    if (!(count == dic.Count))
                    {
                        document.NewPage();
                    }

                }
                // Closing the image before the next OpenImage is needed because the same viewer
                // instance is reused for every dictionary entry.
                p.CloseImage();
                // Invoke runs the label update synchronously on the thread that owns the progress
                // control, so the text shows how many images have been handled so far, counting
                // from 1.
                frmRMA.pro.Invoke(new Action(delegate { frmRMA.pro.label.Text = string.Format("已处理{0}张红外图谱", count); }));
                // Incremented for every image, including ones that produced no output, so both the
                // heading numbers and the last-page check follow dictionary position.
                count++;
                
            }
        }
    }

}
