/*
 * Builds a multi-page inspection report as a PDF with iTextSharp from a set of thermal image
 * entries, and writes it to the path in Templates.Savepath. The first page holds three label/value
 * tables: report data, customer and measurement site, and company. After that, each dictionary
 * entry is loaded into one reused IRPictureBoxLibrary control. From it come an image pair, a
 * measurement summary, description and comment text, and, when the image carries point, line,
 * rectangle or point-to-point objects, an analysis page with graphs and per-object tables. Labels
 * come from the class's str* fields, values from Templates and the image header, and text styles
 * from Fontt. Any exception closes the document and is shown in a message box instead of being
 * thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using IRImageView.DrawIRObj;
using IRImageView;
using System.IO;

using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.draw;
using ColorPicker;
using System.Drawing.Imaging;
using IRMeterLibrary;

namespace itext_4._2._0
{
    partial class RTFheard
    {
        /// <summary>
        /// 生成终检报告
        /// </summary>
        public void ProReportPDF(Dictionary<string, TorreVex.ProReportMsg> ReportPara)
        {
            // A4 page with 50-point margins on all four sides. It is declared outside the try so
            // the catch block can still call Close on it.
            Document pdfdoc = new Document(PageSize.A4,50,50, 50, 50);
            try
            {
                // Assigns the shared baseFont field first, so it is set before any Fontt call
                // below builds text.
                baseFont = LoadBaseFont();
            
            // The writer must be bound to the document before Open. FileMode.Create replaces any
            // existing file at Templates.Savepath.
            PdfWriter MyWriter = PdfWriter.GetInstance(pdfdoc, new FileStream(Templates.Savepath, FileMode.Create));
            // The false argument keeps iTextSharp from adding a page number to the header built by
            // HeadTable.
            HeaderFooter header = new HeaderFooter(HeadTable(), false);
            header.Border = iTextSharp.text.Rectangle.NO_BORDER;
         
            // Header and footer are assigned before Open so that the first page already carries
            // them.
            pdfdoc.Header = header;
            pdfdoc.Footer = Foot();
            pdfdoc.Open();
            // Report title paragraph, with 8 points of space above and 3 below. The same spacing
            // is repeated for the customer heading.
            Paragraph Report = new Paragraph(strDataReport, Fontt(5));
            Report.SpacingAfter = 3;
            Report.SpacingBefore = 8;
            pdfdoc.Add(Report);
                // Two-column table sized 35:65 of the full width. Cells are added label first,
                // then value, so each pair fills one row, giving six rows here.
                PdfPTable table1 = new PdfPTable(2);
                int[] TableWidths1 = new int[] { 35, 65 };
                table1.SetWidths(TableWidths1);
                table1.WidthPercentage = 100;
                table1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table1.AddCell(new Phrase(strProjectTitle, Fontt(1)));
                table1.AddCell(new Phrase(Templates.ProjectName, Fontt(1)));
                table1.AddCell(new Phrase(strMeasurementDate, Fontt(1)));
                table1.AddCell(new Phrase(Templates.MeasurementDate, Fontt(1)));
                table1.AddCell(new Phrase(strReportDate, Fontt(1)));
                table1.AddCell(new Phrase(Templates.ReportDate, Fontt(1)));
                table1.AddCell(new Phrase((strManufacture), Fontt(1)));
                table1.AddCell(new Phrase(Templates.Manufacturer, Fontt(1)));
                table1.AddCell(new Phrase((strModel), Fontt(1)));
                table1.AddCell(new Phrase(Templates.Model, Fontt(1)));
                table1.AddCell(new Phrase(strSerial, Fontt(1)));
                table1.AddCell(new Phrase(Templates.SerialNum, Fontt(1)));
                pdfdoc.Add(table1);
                // One 2-point black rule across 100% of the width, shifted 1 point below the
                // baseline. The same chunk is added again after the customer table.
                Chunk c = new Chunk(new LineSeparator(2f, 100f, iTextSharp.text.BaseColor.Black, Element.ALIGN_CENTER, -1f));
                pdfdoc.Add(c);
                Paragraph CusInfo1 = new Paragraph(strCusInfo, Fontt(5));
                CusInfo1.SpacingAfter = 3;
                CusInfo1.SpacingBefore = 8;
                pdfdoc.Add(CusInfo1);
                PdfPTable table2 = new PdfPTable(2);
                table2.SetWidths(TableWidths1);
                table2.WidthPercentage = 100;
                table2.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table2.AddCell(new Phrase((strCusName), Fontt(1)));
                table2.AddCell(new Phrase(Templates.CusName, Fontt(1)));
                table2.AddCell(new Phrase((strCusAddress), Fontt(1)));
                table2.AddCell(new Phrase(Templates.CusAddress, Fontt(1)));
                table2.AddCell(new Phrase((strCusCity), Fontt(1)));
                table2.AddCell(new Phrase(Templates.CusCity, Fontt(1)));
                table2.AddCell(new Phrase((strMeasureName), Fontt(1)));
                table2.AddCell(new Phrase(Templates.MeasureName, Fontt(1)));
                table2.AddCell(new Phrase((strMeasureAddress), Fontt(1)));
                table2.AddCell(new Phrase(Templates.MeasureAddress, Fontt(1)));
                table2.AddCell(new Phrase((strMeasureCity), Fontt(1)));
                table2.AddCell(new Phrase(Templates.MeasureCity, Fontt(1)));
                pdfdoc.Add(table2);

                pdfdoc.Add(c);
                
                // Company heading sets only SpacingAfter, so it sits directly under the rule with
                // no extra space above.
                Paragraph CompanyInfo1 = new Paragraph( strComInfo, Fontt(5));
                CompanyInfo1.SpacingAfter = 3;
                pdfdoc.Add(CompanyInfo1);
                PdfPTable table3 = new PdfPTable(2);
                table3.SetWidths(TableWidths1);
                table3.WidthPercentage = 100;
                table3.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table3.AddCell(new Phrase((strComName), Fontt(1)));
                table3.AddCell(new Phrase(Templates.CompanyName, Fontt(1)));
                table3.AddCell(new Phrase((strComAddress), Fontt(1)));
                table3.AddCell(new Phrase(Templates.CompanyAddress, Fontt(1)));
                table3.AddCell(new Phrase((strComCity), Fontt(1)));
                table3.AddCell(new Phrase(Templates.CompanyCity, Fontt(1)));
                table3.AddCell(new Phrase((strComTel), Fontt(1)));
                table3.AddCell(new Phrase(Templates.CompanyTel, Fontt(1)));
                table3.AddCell(new Phrase((strComMail), Fontt(1)));
                table3.AddCell(new Phrase(Templates.CompanyEMial, Fontt(1)));
                pdfdoc.Add(table3);
                // The cover content ends here, so the first image entry always starts on a fresh
                // page.
                pdfdoc.NewPage();



                // One off-screen 600x600 control serves every entry. Each pass opens an image into
                // it and closes it at the end, so settings from one entry remain until
                // overwritten.
                IRPictureBoxLibrary irpicCam = new IRPictureBoxLibrary();
                irpicCam.Width = 600;
                irpicCam.Height = 600;

                // One-based entry number. It is used in captions and headings, and compared with
                // ReportPara.Count to find the last entry. Numbering follows the dictionary's
                // enumeration order. An empty dictionary skips the loop and yields only the cover
                // page.
                int tempReport = 1;
             
                foreach (string irKey in ReportPara.Keys)
                {
                    irpicCam.SizeMode = PictureBoxSizeMode.Zoom;
                    
                    irpicCam.PenLineWidth = 2;
                    // Loads the thermal file. The header and parameter structs below are read only
                    // after this call, so they belong to the current entry.
                    irpicCam.OpenImage(ReportPara[irKey].IrImgPath);
                    irpicCam.ImageShowType = 0;
                    irpicCam.ShowIrObjType = IRObjShowType.All;

                    // Header values used below are Env, Humid, Emiss, Dist and Ref_Temp. A value
                    // of 0 for Env or Humid is printed as "-".
                    IR160struct.IR_Header_t structIrHeader = irpicCam.IRImageLibrary.IRHeader;
                    IR160struct.File_Para_t structFilePara = irpicCam.IRImageLibrary.FilePara;


                    // Selects the control's temperature scale from the configured unit text. A
                    // string matching none of the three cases leaves IrTempType as it was, either
                    // the control's default or the previous entry's value.
                    switch (Templates.TempUnit)
                    {
                        case "°C":
                            irpicCam.IrTempType = IRImageView.TempType.C;
                            break;
                        case "°F":
                            irpicCam.IrTempType = IRImageView.TempType.F;
                            break;
                        case "K":
                            irpicCam.IrTempType = IRImageView.TempType.K;
                            break;
                    }
                    // The string from GetTime is later split on a space: part 0 becomes the save
                    // date and part 1 the save hour. A result without a space makes index 1 throw,
                    // which ends the report through the catch block.
                    string ss = Templates.GetTime(structFilePara.Save_Time);
                    DrawIRImageClass drawImage_class = new DrawIRImageClass();
                    drawImage_class.DrawIRImage(irpicCam, Templates.PdfTempUnit);

                    // Renders the thermal image with the PDF unit through Jpeg and wraps it for
                    // iTextSharp.
                    iTextSharp.text.Image IRImage = iTextSharp.text.Image.GetInstance(Jpeg(drawImage_class.DrawIRImage(irpicCam, Templates.PdfTempUnit)));
                    // ScaleToFit keeps the aspect ratio inside a 200x200 point box. For example, a
                    // 640x480 image becomes 200x150.
                    IRImage.ScaleToFit(200, 200);

                    PdfPCell imageCell;
                    iTextSharp.text.Image VImage;
                    // The visible image comes from one of three sources, tried in order: an
                    // explicit file path when it is not the empty string, then the visible picture
                    // held by the control, and otherwise an empty cell so the two-column row still
                    // has two cells.
                    if (ReportPara[irKey].VisImgPath != "")
                    {
                        VImage = iTextSharp.text.Image.GetInstance(ReportPara[irKey].VisImgPath);
                        VImage.ScaleToFit(200, 200);
                        imageCell = new PdfPCell(VImage);
                    }
                    else if (irpicCam.VisibleImage != null)
                    {
                       
                        VImage = iTextSharp.text.Image.GetInstance(Jpeg(irpicCam.VisibleImage));
                        VImage.ScaleToFit(200, 200);
                        imageCell = new PdfPCell(VImage);
                    }
                    else
                    {
                        imageCell = new PdfPCell();
                    }

                    imageCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                    imageCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    imageCell.Padding = 5;
                    // Captions join the label and the entry number with no space between them,
                    // whereas the general heading below uses "{0} {1}" with a space.
                    Phrase imageNub1 = new Phrase(string.Format("{0}{1}", strThermalImage, tempReport), Fontt(3));
                    Phrase imageNub2 = new Phrase(string.Format("{0}{1}", strVisibleImage, tempReport), Fontt(3));
                    PdfPCell nubImgCell1 = new PdfPCell(IRImage);
                    nubImgCell1.HorizontalAlignment = Element.ALIGN_CENTER;
                    nubImgCell1.VerticalAlignment = Element.ALIGN_MIDDLE;
                    nubImgCell1.Padding = 5;
                    PdfPCell nubImgCell3 = new PdfPCell(imageNub1);
                    nubImgCell3.HorizontalAlignment = Element.ALIGN_CENTER;
                    PdfPCell nubImgCell4 = new PdfPCell(imageNub2);
                    nubImgCell4.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Two columns: the first row holds the thermal and visible images, the second
                    // row their captions in the same order. Four cells fill exactly two rows.
                    PdfPTable imageTable = new PdfPTable(2);
                    imageTable.WidthPercentage = 100;
                    imageTable.AddCell(nubImgCell1);
                    imageTable.AddCell(imageCell);
                    imageTable.AddCell(nubImgCell3);
                    imageTable.AddCell(nubImgCell4);
                    pdfdoc.Add(imageTable);
                    // Each " " paragraph adds one blank line of vertical space. Two are added here
                    // and one after the general heading.
                    for (int i = 0; i < 2; i++)
                    {
                        Paragraph null_paragraph = new Paragraph(" ");
                        pdfdoc.Add(null_paragraph);
                    }
                    Paragraph info_paragraph1 = new Paragraph(string.Format("{0} {1}", strGeneral,tempReport), Fontt(3));
                    pdfdoc.Add(info_paragraph1);

                    for (int i = 0; i < 1; i++)
                    {
                        Paragraph null_paragraph = new Paragraph(" ");
                        pdfdoc.Add(null_paragraph);
                    }

                    Phrase infoimg_Title = new Phrase(strFileName, Fontt(3));
                    // Keeps only the text after the last backslash. A path such as
                    // C:\data\img01.jpg shows as img01.jpg, while a path using forward slashes is
                    // shown whole.
                    Phrase infoimg = new Phrase(ReportPara[irKey].IrImgPath.Split('\\')[ReportPara[irKey].IrImgPath.Split('\\').Length - 1],Fontt(1));
                    Phrase infoEnv_Title = new Phrase(strAmbient, Fontt(3));
                    Phrase infoEnv;
                    // Env of 0 is treated as unrecorded and shown as "-", so a real reading of
                    // exactly 0 also prints as "-". Humidity below follows the same rule.
                    if (structIrHeader.Env == 0)
                    {
                        infoEnv = new Phrase("-",Fontt(1));
                    }
                    else
                    {
                        // GetTemp converts the raw value into the chosen unit. The "0.#" format
                        // keeps at most one decimal, so 23.46 prints as 23.5 and 23.0 prints as
                        // 23.
                        infoEnv = new Phrase(string.Format("{0}{1}", Templates.GetTemp(structIrHeader.Env).ToString("0.#"), Templates.PdfTempUnit), Fontt(1));
                    }

                    Phrase info_SaveTime_Title = new Phrase(strSaveDate, Fontt(3));
                    // Date half of the GetTime string, taken before the first space.
                    Phrase info_SaveTime = new Phrase(string.Format("{0}", ss.Split(' ')[0]), Fontt(1));

                    Phrase info_RefTemp_Title = new Phrase(strRelf, Fontt(3));
                    // Reflected temperature is always printed. Unlike ambient temperature and
                    // humidity, it has no zero check.
                    Phrase info_RefTemp = new Phrase(string.Format("{0}{1}", Templates.GetTemp(structIrHeader.Ref_Temp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1));
                    Phrase info_SaveHour_Title = new Phrase(strSaveHour, Fontt(3));
                    Phrase info_SaveHour = new Phrase(string.Format("{0}", ss.Split(' ')[1]), Fontt(1));
                    Phrase infoHein_Title = new Phrase(strHum, Fontt(3));
                    Phrase infoHein;
                    if (structIrHeader.Humid == 0)
                    {
                        infoHein = new Phrase("-",Fontt(1));
                    }
                    else
                    {
                        // Humidity is printed as the raw header value followed by a percent sign,
                        // without unit conversion.
                        infoHein = new Phrase(string.Format("{0}%", structIrHeader.Humid),Fontt(1));
                    }

                    Phrase info_Eims_Title = new Phrase(strEmis, Fontt(3));
                    // Emissivity is stored in hundredths. Dividing by 100.0f turns 95 into 0.95,
                    // printed with the default float format.
                    Phrase info_Eims = new Phrase(string.Format("{0}", structIrHeader.Emiss/100.0f),Fontt(1));

                    Phrase info_IRdit_Title = new Phrase(strDistance, Fontt(3));
                    // Distance is converted by GetLength and printed with Templates.LengthUnit, at
                    // most one decimal.
                    Phrase info_IRdit = new Phrase(string.Format("{0}{1}", Templates.GetLength( structIrHeader.Dist).ToString("0.#"), Templates.LengthUnit),Fontt(1));


                    PdfPCell infoimg_Title_cell = new PdfPCell(infoimg_Title);
                    PdfPCell infoimg_cell = new PdfPCell(infoimg);
                    PdfPCell info_Eims_Title_cell = new PdfPCell(info_Eims_Title);
                    PdfPCell info_Eims_cell = new PdfPCell(info_Eims);
                    PdfPCell info_SaveTime_Title_cell = new PdfPCell(info_SaveTime_Title);
                    PdfPCell info_SaveTime_cell = new PdfPCell(info_SaveTime);
                    PdfPCell infoEnv_Title_cell = new PdfPCell(infoEnv_Title);
                    PdfPCell infoEnv_cell = new PdfPCell(infoEnv);
                    PdfPCell info_SaveHour_Title_cell = new PdfPCell(info_SaveHour_Title);
                    PdfPCell info_SaveHour_cell = new PdfPCell(info_SaveHour);
                    PdfPCell info_RefTemp_Title_cell = new PdfPCell(info_RefTemp_Title);
                    PdfPCell info_RefTemp_cell = new PdfPCell(info_RefTemp);
                    // This pair shows the control's RectMaxTemp, and the pair below shows
                    // RectMinTemp, both converted and suffixed with the PDF unit.
                    PdfPCell infoHum_Title_cell = new PdfPCell(new Phrase(strMaxTemp, Fontt(3)));
                    PdfPCell infoHum_cell = new PdfPCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(irpicCam.IRImageLibrary.RectMaxTemp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                    PdfPCell infoHein_Title_cell = new PdfPCell(infoHein_Title);
                    PdfPCell infoHein_cell = new PdfPCell(infoHein);
                    PdfPCell infoHum0_Title_cell = new PdfPCell(new Phrase(strMinTemp, Fontt(3)));
                    PdfPCell infoHum0_cell = new PdfPCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(irpicCam.IRImageLibrary.RectMinTemp).ToString("0.#"), Templates.PdfTempUnit), Fontt(1)));
                    PdfPCell info_IRdit_Title_cell = new PdfPCell(info_IRdit_Title);
                    PdfPCell info_IRdit_cell = new PdfPCell(info_IRdit);
                    // Four columns in the ratio 25:32:30:12, each row holding two label/value
                    // pairs. The 20 cells below fill five rows: file name and emissivity, save
                    // date and ambient temperature, save hour and reflected temperature, maximum
                    // temperature and humidity, minimum temperature and distance. Adding cells in
                    // a different order changes which label sits next to which value.
                    PdfPTable infoTable = new PdfPTable(4);
                     infoTable.WidthPercentage = 100;
                    int[] widths = new int[] { 25, 32, 30, 12 };
                    infoTable.SetWidths(widths);
                    infoTable.AddCell(infoimg_Title_cell);
                    infoTable.AddCell(infoimg_cell);
                    infoTable.AddCell(info_Eims_Title_cell);
                    infoTable.AddCell(info_Eims_cell);
                    infoTable.AddCell(info_SaveTime_Title_cell);
                    infoTable.AddCell(info_SaveTime_cell);
                    infoTable.AddCell(infoEnv_Title_cell);
                    infoTable.AddCell(infoEnv_cell);
                    infoTable.AddCell(info_SaveHour_Title_cell);
                    infoTable.AddCell(info_SaveHour_cell);
                    infoTable.AddCell(info_RefTemp_Title_cell);
                    infoTable.AddCell(info_RefTemp_cell);
                    infoTable.AddCell(infoHum_Title_cell);
                    infoTable.AddCell(infoHum_cell);
                    infoTable.AddCell(infoHein_Title_cell);
                    infoTable.AddCell(infoHein_cell);
                    infoTable.AddCell(infoHum0_Title_cell);
                    infoTable.AddCell(infoHum0_cell);
                    infoTable.AddCell(info_IRdit_Title_cell);
                    infoTable.AddCell(info_IRdit_cell);
                    pdfdoc.Add(infoTable);
                    for (int i = 0; i < 2; i++)
                    {
                        Paragraph null_paragraph = new Paragraph(" ");
                        pdfdoc.Add(null_paragraph);
                    }
                    // The label and the text are joined with no separator, so any spacing has to
                    // be part of the label string.
                    Paragraph info_Description = new Paragraph(string.Format("{0}{1}", strDescription, ReportPara[irKey].Description), Fontt(1));
                    pdfdoc.Add(info_Description);
                    for (int i = 0; i < 2; i++)
                    {
                        Paragraph null_paragraph = new Paragraph(" ");
                        pdfdoc.Add(null_paragraph);
                    }

                    Paragraph info_Comment = new Paragraph(string.Format("{0}{1}", strComments, ReportPara[irKey].Comment), Fontt(1));
                    pdfdoc.Add(info_Comment);
                    for (int i = 0; i < 2; i++)
                    {
                        Paragraph null_paragraph = new Paragraph(" ");
                        pdfdoc.Add(null_paragraph);
                    }
                    // Every entry except the last starts its analysis on a new page. For the last
                    // entry, any analysis follows on the same page.
                    if (tempReport != ReportPara.Count)
                    {
                        pdfdoc.NewPage();
                    }
                    // The color array is passed to each rectangle graph below. Line graphs use
                    // only the control and the line.
                    int[,] TempColorP = irpicCam.IRImageLibrary.ColorArray;
                    List<IRPointObj> listIRPoints = irpicCam.ListPoint;
                    List<IRLineObj> listIRLines = irpicCam.ListLine;
                    List<IRRectObj> listIRRects = irpicCam.ListRect;
                    List<IRPointToPointObj> listIRP2Ps = irpicCam.ListPointToPoint;
                    // Each list is sorted in place by its Index converted with Convert.ToInt32, so
                    // tables and graphs appear in numeric order (for example 2 before 10). A value
                    // that cannot be converted throws and ends the report through the catch.
                    // List.Sort is not stable, so objects with equal indices may appear in any
                    // order.
                    listIRPoints.Sort((a, b) => {
                        int IndexA = Convert.ToInt32(a.Index);
                        int IndexB = Convert.ToInt32(b.Index);
                        return IndexA.CompareTo(IndexB);
                    });
                    listIRLines.Sort((a, b) => {
                        int IndexA = Convert.ToInt32(a.Index);
                        int IndexB = Convert.ToInt32(b.Index);
                        return IndexA.CompareTo(IndexB);
                    });
                    listIRRects.Sort((a, b) => {
                        int IndexA = Convert.ToInt32(a.Index);
                        int IndexB = Convert.ToInt32(b.Index);
                        return IndexA.CompareTo(IndexB);
                    });
                     listIRP2Ps.Sort((a, b) => {
                        int IndexA = Convert.ToInt32(a.Index);
                        int IndexB = Convert.ToInt32(b.Index);
                        return IndexA.CompareTo(IndexB);
                    });
                    // The analysis block, with the annotated image, graphs and detail tables, is
                    // produced only if at least one of the four object lists has entries.
                    if (listIRPoints.Count != 0 || listIRRects.Count != 0 || listIRLines.Count != 0 || listIRP2Ps.Count != 0)
                    {
                        // Single-column table that stacks the annotated image, then one graph per
                        // line, then one graph per rectangle. Points and point-to-point objects
                        // get no graph.
                        PdfPTable ImageTxt = new PdfPTable(1);
                        ImageTxt.WidthPercentage = 100;
                        ImageTxt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        ImageTxt.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                        ImageTxt.DefaultCell.Padding = 3;
                        iTextSharp.text.Image IRImageTxt = iTextSharp.text.Image.GetInstance(Jpeg(irpicCam.GetIRDrawImage()));
                        // Analysis images fit a 250x200 point box, wider than the 200x200 used for
                        // the image pair.
                        IRImageTxt.ScaleToFit(250, 200);
                        PdfPCell imageCellTxt = new PdfPCell(IRImageTxt);
                        imageCellTxt.HorizontalAlignment = Element.ALIGN_CENTER;
                        imageCellTxt.VerticalAlignment = Element.ALIGN_MIDDLE;
                        imageCellTxt.Padding = 5;
                        ImageTxt.AddCell(imageCellTxt);
                        foreach (IRLineObj irLine in listIRLines)
                        {
                            IRLineObj irLineObj = irLine;
                            // Graph receives the control together with the line object, and its
                            // bitmap is encoded through Jpeg before iTextSharp loads it.
                            iTextSharp.text.Image LGraphTxt = iTextSharp.text.Image.GetInstance(Jpeg(Graph(irpicCam, irLineObj)));
                            LGraphTxt.ScaleToFit(250, 200);
                            PdfPCell imageCellL = new PdfPCell(LGraphTxt);
                            imageCellL.HorizontalAlignment = Element.ALIGN_CENTER;
                            imageCellL.VerticalAlignment = Element.ALIGN_MIDDLE;
                            imageCellL.Padding = 5;
                            ImageTxt.AddCell(imageCellL);
                        }
                        foreach (IRRectObj irRect in listIRRects)
                        {
                            // This Graph overload also receives the color array read earlier.
                            iTextSharp.text.Image GraphTxt = iTextSharp.text.Image.GetInstance(Jpeg(Graph(irpicCam, irRect,TempColorP)));
                            GraphTxt.ScaleToFit(250, 200);
                            PdfPCell imageCellR = new PdfPCell(GraphTxt);
                            imageCellR.HorizontalAlignment = Element.ALIGN_CENTER;
                            imageCellR.VerticalAlignment = Element.ALIGN_MIDDLE;
                            imageCellR.Padding = 5;
                            ImageTxt.AddCell(imageCellR);
                        }
                        pdfdoc.Add(ImageTxt);
                        pdfdoc.Add(new Paragraph(" "));
                        // The heading is added as a bare Phrase rather than a Paragraph, so it
                        // carries no paragraph spacing of its own.
                        pdfdoc.Add(new Phrase(string.Format("{0} {1}:", strDetails, tempReport), Fontt(3)));
                        // Relative widths for the seven point columns. They sum to 100, and the
                        // seven header cells fill the first row.
                        int[] WidthsP = { 16, 24, 12, 14,  14, 10, 10 };
                        if (listIRPoints.Count != 0)
                        {
                            PdfPTable TablePoints = new PdfPTable(7);
                            TablePoints.SetWidths(WidthsP);
                            TablePoints.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            TablePoints.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                            TablePoints.WidthPercentage = 100;
                            TablePoints.AddCell(new Phrase(strObjName, Fontt(3)));
                            TablePoints.AddCell(new Phrase(strTemp, Fontt(3)));
                            TablePoints.AddCell(new Phrase(strEmis2, Fontt(3)));
                            TablePoints.AddCell(new Phrase(strRelf2, Fontt(3)));
                            TablePoints.AddCell(new Phrase(strAmbient2, Fontt(3)));
                            TablePoints.AddCell(new Phrase(strHum2, Fontt(3)));
                            TablePoints.AddCell(new Phrase(strDistance2, Fontt(3)));

                            foreach (IRPointObj point in listIRPoints)
                            {
                                TablePoints.AddCell(new Phrase(string.Format("{0} {1}", strPoint, point.Index),Fontt(1)));
                                // The average temperature is shown when the point has ShowAvgTemp
                                // set or Templates.type is 2. Otherwise an empty phrase is added,
                                // because every row must contribute exactly seven cells or all
                                // later cells would shift into the wrong columns.
                                if (point.Tempobj.ShowAvgTemp || Templates.type == 2)
                                {
                                    TablePoints.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(point.Tempobj.AvgTemp).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                }
                                else
                                {
                                    TablePoints.AddCell(new Phrase(""));
                                }
                                // Emissivity and distance come from each object's own Tempobj,
                                // while reflected temperature, ambient temperature and humidity
                                // come from the image header and repeat on every row. The "0.##"
                                // format prints 0.95 as 0.95 and 0.9 as 0.9.
                                TablePoints.AddCell(new Phrase(point.Tempobj.Eess.ToString("0.##"),Fontt(1)));
                                TablePoints.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(structIrHeader.Ref_Temp).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                if(structIrHeader.Env==0)
                                {
                                    TablePoints.AddCell(new Phrase("-",Fontt(1)));
                                }
                                else
                                {
                                   TablePoints.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(structIrHeader.Env).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                }
                                if (structIrHeader.Humid == 0)
                                {
                                    TablePoints.AddCell(new Phrase("-",Fontt(1)));
                                }
                                else
                                {
                                    TablePoints.AddCell(new Phrase(string.Format("{0}%", structIrHeader.Humid),Fontt(1)));
                                }
                                TablePoints.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength( point.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit),Fontt(1)));
                            }
                            pdfdoc.Add(TablePoints);
                            pdfdoc.Add(new Paragraph(" "));
                        }
                        // Relative widths for the nine-column line, rectangle and point-to-point
                        // tables. They sum to 100, and each row must add exactly nine cells.
                        int[] WidthsLR = { 16, 8, 8, 8, 12, 14, 14, 10, 10 };
                        if (listIRLines.Count != 0)
                        {
                            PdfPTable TableLR = new PdfPTable(9);
                            TableLR.SetWidths(WidthsLR);
                            TableLR.WidthPercentage = 100;
                            TableLR.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            TableLR.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                            TableLR.AddCell(new Phrase(strObjName, Fontt(3)));
                            TableLR.AddCell(new Phrase(strMaxValue, Fontt(3)));
                            TableLR.AddCell(new Phrase(strMinValue, Fontt(3)));
                            TableLR.AddCell(new Phrase(strAvgValue, Fontt(3)));
                            TableLR.AddCell(new Phrase(strEmis2, Fontt(3)));
                            TableLR.AddCell(new Phrase(strRelf2, Fontt(3)));
                            TableLR.AddCell(new Phrase(strAmbient2, Fontt(3)));
                            TableLR.AddCell(new Phrase(strHum2, Fontt(3)));
                            TableLR.AddCell(new Phrase(strDistance2, Fontt(3)));

                            foreach (IRLineObj line in listIRLines)
                            { IRLineObj  irLineObj = line;
                                TableLR.AddCell(new Phrase(string.Format("{0} {1}", strLine, irLineObj.Index),Fontt(1)));
                                // Maximum and minimum are each controlled by their own Show flag
                                // or by Templates.type being 2. An empty phrase holds the column
                                // when a value is hidden. The average is always printed.
                                if(irLineObj.Tempobj.ShowMaxTemp || Templates.type == 2)
                                {
                                    TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(irLineObj.Tempobj.MaxTemp).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                }
                                else
                                {
                                    TableLR.AddCell(new Phrase(""));
                                }
                                if (irLineObj.Tempobj.ShowMinTemp || Templates.type == 2)
                                {
                                    TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(irLineObj.Tempobj.MinTemp).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                }
                                else
                                {
                                    TableLR.AddCell(new Phrase(""));
                                }
                                TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(irLineObj.Tempobj.AvgTemp).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                TableLR.AddCell(new Phrase(irLineObj.Tempobj.Eess.ToString("0.##"),Fontt(1)));
                                TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(structIrHeader.Ref_Temp).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                if (structIrHeader.Env == 0)
                                {
                                    TableLR.AddCell(new Phrase("-",Fontt(1)));
                                }
                                else
                                {
                                    TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(structIrHeader.Env).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                }
                                if (structIrHeader.Humid == 0)
                                {
                                    TableLR.AddCell(new Phrase("-",Fontt(1)));
                                }
                                else
                                {
                                    TableLR.AddCell(new Phrase(string.Format("{0}%", structIrHeader.Humid),Fontt(1)));
                                }
                                TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(irLineObj.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit),Fontt(1)));
                            }
                            pdfdoc.Add(TableLR);
                            pdfdoc.Add(new Paragraph(" "));
                        }
                        // The rectangle table repeats the line table's layout and rules. Only the
                        // name label and the objects differ.
                        if (listIRRects.Count != 0)
                        {
                            PdfPTable TableLR = new PdfPTable(9);
                            TableLR.SetWidths(WidthsLR);
                            TableLR.WidthPercentage = 100;
                            TableLR.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            TableLR.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                            TableLR.AddCell(new Phrase(strObjName, Fontt(3)));
                            TableLR.AddCell(new Phrase(strMaxValue, Fontt(3)));
                            TableLR.AddCell(new Phrase(strMinValue, Fontt(3)));
                            TableLR.AddCell(new Phrase(strAvgValue, Fontt(3)));
                            TableLR.AddCell(new Phrase(strEmis2, Fontt(3)));
                            TableLR.AddCell(new Phrase(strRelf2, Fontt(3)));
                            TableLR.AddCell(new Phrase(strAmbient2, Fontt(3)));
                            TableLR.AddCell(new Phrase(strHum2, Fontt(3)));
                            TableLR.AddCell(new Phrase(strDistance2, Fontt(3)));
                            foreach (IRRectObj Rect in listIRRects)
                            {
                                TableLR.AddCell(new Phrase(string.Format("{0} {1}", strArea, Rect.Index),Fontt(1)));
                                if (Rect.Tempobj.ShowMaxTemp || Templates.type == 2)
                                {
                                    TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(Rect.Tempobj.MaxTemp).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                }
                                else
                                {
                                    TableLR.AddCell(new Phrase(""));
                                }
                                if (Rect.Tempobj.ShowMinTemp || Templates.type == 2)
                                {
                                    TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(Rect.Tempobj.MinTemp).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                }
                                else
                                {
                                    TableLR.AddCell(new Phrase(""));
                                }
                                TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(Rect.Tempobj.AvgTemp).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                TableLR.AddCell(new Phrase(Rect.Tempobj.Eess.ToString("0.##"),Fontt(1)));
                                TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(structIrHeader.Ref_Temp).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                if (structIrHeader.Env == 0)
                                {
                                    TableLR.AddCell(new Phrase("-",Fontt(1)));
                                }
                                else
                                {
                                    TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(structIrHeader.Env).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                }
                                if (structIrHeader.Humid == 0)
                                {
                                    TableLR.AddCell(new Phrase("-",Fontt(1)));
                                }
                                else
                                {
                                    TableLR.AddCell(new Phrase(string.Format("{0}%", structIrHeader.Humid),Fontt(1)));
                                }
                                TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(Rect.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit),Fontt(1)));
                            }
                            pdfdoc.Add(TableLR);
                            pdfdoc.Add(new Paragraph(" "));
                        }
                        if (listIRP2Ps.Count != 0)
                        {
                            PdfPTable TableLR = new PdfPTable(9);
                            TableLR.SetWidths(WidthsLR);
                            TableLR.WidthPercentage = 100;
                            TableLR.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            TableLR.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                            TableLR.AddCell(new Phrase(strObjName, Fontt(3)));
                            // These headers use the start, end and difference labels. The row
                            // cells below are still filled from the object's MaxTemp, MinTemp and
                            // AvgTemp, each converted and suffixed with the PDF unit.
                            TableLR.AddCell(new Phrase(strStart, Fontt(3)));
                            TableLR.AddCell(new Phrase(strEnd, Fontt(3)));
                            TableLR.AddCell(new Phrase(strTempDiffValue, Fontt(3)));
                            TableLR.AddCell(new Phrase(strEmis2, Fontt(3)));
                            TableLR.AddCell(new Phrase(strRelf2, Fontt(3)));
                            TableLR.AddCell(new Phrase(strAmbient2, Fontt(3)));
                            TableLR.AddCell(new Phrase(strHum2, Fontt(3)));
                            TableLR.AddCell(new Phrase(strDistance2, Fontt(3)));
                            foreach (IRPointToPointObj P2P in listIRP2Ps)
                            {
                                TableLR.AddCell(new Phrase(string.Format("{0} {1}", strTempDiff, P2P.Index),Fontt(1)));
                                // Same visibility rule as for lines and rectangles: a value is
                                // shown when its Show flag is set or Templates.type is 2, and an
                                // empty phrase otherwise.
                                if (P2P.Tempobj.ShowMaxTemp || Templates.type == 2)
                                {
                                    TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(P2P.Tempobj.MaxTemp).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                }
                                else
                                {
                                    TableLR.AddCell(new Phrase(""));
                                }
                                if (P2P.Tempobj.ShowMinTemp || Templates.type == 2)
                                {
                                    TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(P2P.Tempobj.MinTemp).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                }
                                else
                                {
                                    TableLR.AddCell(new Phrase(""));
                                }
                                TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(P2P.Tempobj.AvgTemp).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                TableLR.AddCell(new Phrase(P2P.Tempobj.Eess.ToString("0.##"),Fontt(1)));
                                TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(structIrHeader.Ref_Temp).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                if (structIrHeader.Env == 0)
                                {
                                    TableLR.AddCell(new Phrase("-",Fontt(1)));
                                }
                                else
                                {
                                    TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(structIrHeader.Env).ToString("0.#"), Templates.PdfTempUnit),Fontt(1)));
                                }
                                if (structIrHeader.Humid == 0)
                                {
                                    TableLR.AddCell(new Phrase("-",Fontt(1)));
                                }
                                else
                                {
                                    TableLR.AddCell(new Phrase(string.Format("{0}%", structIrHeader.Humid),Fontt(1)));
                                }
                                TableLR.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(P2P.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit),Fontt(1)));
                            }
                            // No blank paragraph follows this table, since it is the last block of
                            // the analysis.
                            pdfdoc.Add(TableLR);
                        }

                        // A new page separates this entry's analysis from the next entry. After
                        // the last entry no page is added, so no blank page is left at the end.
                        if (tempReport != ReportPara.Count)
                        {
                            pdfdoc.NewPage();
                        }
                    }
                    // Releases the current image before the next pass opens another file into the
                    // same control.
                    irpicCam.CloseImage();
                    // Advances the entry number after all uses of it, so captions, headings and
                    // the last-entry checks refer to the current entry.
                    tempReport++;
                }
                // Closing the document finishes the PDF on the writer's stream. Until this call
                // the output is incomplete.
                pdfdoc.Close();
            }
            catch (Exception ex)
            {
                // On any failure the document is closed and only the exception message is shown.
                // The exception does not reach the caller, and the file may be incomplete.
                pdfdoc.Close();
                MessageBox.Show(ex.Message);
            }
        }
    }
}
