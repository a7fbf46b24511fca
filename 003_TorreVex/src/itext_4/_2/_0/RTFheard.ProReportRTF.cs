/*
 * Builds a thermal-inspection report as an RTF file using iTextSharp's RtfWriter2. The opening
 * pages hold project, customer and company tables filled from Templates and this class's str*
 * label fields. Each ReportPara entry then reloads one shared IRPictureBoxLibrary control and adds
 * a thermal/visible image pair, a parameter table, and the entry's description and comment. If the
 * image holds measurement objects, it also gets a graph page and a detail table for each object
 * kind. Finally the report's inputs are packed into a base64 string set as the document subject,
 * and the document is closed; any exception closes it and shows the message in a message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Collections.Generic;
using iTextSharp.text;
using iTextSharp.text.pdf;
using IRMeterLibrary;
using IRImageView;
using IRImageView.DrawIRObj;
using iTextSharp.text.rtf;
using iTextSharp.text.rtf.style;
using iTextSharp.text.rtf.text;
using iTextSharp.text.rtf.field;
using iTextSharp.text.rtf.graphic;
using iTextSharp.text.rtf.headerfooter;
using iTextSharp.text.rtf.document;
using TorreVex;
using System.Text;
using System.IO;

namespace itext_4._2._0
{
    partial class RTFheard
    {

        /// <summary>
        /// Writes the whole report to Templates.Savepath in one pass. ReportPara supplies one entry
        /// per thermal image, processed in the dictionary's enumeration order. Its Count also
        /// decides whether a page break follows an entry.
        /// </summary>
        public void ProReportRTF(Dictionary<string, ProReportMsg> ReportPara)
        {
            // A4 with 50-point margins on every side. It is declared outside the try so the catch
            // block can still reach and close it.
            Document document = new Document(PageSize.A4, 50, 50, 50, 50);
            try
            {
                // generate a RtfWriter
                baseFont = LoadBaseFont();
                // The writer is attached before Open so everything added afterwards goes to the
                // file. FileMode.Create replaces any existing file at Savepath.
                RtfWriter2 writer = RtfWriter2.GetInstance(document, new FileStream(Templates.Savepath, FileMode.Create));

                // Header and footer are assigned before Open so they are in place from the first
                // page.
                RtfHeaderFooterGroup group = CreateRTFHeard();
                document.Header = group;
                document.Footer = Foot();
                document.Open();

                // The empty paragraph puts a blank line ahead of the report title phrase.
                document.Add(new Paragraph());
                // add title
                document.Add(new Phrase(strDataReport, Fontt(5)));

                // add info1
                Cell projectTitle = new Cell(new Phrase(strProjectTitle, Fontt(1)));
                // Cells come in pairs: a str* label cell, then its value from Templates. The order
                // of AddCell calls below, not the order here, decides which row each lands in.
                Cell projectName = new Cell(new Phrase(Templates.ProjectName, Fontt(1)));
                Cell measureTime = new Cell(new Phrase(strMeasurementDate, Fontt(1)));
                Cell measureNum = new Cell(new Phrase(Templates.MeasurementDate, Fontt(1)));
                Cell reportTime = new Cell(new Phrase(strReportDate, Fontt(1)));
                Cell reportNum = new Cell(new Phrase(Templates.ReportDate, Fontt(1)));
                Cell cell_make = new Cell(new Phrase(strManufacture, Fontt(1)));
                Cell cell_m = new Cell(new Phrase(Templates.Manufacturer, Fontt(1)));
                Cell deviceType = new Cell(new Phrase(strModel, Fontt(1)));
                Cell deviceNum = new Cell(new Phrase(Templates.Model, Fontt(1)));
                Cell deviceSerial = new Cell(new Phrase(strSerial, Fontt(1)));
                Cell deviceSerialNum = new Cell(new Phrase(Templates.SerialNum, Fontt(1)));

                // Two columns, so the twelve cells added below fill six rows, each as label then
                // value.
                Table info1 = new Table(2);

                info1.Width = 100;
                info1.Cellspacing = 0;
                info1.Cellpadding = 2;
                // 1 is iText's centre alignment value. It applies to cells that do not set their
                // own alignment.
                info1.DefaultHorizontalAlignment = 1;
                // Relative widths 35:65 give the label column about a third of the 100 percent
                // table width. widths1 keeps pointing at this array even after set is reassigned
                // inside the image loop, so info2 and info3 reuse it unchanged.
                int[] set = new int[2];
                set[0] = 35;
                set[1] = 65;
                int[] widths1 = set;
                info1.SetWidths(widths1);

                info1.AddCell(projectTitle);
                info1.AddCell(projectName);
                info1.AddCell(measureTime);
                info1.AddCell(measureNum);
                info1.AddCell(reportTime);
                info1.AddCell(reportNum);
                info1.AddCell(cell_make);
                info1.AddCell(cell_m);
                info1.AddCell(deviceType);
                info1.AddCell(deviceNum);
                info1.AddCell(deviceSerial);
                info1.AddCell(deviceSerialNum);

                // Fontt(1) is used for label and value text throughout, Fontt(3) for captions and
                // headers, and Fontt(5) for section titles.
                document.Add(info1);

                // add line
                document.Add(new Paragraph());
                // An underscore rule used as a separator. The same paragraph object is added again
                // after info2.
                var p4 = new Paragraph("____________________________________________", Fontt(4));
                document.Add(p4);

                document.Add(new Paragraph());

                document.Add(new Phrase(strCusInfo, Fontt(5)));

                // add info2
                Cell cell_cusName = new Cell(new Phrase(strCusName, Fontt(1)));
                Cell cusName = new Cell(new Phrase(Templates.CusName, Fontt(1)));
                Cell cell_cusAdd = new Cell(new Phrase(strCusAddress, Fontt(1)));
                Cell cusAdd = new Cell(new Phrase(Templates.CusAddress, Fontt(1)));
                Cell cell_cusCity = new Cell(new Phrase(strCusCity, Fontt(1)));
                Cell cusCity = new Cell(new Phrase(Templates.CusCity, Fontt(1)));

                Cell cell_msName = new Cell(new Phrase(strMeasureName, Fontt(1)));
                Cell msName = new Cell(new Phrase(Templates.MeasureName, Fontt(1)));
                Cell cell_msAdd = new Cell(new Phrase(strMeasureAddress, Fontt(1)));
                Cell msAdd = new Cell(new Phrase(Templates.MeasureAddress, Fontt(1)));
                Cell cell_msCity = new Cell(new Phrase(strMeasureCity, Fontt(1)));
                Cell msCity = new Cell(new Phrase(Templates.MeasureCity, Fontt(1)));


                // Same two-column layout as info1. It has three customer rows (name, address,
                // city) followed by three measurement-site rows.
                Table info2 = new Table(2);

                info2.Width = 100;
                info2.Cellspacing = 0;
                info2.Cellpadding = 2;
                info2.DefaultHorizontalAlignment = 1;
                info2.SetWidths(widths1);

                info2.AddCell(cell_cusName);
                info2.AddCell(cusName);
                info2.AddCell(cell_cusAdd);
                info2.AddCell(cusAdd);
                info2.AddCell(cell_cusCity);
                info2.AddCell(cusCity);
                info2.AddCell(cell_msName);
                info2.AddCell(msName);
                info2.AddCell(cell_msAdd);
                info2.AddCell(msAdd);
                info2.AddCell(cell_msCity);
                info2.AddCell(msCity);
                document.Add(info2);

                document.Add(new Paragraph());
                document.Add(p4);

                document.Add(new Paragraph());

                document.Add(new Phrase(strComInfo, Fontt(5)));

                // add info3
                Cell cell_ComName = new Cell(new Phrase(strComName, Fontt(1)));
                Cell ComName = new Cell(new Phrase(Templates.CompanyName, Fontt(1)));
                Cell cell_ComAdd = new Cell(new Phrase(strComAddress, Fontt(1)));
                Cell ComAdd = new Cell(new Phrase(Templates.CompanyAddress, Fontt(1)));
                Cell cell_ComCity = new Cell(new Phrase(strComCity, Fontt(1)));
                Cell ComCity = new Cell(new Phrase(Templates.CompanyCity, Fontt(1)));
                Cell cell_ComTel = new Cell(new Phrase(strComTel, Fontt(1)));
                Cell ComTel = new Cell(new Phrase(Templates.CompanyTel, Fontt(1)));
                Cell cell_ComMail = new Cell(new Phrase(strComMail, Fontt(1)));
                Cell ComMail = new Cell(new Phrase(Templates.CompanyEMial, Fontt(1)));

                // Company block: five label/value rows, so ten cells in total.
                Table info3 = new Table(2);

                info3.Width = 100;
                info3.Cellspacing = 0;
                info3.Cellpadding = 2;
                info3.DefaultHorizontalAlignment = 1;
                info3.SetWidths(widths1);

                info3.AddCell(cell_ComName);
                info3.AddCell(ComName);
                info3.AddCell(cell_ComAdd);
                info3.AddCell(ComAdd);
                info3.AddCell(cell_ComCity);
                info3.AddCell(ComCity);
                info3.AddCell(cell_ComTel);
                info3.AddCell(ComTel);
                info3.AddCell(cell_ComMail);
                info3.AddCell(ComMail);

                document.Add(info3);

                // newPage
                document.NewPage();

                // add images
                IRPictureBoxLibrary pb1 = new IRPictureBoxLibrary();
                // One picture box serves every entry. Its size is set once here and is not changed
                // in the loop; OpenImage reloads it per entry.
                pb1.Width = 600;
                pb1.Height = 600;

                // num is the 1-based image number used in captions and headings. It is also
                // compared with ReportPara.Count to decide on the page break at the end of each
                // pass.
                int num = 1;
                foreach (string key in ReportPara.Keys)
                {
                    // Display settings are reapplied on every pass, before anything is read or
                    // drawn from the box.
                    pb1.PenLineWidth = 2;
                    pb1.SizeMode = PictureBoxSizeMode.Zoom;
                    pb1.OpenImage(ReportPara[key].IrImgPath);
                    pb1.ImageShowType = 0;
                    pb1.ShowIrObjType = IRImageView.IRObjShowType.All;
                    // hd and file_Para are read right after OpenImage, so they describe the
                    // current entry's image. hd's fields fill both the attribute table and every
                    // detail table of this pass.
                    IRMeterLibrary.IR160struct.IR_Header_t hd = pb1.IRImageLibrary.IRHeader;
                    IRMeterLibrary.IR160struct.File_Para_t file_Para = pb1.IRImageLibrary.FilePara;
                    // Maps the configured unit text to the box's temperature type. Any other text
                    // hits default, which leaves IrTempType as it was from the previous entry or
                    // its initial value.
                    switch (Templates.TempUnit)
                    {
                        case "°C": pb1.IrTempType = IRImageView.TempType.C; break;
                        case "°F": pb1.IrTempType = IRImageView.TempType.F; break;
                        case "K": pb1.IrTempType = TempType.K; break;
                        default:
                            break;
                    }
                    // time is later split on spaces: element 0 becomes the save-date cell and
                    // element 1 the save-hour cell.
                    string time = Templates.GetTime(file_Para.Save_Time);
                    DrawIRImageClass drawirimageclass = new DrawIRImageClass();
                    drawirimageclass.DrawIRImage(pb1,Templates.PdfTempUnit);
                    // The rendered thermal image goes through Jpeg, is wrapped as an iText image,
                    // and is scaled to fit inside 200×200 points with its aspect ratio kept.
                    iTextSharp.text.Image jpg = iTextSharp.text.Image.GetInstance(Jpeg(drawirimageclass.DrawIRImage(pb1, Templates.PdfTempUnit)));
                    jpg.ScaleToFit(200, 200);

                    Cell imageOneCell = new Cell(jpg);

                    Cell imageTwoCell;
                    // Visible image source, in order of preference: the entry's own VisImgPath
                    // file, then the visible image carried by the opened IR file. Otherwise an
                    // empty cell is used, so the table still receives four cells.
                    if (ReportPara[key].VisImgPath != "")
                    {
                        iTextSharp.text.Image jpg2 = iTextSharp.text.Image.GetInstance(ReportPara[key].VisImgPath);
                        jpg2.ScaleToFit(200,200);
                        imageTwoCell = new Cell(jpg2);
                    }
                    else if(pb1.VisibleImage!=null)
                    {
                        // The picture box's VisibleImage goes through the same Jpeg conversion and
                        // 200×200 scaling as the thermal image.
                        iTextSharp.text.Image jpg2 = iTextSharp.text.Image.GetInstance(Jpeg(pb1.VisibleImage));
                        jpg2.ScaleToFit(200, 200);
                        imageTwoCell = new Cell(jpg2);
                    }
                    else
                        imageTwoCell = new Cell();


                    // may be you want to show the image in  original order 
                    // so here i use another table
                    // add image name
                    Cell imageName = new Cell(new Phrase(strThermalImage + num, Fontt(3)));
                    // Caption texts are the label followed directly by num; for example, the third
                    // entry gets the label text with 3 appended.
                    Cell imageName2 = new Cell(new Phrase(strVisibleImage + num, Fontt(3)));
                    // Two columns by two rows. Cells fill row by row, so the two images sit side
                    // by side with their captions on the row beneath.
                    Table imageTable = new Table(2, 2);
                    imageTable.Cellspacing = 0;
                    imageTable.Cellpadding = 2;
                    imageTable.Width = 100;
                    imageTable.DefaultHorizontalAlignment = 1;
                    // 5 is iText's middle vertical alignment, centring images and captions within
                    // their rows.
                    imageTable.DefaultVerticalAlignment = 5;
                    // A fresh array is assigned to set. Tables already given widths1 keep their
                    // 35/65 split.
                    set = new int[2];
                    set[0] = 50;
                    set[1] = 50;
                    int[] imageWidths = set;
                    imageTable.SetWidths(imageWidths);

                    imageTable.AddCell(imageOneCell);
                    imageTable.AddCell(imageTwoCell);
                    imageTable.AddCell(imageName);
                    imageTable.AddCell(imageName2);

                    // The image table is added before the attribute cells are built. The attribute
                    // table appears only after the spacer paragraphs and the heading below.
                    document.Add(imageTable);

                    // we add attribute
                    Cell cell_one_flow = new Cell(new Phrase(strFileName, Fontt(3)));
                    // Shows only the file name. The path is split on backslashes and the last
                    // piece kept, so dir\sub\img.jpg yields img.jpg; a path with no backslash is
                    // shown whole.
                    Cell cell_one = new Cell(new Phrase(ReportPara[key].IrImgPath.Split('\\')[ReportPara[key].IrImgPath.Split('\\').Length - 1], Fontt(1)));
                    Cell cell_two_flow = new Cell(new Phrase(strAmbient, Fontt(3)));

                    Cell cell_two;
                    // An Env value of exactly zero prints a dash instead of a converted
                    // temperature. The same zero rule for Env and for Humid recurs in every detail
                    // table below.
                    if (hd.Env == 0)
                    {
                        cell_two = new Cell(new Phrase("-", Fontt(1)));
                    }
                    else
                    {
                        // The raw value goes through Templates.GetTemp and is formatted with at
                        // most one decimal plus the unit text. For example, 23.46 prints as 23.5
                        // and 23 prints as 23, with no trailing .0.
                        cell_two = new Cell(new Phrase(Templates.GetTemp(hd.Env).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                    }

                    Cell cell_three_flow = new Cell(new Phrase(strSaveDate, Fontt(3)));
                    Cell cell_three = new Cell(new Phrase(string.Format("{0}", time.Split(' ')[0]), Fontt(1)));
                    Cell cell_four_flow = new Cell(new Phrase(strRelf, Fontt(3)));
                    Cell cell_four = new Cell(new Phrase(Templates.GetTemp(hd.Ref_Temp).ToString("0.#") + Templates.TempUnit, Fontt(1)));

                    Cell cell_five_flow = new Cell(new Phrase(strSaveHour, Fontt(3)));
                    // Element 1 is the text after the first space. A time string with no space
                    // makes this index throw, which ends the report through the catch block.
                    var cell_five = new Cell(new Phrase(string.Format("{0}", time.Split(' ')[1]), Fontt(1)));
                    Cell cell_six_flow = new Cell(new Phrase(strHum, Fontt(3)));
                    Cell cell_six;
                    if (hd.Humid == 0)
                    {
                        cell_six = new Cell(new Phrase("-", Fontt(1)));
                    }
                    else
                    {
                        cell_six = new Cell(new Phrase(hd.Humid + "%", Fontt(1)));
                    }
                    Cell cell_seven_flow = new Cell(new Phrase(strEmis, Fontt(3)));
                    // Emiss is divided by 100 for display, so 95 prints as 0.95. Default float
                    // formatting is used here rather than a fixed pattern.
                    Cell cell_seven = new Cell(new Phrase(string.Format("{0}",hd.Emiss/100f), Fontt(1)));
                    Cell cell_eight_flow = new Cell(new Phrase(strDistance, Fontt(3)));
                    // Distance goes through Templates.GetLength and is suffixed with
                    // Templates.LengthUnit, one decimal at most.
                    Cell cell_eight = new Cell(new Phrase(Templates.GetLength(hd.Dist).ToString("0.#") + Templates.LengthUnit, Fontt(1)));

                    Cell cell_nine_flow = new Cell(new Phrase(strMaxTemp, Fontt(3)));
                    // Max and min come from the image library's RectMaxTemp and RectMinTemp for
                    // the image opened in this pass.
                    Cell cell_nine = new Cell(new Phrase(Templates.GetTemp(pb1.IRImageLibrary.RectMaxTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                    Cell cell_ten_flow = new Cell(new Phrase(strMinTemp, Fontt(3)));
                    Cell cell_ten = new Cell(new Phrase(Templates.GetTemp(pb1.IRImageLibrary.RectMinTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                    Cell cell_other = new Cell(new Phrase(""));

                    // we add a new table
                    Table attributeTable = new Table(4);

                    attributeTable.Width = 100;
                    attributeTable.Cellspacing = 0;
                    attributeTable.Cellpadding = 2;
                    attributeTable.DefaultHorizontalAlignment = 0;
                    int[] widths = new int[] { 25, 32, 30, 12 };
                    attributeTable.SetWidths(widths);

                    // Five rows pair the cells as: file name with emissivity, save date with Env,
                    // save hour with Ref_Temp, max with Humid, and min with distance.
                    attributeTable.AddCell(cell_one_flow);
                    attributeTable.AddCell(cell_one);
                    attributeTable.AddCell(cell_seven_flow);
                    attributeTable.AddCell(cell_seven);

                    attributeTable.AddCell(cell_three_flow);
                    attributeTable.AddCell(cell_three);
                    attributeTable.AddCell(cell_two_flow);
                    attributeTable.AddCell(cell_two);

                    attributeTable.AddCell(cell_five_flow);
                    attributeTable.AddCell(cell_five);
                    attributeTable.AddCell(cell_four_flow);
                    attributeTable.AddCell(cell_four);

                    attributeTable.AddCell(cell_nine_flow);
                    attributeTable.AddCell(cell_nine);
                    attributeTable.AddCell(cell_six_flow);
                    attributeTable.AddCell(cell_six);

                    attributeTable.AddCell(cell_ten_flow);
                    attributeTable.AddCell(cell_ten);
                    attributeTable.AddCell(cell_eight_flow);
                    attributeTable.AddCell(cell_eight);
                    // Two empty paragraphs separate the image table from the parameters heading.
                    for (int i = 0; i < 2; i++)
                    {
                        document.Add(new Paragraph());
                    }
                    // add engineering parameters TITLE
                    Paragraph other = new Paragraph(string.Format("{0} {1}", strGeneral, num), Fontt(3));
                    document.Add(other);
                    // The attribute table is added only after its heading, so the heading always
                    // sits directly above it.
                    document.Add(attributeTable);

                    for (int i = 0; i < 2; i++)
                    {
                        Paragraph line = new Paragraph();
                        document.Add(line);
                    }

                    // Description and comment are appended straight after their labels with no
                    // separator, so the label strings must carry any punctuation or spacing.
                    Paragraph par_Description = new Paragraph(string.Format("{0}{1}", strDescription, ReportPara[key].Description), Fontt(1));
                    document.Add(par_Description);

                    for (int i = 0; i < 2; i++)
                    {
                        Paragraph line = new Paragraph();
                        document.Add(line);
                    }

                    Paragraph par_comments = new Paragraph(string.Format("{0}{1}", strComments, ReportPara[key].Comment), Fontt(1));
                    document.Add(par_comments);

                    // The colour array is read once per image and passed to each rectangle graph
                    // below.
                    int[,] array = pb1.IRImageLibrary.ColorArray;

                    // These are the box's object lists for the current image. Sorting them orders
                    // both the graph page and the detail tables by object index.
                    List<IRPointObj> listPoint1 = pb1.ListPoint;
                    List<IRLineObj> listDrawLine1 = pb1.ListLine;
                    List<IRRectObj> listDrawRect1 = pb1.ListRect;
                    List<IRPointToPointObj> listPointToPoint1 = pb1.ListPointToPoint;

                    // Each comparer converts Index with Convert.ToInt32 and compares the integers,
                    // so indices 2 and 10 order as 2 then 10.
                    listPoint1.Sort(
                        delegate(IRPointObj a, IRPointObj b)//WRITE A METHOD OF ORDER 
                        {
                            int x = Convert.ToInt32(a.Index);
                            int y = Convert.ToInt32(b.Index);

                            return x.CompareTo(y);//RETURN A METHOD OF INT.CompareTo
                        }
                    );

                    listDrawLine1.Sort(
                        delegate(IRLineObj a, IRLineObj b)//WRITE A METHOD OF ORDER 
                        {
                            int x = Convert.ToInt32(a.Index);
                            int y = Convert.ToInt32(b.Index);

                            return x.CompareTo(y);//RETURN A METHOD OF INT.CompareTo
                        }
                    );

                    listDrawRect1.Sort(
                        delegate(IRRectObj a, IRRectObj b)//WRITE A METHOD OF ORDER 
                        {
                            int x = Convert.ToInt32(a.Index);
                            int y = Convert.ToInt32(b.Index);

                            return x.CompareTo(y);//RETURN A METHOD OF INT.CompareTo
                        }
                    );

                    listPointToPoint1.Sort(
                        delegate(IRPointToPointObj a, IRPointToPointObj b)//WRITE A METHOD OF ORDER 
                        {
                            int x = Convert.ToInt32(a.Index);
                            int y = Convert.ToInt32(b.Index);

                            return x.CompareTo(y);//RETURN A METHOD OF INT.CompareTo
                        }
                    );



                    // The graph page and detail tables appear only when at least one point, line,
                    // rectangle or point-to-point object exists. Otherwise the entry ends after
                    // its comments.
                    if (listPoint1.Count != 0 || listDrawLine1.Count != 0 || listDrawRect1.Count != 0 || listPointToPoint1.Count != 0)//Have line object or not
                    {
                        document.NewPage();
                        // add Graph
                        Table image = new Table(1);
                        image.Width = 100;
                        image.Padding = 5;
                        image.DefaultCell.HorizontalAlignment = 1;
                        image.DefaultCell.VerticalAlignment = 5;

                        iTextSharp.text.Image jpg1;
                        jpg1 = iTextSharp.text.Image.GetInstance(Jpeg(pb1.GetIRDrawImage()));
                        jpg1.ScaleToFit(250, 200);
                        image.AddCell(new Cell(jpg1));

                        foreach (IRLineObj drawLine in listDrawLine1)
                        {
                            IRLineObj line = drawLine;
                            iTextSharp.text.Image graphJpg;
                            graphJpg = iTextSharp.text.Image.GetInstance(Jpeg(Graph(pb1, line)));
                            graphJpg.ScaleToFit(250, 200);

                            image.AddCell(new Cell(graphJpg));
                        }

                        foreach (IRRectObj drawRect in listDrawRect1)
                        {
                            iTextSharp.text.Image graphJpg;
                            // Rectangle graphs also receive the colour array read earlier; line
                            // graphs do not.
                            graphJpg = iTextSharp.text.Image.GetInstance(Jpeg(Graph(pb1, drawRect, array)));
                            graphJpg.ScaleToFit(250, 200);

                            image.AddCell(new Cell(graphJpg));
                        }

                        // All graphs go into one table, so they are added to the document together
                        // after every graph has been rendered.
                        document.Add(image);

                        document.Add(new Paragraph(" "));

                        // The details heading names the image number followed by a colon, and
                        // blank paragraphs surround it.
                        document.Add(new Phrase(string.Format("{0} {1}:", strDetails, num), Fontt(3)));

                        document.Add(new Paragraph(" "));

                        // Point table: seven columns, a header row of labels, then one row per
                        // point in index order.
                        if (listPoint1.Count != 0)
                        {
                            Table tb_point = new Table(7);
                            int[] widthss = new int[] { 16, 24, 12, 14, 14, 10, 10 };
                            tb_point.SetWidths(widthss);
                            tb_point.Width = 100;

                            tb_point.DefaultCell.HorizontalAlignment = 1;
                            tb_point.DefaultCell.VerticalAlignment = 5;

                            tb_point.AddCell(new Phrase(strObjName, Fontt(3)));
                            tb_point.AddCell(new Phrase(strTemp, Fontt(3)));
                            tb_point.AddCell(new Phrase(strEmis2, Fontt(3)));
                            tb_point.AddCell(new Phrase(strRelf2, Fontt(3)));
                            tb_point.AddCell(new Phrase(strAmbient2, Fontt(3)));
                            tb_point.AddCell(new Phrase(strHum2, Fontt(3)));
                            tb_point.AddCell(new Phrase(strDistance2, Fontt(3)));
                            foreach (IRPointObj point in listPoint1)
                            {
                                tb_point.AddCell(new Phrase(string.Format("{0} {1}", strPoint, point.Index), Fontt(1)));
                                // Average temperature is printed when the point's ShowAvgTemp is
                                // set or Templates.type is 2. Otherwise an empty cell keeps the
                                // row at seven cells.
                                if (point.Tempobj.ShowAvgTemp || Templates.type == 2)
                                {
                                    tb_point.AddCell(new Phrase(Templates.GetTemp(point.Tempobj.AvgTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                else
                                {
                                    tb_point.AddCell(new Phrase(""));
                                }
                                // Eess is the object's own value, shown with up to two decimals.
                                // Ref_Temp, Env and Humid come from the image header, so they
                                // repeat on every row.
                                tb_point.AddCell(new Phrase(point.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                                tb_point.AddCell(new Phrase(Templates.GetTemp(hd.Ref_Temp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                if (hd.Env == 0)
                                {
                                    tb_point.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tb_point.AddCell(new Phrase(Templates.GetTemp(hd.Env).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }

                                if (hd.Humid == 0)
                                {
                                    tb_point.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tb_point.AddCell(new Phrase(hd.Humid + "%", Fontt(1)));
                                }
                                // Distance here is the object's Tempobj.Dist, not the header's
                                // hd.Dist used in the attribute table.
                                tb_point.AddCell(new Phrase(Templates.GetLength(point.Tempobj.Dist).ToString("0.#") + Templates.LengthUnit, Fontt(1)));
                            }

                            document.Add(tb_point);

                            document.Add(new Paragraph(" "));
                        }

                        // Shared relative widths for the three nine-column tables below: line,
                        // rectangle and point-to-point.
                        int[] widths1s = new int[] { 16, 8, 8, 8, 12, 14, 14, 10, 10 };
                        if (listDrawLine1.Count != 0)
                        {
                            Table tb_line = new Table(9);
                            tb_line.SetWidths(widths1s);
                            tb_line.Width = 100;

                            tb_line.DefaultCell.HorizontalAlignment = 1;
                            tb_line.DefaultCell.VerticalAlignment = 5;

                            tb_line.AddCell(new Phrase(strObjName, Fontt(3)));
                            tb_line.AddCell(new Phrase(strMaxValue, Fontt(3)));
                            tb_line.AddCell(new Phrase(strMinValue, Fontt(3)));
                            tb_line.AddCell(new Phrase(strAvgValue, Fontt(3)));
                            tb_line.AddCell(new Phrase(strEmis2, Fontt(3)));
                            tb_line.AddCell(new Phrase(strRelf2, Fontt(3)));
                            tb_line.AddCell(new Phrase(strAmbient2, Fontt(3)));
                            tb_line.AddCell(new Phrase(strHum2, Fontt(3)));
                            tb_line.AddCell(new Phrase(strDistance2, Fontt(3)));

                            foreach (IRLineObj drawLine in listDrawLine1)
                            {
                                tb_line.AddCell(new Phrase(string.Format("{0} {1}", strLine, drawLine.Index), Fontt(1)));
                                // Max and min each follow their own Show flag, or type 2, and get
                                // an empty cell otherwise. The average is always printed for
                                // lines.
                                if (drawLine.Tempobj.ShowMaxTemp || Templates.type == 2)
                                {
                                    tb_line.AddCell(new Phrase(Templates.GetTemp(drawLine.Tempobj.MaxTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                else
                                {
                                    tb_line.AddCell(new Phrase(""));
                                }
                                if (drawLine.Tempobj.ShowMinTemp || Templates.type == 2)
                                {
                                    tb_line.AddCell(new Phrase(Templates.GetTemp(drawLine.Tempobj.MinTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                else
                                {
                                    tb_line.AddCell(new Phrase(""));
                                }
                                tb_line.AddCell(new Phrase(Templates.GetTemp(drawLine.Tempobj.AvgTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                tb_line.AddCell(new Phrase(drawLine.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                                tb_line.AddCell(new Phrase(Templates.GetTemp(hd.Ref_Temp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                if (hd.Env == 0)
                                {
                                    tb_line.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tb_line.AddCell(new Phrase(Templates.GetTemp(hd.Env).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }

                                if (hd.Humid == 0)
                                {
                                    tb_line.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tb_line.AddCell(new Phrase(hd.Humid + "%", Fontt(1)));
                                }
                                tb_line.AddCell(new Phrase(Templates.GetLength(drawLine.Tempobj.Dist).ToString("0.#") + Templates.LengthUnit, Fontt(1)));
                            }
                            // A blank paragraph follows the line table to separate it from the
                            // rectangle table.
                            document.Add(tb_line);
                            document.Add(new Paragraph(" "));
                        }

                        if (listDrawRect1.Count != 0)
                        {
                            Table tb_rect = new Table(9);
                            tb_rect.SetWidths(widths1s);
                            tb_rect.Width = 100;

                            tb_rect.DefaultCell.HorizontalAlignment = 1;
                            tb_rect.DefaultCell.VerticalAlignment = 5;

                            tb_rect.AddCell(new Phrase(strObjName, Fontt(3)));
                            tb_rect.AddCell(new Phrase(strMaxValue, Fontt(3)));
                            tb_rect.AddCell(new Phrase(strMinValue, Fontt(3)));
                            tb_rect.AddCell(new Phrase(strAvgValue, Fontt(3)));
                            tb_rect.AddCell(new Phrase(strEmis2, Fontt(3)));
                            tb_rect.AddCell(new Phrase(strRelf2, Fontt(3)));
                            tb_rect.AddCell(new Phrase(strAmbient2, Fontt(3)));
                            tb_rect.AddCell(new Phrase(strHum2, Fontt(3)));
                            tb_rect.AddCell(new Phrase(strDistance2, Fontt(3)));

                            foreach (IRRectObj drawRect in listDrawRect1)
                            {
                                // Rectangle rows use the same column order and display rules as
                                // line rows, with strArea naming each object.
                                tb_rect.AddCell(new Phrase(string.Format("{0} {1}", strArea, drawRect.Index), Fontt(1)));
                                if (drawRect.Tempobj.ShowMaxTemp || Templates.type == 2)
                                {
                                    tb_rect.AddCell(new Phrase(Templates.GetTemp(drawRect.Tempobj.MaxTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                else
                                {
                                    tb_rect.AddCell(new Phrase(""));
                                }
                                if (drawRect.Tempobj.ShowMinTemp || Templates.type == 2)
                                {
                                    tb_rect.AddCell(new Phrase(Templates.GetTemp(drawRect.Tempobj.MinTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                else
                                {
                                    tb_rect.AddCell(new Phrase(""));
                                }
                                tb_rect.AddCell(new Phrase(Templates.GetTemp(drawRect.Tempobj.AvgTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                tb_rect.AddCell(new Phrase(drawRect.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                                tb_rect.AddCell(new Phrase(Templates.GetTemp(hd.Ref_Temp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                if (hd.Env == 0)
                                {
                                    tb_rect.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tb_rect.AddCell(new Phrase(Templates.GetTemp(hd.Env).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }

                                if (hd.Humid == 0)
                                {
                                    tb_rect.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tb_rect.AddCell(new Phrase(hd.Humid + "%", Fontt(1)));
                                }
                                tb_rect.AddCell(new Phrase(Templates.GetLength(drawRect.Tempobj.Dist).ToString("0.#") + Templates.LengthUnit, Fontt(1)));
                            }

                            document.Add(tb_rect);
                            document.Add(new Paragraph(" "));
                        }

                        if (listPointToPoint1.Count != 0)
                        {
                            Table tb_pointTopoint = new Table(9);
                            tb_pointTopoint.SetWidths(widths1s);
                            tb_pointTopoint.Width = 100;

                            tb_pointTopoint.DefaultCell.HorizontalAlignment = 1;
                            tb_pointTopoint.DefaultCell.VerticalAlignment = 5;

                            tb_pointTopoint.AddCell(new Phrase(strObjName, Fontt(3)));
                            // The header puts start, end and difference labels in the max, min and
                            // average positions. The rows fill those positions from Tempobj's
                            // MaxTemp, MinTemp and AvgTemp, under the same Show-flag rules.
                            tb_pointTopoint.AddCell(new Phrase(strStart, Fontt(3)));
                            tb_pointTopoint.AddCell(new Phrase(strEnd, Fontt(3)));
                            tb_pointTopoint.AddCell(new Phrase(strTempDiffValue, Fontt(3)));
                            tb_pointTopoint.AddCell(new Phrase(strEmis2, Fontt(3)));
                            tb_pointTopoint.AddCell(new Phrase(strRelf2, Fontt(3)));
                            tb_pointTopoint.AddCell(new Phrase(strAmbient2, Fontt(3)));
                            tb_pointTopoint.AddCell(new Phrase(strHum2, Fontt(3)));
                            tb_pointTopoint.AddCell(new Phrase(strDistance2, Fontt(3)));

                            foreach (IRPointToPointObj pointTopoint in listPointToPoint1)
                            {
                                tb_pointTopoint.AddCell(new Phrase(string.Format("{0} {1}", strTempDiff, pointTopoint.Index), Fontt(1)));
                                if (pointTopoint.Tempobj.ShowMaxTemp || Templates.type == 2)
                                {
                                    tb_pointTopoint.AddCell(new Phrase(Templates.GetTemp(pointTopoint.Tempobj.MaxTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                else
                                {
                                    tb_pointTopoint.AddCell(new Phrase(""));
                                }
                                if (pointTopoint.Tempobj.ShowMinTemp || Templates.type == 2)
                                {
                                    tb_pointTopoint.AddCell(new Phrase(Templates.GetTemp(pointTopoint.Tempobj.MinTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }
                                else
                                {
                                    tb_pointTopoint.AddCell(new Phrase(""));
                                }
                                tb_pointTopoint.AddCell(new Phrase(Templates.GetTemp(pointTopoint.Tempobj.AvgTemp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                tb_pointTopoint.AddCell(new Phrase(pointTopoint.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                                tb_pointTopoint.AddCell(new Phrase(Templates.GetTemp(hd.Ref_Temp).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                if (hd.Env == 0)
                                {
                                    tb_pointTopoint.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tb_pointTopoint.AddCell(new Phrase(Templates.GetTemp(hd.Env).ToString("0.#") + Templates.TempUnit, Fontt(1)));
                                }

                                if (hd.Humid == 0)
                                {
                                    tb_pointTopoint.AddCell(new Phrase("-", Fontt(1)));
                                }
                                else
                                {
                                    tb_pointTopoint.AddCell(new Phrase(hd.Humid + "%", Fontt(1)));
                                }
                                tb_pointTopoint.AddCell(new Phrase(Templates.GetLength(pointTopoint.Tempobj.Dist).ToString("0.#") + Templates.LengthUnit, Fontt(1)));
                            }

                            document.Add(tb_pointTopoint);
                        }
                    }
                    // Page breaks fall only between entries. When num equals the count, this is
                    // the last entry and no further page is started here.
                    if (num != ReportPara.Count)
                    {
                        document.NewPage();//new page
                    }
                    num++;
                }
                // After all entry pages, the report's inputs are serialized into one string that
                // becomes the document subject.
                string str_FiPara = "";
                string str_LogoPara = "";
                string str_ComPara = "";
                string str_CusPara = "";
                string str_ProPara = "";
                string str_IRPara = "";

                // When a logo is set, Templates.ImageToBytes turns it into bytes, which are
                // base64-encoded. Without a logo the Logo field stays empty.
                if (Templates.Logo != null)
                {
                    System.Drawing.Image b = Templates.Logo;
                    str_LogoPara = System.Convert.ToBase64String(Templates.ImageToBytes(b));
                }

                foreach (ProReportMsg reportmsg in ReportPara.Values)
                {
                    // Each entry becomes an IrPath, Description, Comment record terminated by @,
                    // so two entries give two @-terminated records concatenated.
                    str_IRPara += string.Format("IrPath={0};Description={1};Comment={2}@", reportmsg.IrImgPath, reportmsg.Description, reportmsg.Comment);
                }

                // The company, customer and project blocks are key:value pairs joined by
                // semicolons, in the order of each format string.
                str_ComPara = string.Format("ComName:{0};ComTel:{1};ComEmail:{2};ComCity:{3};ComAddress:{4}", Templates.CompanyName, Templates.CompanyTel, Templates.CompanyEMial, Templates.CompanyCity, Templates.CompanyAddress);

                str_CusPara = string.Format("CusName:{0};CusCity:{1};CusAddress:{2};MeasureName:{3};MeasureAddress:{4};MeasureCity:{5}", Templates.CusName, Templates.CusCity, Templates.CusAddress, Templates.MeasureName, Templates.MeasureAddress, Templates.MeasureCity);

                str_ProPara = string.Format("ProjectName:{0};MeasurementDate:{1};ReportDate:{2};Model:{3};SerialNum:{4};Manufacturer:{5}", Templates.ProjectName, Templates.MeasurementDate, Templates.ReportDate, Templates.Model, Templates.SerialNum, Templates.Manufacturer);

                // The IR record list is base64-encoded on its own. Its ; and @ separators and any
                // free text therefore cannot break the outer semicolon list.
                str_IRPara = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(str_IRPara));

                // Outer layout: Type fixed at 4, then Title, Font and Logo, then the company,
                // customer, project and encoded IR blocks, all separated by semicolons.
                str_FiPara = string.Format("Type:{0};Title:{1};Font:{2};Logo:{3};{4};{5};{6};{7}", 4, Templates.ProjectName, Templates.fontName, str_LogoPara, str_ComPara, str_CusPara, str_ProPara, str_IRPara);

                // The whole string is UTF-8 encoded, base64-encoded and wrapped in angle brackets
                // before being set as the subject, ahead of Close.
                str_FiPara = "<" + System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(str_FiPara)) + ">";
                document.AddSubject(str_FiPara);

                // Close finishes the document through the writer into the file opened at Savepath.
                document.Close();
            }
            catch (Exception ee)
            {
                // An exception from file creation, image loading or string splitting closes the
                // document and shows only its message. The method then returns normally without
                // rethrowing.
                document.Close();
                MessageBox.Show(ee.Message);
            }
        }

    }
}
