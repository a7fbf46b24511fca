/*
 * Exercises the report engine end to end. Each test builds one or more synthetic IR images with
 * known measurement objects and resets the static Templates settings through Setup. It then calls
 * one RTFheard entry point that writes to Templates.Savepath, and checks the output file. PDFs are
 * checked through the pdftotext and pdfimages command-line tools, RTF files through the base64
 * subject block, and xlsx files through NPOI. Because Templates is static, each test must call
 * Setup before the engine runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using IRMeterLibrary;
using IRMeterLibrary.IRObject;
using itext_4._2._0;
using NPOI.XSSF.UserModel;
using TorreVex;
using Xunit;

namespace IRMeter.Tests
{
    /// <summary>The report engine as the app calls it: Templates filled by setinfo, then one RTFheard entry.</summary>
    public class ReportEngineTests
    {
        /// <summary>
        /// Pixel (10,7) reads 80 and every other pixel reads 20 + 0.5x + 0.1y, so the expected
        /// table values can be worked out by hand. For example, the line from x 0 to x 20 has a
        /// minimum of 20, a maximum of 20 + 10 = 30 and an average of 25. The rectangle 5..15 ×
        /// 5..10 contains (10,7), so its maximum is 80, and its minimum at (5,5) is 20 + 2.5 + 0.5
        /// = 23.
        /// </summary>
        private static string ImageWithObjects(string name, bool onlyPointToPoint = false)
        {
            // With onlyPointToPoint set, the user data holds only one point-to-point object, whose
            // start is the 80-degree pixel. Otherwise it holds one point, one line and one
            // rectangle. The Eess value of 95 appears as 0.95 in the PDF table.
            var user = onlyPointToPoint ? new ReadUserIRObject
            {
                IRBaseData = new IR_UserBasic_Struct(),
                PointToPointListData = new List<IR_PointToPoint_Struct> { new IR_PointToPoint_Struct { ID = 1, StartPointX = 10, StartPointY = 7, Eess = 95, Dist = 1, Offset = 1000, showPointA = 1, showPointB = 1, showDelta = 1 } },
            } : new ReadUserIRObject
            {
                IRBaseData = new IR_UserBasic_Struct(),
                PointListData = new List<IR_Point_Struct> { new IR_Point_Struct { ID = 1, PointX = 10, PointY = 7, Eess = 95, Dist = 1, Offset = 1000 } },
                LineListData = new List<IR_Line_Struct> { new IR_Line_Struct { ID = 1, StartPointX = 0, EndPointX = 20, Eess = 95, Dist = 1, Offset = 1000, ShowMax = 1, ShowMin = 1, ShowAvg = 1, ShowMark = 1 } },
                RectListData = new List<IR_Rect_Struct> { new IR_Rect_Struct { ID = 1, Left = 5, Top = 5, Right = 15, Bottom = 10, Eess = 95, Dist = 1, Offset = 1000, ShowMax = 1, ShowMin = 1, ShowAvg = 1, ShowMark = 1 } },
            };
            return new IRFileBuilder
            {
                TempAt = (x, y) => x == 10 && y == 7 ? 80 : 20 + x * 0.5f + y * 0.1f,
                Visible = true,
                User = IR_UserData_tools.UserObjToBytes(user),
            }.Write(IRFileBuilder.TempPath(name));
        }

        /// <summary>
        /// Clears both template collections and sets every unit, font, type and name the assertions
        /// depend on, so no earlier test's static state leaks in. Returns the save path, which the
        /// engine writes to and the test then reads.
        /// </summary>
        private static string Setup(string extension)
        {
            Templates.clear();
            Templates.clearComplete();
            Templates.TempUnit = Templates.PdfTempUnit = "°C";
            Templates.LengthUnit = "m";
            Templates.fontName = "Arial";
            Templates.type = 2;
            Templates.ProjectName = "Boiler Room";
            Templates.CompanyName = "Acme Thermal";
            Templates.CusName = "Northwind";
            Templates.Savepath = IRFileBuilder.TempPath("report" + extension);
            return Templates.Savepath;
        }

        /// <summary>
        /// The tool must be on PATH. Standard output is read to the end before WaitForExit, because
        /// waiting first could stall once the child fills the pipe buffer.
        /// </summary>
        private static string Run(string tool, string args)
        {
            var info = new ProcessStartInfo(tool, args) { RedirectStandardOutput = true, UseShellExecute = false };
            using (var process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Counts the rows of the pdfimages -list table, each of which contains the word "image"
        /// between spaces. The header line does not count.
        /// </summary>
        private static int ImagesIn(string pdf) => Run("pdfimages", $"-list \"{pdf}\"").Split('\n').Count(l => l.Contains(" image "));

        /// <summary>Reads the subject blob back as report open (MainWindow.xaml.cs btnReportOpen_Click_1) does.</summary>
        private static (Hashtable hash, string[] parts) Subject(string rtf)
        {
            // The offsets work as follows: "subject <" is 9 characters long, so Substring(9, …)
            // keeps everything up to the first ">", which is the base64 payload.
            string str = Encoding.UTF8.GetString(File.ReadAllBytes(rtf));
            Assert.Contains("subject <", str);
            str = str.Substring(str.IndexOf("subject <"));
            str = str.Substring(9, str.IndexOf(">") - 9);
            string[] t = Encoding.UTF8.GetString(Convert.FromBase64String(str)).Split(';');
            var hash = new Hashtable();
            // Every ';'-separated part except the last is a key:value pair. The last part is
            // itself base64 and is returned in parts for the caller to decode. Hashtable.Add
            // throws on a repeated key, which would fail the test.
            for (int i = 0; i < t.Length - 1; i++)
            {
                string[] x = t[i].Split(':');
                hash.Add(x[0], x[1]);
            }
            return (hash, t);
        }

        [Fact]
        public void OneImagePdfHoldsTheImagesAndTheMeasurementTable()
        {
            string image = ImageWithObjects("one.jpg");
            string pdf = Setup(".pdf");
            new RTFheard().WpfCreatePDF(new Dictionary<string, RmaImage> { { image, new RmaImage(image, "") { Description = "north wall", Comment = "hot joint" } } });

            string text = Run("pdftotext", $"-layout \"{pdf}\" -");
            Assert.Contains("Boiler Room", text);
            Assert.Contains("Acme Thermal", text);
            Assert.Contains("north wall", text);
            // The layout mode of pdftotext keeps table columns on one line, so \s+ can span the
            // column gaps between name, temperature and emissivity.
            Assert.Matches(@"Point 1\s+80°C\s+0\.95", text);
            Assert.Matches(@"Line 1\s+30°C\s+20°C\s+25°C", text);
            Assert.Matches(@"Area 1\s+80°C\s+23°C", text);
            // At least four embedded images are expected: the IR image, the visible image, the
            // marked image and the charts.
            Assert.True(ImagesIn(pdf) >= 4, "IR, visible, marked image and charts");
        }

        [Fact]
        public void SeveralImagePdfHoldsEveryImage()
        {
            string a = ImageWithObjects("a.jpg"), b = ImageWithObjects("b.jpg");
            string pdf = Setup(".pdf");
            new RTFheard().ProReportPDF(new Dictionary<string, ProReportMsg>
            {
                { a, new ProReportMsg { IrImgPath = a, Description = "first", Comment = "" } },
                { b, new ProReportMsg { IrImgPath = b, Description = "second", Comment = "" } },
            });
            string text = Run("pdftotext", $"-layout \"{pdf}\" -");
            Assert.Contains("first", text);
            Assert.Contains("second", text);
            // Each of the two images contributes its own Point 1 row at 80°C, so exactly two
            // matches are expected.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(text, @"Point 1\s+80°C").Count);
            Assert.True(ImagesIn(pdf) >= 6);
        }

        /// <summary>frmRMA's "PDF standard": the engine on a worker thread while the progress form runs the message loop.</summary>
        [Fact]
        public void StandardPdfDrawsBothImagesGraphsOnTheReportThread()
        {
            string a = ImageWithObjects("ga.jpg"), b = ImageWithObjects("gb.jpg");
            string pdf = Setup(".pdf");
            var images = new Dictionary<string, RmaImage> { { a, new RmaImage(a, "") }, { b, new RmaImage(b, "") } };
            var comments = new Dictionary<string, string> { { a, "" }, { b, "" } };
            // Both threads are background threads, so a hang cannot keep the test process alive
            // after the timeout assertion fails.
            var worker = new Thread(() => new RTFheard().CreatePDF2(images, comments)) { IsBackground = true };
            var ui = new Thread(() =>
            {
                frmRMA.pro = new frmProgress();
                // The worker starts only once the form has been shown, so frmRMA.pro exists and
                // its message loop is running before the engine uses it.
                frmRMA.pro.Shown += (s, e) => worker.Start();
                // Application.Run returns only when the form closes. ui.Join therefore waits up to
                // 60 seconds for the report to finish and close the progress form.
                System.Windows.Forms.Application.Run(frmRMA.pro);
            }) { IsBackground = true };
            ui.Start();

            Assert.True(ui.Join(60000) && worker.Join(5000), "the report thread hangs");
            string text = Run("pdftotext", $"-layout \"{pdf}\" -");
            // The details heading numbered 2 proves the second image was written, not only the
            // first.
            Assert.Contains(RTFheard.strDetails + " 2:", text);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(text, @"Area 1\s+80°C").Count);
            Assert.True(ImagesIn(pdf) >= 6, "each image with its line and area graphs");
        }

        [Fact]
        public void ImageWithOnlyAPointToPointReachesThePdfReports()
        {
            string image = ImageWithObjects("p2p.jpg", true);
            string pdf = Setup(".pdf");
            new RTFheard().WpfCreatePDF(new Dictionary<string, RmaImage> { { image, new RmaImage(image, "") } });
            // The point-to-point row expects 80°C at the start point, 20°C at the other point and
            // their 60°C difference.
            Assert.Matches(RTFheard.strTempDiff + @" 1\s+80°C\s+20°C\s+60°C", Run("pdftotext", $"-layout \"{pdf}\" -"));

            // Setup is called again to reset Templates and the save path before the second engine
            // call overwrites the PDF.
            pdf = Setup(".pdf");
            new RTFheard().ProReportPDF(new Dictionary<string, ProReportMsg> { { image, new ProReportMsg { IrImgPath = image, Description = "", Comment = "" } } });
            Assert.Matches(RTFheard.strTempDiff + @" 1\s+80°C", Run("pdftotext", $"-layout \"{pdf}\" -"));
        }

        [Fact]
        public void OneImageRtfCarriesTheSubjectThatReportOpenReads()
        {
            string image = ImageWithObjects("rtf.jpg");
            string rtf = Setup(".rtf");
            // An 8×6 bitmap with a distinctive width, so the logo decoded from the subject can be
            // matched to this one.
            Templates.Logo = new System.Drawing.Bitmap(8, 6); // made in memory, as a resized logo is
            new RTFheard().WpfCreatRTF(new Dictionary<string, RmaImage> { { image, new RmaImage(image, "") { Description = "pump", Comment = "ok" } } });

            Assert.Contains("\\pict", File.ReadAllText(rtf));
            var (hash, parts) = Subject(rtf);
            Assert.Equal("2", hash["Type"]);
            Assert.Equal("Boiler Room", hash["ProjectName"]);
            Assert.Equal("Acme Thermal", hash["ComName"]);
            Assert.Equal("Northwind", hash["CusName"]);
            Assert.Equal("pump", hash["Description"]);
            using (var logo = System.Drawing.Image.FromStream(new MemoryStream(Convert.FromBase64String((string)hash["Logo"]))))
                Assert.Equal(8, logo.Width);
            // The final subject part decodes to comma-separated fields, and the first field is
            // irPath= followed by the image path.
            string images = Encoding.UTF8.GetString(Convert.FromBase64String(parts[parts.Length - 1]));
            Assert.Equal("irPath=" + image, images.Split(',')[0]);
        }

        [Fact]
        public void SeveralImageRtfIsType4WithEveryImagePath()
        {
            string a = ImageWithObjects("ra.jpg"), b = ImageWithObjects("rb.jpg");
            string rtf = Setup(".rtf");
            new RTFheard().ProReportRTF(new Dictionary<string, ProReportMsg>
            {
                { a, new ProReportMsg { IrImgPath = a, Description = "d1", Comment = "c1" } },
                { b, new ProReportMsg { IrImgPath = b, Description = "d2", Comment = "c2" } },
            });
            var (hash, parts) = Subject(rtf);
            Assert.Equal("4", hash["Type"]);
            Assert.Equal("Acme Thermal", hash["ComName"]);
            // In the several-image form, images are separated by '@'. Each entry holds
            // ';'-separated key=value fields, with the path first and the description second.
            string[] entries = Encoding.UTF8.GetString(Convert.FromBase64String(parts[parts.Length - 1])).Split('@');
            Assert.Equal(a, entries[0].Split(';')[0].Split('=')[1]);
            Assert.Equal("d2", entries[1].Split(';')[1].Split('=')[1]);
        }

        [Fact]
        public void ExcelHoldsARowPerObject()
        {
            string image = ImageWithObjects("xl.jpg");
            string xlsx = Setup(".xlsx");
            new RTFheard().CreateExcel(new Dictionary<string, RmaImage> { { image, new RmaImage(image, "") } });

            using (var stream = File.OpenRead(xlsx))
            {
                var sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                var cells = new List<string>();
                // NPOI returns null for rows that were never created, so those rows are skipped.
                for (int r = 0; r <= sheet.LastRowNum; r++)
                {
                    var row = sheet.GetRow(r);
                    if (row != null) cells.AddRange(row.Cells.Select(c => c.ToString()));
                }
                Assert.Contains(cells, c => c.StartsWith(RTFheard.strPoint));
                Assert.Contains(cells, c => c.StartsWith(RTFheard.strLine));
                Assert.Contains(cells, c => c.StartsWith(RTFheard.strArea));
                Assert.Contains(cells, c => c.Contains("80"));
            }
        }

        /// <summary>
        /// Changes Templates units without calling Setup, and finishes by setting them back to °C
        /// and m.
        /// </summary>
        [Fact]
        public void TemplatesConvertUnitsBothWays()
        {
            Templates.TempUnit = "°F";
            Assert.Equal(212f, Templates.GetTemp(100f), 2);
            Assert.Equal(100f, Templates.SetTemp(212f), 2);
            Assert.Equal(212f, Templates.GetTemp(1000 + 1000), 2);
            Templates.TempUnit = "K";
            Assert.Equal(373.15f, Templates.GetTemp(100f), 2);
            Assert.Equal(100f, Templates.SetTemp(373.15f), 2);
            // The second argument names the source unit. Here 212 °F is converted to the current
            // unit K, giving 373.15.
            Assert.Equal(373.15f, Templates.GetTemp(212f, "°F"), 2);
            Templates.TempUnit = "°C";
            Assert.Equal(100f, Templates.GetTemp(373.15f, "K"), 2);
            Templates.LengthUnit = "ft";
            // Ten metres is shown as 32.8084 feet, whether the source unit is implicit or passed
            // as "m".
            Assert.Equal(32.8084f, Templates.GetLength(10f), 3);
            Assert.Equal(32.8084f, Templates.GetLength(10f, "m"), 3);
            Templates.LengthUnit = "m";
            Assert.Equal(10f, Templates.GetLength(32.8084f, "ft"), 3);
            Assert.Equal(10f, Templates.GetLength(10f), 3);
        }
    }
}
