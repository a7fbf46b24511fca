/*
 * Builds the pages of an iText report: one or more pages per thermal image in "fast mode", plus a
 * first page of company, instrument and customer details. RTFfast reuses one off-screen
 * picture-box control for every image. For each image it opens the file, reads the header and file
 * parameters, and renders the thermal picture to a bitmap. It pairs that picture with a
 * visible-light picture and writes an image table, a heading, a four-column measurement table and
 * a comments paragraph. Between images it starts a new page, and after each image it closes the
 * file and calls hz through frmRMA.pro.Invoke. RTFBaseInfomation writes three two-column
 * label/value tables from Templates values, separated by underscore rule lines, and then starts a
 * new page.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IRImageView;
using IRColorView;
using static IRMeterLibrary.IR160struct;
using System.Drawing;
using System.Windows;
using Microsoft.Win32;
using iTextSharp;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace itext_4._2._0
{
    partial class RTFheard
    {
        //极速模式
        private static void RTFfast(Document document, Dictionary<string, RmaImage> dic, Dictionary<string, string> comment)
        {
            // count is the 1-based image number used in the captions and the heading, and it is
            // compared with dic.Count to leave out the page break after the last image.
            int count = 1;
            //新建临时控件，进行红外图片的加载
            IRPictureBoxLibrary irpictureBoxControl = new IRPictureBoxLibrary();
            // The control is sized once, before any image is opened, and reused for every image;
            // each pass opens a file into it and closes it at the end, so every value read in a
            // pass belongs to that pass's image.
            irpictureBoxControl.Width = 600;
            irpictureBoxControl.Height = 600;
            irpictureBoxControl.PenLineWidth = 2;

            // Images come in the dictionary's enumeration order; the keys are never read.
            foreach (RmaImage image in dic.Values)
            {
                irpictureBoxControl.OpenImage(image.IRImagePath);

                // Header and file parameters are read only after OpenImage, from the library state
                // of the image just opened.
                IR_Header_t ir_header = irpictureBoxControl.IRImageLibrary.IRHeader;
                File_Para_t filepara = irpictureBoxControl.IRImageLibrary.FilePara;

                // The date string is later split on a space, so it must contain at least one space
                // or the time lookup below will throw.
                String date = Templates.GetTime(filepara.Save_Time);
                DrawIRImageClass drawimage = new DrawIRImageClass();
                // The rendered bitmap is JPEG-encoded through Jpeg and wrapped as an iText image,
                // which ScaleToFit then shrinks to fit 200x200 while keeping its aspect ratio; the
                // bitmap is disposed only after that.
                Bitmap image_bitmap = drawimage.DrawIRImage(irpictureBoxControl, Templates.PdfTempUnit);
                iTextSharp.text.Image im_irImage = iTextSharp.text.Image.GetInstance(Jpeg(image_bitmap));
                im_irImage.ScaleToFit(200, 200);
                //释放位图
                image_bitmap.Dispose();
                //将图片添加到单元格Cell中
                Cell irImageCell = new Cell(im_irImage);
                //找到可见光路径
                Cell cv;
                
                // The visible picture is chosen in order: an explicit VisibleImagePath on the
                // RmaImage, then the visible image the control holds after opening, and otherwise
                // an empty cell, so the 2x2 grid always receives four cells.
                if (image.VisibleImagePath != "")
                {
                    iTextSharp.text.Image im_visible = iTextSharp.text.Image.GetInstance(image.VisibleImagePath);
                    im_visible.ScaleToFit(200, 200);
                    cv = new Cell(im_visible);
                }
                else if (irpictureBoxControl.VisibleImage != null)
                {
                    iTextSharp.text.Image im_visible = iTextSharp.text.Image.GetInstance(Jpeg(irpictureBoxControl.VisibleImage));
                    im_visible.ScaleToFit(200, 200);
                    cv = new Cell(im_visible);
                }
                else
                {
                    cv = new Cell();
                }
                //添加至单元格中
                Cell cunzhuback = new Cell(new Phrase(string.Format("{0}{1}", strThermalImage, count), Fontt(3)));
                // Captions carry the image number, e.g. count 3 gives strThermalImage followed by
                // "3", and they sit under their pictures because the cells are added row by row.
                Cell visibleTitleCell = new Cell(new Phrase(string.Format("{0}{1}", strVisibleImage, count), Fontt(3)));

                //创建表格进行显示
                Table imagetable = new Table(2, 2);
                // The table fills row by row: pictures first, then captions. In iText, Width is a
                // percentage, the widths {50,50} are relative, alignment 1 is centre and vertical
                // alignment 5 is middle.
                imagetable.Cellspacing = 0;
                imagetable.Cellpadding = 2;
                imagetable.Width = 100;
                imagetable.DefaultHorizontalAlignment = 1;
                imagetable.DefaultVerticalAlignment = 5;
                int[] widthss = { 50, 50 };
                imagetable.SetWidths(widthss);
                imagetable.AddCell(irImageCell);
                imagetable.AddCell(cv);
                imagetable.AddCell(cunzhuback);
                imagetable.AddCell(visibleTitleCell);

                //显示基础信息
                //文件名
                Cell file = new Cell(new Phrase(strFileName, Fontt(3)));
                // The file name is the last segment after a backslash, e.g. "a\\b\\c.ir" gives
                // "c.ir"; a path with no backslash is shown whole.
                Cell fileval = new Cell(new Phrase(image.IRImagePath.Split('\\')[image.IRImagePath.Split('\\').Length - 1], Fontt(1)));
                //保存日期
                Cell baoguan = new Cell(new Phrase(strSaveDate, Fontt(3)));
                // The save date is the text before the first space and the save hour is the text
                // after it, up to any next space.
                Cell baoguanval = new Cell(new Phrase(string.Format("{0}", date.Split(' ')[0]), Fontt(1)));
                //保存时间
                Cell baoguanhour = new Cell(new Phrase(strSaveHour, Fontt(3)));
                Cell baoguanvalhour = new Cell(new Phrase(string.Format("{0}", date.Split(' ')[1]), Fontt(1)));
                //环境温度
                Cell ambientCell = new Cell(new Phrase(strAmbient, Fontt(3)));
                Cell ambientval;
                // An ambient value of zero is shown as "-". Any other value goes through
                // Templates.GetTemp and is formatted with "0.#" (at most one decimal, e.g. 23.46
                // becomes "23.5" and 23.0 becomes "23"), followed by the unit.
                if (ir_header.Env == 0)
                {
                    ambientval = new Cell(new Phrase("-", Fontt(1)));
                }
                else
                {
                    ambientval = new Cell(new Phrase((Templates.GetTemp(ir_header.Env).ToString("0.#")) + Templates.TempUnit, Fontt(1)));
                }
                //参比温度
                Cell reftemp = new Cell(new Phrase(strRelf, Fontt(3)));
                // The reference temperature has no zero check, so a zero is converted and printed
                // like any other value.
                Cell reftempval = new Cell(new Phrase((Templates.GetTemp(ir_header.Ref_Temp).ToString("0.#")) + Templates.TempUnit, Fontt(1)));
                //湿度
                Cell humi = new Cell(new Phrase(strHum, Fontt(3)));
                Cell humval;
                // Zero humidity is shown as "-"; otherwise the raw value is printed with "%" and
                // no unit conversion.
                if (ir_header.Humid == 0)
                {
                    humval = new Cell(new Phrase("-", Fontt(1)));
                }
                else
                {
                    humval = new Cell(new Phrase((ir_header.Humid) + "%", Fontt(1)));
                }
                //发射率
                Cell emiss = new Cell(new Phrase(strEmis, Fontt(3)));
                // Emissivity is held in hundredths, so a stored 95 prints as 0.95, using the
                // default float formatting.
                Cell emissval = new Cell(new Phrase((ir_header.Emiss / 100.0f) + "", Fontt(1)));

                //目标距离
                Cell distanceCell = new Cell(new Phrase(strDistance, Fontt(3)));
                // Distance is converted by Templates.GetLength and formatted like the
                // temperatures, with LengthUnit appended.
                Cell distanceval = new Cell(new Phrase((Templates.GetLength(ir_header.Dist).ToString("0.#")) + Templates.LengthUnit, Fontt(1)));

                Cell maxTempCell = new Cell(new Phrase(strMaxTemp, Fontt(3)));
                // Maximum and minimum come from the opened image's RectMaxTemp and RectMinTemp.
                // These cells are always built, but only the type 1 layout places them, and only
                // when the matching Show flag is set.
                Cell maxTempval = new Cell(new Phrase((Templates.GetTemp(irpictureBoxControl.IRImageLibrary.RectMaxTemp).ToString("0.#")) + Templates.TempUnit, Fontt(1)));

                Cell minTempCell = new Cell(new Phrase(strMinTemp, Fontt(3)));
                Cell minTempval = new Cell(new Phrase((Templates.GetTemp(irpictureBoxControl.IRImageLibrary.RectMinTemp).ToString("0.#")) + Templates.TempUnit, Fontt(1)));

                // This empty cell takes the place of a hidden max or min value so that the
                // four-column rows stay aligned.
                Cell nullval = new Cell(new Phrase(""));

                // The table has four columns (label, value, label, value) with relative widths
                // 25/32/30/12. Cells fill left to right, so every four AddCell calls make one row.
                Table infoTable = new Table(4);
                infoTable.Width = 100;
                infoTable.Cellspacing = 0;
                infoTable.Cellpadding = 2;
                infoTable.DefaultHorizontalAlignment = 0;
                int[] width = { 25, 32, 30, 12 };
                infoTable.SetWidths(width);
                // Layout type 1 makes five rows: file, save date, save hour, max and min on the
                // left; emissivity, ambient, reference, humidity and distance on the right. Every
                // other type makes four rows without max and min.
                if (Templates.type == 1)
                {
                    infoTable.AddCell(file);
                    infoTable.AddCell(fileval);
                    infoTable.AddCell(emiss);
                    infoTable.AddCell(emissval);

                    infoTable.AddCell(baoguan);
                    infoTable.AddCell(baoguanval);

                    infoTable.AddCell(ambientCell);
                    infoTable.AddCell(ambientval);

                    infoTable.AddCell(baoguanhour);
                    infoTable.AddCell(baoguanvalhour);

                    infoTable.AddCell(reftemp);
                    infoTable.AddCell(reftempval);

                    infoTable.AddCell(maxTempCell);
                    if (irpictureBoxControl.ShowRectMaxTemp)
                    {
                        infoTable.AddCell(maxTempval);
                    }
                    else
                    {
                        infoTable.AddCell(nullval);
                    }

                    infoTable.AddCell(humi);
                    infoTable.AddCell(humval);

                    infoTable.AddCell(minTempCell);
                    if (irpictureBoxControl.ShowRectMinTemp)
                    {
                        infoTable.AddCell(minTempval);
                    }
                    else
                    {
                        infoTable.AddCell(nullval);
                    }

                    infoTable.AddCell(distanceCell);
                    infoTable.AddCell(distanceval);
                    // Only the image table is added here. The info table is added after the
                    // spacing and heading below, so the page order is pictures, heading,
                    // measurements.
                    document.Add(imagetable);
                }
                else
                {
                    infoTable.AddCell(file);
                    infoTable.AddCell(fileval);
                    infoTable.AddCell(ambientCell);
                    infoTable.AddCell(ambientval);

                    infoTable.AddCell(baoguan);
                    infoTable.AddCell(baoguanval);

                    infoTable.AddCell(reftemp);
                    infoTable.AddCell(reftempval);

                    infoTable.AddCell(baoguanhour);
                    infoTable.AddCell(baoguanvalhour);

                    infoTable.AddCell(humi);
                    infoTable.AddCell(humval);

                    infoTable.AddCell(emiss);
                    infoTable.AddCell(emissval);
                    infoTable.AddCell(distanceCell);
                    infoTable.AddCell(distanceval);
                    document.Add(imagetable);
                }

                // Two empty paragraphs act as vertical spacing before the heading.
                for (int i = 0; i < 2; i++)
                {
                    Paragraph pg2 = new Paragraph();
                    document.Add(pg2);
                }
                // The heading is strGeneral, a space and the image number, e.g. the first image
                // gives strGeneral followed by " 1".
                Paragraph p4 = new Paragraph(string.Format("{0} {1}", strGeneral, count), Fontt(3));
                document.Add(p4);

                document.Add(infoTable);

                for (int i = 0; i < 2; i++)
                {
                    Paragraph pg2 = new Paragraph();
                    document.Add(pg2);
                }
                Paragraph pq = null;
                // Comments are looked up by the full IR path, the same string as
                // image.IRImagePath; an image without an entry still gets the bare label.
                if (comment.ContainsKey(image.IRImagePath))
                {
                    pq = new Paragraph(string.Format("{0}{1}", strComments, comment[image.IRImagePath]), Fontt(1));
                }
                else
                {
                    pq = new Paragraph(strComments, Fontt(1));
                }
                document.Add(pq);
                // The page break comes only between images, so no blank page follows the last one.
                if (count != dic.Count)
                {
                    document.NewPage();
                }
                // The image is closed before the next pass opens another file into the same
                // control.
                irpictureBoxControl.CloseImage();
                 
                // The hz call goes through frmRMA.pro.Invoke and runs once per finished image.
                System.Action a = () => { frmRMA.pro.hz(); };
                frmRMA.pro.Invoke(a);

                count++;
            }
            
        }
            

        /// <summary>
        /// 报告基础信息
        /// </summary>
        /// <param name="document"></param>
        private void RTFBaseInfomation(Document document)
        {
            //第一页，所有的基础信息显示
            Paragraph pg = new Paragraph();
            // This empty paragraph is added here and again between sections as spacing; the same
            // object is reused each time.
            document.Add(pg);

            //公司信息
            Phrase info2 = new Phrase(strComInfo, Fontt(5));
            // Section headings use Fontt(5), and the label and value cells use Fontt(1).
            document.Add(info2);

            Cell company = new Cell(new Phrase(strComName, Fontt(1)));
            Cell company1 = new Cell(new Phrase(Templates.CompanyName, Fontt(1)));
            Cell company2 = new Cell(new Phrase(strComAddress, Fontt(1)));
            Cell company3 = new Cell(new Phrase(Templates.CompanyAddress, Fontt(1)));
            Cell company4 = new Cell(new Phrase(strComCity, Fontt(1)));
            Cell company5 = new Cell(new Phrase(Templates.CompanyCity, Fontt(1)));
            Cell company6 = new Cell(new Phrase(strComTel, Fontt(1)));
            Cell company7 = new Cell(new Phrase(Templates.CompanyTel, Fontt(1)));
            Cell company8 = new Cell(new Phrase(strComMail, Fontt(1)));
            Cell company9 = new Cell(new Phrase(Templates.CompanyEMial, Fontt(1)));
            Cell company10 = new Cell(new Phrase(strOperator, Fontt(1)));
            Cell company11 = new Cell(new Phrase(Templates.CompanyOperator, Fontt(1)));
            // Each label is added before its value, so every row of the two-column 35/65 table
            // holds one field, six rows in all. The same width array is reused for the instrument
            // and customer tables.
            Table table = new Table(2);
            table.Width = 100;
            table.Cellspacing = 0;
            table.Cellpadding = 2;
            table.DefaultHorizontalAlignment = 1;
            int[] width = { 35, 65 };
            table.SetWidths(width);
            table.AddCell(company);
            table.AddCell(company1);
            table.AddCell(company2);
            table.AddCell(company3);
            table.AddCell(company4);
            table.AddCell(company5);
            table.AddCell(company6);
            table.AddCell(company7);
            table.AddCell(company8);
            table.AddCell(company9);
            table.AddCell(company10);
            table.AddCell(company11);
            document.Add(table);
            document.Add(pg);
            // This underscore rule line separates the sections, and the same paragraph is added
            // again after the instrument table.
            Paragraph p = new Paragraph("____________________________________________", Fontt(4));
            document.Add(p);
            //仪器信息
            document.Add(pg);
            Phrase paragraph = new Phrase(strInstrument, Fontt(5));
            document.Add(paragraph);

            Cell yiqi = new Cell(new Phrase(strManufacture, Fontt(1)));
            Cell yiqi1 = new Cell(new Phrase(Templates.Manufacturer, Fontt(1)));
            Cell yiqi2 = new Cell(new Phrase(strModel, Fontt(1)));
            Cell yiqi3 = new Cell(new Phrase(Templates.Model, Fontt(1)));
            Cell yiqi4 = new Cell(new Phrase(strSerial, Fontt(1)));
            Cell yiqi5 = new Cell(new Phrase(Templates.SerialNum, Fontt(1)));
            // The instrument table has three rows: manufacturer, model and serial number.
            Table table2 = new Table(2);
            table2.Width = 100;
            table2.Cellspacing = 0;
            table2.Cellpadding = 2;
            table2.DefaultHorizontalAlignment = 1;
            table2.SetWidths(width);
            table2.AddCell(yiqi);
            table2.AddCell(yiqi1);
            table2.AddCell(yiqi2);
            table2.AddCell(yiqi3);
            table2.AddCell(yiqi4);
            table2.AddCell(yiqi5);
            document.Add(table2);
            document.Add(pg);
            document.Add(p);

            //顾客信息
            document.Add(pg);
            Phrase info = new Phrase(strCusInfo, Fontt(5));
            document.Add(info);

            Cell custom = new Cell(new Phrase(strCusName, Fontt(1)));
            Cell custom1 = new Cell(new Phrase(Templates.CusName, Fontt(1)));
            Cell custom2 = new Cell(new Phrase(strCusAddress, Fontt(1)));
            Cell custom3 = new Cell(new Phrase(Templates.CusAddress, Fontt(1)));
            Cell custom4 = new Cell(new Phrase(strCusCity, Fontt(1)));
            Cell custom5 = new Cell(new Phrase(Templates.CusCity, Fontt(1)));
            Cell custom6 = new Cell(new Phrase(strCusTel, Fontt(1)));
            Cell custom7 = new Cell(new Phrase(Templates.CusTel, Fontt(1)));
            Cell custom8 = new Cell(new Phrase(strCusFax, Fontt(1)));
            Cell custom9 = new Cell(new Phrase(Templates.CusFax, Fontt(1)));
            Cell custom10 = new Cell(new Phrase(strCusMail, Fontt(1)));
            Cell custom11 = new Cell(new Phrase(Templates.CusEMial, Fontt(1)));
            // The customer table has six rows and, unlike the earlier sections, no rule line after
            // it.
            Table table1 = new Table(2);
            table1.Width = 100;
            table1.Cellspacing = 0;
            table1.Cellpadding = 2;
            table1.DefaultHorizontalAlignment = 1;
            table1.SetWidths(width);
            table1.AddCell(custom);
            table1.AddCell(custom1);
            table1.AddCell(custom2);
            table1.AddCell(custom3);
            table1.AddCell(custom4);
            table1.AddCell(custom5);
            table1.AddCell(custom6);
            table1.AddCell(custom7);
            table1.AddCell(custom8);
            table1.AddCell(custom9);
            table1.AddCell(custom10);
            table1.AddCell(custom11);
            document.Add(table1);

            // The page break ends the details page, so whatever is added next starts on a fresh
            // page.
            document.NewPage();
            //第二页从这里开始
        }

    }
}
