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
        private static void WpfRTFanalysis(Document document, Dictionary<string, RmaImage> dic)
        {
            int num = 1;
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph(strAdvanced, Fontt(3)));
            IRPictureBoxLibrary pc = new IRPictureBoxLibrary();
            pc.Width = 600;
            pc.Height = 600;
            pc.PenLineWidth = 2;
            pc.SizeMode = PictureBoxSizeMode.Zoom;
            foreach (RmaImage ria in dic.Values)
            {
                IR160struct.IR_Header_t mIRHeader;
                pc.OpenImage(ria.IRImagePath);
                pc.ImageShowType = 0;
                pc.ShowIrObjType = IRObjShowType.All;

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
                mIRHeader = pc.IRImageLibrary.IRHeader;
                int[,] miIRArr = pc.IRImageLibrary.ColorArray;
                List<IRImageView.DrawIRObj.IRPointObj> mListPoint = pc.ListPoint;
                List<IRImageView.DrawIRObj.IRLineObj> mListLine = pc.ListLine;
                List<IRImageView.DrawIRObj.IRRectObj> mListRect = pc.ListRect;
                List<IRImageView.DrawIRObj.IRPointToPointObj> mListPointToPoint = pc.ListPointToPoint;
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
                if (mListPoint.Count != 0 || mListLine.Count != 0 || mListRect.Count != 0 || mListPointToPoint.Count != 0)
                {
                    Table Image = new Table(1);
                    Image.Width = 100f;
                    Image.Padding = 5;
                    Image.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    Image.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                    iTextSharp.text.Image mOriginalPic = iTextSharp.text.Image.GetInstance(Jpeg(pc.GetIRDrawImage()));
                    mOriginalPic.ScaleToFit(250f, 200f);
                    Image.AddCell(new Cell(mOriginalPic));
                    foreach (IRLineObj point in mListLine)
                    {
                        IRLineObj iRLine = point;
                        iTextSharp.text.Image img2 = iTextSharp.text.Image.GetInstance(Jpeg(Graph(pc,iRLine)));
                        img2.ScaleToFit(250f, 200f);
                        Image.AddCell(new Cell(img2));
                    }
                    foreach (IRRectObj img in mListRect)
                    {
                        iTextSharp.text.Image img3 = iTextSharp.text.Image.GetInstance(Jpeg(Graph(pc,img, miIRArr)));
                        img3.ScaleToFit(250f, 200f);
                        Image.AddCell(new Cell(img3));
                    }
                    document.Add(Image);
                    document.Add(new Paragraph(" "));
                    document.Add(new Phrase(string.Format("{0} {1}:", strDetails, num), Fontt(3)));
                    document.Add(new Paragraph(" "));
                    if (mListPoint.Count != 0)
                    {
                        Table Gaodu_2 = new Table(7);
                        int[] w = new int[] { 16, 24, 12, 14, 14, 10, 10 };
                        Gaodu_2.SetWidths(w);
                        Gaodu_2.Width = 100f;
                        Gaodu_2.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        Gaodu_2.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                        Gaodu_2.AddCell(new Phrase(strObjName, Fontt(3)));
                        Gaodu_2.AddCell(new Phrase(strTemp, Fontt(3)));
                        Gaodu_2.AddCell(new Phrase(strEmis2, Fontt(3)));
                        Gaodu_2.AddCell(new Phrase(strRelf2, Fontt(3)));
                        Gaodu_2.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        Gaodu_2.AddCell(new Phrase(strHum2,  Fontt(3)));
                        Gaodu_2.AddCell(new Phrase(strDistance2, Fontt(3)));
                        foreach (IRPointObj item in mListPoint)
                        {
                            Gaodu_2.AddCell(new Phrase(string.Format("{0} {1}", strPoint, item.Index), Fontt(1)));
                            if (item.Tempobj.ShowAvgTemp || Templates.type == 2)
                            {
                                Gaodu_2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(item.Tempobj.AvgTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                Gaodu_2.AddCell(new Phrase(""));
                            }
                            Gaodu_2.AddCell(new Phrase(item.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            Gaodu_2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Ref_Temp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            if (mIRHeader.Env == 0)
                            {
                                Gaodu_2.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                Gaodu_2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Env).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            if (mIRHeader.Humid == 0)
                            {
                                Gaodu_2.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                Gaodu_2.AddCell(new Phrase(string.Format("{0}%", mIRHeader.Humid), Fontt(1)));
                            }
                            Gaodu_2.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(item.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));
                        }
                        document.Add(Gaodu_2);
                        document.Add(new Paragraph(" "));
                    }
                    int[] ws = new int[] { 16, 8, 8, 8, 12, 14, 14, 10, 10 };
                    if (mListLine.Count != 0)
                    {
                        Table Gaodu_3 = new Table(9);
                        Gaodu_3.SetWidths(ws);
                        Gaodu_3.Width = 100f;
                        Gaodu_3.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        Gaodu_3.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                        Gaodu_3.AddCell(new Phrase(strObjName, Fontt(3)));
                        Gaodu_3.AddCell(new Phrase(strMaxValue, Fontt(3)));
                        Gaodu_3.AddCell(new Phrase(strMinValue, Fontt(3)));
                        Gaodu_3.AddCell(new Phrase(strAvgValue, Fontt(3)));
                        Gaodu_3.AddCell(new Phrase(strEmis2, Fontt(3)));
                        Gaodu_3.AddCell(new Phrase(strRelf2, Fontt(3)));
                        Gaodu_3.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        Gaodu_3.AddCell(new Phrase(strHum2, Fontt(3)));
                        Gaodu_3.AddCell(new Phrase(strDistance2, Fontt(3)));
                        foreach (IRLineObj item2 in mListLine)
                        {
                            IRLineObj linef = item2;
                            Gaodu_3.AddCell(new Phrase(string.Format("{0} {1}", strLine, linef.Index), Fontt(1)));
                            if (linef.Tempobj.ShowMaxTemp || Templates.type == 2)
                            {
                                Gaodu_3.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(linef.Tempobj.MaxTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                Gaodu_3.AddCell(new Phrase(""));
                            }
                            if (linef.Tempobj.ShowMinTemp || Templates.type == 2)
                            {
                                Gaodu_3.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(linef.Tempobj.MinTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                Gaodu_3.AddCell(new Phrase(""));
                            }
                            Gaodu_3.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(linef.Tempobj.AvgTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            Gaodu_3.AddCell(new Phrase(linef.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            Gaodu_3.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Ref_Temp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            if (mIRHeader.Env == 0)
                            {
                                Gaodu_3.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                Gaodu_3.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Env).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            if (mIRHeader.Humid == 0)
                            {
                                Gaodu_3.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                Gaodu_3.AddCell(new Phrase(string.Format("{0}%", mIRHeader.Humid), Fontt(1)));
                            }
                            Gaodu_3.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(linef.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));
                        }
                        document.Add(Gaodu_3);
                        document.Add(new Paragraph(" "));
                    }
                    if (mListRect.Count != 0)
                    {
                        Table Gaodu_4 = new Table(9);
                        Gaodu_4.SetWidths(ws);
                        Gaodu_4.Width = 100f;
                        Gaodu_4.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        Gaodu_4.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                        Gaodu_4.AddCell(new Phrase(strObjName, Fontt(3)));
                        Gaodu_4.AddCell(new Phrase(strMaxValue, Fontt(3)));
                        Gaodu_4.AddCell(new Phrase(strMinValue, Fontt(3)));
                        Gaodu_4.AddCell(new Phrase(strAvgValue, Fontt(3)));
                        Gaodu_4.AddCell(new Phrase(strEmis2, Fontt(3)));
                        Gaodu_4.AddCell(new Phrase(strRelf2, Fontt(3)));
                        Gaodu_4.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        Gaodu_4.AddCell(new Phrase(strHum2, Fontt(3)));
                        Gaodu_4.AddCell(new Phrase(strDistance2, Fontt(3)));
                        foreach (IRRectObj item3 in mListRect)
                        {
                            Gaodu_4.AddCell(new Phrase(string.Format("{0} {1}", strArea, item3.Index), Fontt(1)));
                            if (item3.Tempobj.ShowMaxTemp || Templates.type == 2)
                            {
                                Gaodu_4.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(item3.Tempobj.MaxTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                Gaodu_4.AddCell(new Phrase(""));
                            }
                            if (item3.Tempobj.ShowMinTemp || Templates.type == 2)
                            {
                                Gaodu_4.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(item3.Tempobj.MinTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                Gaodu_4.AddCell(new Phrase(""));
                            }
                            Gaodu_4.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(item3.Tempobj.AvgTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            Gaodu_4.AddCell(new Phrase(item3.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            Gaodu_4.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Ref_Temp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            if (mIRHeader.Env == 0)
                            {
                                Gaodu_4.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                Gaodu_4.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Env).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            if (mIRHeader.Humid == 0)
                            {
                                Gaodu_4.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                Gaodu_4.AddCell(new Phrase(string.Format("{0}%", mIRHeader.Humid), Fontt(1)));
                            }
                            Gaodu_4.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(item3.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));
                        }
                        document.Add(Gaodu_4);
                        document.Add(new Paragraph(" "));
                    }
                    if (mListPointToPoint.Count != 0)
                    {
                        Table Gaodu_5 = new Table(9);
                        Gaodu_5.SetWidths(ws);
                        Gaodu_5.Width = 100f;
                        Gaodu_5.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        Gaodu_5.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                        Gaodu_5.AddCell(new Phrase(strObjName, Fontt(3)));
                        Gaodu_5.AddCell(new Phrase(strStart, Fontt(3)));
                        Gaodu_5.AddCell(new Phrase(strEnd, Fontt(3)));
                        Gaodu_5.AddCell(new Phrase(strTempDiffValue, Fontt(3)));
                        Gaodu_5.AddCell(new Phrase(strEmis2, Fontt(3)));
                        Gaodu_5.AddCell(new Phrase(strRelf2, Fontt(3)));
                        Gaodu_5.AddCell(new Phrase(strAmbient2, Fontt(3)));
                        Gaodu_5.AddCell(new Phrase(strHum2, Fontt(3)));
                        Gaodu_5.AddCell(new Phrase(strDistance2, Fontt(3)));
                        foreach (IRPointToPointObj item4 in mListPointToPoint)
                        {
                            Gaodu_5.AddCell(new Phrase(string.Format("{0} {1}", strTempDiff, item4.Index), Fontt(1)));
                            if (item4.Tempobj.ShowMaxTemp || Templates.type == 2)
                            {
                                Gaodu_5.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(item4.Tempobj.MaxTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                Gaodu_5.AddCell(new Phrase(""));
                            }
                            if (item4.Tempobj.ShowMinTemp || Templates.type == 2)
                            {
                                Gaodu_5.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(item4.Tempobj.MinTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            else
                            {
                                Gaodu_5.AddCell(new Phrase(""));
                            }
                            Gaodu_5.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(item4.Tempobj.AvgTemp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            Gaodu_5.AddCell(new Phrase(item4.Tempobj.Eess.ToString("0.##"), Fontt(1)));
                            Gaodu_5.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Ref_Temp).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            if (mIRHeader.Env == 0)
                            {
                                Gaodu_5.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                Gaodu_5.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetTemp(mIRHeader.Env).ToString("0.#"), Templates.TempUnit), Fontt(1)));
                            }
                            if (mIRHeader.Humid == 0)
                            {
                                Gaodu_5.AddCell(new Phrase("-", Fontt(1)));
                            }
                            else
                            {
                                Gaodu_5.AddCell(new Phrase(string.Format("{0}%", mIRHeader.Humid), Fontt(1)));
                            }
                            Gaodu_5.AddCell(new Phrase(string.Format("{0}{1}", Templates.GetLength(item4.Tempobj.Dist).ToString("0.#"), Templates.LengthUnit), Fontt(1)));
                        }
                        document.Add(Gaodu_5);
                    }
                    if (num != dic.Count)
                    {
                        document.NewPage();
                    }
                }
                num++;
            }
        }

        public void CreatePDF(Dictionary<string, RmaImage> dic, Dictionary<string, string> comment)
        {
            Document document = new Document(PageSize.A4, 50f, 50f, 50f, 50f);
            try
            {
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
                PDFfast(document, dic, comment);
                frmRMA.pro.Invoke(new Action(() => { frmRMA.pro.Close(); }));
                document.Close();
            }
            catch (System.Exception exception)
            {
                frmRMA.pro.Invoke(new Action(() => { frmRMA.pro.Close(); }));
                document.Close();
                MessageBox.Show(exception.Message);
            }
        }
        public void CreatePDF2(Dictionary<string, RmaImage> dic, Dictionary<string, string> comment)
        {
            Document document = new Document(PageSize.A4, 50f, 50f, 50f, 50f);
            try
            {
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
                PDFBaseInformation(document);
                PDFfast(document, dic, comment);
                document.NewPage();
                PDFanalysis(document, dic);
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
