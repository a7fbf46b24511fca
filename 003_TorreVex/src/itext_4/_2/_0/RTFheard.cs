/*
 * Builds two kinds of report for a set of thermal images: an .xlsx worksheet through NPOI and an
 * RTF document through iTextSharp's RtfWriter2, both written to Templates.Savepath. Every label is
 * a static string read from a per-language text file the first time the class is touched, so
 * Templates.LangStr must already be set by then. CreateExcel loads the first RmaImage into an
 * off-screen IR picture box and fills fixed rows from its header. It then anchors scaled JPEG
 * copies of the IR and visible images (made by ImageToByte) and lists the measurement objects
 * below them. CreateRTF sets the header and footer, calls cover and RTFfast for the body, and
 * packs the report settings and image list into a Base64 subject before closing the document.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.rtf;
using iTextSharp.text.rtf.document.output;
using iTextSharp.text.rtf.headerfooter;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Imaging;
using System.Drawing;
using NPOI.SS.Util;
using NPOI.SS.UserModel;
using HorizontalAlignment = NPOI.SS.UserModel.HorizontalAlignment;
using BorderStyle = NPOI.SS.UserModel.BorderStyle;

namespace itext_4._2._0
{
    partial class RTFheard
    {

        /// <summary>
        /// These static fields are set when the type initializes, each from a whole file under
        /// LangIni\&lt;LangStr&gt;\ relative to the working directory. Any trailing newline in a
        /// file stays part of its label. If any file is missing, the type initializer throws and
        /// every later use of RTFheard fails with TypeInitializationException.
        /// </summary>
        public static string strInstrument = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Instrument.ini");
        public static string strModel = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Model.ini");
        public static string strManufacture = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Manufacture.ini");
        public static string strSerial = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Serial.ini");
        public static string strComInfo = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\ComInfo.ini");
        public static string strComName = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\ComName.ini");
        public static string strComAddress = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\ComAddress.ini");
        public static string strComCity = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Comcity.ini");
        public static string strComTel = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\ComTEL.ini");
        public static string strComMail = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\ComMail.ini");
        public static string strOperator = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Operator.ini");
        public static string strCusInfo = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Cusinfo.ini");
        public static string strCusName = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\CusName.ini");
        public static string strCusAddress = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\CusAddress.ini");
        public static string strCusCity = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\CusCity.ini");
        public static string strCusTel = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\CusTel.ini");
        public static string strCusFax = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\CusFax.ini");
        public static string strCusMail = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\CusMail.ini");
        public static string strMeasureName = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\MeasureName.ini");
        public static string strMeasureAddress = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\MeasureAddress.ini");
        public static string strMeasureCity = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\MeasureCity.ini");
        public static string strMeasurementDate = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Mdate.ini");
        public static string strReportDate = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Rdate.ini");
        public static string strDataReport = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\DataReport.ini");
        public static string strProjectTitle = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Project.ini");
        public static string strThermalImage = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Thermal.ini");
        public static string strVisibleImage = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Vis.ini");
        public static string strGeneral = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\General.ini");
        public static string strFileName = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\FileName.ini");
        public static string strEmis = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Emis.ini");
        public static string strSaveDate = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\SaveDate.ini");
        public static string strAmbient = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\AmbientTemp.ini");
        public static string strSaveHour = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\SaveHour.ini");
        public static string strRelf = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\reflectedTemp.ini");
        public static string strMaxTemp = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\MaxTemp.ini");
        public static string strHum = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\RelativeHum.ini");
        public static string strMinTemp = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\MinTemp.ini");
        public static string strDistance = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Distance.ini");
        public static string strComments = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Comments.ini");
        public static string strDescription = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Description.ini");
        public static string strMaxValue = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\MaxValue.ini");
        public static string strMinValue = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\MinValue.ini");
        public static string strAvgValue = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\AvgValue.ini");
        public static string strTempDiffValue = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\TempDiffValue.ini");
        public static string strAdvanced = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\ADVANCED.ini");
        public static string strDetails = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Details.ini");
        public static string strObjName = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\ObjName.ini");
        public static string strTemp = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Temp.ini");
        public static string strEmis2 = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Emis2.ini");
        public static string strRelf2 = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Relf2.ini");
        public static string strAmbient2 = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Ambient2.ini");
        public static string strDistance2 = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Distance2.ini");
        public static string strHum2 = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Hum2.ini");
        public static string strPoint = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Point.ini");
        public static string strLine = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Line.ini");
        public static string strArea = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Area.ini");
        public static string strTempDiff = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\TempDiff.ini");
        public static string strStart = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Start.ini");
        public static string strEnd = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\End.ini");
        public static string strExcelTitle = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\ThermalImagingDataReportSchedule.ini");
        public static string strNumber = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\Number.ini");
        public static string strDevPosition = System.IO.File.ReadAllText(@"LangIni\" + Templates.LangStr + @"\DevPosition.ini");
        /// <summary>
        /// Set at the start of each CreateRTF call from LoadBaseFont, before the RTF writer is
        /// created.
        /// </summary>
        public static iTextSharp.text.pdf.BaseFont baseFont = null;

        /// <summary>
        /// Writes a one-image, two-column sheet. It has a merged title row, four rows of header
        /// values, a tall picture row holding the IR and visible images, max/min rows, and one row
        /// per point, line, area and temperature-difference object. Any exception is shown in a
        /// message box rather than rethrown.
        /// </summary>
        public void CreateExcel(Dictionary<string, RmaImage> dic)
        {
            try
            {
                // FileMode.Create replaces any existing file at the save path.
                FileStream fStream = new FileStream(Templates.Savepath, FileMode.Create);
                // Both anchors below use 18 * num = 257400 as their dx1 and dy1 offsets inside the
                // starting cell.
                int num = 14300;
                // The picture box is never shown. It only decodes the image file and gives the
                // header, the drawn images and the measurement object lists, sized 600x600 with
                // zoom and a 2-pixel pen.
                IRImageView.IRPictureBoxLibrary picture3 = new IRImageView.IRPictureBoxLibrary();
                picture3.Width = 600;
                picture3.Height = 600;
                picture3.SizeMode = PictureBoxSizeMode.Zoom;
                picture3.PenLineWidth = 2;
                RmaImage rma=null;
                // Only the first dictionary value is opened, then the loop breaks. With an empty
                // dictionary rma stays null and no image is loaded into picture3.
                foreach (RmaImage rm in dic.Values)
                {
                    rma = rm;
                    picture3.OpenImage(rma.IRImagePath);
                    picture3.ImageShowType = 0;
                    picture3.ShowIrObjType = IRImageView.IRObjShowType.All;
                    break;
                }

                // Ambient temperature, emissivity, humidity and distance in the rows below all
                // come from this header.
                IRMeterLibrary.IR160struct.IR_Header_t header = picture3.IRImageLibrary.IRHeader;

                // XSSFWorkbook produces the .xlsx format. last is later set to cell A6, which
                // holds the IR image.
                IWorkbook w = new NPOI.XSSF.UserModel.XSSFWorkbook();    ICell last=null;
                ISheet sheet = w.CreateSheet();
                int[] excelColumnWidth;
                // Widths are in characters. SetColumnWidth takes units of 1/256 character, so 54
                // becomes 54 * 256 = 13824.
                excelColumnWidth = new int[] { 54, 54 };
                // Four styles follow, each with its own font object. titleStyle is centered and
                // bold, style is left-aligned and bold, titleStyle3 is centered and not bold, and
                // titleStyle2 is centered and bold. All have thin borders on every side.
                ICellStyle titleStyle = w.CreateCellStyle();
                titleStyle.Alignment = HorizontalAlignment.Center;
                titleStyle.VerticalAlignment = VerticalAlignment.Center;
                titleStyle.BorderBottom = BorderStyle.Thin;
                titleStyle.BorderLeft = BorderStyle.Thin;
                titleStyle.BorderRight = BorderStyle.Thin;
                titleStyle.BorderTop = BorderStyle.Thin;
                IFont excelfont = w.CreateFont();
                excelfont.IsBold = true;
                excelfont.FontHeightInPoints = 12;//设置字体大小
                titleStyle.SetFont(excelfont);

                ICellStyle style = w.CreateCellStyle();
                style.Alignment = HorizontalAlignment.Left;
                style.VerticalAlignment = VerticalAlignment.Center;
                style.BorderBottom = BorderStyle.Thin;
                style.BorderLeft = BorderStyle.Thin;
                style.BorderRight = BorderStyle.Thin;
                style.BorderTop = BorderStyle.Thin;
                IFont excelfont2 = w.CreateFont();
                excelfont2.IsBold = true;
                excelfont2.FontHeightInPoints = 12;//设置字体大小
                style.SetFont(excelfont2);

                ICellStyle titleStyle3 = w.CreateCellStyle();
                titleStyle3.Alignment = HorizontalAlignment.Center;
                titleStyle3.VerticalAlignment = VerticalAlignment.Center;
                titleStyle3.BorderBottom = BorderStyle.Thin;
                titleStyle3.BorderLeft = BorderStyle.Thin;
                titleStyle3.BorderRight = BorderStyle.Thin;
                titleStyle3.BorderTop = BorderStyle.Thin;
                IFont excelfont3 = w.CreateFont();
                excelfont3.FontHeightInPoints = 12;//设置字体大小
                titleStyle3.SetFont(excelfont3);

                ICellStyle titleStyle2 = w.CreateCellStyle();
                titleStyle2.Alignment = HorizontalAlignment.Center;
                titleStyle2.VerticalAlignment = VerticalAlignment.Center;
                titleStyle2.BorderBottom = BorderStyle.Thin;
                titleStyle2.BorderLeft = BorderStyle.Thin;
                titleStyle2.BorderRight = BorderStyle.Thin;
                titleStyle2.BorderTop = BorderStyle.Thin;
                IFont excelfont4 = w.CreateFont();
                excelfont4.IsBold = true;
                excelfont4.FontHeightInPoints = 12;//设置字体大小
                titleStyle2.SetFont(excelfont4);

                // The title row merges A1:B1. The style goes on both cells so the border is drawn
                // along the whole merged region, not just under A1.
                IRow row = sheet.CreateRow(0);
                row.HeightInPoints = 27;
                row.CreateCell(0).SetCellValue(Templates.CompanyName + strExcelTitle);
                row.CreateCell(1).SetCellValue("");

                CellRangeAddress region = new CellRangeAddress(0, 0, 0, 1);
                sheet.AddMergedRegion(region);
                row.GetCell(0).CellStyle = titleStyle;
                row.GetCell(1).CellStyle = titleStyle;

                IRow rowData1 = sheet.CreateRow(1);
                rowData1.HeightInPoints = 20.5f;
                rowData1.CreateCell(0).SetCellValue(strNumber);
                rowData1.GetCell(0).CellStyle = style;
                sheet.SetColumnWidth(0, excelColumnWidth[0] * 256);
                // GetTemp's result is formatted with "0.#", keeping at most one decimal, so 23.46
                // prints as "23.5" and 20.0 as "20".
                rowData1.CreateCell(1).SetCellValue(strAmbient + Templates.GetTemp(header.Env).ToString("0.#") + Templates.TempUnit);
                rowData1.GetCell(1).CellStyle = style;
                sheet.SetColumnWidth(1, excelColumnWidth[1] * 256);


                IRow rowData2 = sheet.CreateRow(2);
                rowData2.HeightInPoints = 20.5f;
                rowData2.CreateCell(0).SetCellValue(strMeasurementDate + Templates.MeasurementDate);
                rowData2.GetCell(0).CellStyle = style;
                // The raw emissivity is divided by 100, so a header value of 95 is written as
                // 0.95.
                rowData2.CreateCell(1).SetCellValue(strEmis + (header.Emiss / 100f));
                rowData2.GetCell(1).CellStyle = style;

                IRow rowData3 = sheet.CreateRow(3);
                rowData3.HeightInPoints = 20.5f;
                rowData3.CreateCell(0).SetCellValue(strComName + Templates.CompanyName);
                rowData3.GetCell(0).CellStyle = style;
                // Humidity is written unconverted with a percent sign appended.
                rowData3.CreateCell(1).SetCellValue(strHum + header.Humid + "%");
                rowData3.GetCell(1).CellStyle = style;

                IRow rowData4 = sheet.CreateRow(4);
                rowData4.HeightInPoints = 20.5f;
                // Only the label goes into this cell; no value follows it.
                rowData4.CreateCell(0).SetCellValue(strDevPosition);
                rowData4.GetCell(0).CellStyle = style;
                rowData4.CreateCell(1).SetCellValue(strDistance + Templates.GetLength(header.Dist) + Templates.LengthUnit);
                rowData4.GetCell(1).CellStyle = style;

                // Row 6 is made 300 points high to fit the images. Both cells get titleStyle2 so
                // each picture sits in a bordered cell.
                IRow rowData5 = sheet.CreateRow(5);
                last = rowData5.CreateCell(0);
                last.CellStyle = titleStyle2;
                rowData5.HeightInPoints = 300;
                ICell cell2 = rowData5.CreateCell(1);
                cell2.CellStyle = titleStyle2;
                byte[] imageBytes;
                // Both images go through ImageToByte, which shrinks them to at most 350 pixels on
                // the longer side and encodes them as JPEG.
                imageBytes = ImageToByte(picture3.GetIRDrawImage());
                byte[] ByteImage = null;
                // The visible image is optional. When it is absent ByteImage stays null, and both
                // the AddPicture call and the second anchor below are skipped.
                if (picture3.VisibleImage != null)
                {
                    ByteImage = ImageToByte(picture3.VisibleImage);
                }
                // AddPicture returns the workbook's picture index. CreatePicture needs that index
                // to link an anchor to the bytes.
                int irImageId = w.AddPicture(imageBytes, PictureType.JPEG);
                int excelImageId=0;
                if (ByteImage != null)
                {
                    excelImageId=w.AddPicture(ByteImage, PictureType.JPEG);
                }
                IDrawing patriarch = sheet.CreateDrawingPatriarch();
                // The arguments are offsets, then start column/row and end column/row. Column 0
                // row 5 to column 1 row 6 places the IR image in cell A6.
                IClientAnchor anchor = patriarch.CreateAnchor(18 * num, 18 * num, 0, 0, 0, 5, 1, 6);

                // MoveAndResize lets the picture follow when its cell is moved or resized in a
                // spreadsheet program.
                anchor.AnchorType = AnchorType.MoveAndResize;
                NPOI.SS.UserModel.IPicture pict = patriarch.CreatePicture(anchor, irImageId);
                // Resize() with no arguments resets the picture to the image's own size from the
                // anchor's top-left corner, so the 350-pixel image keeps its dimensions instead of
                // being stretched.
                pict.Resize();

                if (ByteImage != null)
                {
                    // Same offsets as the IR anchor, shifted one column, so the visible image sits
                    // in B6 beside it.
                    NPOI.SS.UserModel.IClientAnchor anchor2 = patriarch.CreateAnchor(18 * num, 18 * num, 0, 0, 1, 5, 2, 6);

                    NPOI.SS.UserModel.IPicture pict2 = patriarch.CreatePicture(anchor2, excelImageId);
                    pict2.Resize();
                }


                // Rows 7 to 9 hold the image captions, each with "1" appended, then the maximum
                // and minimum temperatures taken from RectMaxTemp and RectMinTemp.
                IRow rowData6 = sheet.CreateRow(6);
                rowData6.HeightInPoints = 28.5f;
                rowData6.CreateCell(0).SetCellValue(strThermalImage + "1");
                rowData6.GetCell(0).CellStyle = titleStyle2;
                rowData6.CreateCell(1).SetCellValue(strVisibleImage+"1");
                rowData6.GetCell(1).CellStyle = titleStyle2;
                IRow rowData7 = sheet.CreateRow(7);
                rowData7.HeightInPoints = 28.5f;
                rowData7.CreateCell(0).SetCellValue(strMaxTemp);
                rowData7.GetCell(0).CellStyle = titleStyle2;
                rowData7.CreateCell(1).SetCellValue(Templates.GetTemp(picture3.IRImageLibrary.RectMaxTemp).ToString("0.#") + Templates.TempUnit);
                rowData7.GetCell(1).CellStyle = titleStyle3;
                IRow rowData8 = sheet.CreateRow(8);
                rowData8.HeightInPoints = 28.5f;
                rowData8.CreateCell(0).SetCellValue(strMinTemp);
                rowData8.GetCell(0).CellStyle = titleStyle2;
                rowData8.CreateCell(1).SetCellValue(Templates.GetTemp(picture3.IRImageLibrary.RectMinTemp).ToString("0.#") + Templates.TempUnit);
                rowData8.GetCell(1).CellStyle = titleStyle3;
                // Each pass reads its temperature type and object lists from picture3, which holds
                // the image opened above.
                foreach (RmaImage rm in dic.Values)
                {
                    rma = rm;
                    // The unit string picks the picture box's temperature type. A unit other than
                    // these three leaves IrTempType unchanged.
                    switch (Templates.TempUnit)
                    {
                        case "°C": picture3.IrTempType = IRImageView.TempType.C; break;
                        case "°F": picture3.IrTempType = IRImageView.TempType.F; break;
                        case "K": picture3.IrTempType = IRImageView.TempType.K; break;
                    }
                    List<IRImageView.DrawIRObj.IRPointObj> pointlist = picture3.ListPoint;
                    List<IRImageView.DrawIRObj.IRLineObj> linelist = picture3.ListLine;
                    List<IRImageView.DrawIRObj.IRRectObj> rectlist = picture3.ListRect;
                    List<IRImageView.DrawIRObj.IRPointToPointObj> pointToPointList = picture3.ListPointToPoint;

                    // Each comparer converts Index to an int so ordering is numeric, e.g. 2 before
                    // 10. An Index that cannot be converted throws, and the outer catch shows the
                    // error.
                    Comparison<IRImageView.DrawIRObj.IRPointObj> cpp = new Comparison<IRImageView.DrawIRObj.IRPointObj>((a, b) =>
                    {
                        int ab = Convert.ToInt32(a.Index);
                        int bb = Convert.ToInt32(b.Index);
                        return ab.CompareTo(bb);
                    });
                    Comparison<IRImageView.DrawIRObj.IRLineObj> lpp = new Comparison<IRImageView.DrawIRObj.IRLineObj>((a, b) =>
                    {
                        int ab = Convert.ToInt32(a.Index);
                        int bb = Convert.ToInt32(b.Index);
                        return ab.CompareTo(bb);
                    });
                    Comparison<IRImageView.DrawIRObj.IRRectObj> rpp = new Comparison<IRImageView.DrawIRObj.IRRectObj>((a, b) =>
                    {
                        int ab = Convert.ToInt32(a.Index);
                        int bb = Convert.ToInt32(b.Index);
                        return ab.CompareTo(bb);
                    });
                    Comparison<IRImageView.DrawIRObj.IRPointToPointObj> tpp = new Comparison<IRImageView.DrawIRObj.IRPointToPointObj>((a, b) =>
                    {
                        int ab = Convert.ToInt32(a.Index);
                        int bb = Convert.ToInt32(b.Index);
                        return ab.CompareTo(bb);
                    });
                    pointlist.Sort(cpp);
                    linelist.Sort(lpp);
                    rectlist.Sort(rpp);
                    pointToPointList.Sort(tpp);
                    // The "object / temperature" heading row is written only when at least one
                    // object of any kind exists.
                    if (pointlist.Count != 0 || linelist.Count != 0 || rectlist.Count != 0 || pointToPointList.Count != 0)
                    {
                        IRow rowData9 = sheet.CreateRow(9);
                        rowData9.HeightInPoints = 28.5f;
                        rowData9.CreateCell(0).SetCellValue(strObjName);
                        rowData9.GetCell(0).CellStyle = titleStyle2;
                        rowData9.CreateCell(1).SetCellValue(strTemp);
                        rowData9.GetCell(1).CellStyle = titleStyle2;
                        // Object rows start at row 11 (index 10), in this order: points, then
                        // lines, areas and point-to-point objects, each group sorted by index. For
                        // example, two points and one line fill indexes 10 and 11 with the points
                        // and 12 with the line.
                        int h = 10;
                        foreach (IRImageView.DrawIRObj.IRPointObj tempPoint in pointlist)
                        {
                            IRow rowData10 = sheet.CreateRow(h);
                            rowData10.HeightInPoints = 28.5f;
                            rowData10.CreateCell(0).SetCellValue(strPoint + tempPoint.Index);
                            rowData10.GetCell(0).CellStyle = titleStyle3;
                            // A point shows only its average temperature, converted by GetTemp and
                            // formatted to one decimal.
                            rowData10.CreateCell(1).SetCellValue(Templates.GetTemp(tempPoint.Tempobj.AvgTemp).ToString("0.#") + Templates.TempUnit);
                            rowData10.GetCell(1).CellStyle = titleStyle3;
                            h++;
                        }
                        foreach (IRImageView.DrawIRObj.IRLineObj tempPoint in linelist)
                        {
                            IRow rowData10 = sheet.CreateRow(h);
                            rowData10.HeightInPoints = 28.5f;
                            rowData10.CreateCell(0).SetCellValue(strLine + tempPoint.Index);
                            rowData10.GetCell(0).CellStyle = titleStyle3;
                            // Lines, areas and point-to-point objects show "max/min" in one cell,
                            // e.g. "36.2°C/21.8°C".
                            string value = (Templates.GetTemp(tempPoint.Tempobj.MaxTemp).ToString("0.#") + Templates.TempUnit + "/" + Templates.GetTemp(tempPoint.Tempobj.MinTemp).ToString("0.#") + Templates.TempUnit);
                            rowData10.CreateCell(1).SetCellValue(value);
                            rowData10.GetCell(1).CellStyle = titleStyle3;
                            h++;
                        }
                        foreach (IRImageView.DrawIRObj.IRRectObj tempPoint in rectlist)
                        {
                            IRow rowData10 = sheet.CreateRow(h);
                            rowData10.HeightInPoints = 28.5f;
                            rowData10.CreateCell(0).SetCellValue(strArea + tempPoint.Index);
                            rowData10.GetCell(0).CellStyle = titleStyle3;
                            string value = (Templates.GetTemp(tempPoint.Tempobj.MaxTemp).ToString("0.#") + Templates.TempUnit + "/" + Templates.GetTemp(tempPoint.Tempobj.MinTemp).ToString("0.#") + Templates.TempUnit);
                            rowData10.CreateCell(1).SetCellValue(value);
                            rowData10.GetCell(1).CellStyle = titleStyle3;
                            h++;
                        }
                        foreach (IRImageView.DrawIRObj.IRPointToPointObj tempPoint in pointToPointList)
                        {
                            IRow rowData10 = sheet.CreateRow(h);
                            rowData10.HeightInPoints = 28.5f;
                            rowData10.CreateCell(0).SetCellValue(strTempDiff + tempPoint.Index);
                            rowData10.GetCell(0).CellStyle = titleStyle3;
                            string value = (Templates.GetTemp(tempPoint.Tempobj.MaxTemp).ToString("0.#") + Templates.TempUnit + "/" + Templates.GetTemp(tempPoint.Tempobj.MinTemp).ToString("0.#") + Templates.TempUnit);
                            rowData10.CreateCell(1).SetCellValue(value);
                            rowData10.GetCell(1).CellStyle = titleStyle3;
                            h++;
                        }
                    }
                }
                // The whole workbook is serialized to the file only here, after every row and
                // picture has been added.
                w.Write(fStream);
                fStream.Close();


            }
            catch (Exception e)
            {
                // The error text is shown in a message box and the method returns normally.
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// Scales the longer side to 350 pixels while keeping the aspect ratio, then returns the
        /// JPEG bytes. For 640x480, x = 1.333, giving 350 x 262. For 480x640, x = 0.75, giving 262
        /// x 350. A square image falls into the else branch and becomes 350 x 350.
        /// </summary>
        private byte[] ImageToByte(Bitmap bitmap)
        {
            byte[] imageBytes;
            // The cast to double keeps the ratio fractional, since integer division would make 640
            // / 480 equal 1.
            double x = bitmap.Width / (double)bitmap.Height;
            int wi = 0;
            int he = 0;
            if (x > 1)
            {
                wi = 350;
                he = (int)(wi / x);
            }
            else
            {
                he = 350;
                wi = (int)(x * he);
            }
            Bitmap btmap2 = new Bitmap(bitmap, wi, he);
            MemoryStream stream = new MemoryStream();
            btmap2.Save(stream, ImageFormat.Jpeg);
            imageBytes = stream.GetBuffer();
            return imageBytes;
        }

        /// <summary>
        /// Writes the RTF report with its header and footer, cover page, then content from RTFfast
        /// on a new page. It also stores the company, customer, instrument, logo and per-image
        /// comment data as a Base64 subject. The progress form is closed on both the success and
        /// the error path.
        /// </summary>
        public void CreateRTF(Dictionary<string, RmaImage> dic, Dictionary<string, string> comment)
        {

            // A4 pages with 50-point margins on all four sides.
            iTextSharp.text.Document document = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, 50, 50, 50, 50);
            try
            {
                baseFont = LoadBaseFont();
                FileStream fs = new FileStream(Templates.Savepath, FileMode.Create);
                RtfWriter2 rtfWriter = RtfWriter2.GetInstance(document, fs);

                // CACHE_DISK makes RtfWriter2 cache document data on disk rather than in memory
                // while the document is built.
                rtfWriter.GetDocumentSettings().SetDataCacheStyle(RtfDataCache.CACHE_DISK);

                // Header and footer are assigned before document.Open(), so they apply from the
                // first page.
                RtfHeaderFooterGroup rtfGroup = CreateRTFHeard();
                document.Header = rtfGroup;
                document.Footer = Foot();
                document.Open();
                // Content order matters: the cover fills the first page, NewPage starts the body,
                // and RTFfast writes the image sections.
                cover(document);
                document.NewPage();
                RTFfast(document, dic, comment);
                string a1 = "";
                string a2 = "";
                string a3 = "";
                string a4 = "";
                string a5 = "";
                // Without a logo, a2 stays empty and the "Logo:" field in the subject is blank.
                if (Templates.Logo != null)
                {
                    System.Drawing.Image img = Templates.Logo;
                    a2 = Convert.ToBase64String(Templates.ImageToBytes(img));
                }
                string a8 = "";
                // Builds one "irPath=...,visiblePath=...,comment=...;" record per image. Comments
                // are looked up by IR image path, and an image with no entry gets an empty
                // comment.
                foreach (RmaImage rm in dic.Values)
                {
                    if (comment.ContainsKey(rm.IRImagePath))
                    {
                        a8 += string.Format("irPath={0},visiblePath={1},comment={2};", rm.IRImagePath, rm.VisibleImagePath, comment[rm.IRImagePath]);
                    }
                    else
                    {
                        a8 += string.Format("irPath={0},visiblePath={1},comment={2};", rm.IRImagePath, rm.VisibleImagePath, "");
                    }
                }
                // The image list is UTF-8 encoded and then Base64 encoded, so its text travels as
                // a single token inside a1.
                a8 = Convert.ToBase64String(Encoding.UTF8.GetBytes(a8));
                // Company, customer and instrument fields are packed as Key:value pairs separated
                // by semicolons.
                a3 = string.Format("ComName:{0};ComTel:{1};ComEmail:{2};ComCity:{3};ComAddress:{4};ComOperator:{5}", Templates.CompanyName, Templates.CompanyTel, Templates.CompanyEMial, Templates.CompanyCity, Templates.CompanyAddress, Templates.CompanyOperator); ;
                a4 = string.Format("CusName:{0};CusCity:{1};CusAddress:{2};CusEmail:{3};CusFax:{4};CusTel:{5}", Templates.CusName, Templates.CusCity, Templates.CusAddress, Templates.CusEMial, Templates.CusFax, Templates.CusTel);
                a5 = string.Format("Manufacturer:{0};Model:{1};SerialNum:{2}", Templates.Manufacturer, Templates.Model, Templates.SerialNum);
                // a1 combines type, title, font name, logo, the three groups and the encoded image
                // list. The whole string is then Base64 encoded again and wrapped in angle
                // brackets before being stored as the subject.
                a1 = string.Format("Type:{0};Title:{1};Font:{2};Logo:{3};{4};{5};{6};{7}", Templates.type, Templates.ProjectName, Templates.fontName, a2, a3, a4, a5, a8);
                a1 = "<" + Convert.ToBase64String(Encoding.UTF8.GetBytes(a1)) + ">";
                document.AddSubject(a1);
                // Invoke runs Close on the thread that owns the progress form. This happens before
                // document.Close() writes out the file.
                frmRMA.pro.Invoke(new Action(() => { frmRMA.pro.Close(); }));
                document.Close();
            }
            catch (Exception e)
            {
                // On failure, the progress form is still closed and the document closed before the
                // error is shown.
                frmRMA.pro.Invoke(new Action(() => { frmRMA.pro.Close(); }));
                document.Close();
                MessageBox.Show(e.Message);
            }


        }



    }



}
