/*
 * Paints a locked 32-bit bitmap from infrared AD data. Each pixel's AD value is mapped through
 * level and span to one of 256 palette entries, then written as opaque ARGB a row at a time.
 */
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace IRImageView.FastBitMap
{
    /// <summary>
    /// 直接写入锁定位图的快速着色
    /// </summary>
    public static class DrawBitmap
    {
        /// <summary>
        /// 按当前色阶级、色阶宽把AD数据经色板写入32位位图
        /// </summary>
        public static void SetTempBitmap(BitmapData rb, IRMeterLibrary.Irimage_data irdata, int[,] colorRect)
        {
            if (irdata == null || colorRect == null) return;
            int level = irdata.UserLevel, span = irdata.UserSpan;
            // Zero user level and span together mean no user setting, so the header's FPGA values
            // are used.
            if (level == 0 && span == 0)
            {
                level = irdata.IRHeader.FPGA_Level;
                span = irdata.IRHeader.FPGA_Span;
            }
            int[] row = new int[rb.Width];
            for (int y = 0; y < rb.Height; y++)
            {
                for (int x = 0; x < rb.Width; x++)
                {
                    // Rounded linear map: with level 1000 and span 512, AD 1256 gives 128.5,
                    // truncated to 128; results outside 0..255 are clamped.
                    int index = (int)((irdata.PointToAD(x, y) - level) * 256.0 / span + 0.5);
                    if (index > 255) index = 255;
                    if (index < 0) index = 0;
                    row[x] = unchecked((int)0xFF000000) | colorRect[index, 0] << 16 | colorRect[index, 1] << 8 | colorRect[index, 2];
                }
                // Each row goes to Scan0 plus y times Stride, since rows in locked bitmap memory
                // are laid out by Stride rather than by width.
                Marshal.Copy(row, 0, rb.Scan0 + y * rb.Stride, rb.Width);
            }
        }
    }
}
