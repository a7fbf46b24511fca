/*
 * Drives the WinForms IRPictureBoxLibrary and IRTempPictureBox controls with IRFileBuilder files.
 * The default file is a 20 °C gradient with one 80 °C spot at image pixel (10,7). Objects are
 * placed either by simulated clicks through UserBox or directly with AddDrawObj. The tests then
 * check the temperatures each object gets, a change of emissivity, what a save and reopen
 * restores, and how many pixels the label drawing alters. Each test opens its own file and
 * disposes its control.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IRImageView;
using IRImageView.DrawIRObj;
using Xunit;

namespace IRMeter.Tests
{
    public class IRImageViewTests
    {
        /// <summary>The control as a host uses it, with the mouse a user would press.</summary>
        private class UserBox : IRPictureBoxLibrary
        {
            /// <summary>
            /// The press and release come at the same point, so a drawing mode gets a click with no
            /// drag.
            /// </summary>
            public void Click(int x, int y)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }
        }

        /// <summary>
        /// This matches the library tests' gradient, with the same 80 °C spot.
        /// </summary>
        private static float Gradient(int x, int y) => x == 10 && y == 7 ? 80 : 20 + x * 0.5f + y * 0.1f;

        private static string NewFile() => new IRFileBuilder { TempAt = Gradient }.Write(IRFileBuilder.TempPath("view.ir"));

        // 32x24 image in a 320x240 control: one image pixel is 10x10 control pixels
        private static UserBox OpenControl(string path)
        {
            // 320 / 32 = 10 and 240 / 24 = 10, so control coordinates divided by 10 give image
            // pixels.
            var box = new UserBox { Width = 320, Height = 240 };
            Assert.True(box.OpenImage(path));
            return box;
        }

        [Fact]
        public void OpenImageSetsTheImageAndItsMaxMin()
        {
            using (var box = OpenControl(NewFile()))
            {
                Assert.Equal(new Size(32, 24), box.Image.Size);
                // These are whole-image figures: the spot gives the maximum and (0,0) the minimum.
                Assert.Equal(80f, box.IRImageLibrary.RectMaxTemp, 1);
                Assert.Equal(20f, box.IRImageLibrary.RectMinTemp, 1);
                // A missing file gives false rather than an exception.
                Assert.False(box.OpenImage(IRFileBuilder.TempPath("missing.ir")));
            }
        }

        [Fact]
        public void DrawnObjectsGetTheirTemperatures()
        {
            using (var box = OpenControl(NewFile()))
            {
                box.DrawMode = IRObjType.Point;
                // (105,75) scales to (10.5,7.5), which falls in image pixel (10,7), the 80 °C
                // spot.
                box.Click(105, 75);
                var point = box.ListPoint.Single();
                Assert.Equal(80f, point.Tempobj.AvgTemp, 1);
                Assert.Same(point, box.ClickObj);

                var line = new IRLineObj();
                // Along row 0 the temperature is 20 + 0.5x, so x = 20 gives the 30 °C maximum.
                line.setLine(0, 0, 20, 0);
                box.AddDrawObj(line);
                Assert.Equal(30f, line.Tempobj.MaxTemp, 1);
                Assert.Equal(20f, line.Tempobj.MinTemp, 1);

                var rect = new IRRectObj();
                // The rectangle (5,5)-(15,10) contains the spot. Its coolest corner (5,5) is 20 +
                // 2.5 + 0.5 = 23 °C.
                rect.setRect(5, 5, 15, 10);
                box.AddDrawObj(rect);
                Assert.Equal(80f, rect.Tempobj.MaxTemp, 1);
                Assert.Equal(new PointF(10, 7), rect.Tempobj.MaxTempPoint);
                Assert.Equal(23f, rect.Tempobj.MinTemp, 1);

                var p2p = new IRPointToPointObj();
                p2p.setLine(10, 7, 0, 0);
                box.AddDrawObj(p2p);
                Assert.Equal(80f, p2p.Tempobj.MaxTemp, 1);
                Assert.Equal(20f, p2p.Tempobj.MinTemp, 1);
                // The expected 60 is the mean of the two end temperatures, 80 and 20.
                Assert.Equal(60f, p2p.Tempobj.AvgTemp, 1);
            }
        }

        [Fact]
        public void ClickedObjectTakesAnotherEmissivity()
        {
            using (var box = OpenControl(NewFile()))
            {
                var point = new IRPointObj();
                point.setPoint(10, 7);
                box.AddDrawObj(point);
                // The header's emissivity byte, 95, is read as 0.95.
                Assert.Equal(0.95f, point.Tempobj.Eess, 3);
                box.setClickObjParameter(0.5f); // nothing is chosen yet: nothing changes
                Assert.Equal(0.95f, point.Tempobj.Eess, 3);
                // With no drawing mode, the click selects the point already at (10,7) instead of
                // adding one.
                box.DrawMode = IRObjType.None;
                box.Click(105, 75);
                Assert.Same(point, box.ClickObj);
                box.setClickObjParameter(0.5f);
                // Lowering emissivity from 0.95 to 0.5 lifts the computed 80 °C above 90.
                Assert.True(point.Tempobj.AvgTemp > 90, point.Tempobj.AvgTemp.ToString());
            }
        }

        [Fact]
        public void SaveImageThenOpenRestoresTheObjectsAndClearEmptiesThem()
        {
            string path = NewFile();
            using (var box = OpenControl(path))
            {
                var point = new IRPointObj();
                point.setPoint(10, 7);
                box.AddDrawObj(point);
                var line = new IRLineObj();
                line.setLine(0, 0, 20, 0);
                box.AddDrawObj(line);
                var rect = new IRRectObj();
                rect.setRect(5, 5, 15, 10);
                box.AddDrawObj(rect);
                var p2p = new IRPointToPointObj();
                p2p.setLine(10, 7, 0, 0);
                box.AddDrawObj(p2p);
                box.ColorType = 1;
                // With no path, SaveImage writes back to the opened file, which the reopen below
                // reads.
                Assert.True(box.SaveImage());
            }
            using (var again = OpenControl(path))
            {
                Assert.Equal(new PointF(10, 7), new PointF(again.ListPoint.Single().PointX, again.ListPoint.Single().PointY));
                Assert.Equal(80f, again.ListPoint.Single().Tempobj.AvgTemp, 1);
                Assert.Equal(20f, again.ListLine.Single().EndX);
                Assert.Equal(80f, again.ListRect.Single().Tempobj.MaxTemp, 1);
                Assert.Equal(60f, again.ListPointToPoint.Single().Tempobj.AvgTemp, 1);
                // The palette choice is saved along with the objects.
                Assert.Equal(1, again.ColorType);
                again.ClearAllObj();
                Assert.Empty(again.ListPoint);
                Assert.Empty(again.ListLine);
                Assert.Empty(again.ListRect);
                Assert.Empty(again.ListPointToPoint);
            }
        }

        [Fact]
        public void FailedSaveLeavesTheEditsForTheNextSave()
        {
            string dir = IRFileBuilder.TempPath("dir");
            string path = System.IO.Path.Combine(dir, "edited.ir");
            using (var box = OpenControl(NewFile()))
            {
                var point = new IRPointObj();
                point.setPoint(10, 7);
                box.AddDrawObj(point);
                // The directory does not exist yet, so the save fails. The point must still be
                // there, because the second save after creating the directory writes it out.
                Assert.False(box.SaveImage(path));
                System.IO.Directory.CreateDirectory(dir);
                Assert.True(box.SaveImage(path));
            }
            using (var again = OpenControl(path))
                Assert.Single(again.ListPoint);
        }

        [Fact]
        public void TempPictureBoxDrawsItsLabelsIntoTheBitmap()
        {
            // This image is 160x120 with one 90 °C pixel at (30,30); everywhere else the
            // temperature is 20 + 0.1x.
            string path = new IRFileBuilder { Width = 160, Height = 120, TempAt = (x, y) => x == 30 && y == 30 ? 90 : 20 + x * 0.1f }
                .Write(IRFileBuilder.TempPath("labels.ir"));
            using (var box = new IRTempPictureBox { Width = 320, Height = 240 })
            {
                Assert.True(box.OpenImage(path));
                // A copy is taken, so the comparison keeps the unlabelled pixels even if IRRefresh
                // draws into the same bitmap.
                var plain = new Bitmap(box.IRImageLibrary.IrImage);
                box.ShowMaxAndMin(IRShowTempMaxMin.SHOW_MAX | IRShowTempMaxMin.SHOW_MIN);
                box.IRRefresh();
                var labelled = box.IRImageLibrary.IrImage;
                int changed = 0;
                for (int y = 0; y < 120; y++)
                    for (int x = 0; x < 160; x++)
                        if (plain.GetPixel(x, y) != labelled.GetPixel(x, y)) changed++;
                // More than 50 differing pixels shows the max and min labels were drawn into the
                // bitmap, not just painted on the control.
                Assert.True(changed > 50, changed + " pixels changed");
                Assert.True(box.ShowRectMaxTemp);
            }
        }
    }
}
