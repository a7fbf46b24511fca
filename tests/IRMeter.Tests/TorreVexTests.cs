/*
 * Covers three TorreVex helpers. It checks that the XML configuration reads its shipped defaults
 * and persists written keys, that a line object reports hits near its body, and that the updater
 * downloads an update list from a local HTTP server and compares its version.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using TorreVex;
using Xunit;

namespace IRMeter.Tests
{
    public class TorreVexTests
    {
        [Fact]
        public void ConfigReadsShippedDefaultsAndWritesKeys()
        {
            // Assumes the shipped config file holds en-US and °C. The new xmlConfig instances read
            // the file again, proving the writes were saved.
            var config = new xmlConfig();
            Assert.Equal("en-US", config.ReadConfig("Language"));
            Assert.Equal("°C", config.ReadConfig("TempUnit"));
            Assert.Null(config.ReadConfig("NoSuchKey"));
            string old = config.ReadConfig("LengthUnit");
            try
            {
                config.WriteConfig("LengthUnit", "ft");
                Assert.Equal("ft", new xmlConfig().ReadConfig("LengthUnit"));
                config.WriteConfig("TestKey", "42");
                Assert.Equal("42", new xmlConfig().ReadConfig("TestKey"));
            }
            finally
            {
                // Only LengthUnit is restored, so TestKey remains in the config after the test.
                config.WriteConfig("LengthUnit", old);
            }
        }

        [Fact]
        public void LineIsGrabbedWithinEightPixelsOfItsBody()
        {
            // Points 5 and 6 pixels off the line count as hits, while a point 20 pixels off does
            // not. A hit on the body sets areaType to Move.
            var upright = new Lineobj { X1 = 100, Y1 = 10, X2 = 100, Y2 = 200 };
            Assert.True(upright.IsContainPoint(new System.Windows.Point(105, 100)));
            Assert.Equal(AreaType.Move, upright.areaType);
            Assert.False(upright.IsContainPoint(new System.Windows.Point(120, 100)));
            var level = new Lineobj { X1 = 10, Y1 = 50, X2 = 200, Y2 = 50 };
            Assert.True(level.IsContainPoint(new System.Windows.Point(100, 44)));
        }

        [Fact]
        public void UpdaterTellsANewerServerVersionFromTheSameOne()
        {
            // A random port in the range 18000–18999 lowers the chance of colliding with another
            // listener.
            int port = 18000 + new Random().Next(1000);
            string version = "9.9.9";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                var server = new Thread(() =>
                {
                    // Answers exactly two requests, one for each DownAutoUpdateFile call. The
                    // lambda reads version when each request arrives, so the second reply carries
                    // 1.0.0.
                    for (int i = 0; i < 2; i++)
                    {
                        var context = listener.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes($"<AutoUpdater><Application><Version>{version}</Version></Application><Content>fixes</Content></AutoUpdater>");
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }) { IsBackground = true };
                server.Start();

                var updater = new AppUpdater { UpdaterUrl = $"http://127.0.0.1:{port}/UpdateList.xml" };
                string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                updater.DownAutoUpdateFile(dir);
                string xml = Path.Combine(dir, "UpdateList.xml");
                // The test expects 9.9.9 to count as an available update, and 1.0.0 from the
                // second download not to.
                Assert.True(updater.CheckForUpdate(xml));
                var files = new XmlFiles(xml);
                Assert.Equal("9.9.9", files.GetNodeValue("AutoUpdater/Application/Version"));
                Assert.Equal("fixes", files.GetNodeValue("AutoUpdater/Content"));

                version = "1.0.0";
                updater.DownAutoUpdateFile(dir);
                Assert.False(updater.CheckForUpdate(xml));
            }
        }
    }
}
