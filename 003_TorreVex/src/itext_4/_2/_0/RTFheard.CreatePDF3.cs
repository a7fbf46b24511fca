/*
 * Writes a multi-page PDF report for a set of thermal images to Templates.Savepath. It starts with
 * a cover page carrying the project name and the content added by PDFBaseInformation, followed by
 * one section per image. Each section holds thermal and visible pictures, a settings table laid
 * out by Templates.type, and the user's comment. When the image has measurement objects, the
 * section adds an annotated picture, Graph images and one table per object kind. A single picture
 * box is reused and opened once per image, progress goes to frmRMA.pro through Invoke, and on
 * success or failure the progress window and the document are both closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using IRMeterLibrary;
using System.Windows.Forms;
using IRImageView;
using ZedGraph;
using System.Drawing;
using System.Drawing.Imaging;
using static IRMeterLibrary.IR160struct;

namespace itext_4._2._0
{
    partial class RTFheard
    {

        /// <summary>
        /// dic supplies the images in its value order. comment is keyed by each image's
        /// IRImagePath, not by the dic key.
        /// </summary>
        public void CreatePDF3(Dictionary<String, RmaImage> dic, Dictionary<String, String> comment)
        {
            // A4 page with 50-point margins on every side.
            Document document = new Document(iTextSharp.text.PageSize.A4, 50, 50, 50, 50);

            try
            {

                // Progress delegate created on first use and reused for every image; see the
                // Invoke at the end of the loop.
                Action action = null;
                baseFont = LoadBaseFont();

                // FileMode.Create replaces an existing report. The stream is handed to PdfWriter
                // and finished through document.Close.
                FileStream fs = new FileStream(Templates.Savepath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, fs);

                #region
                // Header and footer are assigned before Open so they apply from the first page,
                // cover included.
                HeaderFooter header = new HeaderFooter(HeadTable(), false);
                header.Border = iTextSharp.text.Rectangle.NO_BORDER;
                document.Header = header;
                document.Footer = Foot();
                document.Open();//开启文档

                // Twenty blank paragraphs push the project name down the cover page before NewPage
                // ends it.
                document.Add(new Paragraph(" ")); 
                document.Add(new Paragraph(" "));     
                document.Add(new Paragraph(" "));  
                document.Add(new Paragraph(" "));    
                document.Add(new Paragraph(" "));
                document.Add(new Paragraph(" ")); 
                document.Add(new Paragraph(" "));    
                document.Add(new Paragraph(" "));
                document.Add(new Paragraph(" ")); 
                document.Add(new Paragraph(" "));  
                document.Add(new Paragraph(" "));   
                document.Add(new Paragraph(" "));
                document.Add(new Paragraph(" ")); 
                document.Add(new Paragraph(" "));  
                document.Add(new Paragraph(" "));    
                document.Add(new Paragraph(" "));
                document.Add(new Paragraph(" "));
                document.Add(new Paragraph(" "));  
                document.Add(new Paragraph(" "));   
                document.Add(new Paragraph(" "));
                Paragraph envPara = new Paragraph(Templates.ProjectName, Fontt(2));
                envPara.Alignment = Element.ALIGN_CENTER;
                document.Add(envPara);
                document.NewPage();
                #endregion
                // Called after the cover page break and before any image section.
                PDFBaseInformation(document);
                // count numbers the image sections from 1. It appears in captions and headings and
                // decides whether a page break follows.
                int count = 1;
                // One picture box renders every image at 600×600 with Zoom sizing. Each iteration
                // opens an image into it and closes it again, so its state always belongs to the
                // current image.
                IRPictureBoxLibrary temp = new IRPictureBoxLibrary();//创建图片
                temp.Width = 600;
                temp.Height = 600;
                temp.PenLineWidth = 2;
                temp.SizeMode = PictureBoxSizeMode.Zoom;
                foreach (var img in dic.Values)
                {
                    temp.OpenImage(img.IRImagePath);//读取图片
                    // Header and file parameters are read once per image and feed both the
                    // settings table and every object row.
                    IR_Header_t IRheaderTemp = temp.IRImageLibrary.IRHeader;
                    File_Para_t fil_para_temp = temp.IRImageLibrary.FilePara;
                    // The formatted time is later split on a space: part 0 goes to the date cell
                    // and part 1 to the time cell.
                    string tempTime = Templates.GetTime(fil_para_temp.Save_Time);

                    // The thermal picture is drawn through ImageControl into a bitmap and turned
                    // into JPEG data for iText; the bitmap is disposed once the iText image
                    // exists.
                    ImageControl pdfCon = new ImageControl(temp, Templates.TempUnit);

                    Bitmap bmp1 = new Bitmap(pdfCon.Width, pdfCon.Height);
                    pdfCon.DrawToBitmap(bmp1, new System.Drawing.Rectangle(0, 0, pdfCon.Width, pdfCon.Height));
                    iTextSharp.text.Image _ImageThermal = iTextSharp.text.Image.GetInstance(Jpeg(bmp1));    //PDF中显示红外图的控件
                    // ScaleToFit keeps the aspect ratio within 200×200 points, the same box used
                    // for the visible image beside it.
                    _ImageThermal.ScaleToFit(200, 200);
                    bmp1.Dispose();
                    PdfPCell imgcell;
                    // Visible image priority: a separate file when VisibleImagePath is not empty,
                    // else the visible image held by the opened picture box, else an empty cell
                    // that keeps the two-column layout intact.
                    if (img.VisibleImagePath != "")
                    {
                        iTextSharp.text.Image tempImage;
                        tempImage = iTextSharp.text.Image.GetInstance(img.VisibleImagePath);
                        tempImage.ScaleToFit(200, 200);
                        imgcell = new PdfPCell(tempImage);
                    }
                    else if (temp.VisibleImage != null)
                    {
                        iTextSharp.text.Image _ImageVisible = iTextSharp.text.Image.GetInstance(Jpeg(temp.VisibleImage));
                        _ImageVisible.ScaleToFit(200, 200);
                        imgcell = new PdfPCell(_ImageVisible);
                    }
                    else
                    {
                        imgcell = new PdfPCell();
                    }
                    imgcell.VerticalAlignment = Element.ALIGN_MIDDLE;
                    imgcell.HorizontalAlignment = Element.ALIGN_CENTER;
                    imgcell.Padding = 5;

                    // Captions append count with no separator, and both use Fontt(3) like the
                    // other labels, while values use Fontt(1).
                    Phrase RT = new Phrase(string.Format("{0}{1}", strThermalImage, count), Fontt(3));
                    Phrase RV = new Phrase(string.Format("{0}{1}", strVisibleImage, count), Fontt(3));


                    PdfPCell cell1 = new PdfPCell(_ImageThermal);
                    cell1.HorizontalAlignment = Element.ALIGN_CENTER;
                    cell1.VerticalAlignment = Element.ALIGN_MIDDLE;
                    cell1.Padding = 5;

                    PdfPCell CellRt = new PdfPCell(RT);
                    CellRt.HorizontalAlignment = Element.ALIGN_CENTER;

                    PdfPCell CellRV = new PdfPCell(RV);
                    CellRV.HorizontalAlignment = Element.ALIGN_CENTER;

                    // Two columns filled row by row: thermal and visible pictures first, then
                    // their captions underneath.
                    PdfPTable tabletop = new PdfPTable(2);
                    tabletop.WidthPercentage = 100;
                    tabletop.AddCell(cell1);            //将需要添加的内容加到里面
                    tabletop.AddCell(imgcell);
                    tabletop.AddCell(CellRt);
                    tabletop.AddCell(CellRV);
                    document.Add(tabletop);


                    for (int i = 0; i < 2; i++)
                    {
                        envPara = new Paragraph(" ");
                        document.Add(envPara);
                    }

                    // Section heading with the image number after a space, preceded by two blank
                    // paragraphs and followed by one.
                    Paragraph Rgr = new Paragraph(string.Format("{0} {1}",strGeneral, count), Fontt(3));
                    document.Add(Rgr);

                    for (int i = 0; i < 1; i++)
                    {
                        envPara = new Paragraph(" ");
                        document.Add(envPara);
                    }
                    Phrase pName = new Phrase(strFileName, Fontt(3));
                    // The file name is the last segment after a backslash: "folder\img01.jpg"
                    // becomes "img01.jpg", and a path without backslashes is kept whole.
                    Phrase pCn = new Phrase(img.IRImagePath.Split('\\')[img.IRImagePath.Split('\\').Length - 1], Fontt(1));

                    Phrase Env = new Phrase(strAmbient, Fontt(3));
                    Phrase Env1;
                    // An ambient value of 0 is printed as "-". Humidity gets the same treatment
                    // below, while reflected temperature is always printed.
                    if (IRheaderTemp.Env == 0)
                        Env1 = new Phrase("-", Fontt(1));
                    else
                        Env1 = new Phrase(string.Format("{0}{1}",
                            Templates.GetTemp(IRheaderTemp.Env).ToString("0.#"),
                            Templates.PdfTempUnit),
                            Fontt(1));

                    Phrase Date = new Phrase(strSaveDate, Fontt(3));
                    Phrase Date1 = new Phrase(string.Format("{0}", tempTime.Split(' ')[0]), Fontt(1));
                    Phrase Refl = new Phrase(strRelf, Fontt(3));
                    Phrase Ref_temp;
                    // Templates.GetTemp converts the stored value for the report and PdfTempUnit
                    // supplies its suffix; every temperature cell below follows this pattern.
                    Ref_temp = new Phrase(string.Format("{0}{1}",
                        Templates.GetTemp(IRheaderTemp.Ref_Temp).ToString("0.#"),
                        Templates.PdfTempUnit),
                        Fontt(1));

                    Phrase Time = new Phrase(strSaveHour, Fontt(3));
                    Phrase Time1 = new Phrase(string.Format("{0}", tempTime.Split(' ')[1]), Fontt(1));
                    Phrase Humidity = new Phrase(strHum, Fontt(3));
                    Phrase Humi;
                    if (IRheaderTemp.Humid == 0)
                        Humi = new Phrase("-", Fontt(1));
                    else
                        Humi = new Phrase(string.Format("{0}%", IRheaderTemp.Humid), Fontt(1));

                    Phrase Emitte = new Phrase(strEmis, Fontt(3));
                    // Emissivity is stored in hundredths, so 95 prints as 0.95.
                    Phrase Emit = new Phrase(String.Format("{0}",
                        IRheaderTemp.Emiss / 100f),
                        Fontt(1));

                    Phrase Distance = new Phrase(strDistance, Fontt(3));
                    Phrase Dist = new Phrase(string.Format("{0}{1}",
                        Templates.GetLength(IRheaderTemp.Dist).ToString("0.#"),
                        Templates.LengthUnit),
                        Fontt(1));
                    PdfPCell CellName = new PdfPCell(pName);
                    PdfPCell CellCName = new PdfPCell(pCn);

                    PdfPCell CellEmits = new PdfPCell(Emitte);
                    PdfPCell CellEmit = new PdfPCell(Emit);

                    PdfPCell CellDate = new PdfPCell(Date);
                    PdfPCell CellDate1 = new PdfPCell(Date1);

                    PdfPCell CellEnv = new PdfPCell(Env);
                    PdfPCell CellEnv1 = new PdfPCell(Env1);


                    PdfPCell CellTime = new PdfPCell(Time);
                    PdfPCell CellTime1 = new PdfPCell(Time1);

                    PdfPCell CellRef = new PdfPCell(Refl);
                    PdfPCell Ref = new PdfPCell(Ref_temp);

                    // Max and min value cells stay blank unless temp.ShowRectMaxTemp or
                    // temp.ShowRectMinTemp is set.
                    PdfPCell MaxBg = new PdfPCell(new Phrase(strMaxTemp, Fontt(3)));
                    PdfPCell MaxEd = new PdfPCell(new Phrase(""));

                    if (temp.ShowRectMaxTemp)
                        MaxEd = new PdfPCell(new Phrase(string.Format("{0}{1}",
                            Templates.GetTemp(temp.IRImageLibrary.RectMaxTemp).ToString("0.#"),
                            Templates.PdfTempUnit),
                            Fontt(1)));
                    PdfPCell CellHumi = new PdfPCell(Humidity);
                    PdfPCell CellHum = new PdfPCell(Humi);

                    PdfPCell MinBg = new PdfPCell(new Phrase(strMinTemp, Fontt(3)));
                    PdfPCell MinEd = new PdfPCell(new Phrase(" "));
                    if (temp.ShowRectMinTemp)
                        MinEd = new PdfPCell(new Phrase(string.Format("{0}{1}",
                            Templates.GetTemp(temp.IRImageLibrary.RectMinTemp).ToString("0.#"),
                            Templates.PdfTempUnit),
                            Fontt(1)));

                    PdfPCell CellDist = new PdfPCell(Distance);
                    PdfPCell CellDi = new PdfPCell(Dist);

                    // Four columns of label and value pairs. Widths 25, 32, 30 and 12 are relative
                    // shares of the full page width.
                    PdfPTable tablebutton = new PdfPTable(4);
                    tablebutton.WidthPercentage = 100;
                    int[] widths = { 25, 32, 30, 12 };
                    tablebutton.SetWidths(widths);

                    // Type 1 adds twenty cells in five rows, including the max and min rows; other
                    // types add sixteen cells in four rows without them. Both counts are multiples
                    // of four, so every table row is complete.
                    if (Templates.type == 1)
                    {
                        tablebutton.AddCell(CellName);
                        tablebutton.AddCell(CellCName);
                        tablebutton.AddCell(CellEmits);
                        tablebutton.AddCell(CellEmit);
                        tablebutton.AddCell(CellDate);
                        tablebutton.AddCell(CellDate1);
                        tablebutton.AddCell(CellEnv);
                        tablebutton.AddCell(CellEnv1);
                        tablebutton.AddCell(CellTime);
                        tablebutton.AddCell(CellTime1);
                        tablebutton.AddCell(CellRef);
                        tablebutton.AddCell(Ref);
                        tablebutton.AddCell(MaxBg);
                        tablebutton.AddCell(MaxEd);
                        tablebutton.AddCell(CellHumi);
                        tablebutton.AddCell(CellHum);
                        tablebutton.AddCell(MinBg);
                        tablebutton.AddCell(MinEd);
                        tablebutton.AddCell(CellDist);
                        tablebutton.AddCell(CellDi);
                        document.Add(tablebutton);
                    }
                    else
                    {
                        tablebutton.AddCell(CellName);
                        tablebutton.AddCell(CellCName);
                        tablebutton.AddCell(CellEnv);
                        tablebutton.AddCell(CellEnv1);
                        tablebutton.AddCell(CellDate);
                        tablebutton.AddCell(CellDate1);

                        tablebutton.AddCell(CellRef);
                        tablebutton.AddCell(Ref);
                        tablebutton.AddCell(CellTime);
                        tablebutton.AddCell(CellTime1);
                        tablebutton.AddCell(CellHumi);
                        tablebutton.AddCell(CellHum);

                        tablebutton.AddCell(CellEmits);
                        tablebutton.AddCell(CellEmit);
                        tablebutton.AddCell(CellDist);
                        tablebutton.AddCell(CellDi);
                        document.Add(tablebutton);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        envPara = new Paragraph(" ");
                        document.Add(envPara);
                    }
                    
                    // The comment text is appended directly after the strComments label. Images
                    // without an entry get the bare label.
                    if(comment.ContainsKey(img.IRImagePath))
                    {
                        envPara = new Paragraph(string.Format("{0}{1}",strComments,comment[img.IRImagePath]), Fontt(1));
                    }
                    else
                    {
                        envPara = new Paragraph(strComments, Fontt(1));
                    }
                    document.Add(envPara);
                    document.Add(new Phrase(strAdvanced, Fontt(3)));

                    // The picture box's temperature unit follows Templates.TempUnit before the
                    // annotated picture and graphs are rendered. Any other unit string leaves it
                    // unchanged.
                    switch (Templates.TempUnit)
                    {
                        case "°C":
                            temp.IrTempType = TempType.C;
                            break;
                        case "°F":
                            temp.IrTempType = TempType.F;
                            break;
                        case "K":
                            temp.IrTempType = TempType.K;
                            break;
                    }

                    // Fetched once per image and passed to every rectangle's Graph call.
                    int[,] ColorArray = temp.IRImageLibrary.ColorArray;

                    List<IRImageView.DrawIRObj.IRPointObj> ListPoint = temp.ListPoint;
                    List<IRImageView.DrawIRObj.IRLineObj> ListLine = temp.ListLine;
                    List<IRImageView.DrawIRObj.IRRectObj> ListRect = temp.ListRect;
                    List<IRImageView.DrawIRObj.IRPointToPointObj> ListPointToPoint = temp.ListPointToPoint;
                    // Each object list is ordered by Index converted to an integer, so the graphs
                    // and table rows come out in numeric order.
                    ListPoint.Sort((a, b) =>
                    {
                        int aa = Convert.ToInt32(a.Index);
                        int bb = Convert.ToInt32(b.Index);
                        return aa.CompareTo(bb);
                    });

                    ListLine.Sort((a, b) =>
                    {
                        int aa = Convert.ToInt32(a.Index);
                        int bb = Convert.ToInt32(b.Index);
                        return aa.CompareTo(bb);
                    });

                    ListRect.Sort((a, b) =>
                    {
                        int aa = Convert.ToInt32(a.Index);
                        int bb = Convert.ToInt32(b.Index);
                        return aa.CompareTo(bb);
                    });
                    ListPointToPoint.Sort((a, b) =>
                    {
                        int aa = Convert.ToInt32(a.Index);
                        int bb = Convert.ToInt32(b.Index);
                        return aa.CompareTo(bb);
                    });
                    // The advanced block is added only when the image has at least one object of
                    // any kind.
                    if (ListPoint.Count != 0 || ListRect.Count != 0 || ListLine.Count != 0 || ListPointToPoint.Count != 0)
                    {
                        // Single-column table stacking the annotated picture, then one Graph image
                        // per line and per rectangle. Points and point-to-point objects get no
                        // graph.
                        PdfPTable tablegraph = new PdfPTable(1);
                        tablegraph.WidthPercentage = 100;
                        tablegraph.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        tablegraph.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                        tablegraph.DefaultCell.Padding = 3;

                        // Bitmap from GetIRDrawImage, disposed right after its JPEG copy is made.
                        Bitmap my_pictureBox = temp.GetIRDrawImage();
                        iTextSharp.text.Image graph = iTextSharp.text.Image.GetInstance(Jpeg(my_pictureBox));
                        graph.ScaleToFit(250, 200);
                        my_pictureBox.Dispose();

                        PdfPCell graphcell = new PdfPCell(graph);
                        graphcell.HorizontalAlignment = Element.ALIGN_CENTER;
                        graphcell.VerticalAlignment = Element.ALIGN_MIDDLE;
                        graphcell.Padding = 5;
                        tablegraph.AddCell(graphcell);

                        foreach (var i in ListLine)
                        {
                            IRImageView.DrawIRObj.IRLineObj l = i;
                            // Each Graph image is converted and added, then disposed. It is scaled
                            // to fit 250×200 like the annotated picture.
                            System.Drawing.Image bakimg = Graph(temp, l);
                            iTextSharp.text.Image tablegraphimg = iTextSharp.text.Image.GetInstance(Jpeg(bakimg));
                            tablegraphimg.ScaleToFit(250, 200);



                            PdfPCell tablegraphimgcell = new PdfPCell(tablegraphimg);
                            tablegraphimgcell.HorizontalAlignment = Element.ALIGN_CENTER;
                            tablegraphimgcell.VerticalAlignment = Element.ALIGN_MIDDLE;
                            tablegraphimgcell.Padding = 5;
                            tablegraph.AddCell(tablegraphimgcell);
                            bakimg.Dispose();
                        }
                        foreach (var i in ListRect)
                        {
                            System.Drawing.Image bakimg = Graph(temp, i, ColorArray);
                            iTextSharp.text.Image tablegraphimg = iTextSharp.text.Image.GetInstance(Jpeg(bakimg));
                            tablegraphimg.ScaleToFit(250, 200);
                            PdfPCell tablegraphimgcell = new PdfPCell(tablegraphimg);
                            tablegraphimgcell.HorizontalAlignment = Element.ALIGN_CENTER;
                            tablegraphimgcell.VerticalAlignment = Element.ALIGN_MIDDLE;
                            tablegraphimgcell.Padding = 5;
                            tablegraph.AddCell(tablegraphimgcell);
                            bakimg.Dispose();
                        }

                        document.Add(tablegraph);
                        document.Add(new Paragraph(" "));
                        // After the heading, the tables follow in a fixed order: points, lines,
                        // rectangles, point-to-point. Each is added only when its list is
                        // non-empty.
                        document.Add(new Phrase(string.Format("{0} {1}:",strDetails, count), Fontt(3)));

                        if (ListPoint.Count != 0)
                        {
                            // Seven columns: a header row of labels, then one row of seven cells
                            // per point.
                            PdfPTable pointTable = new PdfPTable(7);
                            int[] wid6 = { 16, 24, 12, 14, 14, 10, 10 };
                            pointTable.SetWidths(wid6);
                            pointTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            pointTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                            pointTable.WidthPercentage = 100;

                            pointTable.AddCell(new Phrase(strObjName, Fontt(3)));
                            pointTable.AddCell(new Phrase(strTemp, Fontt(3)));
                            pointTable.AddCell(new Phrase(strEmis2, Fontt(3)));
                            pointTable.AddCell(new Phrase(strRelf2, Fontt(3)));
                            pointTable.AddCell(new Phrase(strAmbient2, Fontt(3)));
                            pointTable.AddCell(new Phrase(strHum2, Fontt(3)));
                            pointTable.AddCell(new Phrase(strDistance2, Fontt(3)));

                            foreach (var i in ListPoint)
                            {
                                pointTable.AddCell(new Phrase(string.Format("{0} {1}",strPoint, i.Index), Fontt(1)));

                                // When the average flag is off, an empty cell is still added so
                                // later columns stay aligned. Report type 2 prints the value
                                // regardless of the flag.
                                if (i.Tempobj.ShowAvgTemp || Templates.type == 2)

                                    pointTable.AddCell(new Phrase(string.Format("{0}{1}",
                                        Templates.GetTemp(i.Tempobj.AvgTemp).ToString("0.#"),
                                        Templates.PdfTempUnit),
                                        Fontt(1)));
                                else
                                    pointTable.AddCell(new Phrase(""));

                                // Emissivity is per object, with up to two decimals. Reflected,
                                // ambient and humidity come from the image header and are the same
                                // on every row; distance is per object.
                                pointTable.AddCell(new Phrase(i.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                                pointTable.AddCell(new Phrase(string.Format("{0}{1}",
                                    Templates.GetTemp(IRheaderTemp.Ref_Temp).ToString("0.#"),
                                    Templates.PdfTempUnit),
                                    Fontt(1)));

                                if (IRheaderTemp.Env == 0)
                                    pointTable.AddCell(new Phrase("-", Fontt(1)));
                                else
                                    pointTable.AddCell(new Phrase(string.Format("{0}{1}",
                                        Templates.GetTemp(IRheaderTemp.Env).ToString("0.#"),
                                        Templates.PdfTempUnit),
                                        Fontt(1)));
                                if (IRheaderTemp.Humid == 0)
                                    pointTable.AddCell(new Phrase("-", Fontt(1)));
                                else
                                    pointTable.AddCell(new Phrase(string.Format("{0}%", IRheaderTemp.Humid), Fontt(1)));
                                pointTable.AddCell(new Phrase(string.Format("{0}{1}",
                                    Templates.GetLength(i.Tempobj.Dist).ToString("0.#"),
                                    Templates.LengthUnit),
                                    Fontt(1)));

                            }
                            document.Add(pointTable);
                            document.Add(new Paragraph(" "));
                        }
                        // One set of widths is shared by the line, rectangle and point-to-point
                        // tables, all nine columns wide.
                        int[] wid = { 16, 8, 8, 8, 12, 14, 14, 10, 10 };
                        if (ListLine.Count != 0)
                        {
                            PdfPTable lineTable = new PdfPTable(9);
                            lineTable.SetWidths(wid);
                            lineTable.WidthPercentage = 100;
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

                            foreach (var i in ListLine)
                            {
                                IRImageView.DrawIRObj.IRLineObj l = i;
                                lineTable.AddCell(new Phrase(string.Format("{0} {1}",strLine, l.Index), Fontt(1)));

                                // Max and min follow the object's flags, or always print on type
                                // 2; the average is printed unconditionally. Blank cells keep each
                                // row at nine cells.
                                if (l.Tempobj.ShowMaxTemp || Templates.type == 2)

                                    lineTable.AddCell(new Phrase(string.Format("{0}{1}",
                                        Templates.GetTemp(l.Tempobj.MaxTemp).ToString("0.#"),
                                        Templates.PdfTempUnit),
                                        Fontt(1)));
                                else
                                    lineTable.AddCell(new Phrase(""));

                                if (l.Tempobj.ShowMinTemp || Templates.type == 2)
                                    lineTable.AddCell(new Phrase(string.Format("{0}{1}",
                                        Templates.GetTemp(l.Tempobj.MinTemp).ToString("0.#"),
                                        Templates.PdfTempUnit),
                                        Fontt(1)));
                                else
                                    lineTable.AddCell(new Phrase(""));

                                lineTable.AddCell(new Phrase(string.Format("{0}{1}",
                                    Templates.GetTemp(l.Tempobj.AvgTemp).ToString("0.#"),
                                    Templates.PdfTempUnit),
                                    Fontt(1)));

                                lineTable.AddCell(new Phrase(l.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                                lineTable.AddCell(new Phrase(string.Format("{0}{1}",
                                    Templates.GetTemp(IRheaderTemp.Ref_Temp).ToString("0.#"),
                                    Templates.PdfTempUnit),
                                    Fontt(1)));

                                if (IRheaderTemp.Env == 0)
                                    lineTable.AddCell(new Phrase("-", Fontt(1)));
                                else
                                    lineTable.AddCell(new Phrase(string.Format("{0}{1}",
                                        Templates.GetTemp(IRheaderTemp.Env).ToString("0.#"),
                                        Templates.PdfTempUnit),
                                        Fontt(1)));

                                if (IRheaderTemp.Humid == 0)
                                    lineTable.AddCell(new Phrase("-", Fontt(1)));
                                else
                                    lineTable.AddCell(new Phrase(string.Format("{0}%", IRheaderTemp.Humid), Fontt(1)));
                                lineTable.AddCell(new Phrase(string.Format("{0}{1}",
                                    Templates.GetLength(l.Tempobj.Dist).ToString("0.#"),
                                    Templates.LengthUnit),
                                    Fontt(1)));

                            }

                            document.Add(lineTable);
                            document.Add(new Paragraph(" "));

                        }

                        if (ListRect.Count != 0)
                        {
                            PdfPTable RectTable = new PdfPTable(9);
                            RectTable.SetWidths(wid);
                            RectTable.WidthPercentage = 100;
                            RectTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            RectTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;


                            RectTable.AddCell(new Phrase(strObjName, Fontt(3)));
                            RectTable.AddCell(new Phrase(strMaxValue, Fontt(3)));
                            RectTable.AddCell(new Phrase(strMinValue, Fontt(3)));
                            RectTable.AddCell(new Phrase(strAvgValue, Fontt(3)));
                            RectTable.AddCell(new Phrase(strEmis2, Fontt(3)));
                            RectTable.AddCell(new Phrase(strRelf2, Fontt(3)));
                            RectTable.AddCell(new Phrase(strAmbient2, Fontt(3)));
                            RectTable.AddCell(new Phrase(strHum2, Fontt(3)));
                            RectTable.AddCell(new Phrase(strDistance2, Fontt(3)));

                            foreach (var i in ListRect)
                            {
                                // Same nine-cell row pattern as the line table, labelled with
                                // strArea and the rectangle's Index.
                                RectTable.AddCell(new Phrase(string.Format("{0} {1}",strArea, i.Index), Fontt(1)));

                                if (i.Tempobj.ShowMaxTemp || Templates.type == 2)

                                    RectTable.AddCell(new Phrase(string.Format("{0}{1}",
                                        Templates.GetTemp(i.Tempobj.MaxTemp).ToString("0.#"),
                                        Templates.PdfTempUnit),
                                        Fontt(1)));
                                else
                                    RectTable.AddCell(new Phrase(""));

                                if (i.Tempobj.ShowMinTemp || Templates.type == 2)
                                    RectTable.AddCell(new Phrase(string.Format("{0}{1}",
                                        Templates.GetTemp(i.Tempobj.MinTemp).ToString("0.#"),
                                        Templates.PdfTempUnit),
                                        Fontt(1)));
                                else
                                    RectTable.AddCell(new Phrase(""));

                                RectTable.AddCell(new Phrase(string.Format("{0}{1}",
                                    Templates.GetTemp(i.Tempobj.AvgTemp).ToString("0.#"),
                                    Templates.PdfTempUnit),
                                    Fontt(1)));

                                RectTable.AddCell(new Phrase(i.Tempobj.Eess.ToString("0.##"), Fontt(1)));

                                RectTable.AddCell(new Phrase(string.Format("{0}{1}",
                                    Templates.GetTemp(IRheaderTemp.Ref_Temp).ToString("0.#"),
                                    Templates.PdfTempUnit),
                                    Fontt(1)));
                                if (IRheaderTemp.Env == 0)
                                    RectTable.AddCell(new Phrase("-", Fontt(1)));
                                else
                                    RectTable.AddCell(new Phrase(string.Format("{0}{1}",
                                        Templates.GetTemp(IRheaderTemp.Env).ToString("0.#"),
                                        Templates.PdfTempUnit),
                                        Fontt(1)));
                                if (IRheaderTemp.Humid == 0)
                                    RectTable.AddCell(new Phrase("-", Fontt(1)));
                                else
                                    RectTable.AddCell(new Phrase(string.Format("{0}%", IRheaderTemp.Humid), Fontt(1)));

                                RectTable.AddCell(new Phrase(string.Format("{0}{1}",
                                    Templates.GetLength(i.Tempobj.Dist).ToString("0.#"),
                                    Templates.LengthUnit),
                                    Fontt(1)));

                            }

                            document.Add(RectTable);
                            document.Add(new Paragraph(" "));

                        }

                        // Rows follow the same nine-cell pattern as lines and rectangles. The
                        // start, end and difference columns are filled from Tempobj's MaxTemp,
                        // MinTemp and AvgTemp, in that order.
                        if (ListPointToPoint.Count != 0)
                        {
                            PdfPTable PointToPointTable = new PdfPTable(9);
                            PointToPointTable.SetWidths(wid);
                            PointToPointTable.WidthPercentage = 100;
                            PointToPointTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            PointToPointTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;

                            PointToPointTable.AddCell(new Phrase(strObjName, Fontt(3)));
                            PointToPointTable.AddCell(new Phrase(strStart, Fontt(3)));
                            PointToPointTable.AddCell(new Phrase(strEnd, Fontt(3)));
                            PointToPointTable.AddCell(new Phrase(strTempDiffValue, Fontt(3)));
                            PointToPointTable.AddCell(new Phrase(strEmis2, Fontt(3)));
                            PointToPointTable.AddCell(new Phrase(strRelf2, Fontt(3)));
                            PointToPointTable.AddCell(new Phrase(strAmbient2, Fontt(3)));
                            PointToPointTable.AddCell(new Phrase(strHum2, Fontt(3)));
                            PointToPointTable.AddCell(new Phrase(strDistance2, Fontt(3)));

                            foreach (var i in ListPointToPoint)
                            {
                                PointToPointTable.AddCell(new Phrase(string.Format("{0} {1}",strTempDiff, i.Index), Fontt(1)));

                                if (i.Tempobj.ShowMaxTemp || Templates.type == 2)

                                    PointToPointTable.AddCell(new Phrase(string.Format("{0}{1}",
                                        Templates.GetTemp(i.Tempobj.MaxTemp).ToString("0.#"),
                                        Templates.PdfTempUnit),
                                        Fontt(1)));
                                else
                                    PointToPointTable.AddCell(new Phrase(""));

                                if (i.Tempobj.ShowMinTemp || Templates.type == 2)
                                    PointToPointTable.AddCell(new Phrase(string.Format("{0}{1}",
                                        Templates.GetTemp(i.Tempobj.MinTemp).ToString("0.#"),
                                        Templates.PdfTempUnit),
                                        Fontt(1)));
                                else
                                    PointToPointTable.AddCell(new Phrase(""));

                                PointToPointTable.AddCell(new Phrase(string.Format("{0}{1}",
                                    Templates.GetTemp(i.Tempobj.AvgTemp).ToString("0.#"),
                                    Templates.PdfTempUnit),
                                    Fontt(1)));

                                PointToPointTable.AddCell(new Phrase(i.Tempobj.Eess.ToString("0.##"), Fontt(1)));

                                PointToPointTable.AddCell(new Phrase(string.Format("{0}{1}",
                                    Templates.GetTemp(IRheaderTemp.Ref_Temp).ToString("0.#"),
                                    Templates.PdfTempUnit),
                                    Fontt(1)));
                                if (IRheaderTemp.Env == 0)
                                    PointToPointTable.AddCell(new Phrase("-", Fontt(1)));
                                else
                                    PointToPointTable.AddCell(new Phrase(string.Format("{0}{1}",
                                        Templates.GetTemp(IRheaderTemp.Env).ToString("0.#"),
                                        Templates.PdfTempUnit),
                                        Fontt(1)));
                                if (IRheaderTemp.Humid == 0)
                                    PointToPointTable.AddCell(new Phrase("-", Fontt(1)));
                                else
                                    PointToPointTable.AddCell(new Phrase(string.Format("{0}%", IRheaderTemp.Humid), Fontt(1)));

                                PointToPointTable.AddCell(new Phrase(string.Format("{0}{1}",
                                    Templates.GetLength(i.Tempobj.Dist).ToString("0.#"),
                                    Templates.LengthUnit),
                                    Fontt(1)));
                            }

                            document.Add(PointToPointTable);

                        }

                    }
                    // count equals dic.Count only for the last image, so no blank page follows the
                    // final section.
                    if (count != dic.Count)
                        document.NewPage();

                    // Closed before the next iteration reopens the same picture box.
                    temp.CloseImage();
                    // Invoke runs the delegate on the progress window's thread and waits for it,
                    // so the captured count is read while it still holds this image's number.
                    // Example: three images show 1 of 3, 2 of 3 and 3 of 3, and the guard stops
                    // nNumber at dic.Count.
                    frmRMA.pro.Invoke(action ?? (action = delegate
                    {

                        if (frmRMA.pro.nNumber < dic.Count)
                        {
                            frmRMA.pro.nNumber++;
                            frmRMA.pro.Msg = "\r\n Saveing: " + count.ToString() + " of " + dic.Count.ToString() + " Pictures";
                        }

                    }));
                    count++;

            }
                // After the last image, the progress window is closed before the document is
                // finalized.
                frmRMA.pro.Invoke(new Action(() =>
                {
                    frmRMA.pro.Close();
                }));



                // Close writes the remaining content and ends the PDF.
                document.Close();
        }
            catch (Exception ex)
        {
            // On any failure the progress window is closed and the document closed before the
            // message box appears, so the progress window does not stay open behind it.
            frmRMA.pro.Invoke(new Action(() =>
            {
                frmRMA.pro.Close();
            }));

            document.Close();
            MessageBox.Show(ex.Message);
        }
    }
}
}
