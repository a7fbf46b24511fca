//添加了多张图片的rtf文件生成功能
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using IRImageView;
using System.Windows.Forms;

namespace itext_4._2._0
{
    partial class RTFheard
    {
        /// <summary>
        /// The steps run in this order: load the font, open a writer on Templates.Savepath (an
        /// existing file is overwritten), attach the header and footer before Open, then write the
        /// cover, base info, one block per image and the analysis. The subject metadata is added
        /// last, before Close. Any exception closes the document and shows its message instead of
        /// rethrowing.
        /// </summary>
        public void WpfCreatRTF(Dictionary<string,RmaImage> dic)
        {
            iTextSharp.text.Document document = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, 50, 50, 50, 50);
            try
            {
                // baseFont is reloaded on every call, so a change to Templates.fontName between
                // reports takes effect.
                baseFont = LoadBaseFont();
                iTextSharp.text.rtf.RtfWriter2 writer = iTextSharp.text.rtf.RtfWriter2.GetInstance(document, new System.IO.FileStream(Templates.Savepath, System.IO.FileMode.Create));

                // The header group is registered only with DISPLAY_FIRST_PAGE, and no other page
                // slot is set here.
                iTextSharp.text.rtf.headerfooter.RtfHeaderFooterGroup r2 = CreateRTFHeard();

                document.Header = r2;
                document.Footer = Foot();

                document.Open();

                cover(document);

                // The cover stays alone on the first page. WpfRTFBaseInfomation ends with its own
                // NewPage, so the per-image blocks start on a fresh page. The NewPage before
                // WpfRTFanalysis separates the last image from the analysis.
                document.NewPage();
                WpfRTFBaseInfomation(document);
                WpfRTFfast(document, dic);
                document.NewPage();
                WpfRTFanalysis(document, dic);
                
                //设置文件描述
                string subject = "";
                string iLogo = "";
                string iControlName = "";
                string iClientName = "";
                string iPorjectName = "";
                // The logo is turned to bytes by Templates.ImageToBytes and then into Base64.
                // Without a logo, the Logo field stays empty.
                if (Templates.Logo != null)
                {
                    Image tImage = Templates.Logo;
                    iLogo = Convert.ToBase64String(Templates.ImageToBytes(tImage));
                }

                string irtmp = "";
                // One entry is added per image in dictionary enumeration order. For example, an
                // image at a.ir with no visible file adds "irPath=a.ir,visiblePath=;". The whole
                // list is Base64-encoded on its own, and that text is encoded again as part of the
                // subject.
                foreach (RmaImage image in dic.Values)
                {
                    irtmp += "irPath=" + image.IRImagePath + ",visiblePath=" + image.VisibleImagePath + ";";
                }
                irtmp = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(irtmp));
                // The company, customer and project blocks are filled only for type 2. For any
                // other type they stay empty, and the subject carries consecutive ";" separators
                // in their place.
                if (Templates.type == 2)
                {
                    iControlName = "ComName:" + Templates.CompanyName + ";ComTel:" + Templates.CompanyTel + ";ComEmail:" + Templates.CompanyEMial + ";ComCity:" + Templates.CompanyCity + ";ComAddress:" + Templates.CompanyAddress;
                    iClientName = "CusName:" + Templates.CusName + ";CusCity:" + Templates.CusCity + ";CusAddress:" + Templates.CusAddress + ";MeasureName:" + Templates.MeasureName + ";MeasureAddress:" + Templates.MeasureAddress + ";MeasureCity:" + Templates.MeasureCity;
                    iPorjectName = "ProjectName:" + Templates.ProjectName + ";MeasurementDate:" + Templates.MeasurementDate + ";ReportDate:" + Templates.ReportDate + ";Model:" + Templates.Model + ";SerialNum:" + Templates.SerialNum + ";Manufacture:" + Templates.Manufacturer;

                }
                // Description and Comment come only from the first entry enumerated. With an empty
                // dic, de.Value is null, so the next statement throws and the catch block shows
                // the message.
                KeyValuePair< string,RmaImage> de = dic.FirstOrDefault();
                subject = "Type:" + Templates.type + ";Title:" + Templates.ProjectName + ";Font:"+Templates.fontName+";Logo:"+iLogo
                    +";"+iControlName + ";" + iClientName + ";" + iPorjectName +";Description:"+de.Value.Description+";Comment:"
                    +de.Value.Comment+";"+irtmp;
                // The whole subject string is Base64-encoded again and wrapped in "<" and ">".
                subject = "<" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(subject)) + ">";
                document.AddSubject(subject);
                document.Close();
            }
            catch (Exception de)
            {
                // The document is closed before the message box is shown, so whatever the writer
                // has received is flushed before the user is notified.
                document.Close();
                MessageBox.Show(de.Message);
            }
        }

        /// <summary>
        /// Builds three two-column label/value tables: report data, customer and inspecting
        /// company. Underscore separator paragraphs sit between them, and a NewPage at the end
        /// starts the image section on its own page.
        /// </summary>
        private void WpfRTFBaseInfomation(iTextSharp.text.Document document)
        {
            // An empty paragraph is used as vertical spacing before the section heading.
            document.Add(new iTextSharp.text.Paragraph());

            #region 基础信息
            document.Add(new iTextSharp.text.Phrase(strDataReport/*"数据报告"*/,Fontt(5)));
          

            iTextSharp.text.Cell c111 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strProjectTitle/*"项目名称"*/, Fontt(1)));
            iTextSharp.text.Cell c112 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.ProjectName, Fontt(1)));
            iTextSharp.text.Cell c113 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strMeasurementDate/*"检查日期"*/, Fontt(1)));
            iTextSharp.text.Cell c114 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.MeasurementDate, Fontt(1)));
            iTextSharp.text.Cell c115 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strReportDate/*"报告日期"*/, Fontt(1)));
            iTextSharp.text.Cell c116 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.ReportDate , Fontt(1)));
            iTextSharp.text.Cell c117 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strManufacture, Fontt(1)));
            iTextSharp.text.Cell c118 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.Manufacturer, Fontt(1)));
            iTextSharp.text.Cell c119 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strModel, Fontt(1)));
            iTextSharp.text.Cell c120 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.Model, Fontt(1)));
            iTextSharp.text.Cell c121 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strSerial, Fontt(1)));
            iTextSharp.text.Cell c122 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.SerialNum  , Fontt(1)));
    
            // Cells are added in label, value order, so each pair fills one row: 12 cells make 6
            // rows. Width 100 spans the full text width.
            iTextSharp.text.Table t1 = new iTextSharp.text.Table(2);
            t1.Width = 100;
            t1.Cellspacing = 0;
            t1.Cellpadding = 2;
            t1.DefaultHorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
            // The relative widths 35:65 give labels about a third of the row. The same array is
            // reused for t2 and t3 so the three tables line up.
            int[] widths4 = { 35, 65 };
            t1.SetWidths(widths4);
            t1.AddCell(c111); t1.AddCell(c112);
            t1.AddCell(c113); t1.AddCell(c114);
            t1.AddCell(c115); t1.AddCell(c116);
            t1.AddCell(c117); t1.AddCell(c118);
            t1.AddCell(c119); t1.AddCell(c120);
            t1.AddCell(c121); t1.AddCell(c122);

            document.Add(t1);
            document.Add(new iTextSharp.text.Paragraph());
            // The same separator paragraph p0 is added again after the customer table.
            iTextSharp.text.Paragraph p0 = new iTextSharp.text.Paragraph("____________________________________________", Fontt(4));
            document.Add(p0);

            document.Add(new iTextSharp.text.Paragraph());

            document.Add(new iTextSharp.text.Phrase(strCusInfo/*"客户信息"*/, Fontt(5)));
            iTextSharp.text.Cell c131 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strCusName/*"客户名称"*/, Fontt(1)));
            iTextSharp.text.Cell c132 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.CusName, Fontt(1)));
            iTextSharp.text.Cell c133 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strCusAddress/*"检查地址"*/, Fontt(1)));
            iTextSharp.text.Cell c134 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.CusAddress, Fontt(1)));
            iTextSharp.text.Cell c135 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strCusCity/*"城市"*/, Fontt(1)));
            iTextSharp.text.Cell c136 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.CusCity, Fontt(1)));
            iTextSharp.text.Cell c137 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strMeasureName/*"被检查单位"*/, Fontt(1)));
            iTextSharp.text.Cell c138 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.MeasureName, Fontt(1)));
            iTextSharp.text.Cell c139 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strMeasureAddress/*"检查单位地址"*/, Fontt(1)));
            iTextSharp.text.Cell c140 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.MeasureAddress, Fontt(1)));
            iTextSharp.text.Cell c141 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strMeasureCity/*"城市"*/, Fontt(1)));
            iTextSharp.text.Cell c142 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.MeasureCity, Fontt(1)));

            iTextSharp.text.Table t2 = new iTextSharp.text.Table(2);
            t2.Width = 100;
            t2.Cellspacing = 0;
            t2.Cellpadding = 2;
            t2.DefaultHorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
            t2.SetWidths(widths4);

            t2.AddCell(c131); t2.AddCell(c132);
            t2.AddCell(c133); t2.AddCell(c134);
            t2.AddCell(c135); t2.AddCell(c136);
            t2.AddCell(c137); t2.AddCell(c138);
            t2.AddCell(c139); t2.AddCell(c140);
            t2.AddCell(c141); t2.AddCell(c142);

            document.Add(t2);


            document.Add(new iTextSharp.text.Paragraph());

            document.Add(p0);

            document.Add(new iTextSharp.text.Paragraph());

            document.Add(new iTextSharp.text.Phrase(strComInfo/*"检查单位信息"*/, Fontt(5)));



            iTextSharp.text.Cell c143 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strComName/*"公司名称"*/, Fontt(1)));
            iTextSharp.text.Cell c144 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.CompanyName, Fontt(1)));
            iTextSharp.text.Cell c145 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strComAddress/*"地址"*/, Fontt(1)));
            iTextSharp.text.Cell c146 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.CompanyAddress, Fontt(1)));
            iTextSharp.text.Cell c147 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strComCity/*"城市"*/, Fontt(1)));
            iTextSharp.text.Cell c148 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.CompanyCity, Fontt(1)));
            iTextSharp.text.Cell c149 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strComTel/*"办公电话"*/, Fontt(1)));
            iTextSharp.text.Cell c150 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.CompanyTel, Fontt(1)));
            iTextSharp.text.Cell c151 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strComMail/*"邮箱"*/, Fontt(1)));
            iTextSharp.text.Cell c152 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(Templates.CompanyEMial, Fontt(1)));
            iTextSharp.text.Table t3 = new iTextSharp.text.Table(2);
            t3.Width = 100;
            t3.Cellspacing = 0;
            t3.Cellpadding = 2;
            t3.DefaultHorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
            t3.SetWidths(widths4);
            t3.AddCell(c143); t3.AddCell(c144);
            t3.AddCell(c145); t3.AddCell(c146);
            t3.AddCell(c147); t3.AddCell(c148);
            t3.AddCell(c149); t3.AddCell(c150);
            t3.AddCell(c151); t3.AddCell(c152);

            document.Add(t3);
            // The page break at the end makes WpfRTFfast start each report's first image on a new
            // page.
            document.NewPage();
            #endregion
        }

        /// <summary>
        /// A single IRPictureBoxLibrary is reused for every image. Each file is opened, its header
        /// and save time are read, the IR view is rendered, a visible image is chosen, and the
        /// image table, parameter table, description and comment are written. The image is then
        /// closed before the next one is opened.
        /// </summary>
        private void WpfRTFfast(iTextSharp.text.Document document,Dictionary<string,RmaImage> dic)
        {
            // i is the 1-based number used in the captions. It is also compared with dic.Count to
            // recognise the last image.
            int i = 1;
                {
                    IRImageView.IRPictureBoxLibrary pic = new IRImageView.IRPictureBoxLibrary();
                    // Every image is opened into the same 600 by 600 control with a pen width of
                    // 2, so each rendered IR view is produced at the same settings.
                    pic.Width = 600;
                    pic.Height = 600;
                    pic.PenLineWidth = 2;
                    foreach (RmaImage image in dic.Values)
                    {
                        pic.OpenImage(image.IRImagePath);
                       
                    IRMeterLibrary.IR160struct.IR_Header_t header = pic.IRImageLibrary.IRHeader;
                    IRMeterLibrary.IR160struct.File_Para_t para = pic.IRImageLibrary.FilePara;
                    // The formatted save time is later split on a space: part [0] fills the date
                    // cell and part [1] the time cell. A value without a space would make index
                    // [1] throw.
                    string time = Templates.GetTime(para.Save_Time);
                    DrawIRImageClass ddd = new DrawIRImageClass();
                    ddd.DrawIRImage(pic, Templates.PdfTempUnit);
                    // The rendered bitmap is converted to JPEG bytes, wrapped as an iText image
                    // and fitted within 200 by 200 points with its aspect ratio kept.
                    iTextSharp.text.Image iImageIR = iTextSharp.text.Image.GetInstance(Jpeg(ddd.DrawIRImage(pic, Templates.PdfTempUnit))); ;//默认是红外图，设置为可见光图时在下面进行设置
                    iImageIR.ScaleToFit(200, 200);
                    iTextSharp.text.Cell c311 = new iTextSharp.text.Cell(iImageIR);
                    iTextSharp.text.Cell c312;

                    // Precedence for the visible image: a non-empty VisibleImagePath is loaded
                    // from disk; otherwise a visible image held by the opened file is used;
                    // otherwise the cell is left empty so the table keeps two columns.
                    if (image.VisibleImagePath != "")
                    {
                        iTextSharp.text.Image iImageVisible = iTextSharp.text.Image.GetInstance(image.VisibleImagePath);
                        iImageVisible.ScaleToFit(200, 200);
                        c312 = new iTextSharp.text.Cell(iImageVisible);
                    }
                    else if (pic.VisibleImage != null)
                    {
                        iTextSharp.text.Image iImageVisible = iTextSharp.text.Image.GetInstance(Jpeg(pic.VisibleImage));
                        iImageVisible.ScaleToFit(200, 200);
                        c312 = new iTextSharp.text.Cell(iImageVisible);
                    }
                    else
                    {
                        c312 = new iTextSharp.text.Cell();
                    }

                    // The index is appended with no separator, so the first image's captions end
                    // in "1".
                    iTextSharp.text.Cell c313 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(string.Format("{0}{1}",strThermalImage/*"红外图"*/, i), Fontt(3)));
                    iTextSharp.text.Cell c314 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(string.Format("{0}{1}",strVisibleImage/*"可见光图"*/, i), Fontt(3)));
                    // The 2 by 2 table has the IR and visible images in the first row and their
                    // captions in the second.
                    iTextSharp.text.Table t20 = new iTextSharp.text.Table(2, 2);
                    t20.Cellspacing = 0;
                    t20.Cellpadding = 2;
                    t20.Width = 100;
                    t20.DefaultHorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                    t20.DefaultVerticalAlignment = iTextSharp.text.Element.ALIGN_MIDDLE;
                    int[] widths20 = { 50, 50 };
                    t20.SetWidths(widths20);
                    t20.AddCell(c311);
                    t20.AddCell(c312);
                    t20.AddCell(c313);
                    t20.AddCell(c314);

                    iTextSharp.text.Cell c321 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strFileName /*"文件名"*/, Fontt(3)));
                    // The file name is the part after the last backslash. For example,
                    // "D:\\scans\\a.ir" gives "a.ir"; a path that uses '/' is shown whole.
                    iTextSharp.text.Cell c322 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(image.IRImagePath.Split('\\')[image.IRImagePath.Split('\\').Length - 1], Fontt(1)));
                    iTextSharp.text.Cell c323 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strAmbient /*"环境温度"*/, Fontt(3)));
                    iTextSharp.text.Cell c324;
                    // An ambient value of 0 is shown as "-", and humidity is handled the same way.
                    // The reflected temperature has no such check, so 0 is converted and printed.
                    if (header.Env == 0)
                    {
                        c324 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("-", Fontt(1)));
                    }
                    else
                    {
                        // GetTemp converts to the report unit, and "0.#" keeps at most one
                        // decimal. For example, 23.46 prints "23.5" and 20.0 prints "20". This
                        // section labels values with TempUnit.
                        c324 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(string.Format("{0}{1}", Templates.GetTemp(header.Env).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                    }
                    iTextSharp.text.Cell c325 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strSaveDate /*"保存日期"*/, Fontt(3)));
                    iTextSharp.text.Cell c326 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(string.Format("{0}", time.Split(' ')[0]), Fontt(1)));
                    iTextSharp.text.Cell c327 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strRelf /*"环境反射"*/, Fontt(3)));
                    iTextSharp.text.Cell c328 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(string.Format("{0}{1}", Templates.GetTemp(header.Ref_Temp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                    iTextSharp.text.Cell c329 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strSaveHour /*"保存时间"*/, Fontt(3)));
                    iTextSharp.text.Cell c3210 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(string.Format("{0}", time.Split(' ')[1]), Fontt(1)));
                    iTextSharp.text.Cell c3211 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strHum/*环境湿度 */, Fontt(3)));
                    iTextSharp.text.Cell c3212;
                    if (header.Humid == 0)
                    {
                        c3212 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("-", Fontt(1)));
                    }
                    else
                    {
                        c3212 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(string.Format("{0}%", header.Humid), Fontt(1)));
                    }
                    iTextSharp.text.Cell c3213 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strEmis/*发射率*/, Fontt(3)));
                    // Emissivity is stored in hundredths, so 95 prints as 0.95, with the current
                    // culture's decimal separator.
                    iTextSharp.text.Cell c3214 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(string.Format("{0}", header.Emiss / 100f), Fontt(1)));
                    iTextSharp.text.Cell c3215 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strDistance/*"距离"*/, Fontt(3)));
                    iTextSharp.text.Cell c3216 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(string.Format("{0}{1}", Templates.GetLength(header.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));
                    iTextSharp.text.Cell c3217 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strMaxTemp /*"区域最大值"*/, Fontt(3)));
                    // RectMaxTemp and RectMinTemp come from the image currently opened in pic, so
                    // they must be read before CloseImage.
                    iTextSharp.text.Cell c3218 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(string.Format("{0}{1}", Templates.GetTemp(pic.IRImageLibrary.RectMaxTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                    iTextSharp.text.Cell c3219 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(strMinTemp/*"区域最小值"*/, Fontt(3)));
                    iTextSharp.text.Cell c3220 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(string.Format("{0}{1}", Templates.GetTemp(pic.IRImageLibrary.RectMinTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                    iTextSharp.text.Cell c3221 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(""));

                    // The four columns have relative widths 25:32:30:12 and are filled row by row.
                    // The 20 cells give 5 rows of two label/value pairs: file name with
                    // emissivity, save date with ambient, save time with reflected, max with
                    // humidity, and min with distance.
                    iTextSharp.text.Table t21 = new iTextSharp.text.Table(4);
                    t21.Width = 100;
                    t21.Cellspacing = 0;
                    t21.Cellpadding = 2;
                    t21.DefaultHorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    int[] widths21 = { 25, 32, 30, 12 };
                    t21.SetWidths(widths21);
                    t21.AddCell(c321);
                    t21.AddCell(c322);
                    t21.AddCell(c3213);
                    t21.AddCell(c3214);
                    t21.AddCell(c325);
                    t21.AddCell(c326);
                    t21.AddCell(c323);
                    t21.AddCell(c324);
                    t21.AddCell(c329);
                    t21.AddCell(c3210);
                    t21.AddCell(c327);
                    t21.AddCell(c328);
                    t21.AddCell(c3217);
                    t21.AddCell(c3218);
                    t21.AddCell(c3211);
                    t21.AddCell(c3212);
                    t21.AddCell(c3219);
                    t21.AddCell(c3220);
                    t21.AddCell(c3215);
                    t21.AddCell(c3216);
                    document.Add(t20);
                    // Two empty paragraphs add spacing between the image table and the "General"
                    // heading.
                    for (int xx = 0; xx < 2; xx++)
                    {
                        document.Add(new iTextSharp.text.Paragraph());
                    }

                    iTextSharp.text.Paragraph p6 = new iTextSharp.text.Paragraph(string.Format("{0} {1}",strGeneral/*"常规"*/, i), Fontt(3));
                    document.Add(p6);
                    document.Add(t21);
                    for (int xx = 0; xx < 2; xx++)
                    {
                        iTextSharp.text.Paragraph p = new iTextSharp.text.Paragraph();
                        document.Add(p);
                    }
                    iTextSharp.text.Paragraph p7 = new iTextSharp.text.Paragraph(string.Format("{0}{1}",strDescription/*"描述："*/,image.Description), Fontt(1));
                    document.Add(p7);
                    for (int xx = 0; xx < 2; xx++)
                    {
                        iTextSharp.text.Paragraph p = new iTextSharp.text.Paragraph();
                        document.Add(p);
                    }

                    iTextSharp.text.Paragraph p8 = new iTextSharp.text.Paragraph(string.Format("{0}{1}",strComments/*"备注："*/, image.Comment), Fontt(1));
                    document.Add(p8);
                    // A page break is added only between images. The last image, where i equals
                    // Count, gets none, and the caller's NewPage before the analysis supplies it.
                    if (i != dic.Count)
                    {
                        document.NewPage();
                    }
                    // Each image is closed before pic is reused for the next file.
                    pic.CloseImage();
                    i++;
                }
               

            }
        }

        
        /// <summary>
        /// Fifteen empty paragraphs push the title down the cover page. The project name is then
        /// printed centred in the 26pt bold cover font.
        /// </summary>
        private static void cover(iTextSharp.text.Document document)
        {
            for (int i = 0; i < 15; i++)
            {
                iTextSharp.text.Paragraph p = new iTextSharp.text.Paragraph();
                document.Add(p);
            }
            iTextSharp.text.Phrase RHem = new iTextSharp.text.Phrase(string.Format("{0}", Templates.ProjectName), Fontt(2));
            iTextSharp.text.Paragraph RHem1 = new iTextSharp.text.Paragraph(RHem); RHem1.Alignment = iTextSharp.text.Element.ALIGN_CENTER;
            document.Add(RHem1);
        }


        /// <summary>
        /// Builds a borderless three-cell row: the current time on the left, the project name in
        /// the centre, and the logo on the right. The row is wrapped as an RTF header and placed in
        /// a header/footer group.
        /// </summary>
        private static iTextSharp.text.rtf.headerfooter.RtfHeaderFooterGroup CreateRTFHeard()
        {
            #region 头部页眉的建立

            iTextSharp.text.Table head = new iTextSharp.text.Table(3, 1);
            head.Border = 0;
            head.Cellpadding = 2;
            head.Cellspacing = 0;
            head.Width = 100;
            

            iTextSharp.text.Cell c21 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(string.Format("{0}", System.DateTime.Now.ToString()), Fontt(3)));
            c21.Border = 0;
            c21.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
            iTextSharp.text.Cell c22 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(string.Format("{0}", Templates.ProjectName), Fontt(3)));
            c22.Border = 0;
            c22.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
            iTextSharp.text.Cell c23;
            if(Templates.Logo!=null)
            {
                iTextSharp.text.Image iImageVisible = iTextSharp.text.Image.GetInstance(Jpeg(Templates.Logo));
                // The logo is fitted within 100 by 20 points so it does not raise the header row
                // height.
                iImageVisible.ScaleToFit(100, 20);
                c23 = new iTextSharp.text.Cell(iImageVisible);
                
                
            }
            else
            {
                // A single space keeps the third cell non-empty when there is no logo, so the row
                // still has three columns.
                c23 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(" ", Fontt(3)));
            }
            c23.Border = 0;
            c23.HorizontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
            
            head.AddCell(c21);
            head.AddCell(c22);
            head.AddCell(c23);

            iTextSharp.text.rtf.headerfooter.RtfHeaderFooterGroup head1 = new iTextSharp.text.rtf.headerfooter.RtfHeaderFooterGroup();

            head1.SetHeaderFooter(new iTextSharp.text.rtf.headerfooter.RtfHeaderFooter(head), iTextSharp.text.rtf.headerfooter.RtfHeaderFooter.DISPLAY_FIRST_PAGE);

            return head1;
            #endregion
        }
    }
}
