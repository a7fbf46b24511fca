/*
 * Writes a synthetic IR file for the tests. Write samples TempAt at every pixel, turns each
 * temperature into an AD word with ToAD, and builds the file in one MemoryStream. While it writes,
 * it records each section's type, start offset and length. Those records follow the 160-byte
 * File_Para_t block, and the file ends with that block's start offset. Callers set the public
 * fields in an object initializer before calling Write. Note, Visible and User each add their
 * optional section only when set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace IRMeter.Tests
{
    /// <summary>
    /// Writes a small IR file in the camera's layout: JPEG, type-0 header + AD block, optional note (3),
    /// visible JPEG (4) and user bytes (6), File_Para_t, the entries and the 4-byte trailer.
    /// AD = (t + 100) * 10, so the stand-in's linear mapping gives back t.
    /// </summary>
    public class IRFileBuilder
    {
        public int Width = 32, Height = 24;
        /// <summary>
        /// The default is a plain gradient: 20 °C at (0,0), rising 0.5 per column and 0.1 per row.
        /// </summary>
        public Func<int, int, float> TempAt = (x, y) => 20 + x * 0.5f + y * 0.1f;
        public byte Emiss = 95;
        public string Note;
        public bool Visible;
        public byte[] User;

        /// <summary>
        /// For example, 25 °C gives 1250, 0 °C gives 1000 and 80 °C gives 1800. Rounding means a
        /// float sum such as 21.699999 still lands on 1217.
        /// </summary>
        public static ushort ToAD(float t) => (ushort)Math.Round((t + 100) * 10);

        public static byte[] Jpeg(int w, int h, Color c)
        {
            using (var bmp = new Bitmap(w, h))
            using (var g = Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                g.Clear(c);
                bmp.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        public string Write(string path)
        {
            // The index is row-major, y * Width + x, and the ADs are written in this same order.
            var ads = new ushort[Width * Height];
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                    ads[y * Width + x] = ToAD(TempAt(x, y));
            // The extremes go into the header below. With the default gradient they are 1200 at
            // (0,0) and 1355 at (31,23).
            ushort adMin = ushort.MaxValue, adMax = 0;
            foreach (var ad in ads) { adMin = Math.Min(adMin, ad); adMax = Math.Max(adMax, ad); }

            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            // The JPEG is ten times the IR size in each direction, and offsets 92 and 94 of
            // File_Para_t record the same size.
            bw.Write(Jpeg(Width * 10, Height * 10, Color.Gray));
            var entries = new List<int[]>();

            // Every header byte stays zero except the offsets set below. Put16 writes each value
            // low byte first.
            var header = new byte[1792];
            header[37] = Emiss;
            Put16(header, 38, 1);
            Put16(header, 40, ToAD(25));
            header[42] = 50;
            Put16(header, 44, ToAD(25));
            Put16(header, 46, ToAD(0));
            Put16(header, 52, adMax);
            Put16(header, 54, adMin);
            Put16(header, 80, adMin);
            // Math.Max keeps this value at least 1, so a constant TempAt, where adMax equals
            // adMin, does not store zero.
            Put16(header, 82, (ushort)Math.Max(1, adMax - adMin));
            // The type-0 entry starts where the header begins and spans the header plus 2 bytes
            // per pixel. For 32x24 that is 1792 + 768 * 2 = 3328 bytes.
            entries.Add(new[] { 0, (int)ms.Position, header.Length + ads.Length * 2 });
            bw.Write(header);
            // BinaryWriter writes each ushort low byte first, the same order Put16 uses.
            foreach (var ad in ads) bw.Write(ad);
            if (Note != null) Section(bw, entries, 3, Encoding.ASCII.GetBytes(Note));
            if (Visible) Section(bw, entries, 4, Jpeg(64, 48, Color.Green));
            if (User != null) Section(bw, entries, 6, User);

            // This offset is saved so the 4-byte trailer can point back at the File_Para_t block.
            int para = (int)ms.Position;
            var fp = new byte[160];
            Encoding.ASCII.GetBytes("IRA\u0001").CopyTo(fp, 0);
            Put32(fp, 8, 160);
            Encoding.ASCII.GetBytes("TestMaker").CopyTo(fp, 12);
            Encoding.ASCII.GetBytes("SN0001").CopyTo(fp, 44);
            Encoding.ASCII.GetBytes("20260101120000").CopyTo(fp, 76);
            Put16(fp, 92, (ushort)(Width * 10));
            Put16(fp, 94, (ushort)(Height * 10));
            Put16(fp, 100, (ushort)Width);
            Put16(fp, 102, (ushort)Height);
            Put16(fp, 104, 2);
            Put16(fp, 106, (ushort)entries.Count);
            bw.Write(fp);
            // Each entry takes 16 bytes: type, offset, length and a zero int.
            foreach (var e in entries) { bw.Write(e[0]); bw.Write(e[1]); bw.Write(e[2]); bw.Write(0); }
            bw.Write(para);
            File.WriteAllBytes(path, ms.ToArray());
            return path;
        }

        private static void Section(BinaryWriter bw, List<int[]> entries, int type, byte[] data)
        {
            // The position is read before the bytes are written, so the entry points at the start
            // of the section.
            entries.Add(new[] { type, (int)bw.BaseStream.Position, data.Length });
            bw.Write(data);
        }

        private static void Put16(byte[] b, int at, ushort v) { b[at] = (byte)v; b[at + 1] = (byte)(v >> 8); }
        private static void Put32(byte[] b, int at, int v) { BitConverter.GetBytes(v).CopyTo(b, at); }

        /// <summary>
        /// The files are left in the temp folder, and the GUID prefix keeps every path fresh.
        /// </summary>
        public static string TempPath(string name) => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "_" + name);
    }
}
