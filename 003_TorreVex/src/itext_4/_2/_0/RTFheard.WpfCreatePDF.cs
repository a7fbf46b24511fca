/*
 * Writes the same report as a PDF: an A4 page with 50pt margins goes to Templates.Savepath, with
 * the HeadTable phrase as header and a page-number footer. The sequence is a title cover, the base
 * information tables, one page per IR image, and then WpfPDFanalysis. The per-image loop reuses
 * one IRPictureBoxLibrary, opening and closing each file in turn, and labels every temperature
 * with PdfTempUnit. Unlike the RTF path, no subject metadata is written. PDFBaseInformation lays
 * out company, instrument and customer sections with extra operator, telephone, fax and email
 * rows.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Media;
using System.Linq;

using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.draw;
using iTextSharp.text.html;
using IRMeterLibrary;
using static IRMeterLibrary.IR160struct;
using IRImageView;
using System.Drawing;
using System.Drawing.Imaging;

using Font = iTextSharp.text.Font;
using Image = iTextSharp.text.Image;


namespace itext_4._2._0
{
    partial class RTFheard
    {
        /// <summary>
        /// baseFont is loaded before any Fontt call. The header and footer are attached before Open
        /// so they apply from the first page. Any exception closes the document and is shown in a
        /// message box.
        /// </summary>
        public void WpfCreatePDF( Dictionary<String ,RmaImage> dic)
        {
           
            Document document = new Document(PageSize.A4, 50f, 50f, 50f, 50f);
            try
            {
                baseFont = LoadBaseFont();
                    PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(Templates.Savepath, FileMode.Create));
                    // numbered is false, so the header shows only the HeadTable phrase, with no
                    // page number.
                    HeaderFooter head = new HeaderFooter(HeadTable(), false);
                    head.Border = iTextSharp.text.Rectangle.NO_BORDER;
                    document.Header = head;

                    document.Footer = Foot();
                    document.Open();
                    // Twenty one-space paragraphs push the centred title down the cover page.
                    for (int i = 0; i < 20; i++) {

                        Paragraph tx = new Paragraph(" ");
                        document.Add(tx); 

                    }
                        Paragraph  t1= new Paragraph(Templates.ProjectName , Fontt ( 2));


                    t1.Alignment = Element.ALIGN_CENTER;
                  
               document.Add(t1);
                    // The page break leaves the cover alone on page one. WpfPDFBaseInformation
                    // ends with its own NewPage before the image pages begin.
                    document.NewPage();

                 WpfPDFBaseInformation(document);
                WpfPDFfast(document,dic);
                document.NewPage();
                WpfPDFanalysis(document,dic);
                document.Close();
            }
            catch (Exception ex)
            {
                document.Close();
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Three full-width two-column tables are written with relative widths 35:65: report data,
        /// customer and inspecting company. A line separator sits between each pair of tables, and
        /// a page break follows the last one.
        /// </summary>
        void WpfPDFBaseInformation(Document document)
        {
            Paragraph tx = new Paragraph(strDataReport, Fontt(5));
            tx.SpacingAfter = 3;
            tx.SpacingBefore = 8;
            document.Add(tx);
            PdfPTable tb = new PdfPTable(2);
            int[] cs = { 35, 65 };
            tb.SetWidths(cs);
            tb.WidthPercentage = 100;

            // DefaultCell alignment applies to the cells created by AddCell(Phrase), so every
            // label and value is centred.
            tb.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tb.AddCell(new Phrase(strProjectTitle, Fontt(1)));
            tb.AddCell(new Phrase(Templates.ProjectName, Fontt(1)));
            tb.AddCell(new Phrase(strMeasurementDate, Fontt(1)));
            tb.AddCell(new Phrase(Templates.MeasurementDate, Fontt(1)));
            tb.AddCell(new Phrase(strReportDate, Fontt(1)));
            tb.AddCell(new Phrase(Templates.ReportDate, Fontt(1)));
            tb.AddCell(new Phrase(strManufacture, Fontt(1)));
            tb.AddCell(new Phrase(Templates.Manufacturer, Fontt(1)));
            tb.AddCell(new Phrase(strModel, Fontt(1)));
            tb.AddCell(new Phrase(Templates.Model, Fontt(1)));
            tb.AddCell(new Phrase(strSerial , Fontt(1)));
            tb.AddCell(new Phrase(Templates.SerialNum, Fontt(1)));


            document.Add(tb);
 // The separator is 2pt thick, spans 100% of the width, is black and centred, and is offset -1
 // from the baseline. The same chunk is added again after the customer table.
 Chunk linebreak = new Chunk(new LineSeparator(2.0F, 100, iTextSharp.text.BaseColor.Black, Element.ALIGN_CENTER, -1));

 document.Add(linebreak);



            Paragraph tx1 = new Paragraph(strCusInfo, Fontt(5));
            tx1.SpacingAfter = 3;
            tx1.SpacingBefore = 8;
            document.Add(tx1);
            PdfPTable tb1 = new PdfPTable(2);
            tb1.SetWidths(cs);
            tb1.WidthPercentage = 100;

            tb1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tb1.AddCell(new Phrase(strCusName,Fontt(1)));
            tb1.AddCell(new Phrase(Templates.CusName, Fontt(1)));
            tb1.AddCell(new Phrase(strCusAddress, Fontt(1)));
            tb1.AddCell(new Phrase(Templates.CusAddress, Fontt(1)));
            tb1.AddCell(new Phrase(strCusCity , Fontt(1)));
            tb1.AddCell(new Phrase(Templates.CusCity, Fontt(1)));

            tb1.AddCell(new Phrase(strMeasureName , Fontt(1)));
            tb1.AddCell(new Phrase(Templates.MeasureName, Fontt(1)));
            tb1.AddCell(new Phrase(strMeasureAddress, Fontt(1)));
            tb1.AddCell(new Phrase(Templates.MeasureAddress, Fontt(1)));
            tb1.AddCell(new Phrase(strMeasureCity , Fontt(1)));
            tb1.AddCell(new Phrase(Templates.MeasureCity, Fontt(1)));

            document.Add(tb1);




            document.Add(linebreak);
            // This heading sets no SpacingBefore, unlike the two earlier headings, so it sits
            // closer to the separator above it.
            Paragraph tx3 = new Paragraph(strComInfo, Fontt(5));
            tx3.SpacingAfter = 3;
            document.Add(tx3);
            PdfPTable tb3 = new PdfPTable(2);
            tb3.SetWidths(cs);
            tb3.WidthPercentage = 100;

            tb3.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tb3.AddCell(new Phrase(strComName,Fontt(1)));
            tb3.AddCell(new Phrase(Templates.CompanyName , Fontt(1)));
            tb3.AddCell(new Phrase(strComAddress , Fontt(1)));
            tb3.AddCell(new Phrase(Templates.CompanyAddress, Fontt(1)));
            tb3.AddCell(new Phrase(strComCity, Fontt(1)));
            tb3.AddCell(new Phrase(Templates.CompanyCity, Fontt(1)));

            tb3.AddCell(new Phrase(strComTel, Fontt(1)));
            tb3.AddCell(new Phrase(Templates.CompanyTel, Fontt(1)));
            tb3.AddCell(new Phrase(strComMail, Fontt(1)));
            tb3.AddCell(new Phrase(Templates.CompanyEMial, Fontt(1)));



            document.Add(tb3);
            document.NewPage();
        }
        /// <summary>
        /// Works like WpfRTFfast. For each image it opens the file, renders the IR view, chooses a
        /// visible image, and writes a 2-column image table, a "General" heading, a 4-column
        /// parameter table, the description and the comment. It breaks the page except after the
        /// last image.
        /// </summary>
        void WpfPDFfast(Document document,Dictionary<string ,RmaImage> dic)
        {

            
            int index = 1;
            IRPictureBoxLibrary ir = new IRPictureBoxLibrary();
            ir.Width = 600;
            ir.Height = 600;
            ir.PenLineWidth = 2;
            foreach (RmaImage rmaimage in dic.Values)
            {

                ir.OpenImage(rmaimage.IRImagePath);
             

                IR_Header_t header = ir.IRImageLibrary.IRHeader;
                File_Para_t para = ir.IRImageLibrary.FilePara;

                String time = Templates.GetTime(para.Save_Time);


                DrawIRImageClass drawimageclass = new DrawIRImageClass();

                drawimageclass.DrawIRImage(ir, Templates.PdfTempUnit);

                // The rendered bitmap is converted to JPEG and fitted within 200 by 200 points.
                Image pic1 = Image.GetInstance(Jpeg(drawimageclass.DrawIRImage(ir, Templates.PdfTempUnit)));
                pic1.ScaleToFit(200, 200);
                PdfPCell cell1;
                // The visible path wins when it is non-empty. Otherwise a visible image carried by
                // the opened file is used. Otherwise the cell is left empty so the row stays
                // complete.
                if (rmaimage.VisibleImagePath != "")
                {
                    Image pic2 = Image.GetInstance(rmaimage.VisibleImagePath);
                    pic2.ScaleToFit(200, 200);
                    cell1 = new PdfPCell(pic2);
                }
                else if (ir.VisibleImage != null)
                {
                    Image pic2 = Image.GetInstance(Jpeg(ir.VisibleImage));
                    pic2.ScaleToFit(200, 200);
                    cell1 = new PdfPCell(pic2);
                }
                else
                {
                    cell1 = new PdfPCell();
                }
                cell1.VerticalAlignment = Element.ALIGN_MIDDLE;
                cell1.HorizontalAlignment = Element.ALIGN_CENTER;

                cell1.Padding = 5;
                Phrase p1 = new Phrase(strThermalImage + index, Fontt(3));
                Phrase p2 = new Phrase(strVisibleImage + index, Fontt(3));
                PdfPCell ch1 = new PdfPCell(pic1);
                ch1.HorizontalAlignment = Element.ALIGN_CENTER;
                ch1.VerticalAlignment = Element.ALIGN_MIDDLE;
                ch1.Padding = 5;
                PdfPCell ch2 = new PdfPCell(p1);
                ch2.HorizontalAlignment = Element.ALIGN_CENTER;
                PdfPCell ch3 = new PdfPCell(p2);
                ch3.HorizontalAlignment = Element.ALIGN_CENTER;
                // Two equal columns: the IR and visible images in the first row, and their
                // numbered captions in the second. Only the image cells are vertically centred and
                // padded.
                PdfPTable tb4 = new PdfPTable(2);
                tb4.WidthPercentage = 100;
                tb4.AddCell(ch1);
                tb4.AddCell(cell1);
                tb4.AddCell(ch2);
                tb4.AddCell(ch3);
                document.Add(tb4);
                for (int i = 0; i < 2; i++)
                {

                    Paragraph tx = new Paragraph(" ");
                    document.Add(tx);

                }





                // A space separates the heading from the number, for example "General 1".
                Paragraph hw = new Paragraph(strGeneral + " " + index, Fontt(3));
                document.Add(hw);

                for (int i = 0; i < 1; i++)
                {

                    Paragraph tx = new Paragraph(" ");
                    document.Add(tx);

                }




                Phrase h1 = new Phrase(strFileName , Fontt(3));
                Phrase h11 = new Phrase(rmaimage.IRImagePath.Split('\\')[rmaimage.IRImagePath.Split('\\').Length - 1], Fontt(1));

                Phrase h2 = new Phrase(strAmbient, Fontt(3));
               Phrase h22;
               // An ambient value of 0 prints "-". The reflected temperature below has no such
               // check.
               if (header.Env == 0)
               {
                   h22 = new Phrase("-", Fontt(1));
               }
               else
               { 
                   // Values use "0.#", one decimal at most, followed by PdfTempUnit. For example,
                   // 23.46 prints "23.5".
                   h22 = new Phrase(Templates.GetTemp(header.Env).ToString("0.#") + Templates.PdfTempUnit, Fontt(1));
               }

                Phrase h3 = new Phrase(strSaveDate , Fontt(3));
               // The save time string is split on a space: [0] is the date and [1] the time. A
               // string with no space would make [1] throw.
               Phrase h33 = new Phrase(time.Split(new Char[] { ' ' })[0], Fontt(1));

                Phrase h4 = new Phrase( strRelf , Fontt(3));
               Phrase h44 = new Phrase(Templates.GetTemp(header.Ref_Temp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1));

                Phrase h5 = new Phrase(strSaveHour , Fontt(3));
               Phrase h55 = new Phrase(time.Split(new Char[] { ' ' })[1], Fontt(1));

                Phrase h6 =new Phrase( strHum , Fontt(3));
               Phrase h66;
               if (header.Humid == 0)
               {
                   h66 = new Phrase("-" , Fontt(1));
               }
               else
               {
                   h66=new Phrase(header.Humid + "%" , Fontt(1));
               }
                Phrase h7 =new Phrase( strEmis, Fontt(3));
               // Stored hundredths are divided by 100, so 95 prints "0.95", using the current
               // culture's separator.
               Phrase h77 = new Phrase(header.Emiss / 100.0f + "", Fontt(1));

                Phrase h12 =new Phrase( strDistance, Fontt(3));
               Phrase h1212 = new Phrase(Templates.GetLength(header.Dist).ToString("0.#")+ Templates.LengthUnit , Fontt(1));

                


                PdfPCell hp1 = new PdfPCell(h1);
                PdfPCell hp11 = new PdfPCell(h11);
                PdfPCell hp7 = new PdfPCell(h7);
                PdfPCell hp77 = new PdfPCell(h77);

                PdfPCell hp3 = new PdfPCell(h3);
                PdfPCell hp33 = new PdfPCell(h33);
                PdfPCell hp2 = new PdfPCell(h2);
                PdfPCell hp22 = new PdfPCell(h22);
                PdfPCell hp5 = new PdfPCell(h5);
                PdfPCell hp55 = new PdfPCell(h55);
                PdfPCell hp4 = new PdfPCell(h4);
                PdfPCell hp44 = new PdfPCell(h44);
                PdfPCell hp9 = new PdfPCell(new Phrase(strMaxTemp, Fontt(3)));
                PdfPCell hp99 = new PdfPCell(new Phrase(Templates.GetTemp(ir.IRImageLibrary.RectMaxTemp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));

                PdfPCell hp6 = new PdfPCell(h6);
                PdfPCell hp66 = new PdfPCell(h66);
                PdfPCell hp11t = new PdfPCell(new Phrase(strMinTemp, Fontt(3)));
                PdfPCell hp11tt = new PdfPCell(new Phrase(Templates.GetTemp(ir.IRImageLibrary.RectMinTemp).ToString("0.#") + Templates.PdfTempUnit, Fontt(1)));
                PdfPCell hp12 = new PdfPCell(h12);
                PdfPCell hp1212 = new PdfPCell(h1212);

                // The relative widths 25:32:30:12 match the RTF layout. The 20 cells fill 5 rows
                // of two label/value pairs in the same order.
                PdfPTable hptb = new PdfPTable(4);
                hptb.WidthPercentage = 100;
                int[] hpcs = new int[] { 25, 32, 30, 12 };
                hptb.SetWidths(hpcs);
                hptb.AddCell(hp1);
                hptb.AddCell(hp11);
                hptb.AddCell(hp7);
                hptb.AddCell(hp77);
                hptb.AddCell(hp3);
                hptb.AddCell(hp33);
                hptb.AddCell(hp2);
                hptb.AddCell(hp22);
                hptb.AddCell(hp5);
                hptb.AddCell(hp55);
                hptb.AddCell(hp4);
                hptb.AddCell(hp44);
                hptb.AddCell(hp9);
                hptb.AddCell(hp99);
                hptb.AddCell(hp6);
                hptb.AddCell(hp66);
                hptb.AddCell(hp11t);
                hptb.AddCell(hp11tt);
                hptb.AddCell(hp12);
                hptb.AddCell(hp1212);
                document.Add(hptb);

                for (int i = 0; i < 2; i++)
                {

                    Paragraph tx = new Paragraph(" ");
                    document.Add(tx);

                }



                Paragraph descriptionParagraph = new Paragraph(strDescription + rmaimage.Description, Fontt(1));
                document.Add(descriptionParagraph);
                for (int i = 0; i < 2; i++)
                {

                    Paragraph tx = new Paragraph(" ");
                    document.Add(tx);

                }


                Paragraph px = new Paragraph(strComments + rmaimage.Comment, Fontt(1));
                document.Add(px);



                // index counts from 1, so no page break is added after the last image. The
                // caller's NewPage before the analysis supplies it.
                if (!index.Equals(dic.Count))
                {
                    document.NewPage();
                }
                // The image is closed so the shared IRPictureBoxLibrary can open the next file.
                ir.CloseImage();
                index++;
            }}
   /// <summary>
   /// Writes three full-width two-column tables with relative widths 35:65. The company table
   /// includes an operator row, the instrument table holds manufacturer, model and serial, and the
   /// customer table adds telephone, fax and email. Line separators sit between the tables, and a
   /// NewPage follows the last one.
   /// </summary>
   static void PDFBaseInformation(Document document)
   {
       Paragraph tx = new Paragraph(strComInfo, Fontt(5));
       tx.SpacingAfter = 3;
       document.Add(tx);
       PdfPTable tb = new PdfPTable(2);
       int[] cs = { 35, 65 };
       tb.SetWidths(cs);
       tb.WidthPercentage = 100;

       tb.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
       tb.AddCell(new Phrase(strComName, Fontt(1)));
       tb.AddCell(new Phrase(Templates.CompanyName, Fontt(1)));
       tb.AddCell(new Phrase(strComAddress, Fontt(1)));
       tb.AddCell(new Phrase(Templates.CompanyAddress, Fontt(1)));
       tb.AddCell(new Phrase(strComCity, Fontt(1)));
       tb.AddCell(new Phrase(Templates.CompanyCity, Fontt(1)));

       tb.AddCell(new Phrase(strComTel, Fontt(1)));
       tb.AddCell(new Phrase(Templates.CompanyTel, Fontt(1)));
       tb.AddCell(new Phrase(strComMail, Fontt(1)));
       tb.AddCell(new Phrase(Templates.CompanyEMial, Fontt(1)));

       tb.AddCell(new Phrase(strOperator, Fontt(1)));
       tb.AddCell(new Phrase(Templates.CompanyOperator, Fontt(1)));

       document.Add(tb);
       // The same 2pt full-width black separator is reused after the company and instrument
       // tables.
       Chunk  linebreak= new Chunk(new LineSeparator(2.0F, 100, iTextSharp.text.BaseColor.Black, Element.ALIGN_CENTER, -1));

       document.Add(linebreak);




       Paragraph tx1 = new Paragraph(strInstrument, Fontt(5));
       tx1.SpacingAfter = 3;
       tx1.SpacingBefore=8;
       document.Add(tx1);
       PdfPTable tb1 = new PdfPTable(2);
       tb1.SetWidths(cs);
       tb1.WidthPercentage = 100;
       tb1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
       tb1.AddCell(new Phrase(strManufacture, Fontt(1)));
       tb1.AddCell(new Phrase(Templates.Manufacturer, Fontt(1)));
       tb1.AddCell(new Phrase(strModel, Fontt(1)));
       tb1.AddCell(new Phrase(Templates.Model, Fontt(1)));
       tb1.AddCell(new Phrase(strSerial, Fontt(1)));
       tb1.AddCell(new Phrase(Templates.SerialNum, Fontt(1)));


       document.Add(tb1);
       document.Add(linebreak);
       Paragraph tx2 = new Paragraph(strCusInfo, Fontt(5));
       tx2.SpacingAfter = 3;
         tx2.SpacingBefore=8;
       document.Add(tx2);
       PdfPTable tb2 = new PdfPTable(2);
       tb2.SetWidths(cs);
       tb2.WidthPercentage = 100;

       tb2.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
       tb2.AddCell(new Phrase(strCusName, Fontt(1)));
       tb2.AddCell(new Phrase(Templates.CusName, Fontt(1)));
       tb2.AddCell(new Phrase(strCusAddress, Fontt(1)));
       tb2.AddCell(new Phrase(Templates.CusAddress, Fontt(1)));
       tb2.AddCell(new Phrase(strCusCity, Fontt(1)));
       tb2.AddCell(new Phrase(Templates.CusCity, Fontt(1)));

       tb2.AddCell(new Phrase(strCusTel, Fontt(1)));
       tb2.AddCell(new Phrase(Templates.CusTel, Fontt(1)));
       tb2.AddCell(new Phrase(strCusFax, Fontt(1)));
       tb2.AddCell(new Phrase(Templates.CusFax, Fontt(1)));
       tb2.AddCell(new Phrase(strCusMail, Fontt(1)));
       tb2.AddCell(new Phrase(Templates.CusEMial, Fontt(1)));


       document.Add(tb2);
       document.NewPage();
   }
        
    }
}
