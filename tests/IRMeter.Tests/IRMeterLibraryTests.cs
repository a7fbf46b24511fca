/*
 * Exercises IrImageLibrary on files written by IRFileBuilder. It covers parsing of the sections,
 * AD-to-temperature conversion in both directions, and image and rectangle statistics. It also
 * covers emissivity and offset changes, palettes, level and span, isotherms, and saving user
 * objects to reopen later. Most tests use the Gradient file from Open(), so every expected pixel
 * value can be worked out by hand; for example, (3,2) gives 20 + 1.5 + 0.2 = 21.7 °C.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using IRMeterLibrary;
using IRMeterLibrary.IRObject;
using Xunit;

namespace IRMeter.Tests
{
    public class IRMeterLibraryTests
    {
        // 20 °C at (0,0) rising 0.5 °C a column and 0.1 °C a row; one 80 °C hot spot at (10,7)
        private static float Gradient(int x, int y) => x == 10 && y == 7 ? 80 : 20 + x * 0.5f + y * 0.1f;

        /// <summary>
        /// The result of OpenImage is not checked here; the tests' assertions on the opened data
        /// are what catch a failed open.
        /// </summary>
        private static IrImageLibrary Open(IRFileBuilder b)
        {
            var lib = new IrImageLibrary();
            lib.OpenImage(b.Write(IRFileBuilder.TempPath("image.ir")));
            return lib;
        }

        private static IrImageLibrary Open() => Open(new IRFileBuilder { TempAt = Gradient });

        [Fact]
        public void OpenReadsHeaderVisibleImageAndNote()
        {
            var lib = Open(new IRFileBuilder { Note = "hello", Visible = true });
            Assert.NotEqual(0u, lib.FileHandle);
            // This is the raw byte 95 that IRFileBuilder puts at header offset 37.
            Assert.Equal(95, lib.IRHeader.Emiss);
            Assert.Equal("TestMaker", lib.FilePara.Producer);
            Assert.Equal("20260101120000", lib.FilePara.Save_Time);
            Assert.Equal(64, lib.VisibleImage.Width);
            Assert.Equal("hello", lib.getUserStr);
            // There is one AD per pixel, 32 * 24 = 768.
            Assert.Equal(32 * 24, lib.AdList.Count);
            Assert.Equal(new Size(32, 24), lib.IrImage.Size);
            Assert.Equal(-20, lib.MinRange);
            Assert.Equal(150, lib.MaxRange);

            // a header past 16 MiB: all four bytes of the trailer count
            var big = Open(new IRFileBuilder { User = new byte[16 << 20] });
            Assert.Equal("TestMaker", big.FilePara.Producer);
            Assert.Equal(new Size(32, 24), big.IrImage.Size);
        }

        [Fact]
        public void PointTemperatureAndTempToADRoundTrip()
        {
            var lib = Open();
            Assert.Equal(21.7f, lib.getPointTemp(3, 2), 1);
            // (25 + 100) * 10 = 1250, the same value IRFileBuilder.ToAD stores.
            Assert.Equal(1250, lib.TempToAD(25f));
            Assert.Equal(30.5f, lib.getSpotTemp(lib.TempToAD(30.5f)), 1);
            // Pixel (2,0) is 21 °C, and 21 * 9 / 5 + 32 = 69.8 °F.
            Assert.Equal("69.8°F", IR_Tools.TempToString(lib.getPointTemp(2, 0), (int)TempUnit.Fahrenheit));
            // 21 + 273.15 = 294.15, shown to one decimal as 294.2.
            Assert.Equal("294.2K", IR_Tools.TempToString(21f, (int)TempUnit.Kelvin));
        }

        [Fact]
        public void ImageMaxMinAndRectangleStatistics()
        {
            var lib = Open();
            Assert.Equal(80f, lib.RectMaxTemp, 1);
            Assert.Equal(new Point(10, 7), lib.RectMaxTempPoint);
            Assert.Equal(20f, lib.RectMinTemp, 1);
            Assert.Equal(new Point(0, 0), lib.RectMinTempPoint);

            var rect = new List<PointF>();
            for (int y = 0; y <= 1; y++)
                for (int x = 0; x <= 3; x++)
                    rect.Add(new PointF(x, y));
            // The rectangle holds eight pixels, x 0..3 and y 0..1. The hottest is (3,1) at 20 +
            // 1.5 + 0.1 = 21.6. The mean is 20 + 0.75 + 0.05 = 20.8.
            var r = lib.getRectTemp(rect, 0.95f, 1, 0);
            Assert.Equal(21.6f, r.MaxTemp, 1);
            Assert.Equal(new PointF(3, 1), r.MaxTempPoint);
            Assert.Equal(20f, r.MinTemp, 1);
            Assert.Equal(20.8f, r.AvgTemp, 1);
        }

        [Fact]
        public void TemperatureCountsKeepTheirLargestCountPerFile()
        {
            var lib = Open(new IRFileBuilder { TempAt = (x, y) => 20 });
            // Keys are temperatures formatted to one decimal, so a flat 20 °C image puts all 768
            // pixels under "20.0".
            Assert.Equal(32 * 24, lib.AdTempList["20.0"]);
            Assert.Equal(32 * 24, lib.MaxTempCount);
            lib.OpenImage(new IRFileBuilder { TempAt = Gradient }.Write(IRFileBuilder.TempPath("next.ir")));
            // Opening a second file recomputes the maximum count, so the 768 from the flat file
            // does not carry over. The gradient spreads its pixels over many one-decimal values,
            // so the count stays small.
            Assert.Equal(lib.AdTempList.Values.Max(), lib.MaxTempCount);
            Assert.True(lib.MaxTempCount < 10, lib.MaxTempCount.ToString());
        }

        [Fact]
        public void CustomEmissivityChangesTemperature()
        {
            var lib = Open();
            float asSaved = lib.getSpotTemp_para(new Point(10, 7), 0.95f, 1, 0);
            // An emissivity below the file's 0.95 gives a higher temperature for the same AD.
            float lowEmiss = lib.getSpotTemp_para(new Point(10, 7), 0.5f, 1, 0);
            Assert.Equal(80f, asSaved, 1);
            Assert.True(lowEmiss > asSaved + 10, $"{lowEmiss} should be well above {asSaved}");
            // An emissivity of 50 gives the same result as 0.5, so values above 1 are taken as
            // percentages.
            Assert.Equal(lowEmiss, lib.getSpotTemp_para(new Point(10, 7), 50f, 1, 0), 2);
            // The last argument is added straight onto the temperature: 2 gives exactly 2 degrees
            // more.
            Assert.Equal(asSaved + 2, lib.getSpotTemp_para(new Point(10, 7), 0.95f, 1, 2), 2);

            var setup = lib.IrParaSetupAll();
            Assert.Equal(0.95f, setup.Emiss, 3);
            Assert.Equal(25f, setup.Env, 1);
            setup.Emiss = 0.5f;
            // After the setup is changed, plain getPointTemp uses emissivity 0.5 and matches the
            // getSpotTemp_para result above.
            lib.SetIrParaSetupAll(setup);
            Assert.Equal(lowEmiss, lib.getPointTemp(10, 7), 2);
            Assert.Equal(0.5f, lib.IrParaSetupAll().Emiss, 3);
        }

        [Fact]
        public void PaletteSwitchChangesBitmapAndColorArray()
        {
            var lib = Open();
            Color rainbow = lib.IrImage.GetPixel(20, 5);
            int[,] rainbowTable = lib.ColorArray;
            lib.ColorType = 1;
            int[,] grey = lib.ColorArray;
            // Palette 1 has 256 rows, each with R = G = B, so every pixel turns grey.
            Assert.Equal(256, grey.GetLength(0));
            for (int i = 0; i < 256; i++)
                Assert.True(grey[i, 0] == grey[i, 1] && grey[i, 1] == grey[i, 2]);
            Color now = lib.IrImage.GetPixel(20, 5);
            Assert.NotEqual(rainbow.ToArgb(), now.ToArgb());
            Assert.True(now.R == now.G && now.G == now.B);
            // Palette numbers 99 and -1 both give the same table that was in use when the file
            // opened.
            Assert.Equal(rainbowTable, Colordata.getColorData(99));
            Assert.Equal(rainbowTable, Colordata.getColorData(-1));
            using (var bar = Colordata.getColorImage(1, "80.0°C", "20.0°C", Color.White))
                Assert.True(bar.Height > 256);
        }

        [Fact]
        public void SetLevelSpanRecoloursBetweenTheTwoTemperatures()
        {
            var lib = Open();
            // 20 °C gives level 1200 and 25 °C gives 1250, so the span is 1250 - 1200 = 50.
            lib.SetLevel_Span(20f, 25f);
            Assert.Equal(1200, lib.UserLevel);
            Assert.Equal(50, lib.UserSpan);
            Assert.Equal(25f, lib.LevelSpanMaxTemp);
            int[,] table = lib.ColorArray;
            // Pixel (20,0) is 30 °C, above the 25 °C top, and takes the last table row. Pixel
            // (0,0) sits at the 20 °C level and takes row 0.
            Assert.Equal(Color.FromArgb(table[255, 0], table[255, 1], table[255, 2]).ToArgb(), lib.IrImage.GetPixel(20, 0).ToArgb());
            Assert.Equal(Color.FromArgb(table[0, 0], table[0, 1], table[0, 2]).ToArgb(), lib.IrImage.GetPixel(0, 0).ToArgb());
            // (0,0) resets level and span to automatic, and the top returns to the image maximum
            // of 80.
            lib.SetLevel_Span(0, 0);
            Assert.Equal(0, lib.UserLevel);
            Assert.Equal(80f, lib.LevelSpanMaxTemp, 1);
        }

        [Fact]
        public void IsothermRecoloursThePixelsInItsBand()
        {
            var lib = Open();
            // Row 0 runs 20 + 0.5x, so (12,0) at 26 °C is inside the 25–30 band, while (0,0) at 20
            // and (30,0) at 35 are outside it.
            lib.AddEqualTemp(new EqualTempObj { Enable = true, Temp1 = 25, Temp2 = 30, Color = Color.Magenta, Mode = EqualTempObj.EqualMode.Between });
            int magenta = Color.Magenta.ToArgb();
            Assert.Equal(magenta, lib.IrImage.GetPixel(12, 0).ToArgb());
            Assert.NotEqual(magenta, lib.IrImage.GetPixel(0, 0).ToArgb());
            Assert.NotEqual(magenta, lib.IrImage.GetPixel(30, 0).ToArgb());
            // Isotherm 0 switched to Above now marks (30,0) at 35 °C and still leaves (0,0) at 20
            // unmarked.
            lib.UpdataEqualTemp(0, true, 25, 30, Color.Magenta, EqualTempObj.EqualMode.Above);
            Assert.Equal(magenta, lib.IrImage.GetPixel(30, 0).ToArgb());
            Assert.NotEqual(magenta, lib.IrImage.GetPixel(0, 0).ToArgb());
        }

        [Fact]
        public void SaveAsWithUserObjectsThenReopenRestoresThem()
        {
            var lib = Open(new IRFileBuilder { TempAt = Gradient, Note = "kept" });
            var user = new ReadUserIRObject
            {
                IRBaseData = new IR_UserBasic_Struct { UserColor = 2, UserLevel = 1200, UserSpan = 50 },
                PointListData = new List<IR_Point_Struct> { new IR_Point_Struct { ID = 1, PointX = 3, PointY = 4, Temp = 21.9f, Eess = 95 } },
                LineListData = new List<IR_Line_Struct> { new IR_Line_Struct { ID = 2, StartPointX = 1, EndPointX = 9, MaxTemp = 24f } },
                RectListData = new List<IR_Rect_Struct> { new IR_Rect_Struct { ID = 3, Left = 2, Top = 2, Right = 8, Bottom = 6 } },
                PointToPointListData = new List<IR_PointToPoint_Struct> { new IR_PointToPoint_Struct { ID = 4, DeltaTemp = -5f } },
            };
            string saved = IRFileBuilder.TempPath("saved.ir");
            // SaveAs returns 0 on success, and the output still starts with the JPEG
            // start-of-image marker FF D8.
            Assert.Equal(0, lib.SaveAs(saved, lib.IrImage, user, 0));
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(saved).Take(2).ToArray());

            var again = new IrImageLibrary();
            again.OpenImage(saved);
            var back = again.getUserSaveObject();
            Assert.Equal(2, back.IRBaseData.UserColor);
            Assert.Equal(50, back.IRBaseData.UserSpan);
            Assert.Equal(21.9f, back.PointListData.Single().Temp);
            Assert.Equal(9f, back.LineListData.Single().EndPointX);
            Assert.Equal(6f, back.RectListData.Single().Bottom);
            Assert.Equal(-5f, back.PointToPointListData.Single().DeltaTemp);
            // The note section from the source file is copied into the saved file.
            Assert.Equal("kept", again.getUserStr);
            // The AD data comes through unchanged, so the spot reads the same temperature.
            Assert.Equal(lib.getPointTemp(10, 7), again.getPointTemp(10, 7), 2);
            Assert.Equal(0, lib.CloseImage());
            Assert.Equal(0, again.CloseImage());
        }

        [Fact]
        public void BadOrTruncatedFileIsRefused()
        {
            string junk = IRFileBuilder.TempPath("junk.ir");
            // 300 patterned bytes are refused with an ArgumentException or a subclass of it.
            File.WriteAllBytes(junk, Enumerable.Range(0, 300).Select(i => (byte)(i * 7)).ToArray());
            Assert.ThrowsAny<ArgumentException>(() => new IrImageLibrary().OpenImage(junk));

            string good = new IRFileBuilder().Write(IRFileBuilder.TempPath("good.ir"));
            byte[] bytes = File.ReadAllBytes(good);
            // Cutting the last 100 bytes removes the 4-byte trailer, the section entries and part
            // of File_Para_t.
            File.WriteAllBytes(good, bytes.Take(bytes.Length - 100).ToArray());
            Assert.ThrowsAny<ArgumentException>(() => new IrImageLibrary().OpenImage(good));

            // A 7-byte buffer gives null rather than a user object.
            Assert.Null(IR_UserData_tools.BytesToUserObj(new byte[] { 44, 0, 0, 0, 1, 2, 3 }));
        }
    }
}
