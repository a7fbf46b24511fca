/*
 * Holds report settings and header data in static fields shared by the whole process, and offers
 * static helpers that convert temperatures and lengths into the selected display units, reformat
 * compact timestamps, and move images between System.Drawing objects and byte arrays. The
 * constructor only assigns statics, so every instance sees the same values and the most recent
 * construction wins. The unit helpers read TempUnit and LengthUnit at call time, so those must be
 * set before any conversion. clear and clearComplete reset separate groups of fields, and neither
 * touches LengthUnit, TempUnit or PdfTempUnit.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media;

namespace itext_4._2._0
{
    /// <summary>
    /// Templates
    /// </summary>
    public class Templates
    {
        #region report 		--- variable

        /// <summary>
        /// Length unit
        /// </summary>
        public static string LengthUnit;
        /// <summary>
        /// Temperature unit
        /// </summary>
        public static string TempUnit;
        public static string PdfTempUnit;
        /// <summary>
        /// The logo
        /// </summary>
        public static System.Drawing.Image Logo;
        /// <summary>
        /// Report language folder under LangIni (the language set as MultiLanguage.lang)
        /// </summary>
        public static string LangStr { get { return MultiLanguage.lang; } }
        /// <summary>
        /// The default font name
        /// </summary>
        public static string fontName;
        /// <summary>
        /// Project name
        /// </summary>
        public static string ProjectName;
        /// <summary>
        /// Report type
        /// </summary>
        public static int type;
        /// <summary>
        /// Report path information
        /// </summary>
        public static string Savepath;

        // companyData
        public static string CompanyName;
        /// <summary>
        /// Like CompanyName, these header strings stay null until assigned; only clearComplete
        /// resets them, and it sets empty strings rather than null.
        /// </summary>
        public static string CompanyAddress;
        public static string CompanyCity;
        public static string CompanyTel;
        public static string CompanyEMial;
        public static string CompanyOperator;

        // CustomerData
        public static string CusName;
        public static string CusAddress;
        public static string CusCity;
        public static string CusTel;
        public static string CusEMial;
        public static string CusFax;

        // AuditData
        public static string MeasureName;
        public static string MeasureAddress;
        public static string MeasurementDate;
        public static string MeasureCity;
        public static string ReportDate;

        // Instrument Data
        public static string Model;
        public static string Manufacturer;
        public static string SerialNum;

        /// <summary>
        /// Initializes a new instance of the <see cref="Templates"/> class.
        /// </summary>
        /// <param name="proName">Name of the project.</param>
        /// <param name="fontname">The fontname.</param>
        /// <param name="typei">The typei.</param>
        /// <param name="logo">The logo.</param>
        public Templates(string proName, string fontname, int typei, System.Drawing.Image logo)
        {
            // The instance itself holds no state; each assignment overwrites a static that any
            // earlier instance also reads.
            Templates.Logo = logo;
            Templates.fontName = fontname;
            Templates.type = typei;
            Templates.ProjectName = proName;
        }
        /// <summary>
        /// Clears this instance.
        /// </summary>
        public static void clear()
        {
            // Only the five report-header fields are reset here; the party, audit and instrument
            // data need clearComplete, so a full reset takes both calls.
            Templates.Logo = null;
            Templates.fontName = "";
            Templates.ProjectName = "";
            Templates.type = 0;
            Templates.Savepath = "";
        }

        /// <summary>
        /// Resets the company, customer, audit and instrument strings to empty, leaving Logo,
        /// fontName, ProjectName, type and Savepath to clear.
        /// </summary>
        public static void clearComplete()
        {
            // companieData
            Templates.CompanyName = "";
            Templates.CompanyAddress = "";
            Templates.CompanyCity = "";
            Templates.CompanyTel = "";
            Templates.CompanyEMial = "";
            Templates.CompanyOperator = "";

            // instrument Data
            Templates.Model = "";
            Templates.Manufacturer = "";
            Templates.SerialNum = "";

            // CustomerData
            Templates.CusName = "";
            Templates.CusAddress = "";
            Templates.CusCity = "";
            Templates.CusTel = "";
            Templates.CusEMial = "";
            Templates.CusFax = "";

            // AuditData
            Templates.MeasureName = "";
            Templates.MeasureAddress = "";
            Templates.MeasureCity = "";
            Templates.MeasurementDate = "";
            Templates.ReportDate = "";
        }

        #endregion

        #region Switch_unit

        /// <summary>
        /// Gets the temp.
        /// </summary>
        /// <param name="tmp">The raw temperature value.</param>
        /// <returns></returns>
        public static float GetTemp(int tmp)
        {
            // The raw integer is scaled to tenths with an offset of 100, giving Celsius: for
            // example 1250 becomes 125.0 - 100 = 25.0, which becomes 77.0 when TempUnit is "°F" or
            // 298.15 when it is "K".
            float tps = tmp / 10.0f - 100.0f;
            // Any other TempUnit, including "°C" or null, matches no case, so the Celsius value is
            // returned unchanged.
            switch (TempUnit)
            {
                case "°F":
                    tps = (float)(tps * 1.8 + 32.0);
                    break;
                case "K":
                    tps = (float)(tps + 273.15);
                    break;
            }
            return tps;
        }
        /// <summary>
        /// Gets the temp.
        /// </summary>
        /// <param name="tmp">The temperature.</param>
        /// <returns></returns>
        public static float GetTemp(float tmp)
        {
            // Same conversion as the integer overload, but the input is already in Celsius and is
            // not scaled or offset.
            float tps = tmp;
            switch (TempUnit)
            {
                case "°F":
                    tps = (float)(tps * 1.8 + 32.0);
                    break;
                case "K":
                    tps = (float)(tps + 273.15);
                    break;
            }
            return tps;
        }
        /// <summary>
        /// Gets the temp.
        /// </summary>
        /// <param name="tmp">The temperature.</param>
        /// <param name="unit">Unit Name</param>
        /// <returns></returns>
        public static float GetTemp(float tmp, string unit)
        {
            float tps = tmp;
            // Converts from the given source unit into TempUnit; for example 50 in "°F" with
            // TempUnit "°C" gives (50 - 32) * 5 / 9 = 10, and 300 in "K" with TempUnit "°C" gives
            // 26.85.
            switch (unit)
            {
                case "°C":
                    switch (TempUnit)
                    {
                        case "°F":
                            tps = (float)(tps * 1.8 + 32.0);
                            break;
                        case "K":
                            tps = (float)(tps + 273.15);
                            break;
                        // When TempUnit equals the source unit, or is unrecognised, the value
                        // passes through unchanged.
                        default:
                            break;
                    }
                    break;
                case "°F":
                    switch (TempUnit)
                    {
                        case "°C":
                            tps = (float)(((tps - 32)) * 5 / 9);
                            break;
                        case "K":
                            tps = (float)(((tps - 32)) * 5 / 9 + 273.15);
                            break;
                        default:
                            break;
                    }
                    break;
                case "K":
                    switch (TempUnit)
                    {
                        case "°F":
                            tps = (float)(((tps - 273.15)) * 1.8 + 32);
                            break;
                        case "°C":
                            tps = (float)(tps - 273.15);
                            break;
                        default:
                            break;
                    }
                    break;
                // An unrecognised source unit returns the input unchanged rather than failing.
                default:
                    break;
            }
            return tps;
        }
        /// <summary>
        /// Sets the temp.
        /// </summary>
        /// <param name="tmp">The temperature.</param>
        /// <returns></returns>
        public static float SetTemp(float tmp)
        {
            // Inverse of GetTemp(float): turns a value shown in TempUnit back into Celsius, so 77
            // with TempUnit "°F" gives 25 and 298.15 with "K" gives 25.
            float tps = tmp;
            switch (TempUnit)
            {
                case "°F":
                    tps = (float)((tps - 32) * 5 / 9);
                    break;
                case "K":
                    tps = (float)(tps - 273.15);
                    break;
            }
            return tps;
        }

        /// <summary>
        /// Gets the length in the current length unit.
        /// </summary>
        /// <param name="length">The length.</param>
        /// <returns></returns>
        public static float GetLength(float length)
        {
            // The input is taken as metres; any LengthUnit other than "m", including null, is
            // treated as feet, so 3 m becomes 3 / 0.3048 ≈ 9.84.
            if (Templates.LengthUnit == "m")
                return length;
            else
                return (float)(length / 0.3048);
        }

        /// <summary>
        /// Gets the length in the current length unit.
        /// </summary>
        /// <param name="length">The length.</param>
        /// <param name="Unit">The unit.</param>
        /// <returns></returns>
        public static float GetLength(float length, string Unit)
        {
            // Converts from the stated source unit into LengthUnit; for example 10 in "ft" with
            // LengthUnit "m" gives 3.048, and 3 in "m" with LengthUnit "ft" gives about 9.84.
            switch (Unit)
            {
                case "m":
                    if (Templates.LengthUnit == "m")
                        return length; //m
                    else
                        return (float)(length / 0.3048); //ft
                case "ft":
                    if (Templates.LengthUnit == "ft")
                        return length; //ft
                    else
                        return (float)(length * 0.3048);
                // An unrecognised source unit returns the length unchanged.
                default: return length;
            }
        }

        /// <summary>
        /// Gets the time.
        /// </summary>
        /// <param name="Time">The time.</param>
        /// <returns></returns>
        public static string GetTime(string Time)
        {
            try
            {
                string currtime = Time;
                string[] currtimes = new string[6];
                // Expects at least 14 characters: characters 0 to 3 form the first field, then the
                // loop takes pairs starting at 4, 6, 8, 10 and 12, and anything past character 13
                // is ignored.
                currtimes[0] = currtime.Substring(0, 4);
                for (int i = 1; i < 6; i++)
                {
                   currtimes[i] = currtime.Substring(2 + i*2, 2);
                }

                // The six pieces are joined as "yyyy-MM-dd HH:mm:ss" style text without checking
                // that they are digits or valid values.
                currtime = string.Format("{0}-{1}-{2} {3}:{4}:{5}", currtimes[0], currtimes[1], currtimes[2], currtimes[3], currtimes[4], currtimes[5]);
                return currtime;
            }
            catch
            {
                // A null or too-short input throws inside the try and yields an empty string
                // instead of an exception.
                return "";
            }
        }

        #endregion

        #region Image conversion

        /// <summary>
        ///  To convert the image to the Byte array
        /// </summary>
        /// <param name="image">Image Type</param>
        /// <returns></returns>
        public static byte[] ImageToBytes(System.Drawing.Image image)
        {
            // Detect the image format
            ImageFormat format = image.RawFormat;
            using (MemoryStream ms = new MemoryStream())
            {
                // The image is re-encoded in its own RawFormat when that is JPEG, PNG, BMP, GIF or
                // icon, so callers get bytes in the same family as the source.
                if (format.Equals(ImageFormat.Jpeg))
                {
                    image.Save(ms, ImageFormat.Jpeg);
                }
                else if (format.Equals(ImageFormat.Png))
                {
                    image.Save(ms, ImageFormat.Png);
                }
                else if (format.Equals(ImageFormat.Bmp))
                {
                    image.Save(ms, ImageFormat.Bmp);
                }
                else if (format.Equals(ImageFormat.Gif))
                {
                    image.Save(ms, ImageFormat.Gif);
                }
                else if (format.Equals(ImageFormat.Icon))
                {
                    image.Save(ms, ImageFormat.Icon);
                }
                else
                {
                    // Any other RawFormat, such as TIFF or a metafile, is saved as PNG instead.
                    image.Save(ms, ImageFormat.Png);
                }
                // ms.Length counts every byte Save wrote, so the buffer is sized to the whole
                // encoded image whatever the current position.
                byte[] buffer = new byte[ms.Length];
                //Image.Save()Then save the stream position needs to be reset to 0 
                ms.Seek(0, SeekOrigin.Begin);
                ms.Read(buffer, 0, buffer.Length);
                return buffer;
            }
        }

        /// <summary>
        /// Converted to an array of Byte Image
        /// </summary>
        /// <param name="buffer">Byte array</param>
        /// <returns></returns>
        public static System.Drawing.Image BytesToImage(byte[] buffer)
        {
            // The stream is left open because System.Drawing requires the source stream to remain
            // open for the lifetime of an image created from it.
            MemoryStream ms = new MemoryStream(buffer);
            System.Drawing.Image image = System.Drawing.Image.FromStream(ms);
            return image;
        }
        /// <summary>
        /// Will bitmap Resize
        /// </summary>
        /// <param name="bmp">The BMP.</param>
        /// <param name="newW">The new w.</param>
        /// <param name="newH">The new h.</param>
        /// <returns></returns>
        public static System.Drawing.Bitmap KiResizeImage(System.Drawing.Bitmap bmp,
          int newW, int newH)
        {
            try
            {
                // The whole source is stretched into newW by newH with no aspect-ratio correction;
                // a zero or negative size makes the Bitmap constructor throw, which ends in the
                // null return.
                System.Drawing.Bitmap b = new System.Drawing.Bitmap(newW, newH);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b);
                // Interpolation mode
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                g.DrawImage(bmp, new System.Drawing.Rectangle(0, 0, newW, newH),
                 new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height),
                 System.Drawing.GraphicsUnit.Pixel);
                // Only the Graphics is released here; the new bitmap is returned to the caller,
                // who owns and must dispose it.
                g.Dispose();

                return b;
            }
            catch
            {
                // Every failure is swallowed and reported as null, so callers must check the
                // result before using it.
                return null;
            }
        }

        #endregion
    }
}
