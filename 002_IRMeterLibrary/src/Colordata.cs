/*
 * Builds 256-entry RGB palettes by linear interpolation between a few colour stops per palette. It
 * also draws a vertical colour-bar image with max and min labels from such a palette. Stops run
 * from lowest to highest temperature, so entry 0 is the coldest colour.
 */
using System;
using System.Drawing;

namespace IRMeterLibrary
{
	/// <summary>
	/// 伪彩色板数据：0 Rainbow, 1 Grey, 2 Grey inverted, 3 Sepia, 4 Blue-Red, 5 Hot-Cold, 6 Feather
	/// </summary>
	public static class Colordata
	{
		/// <summary>
		/// 各色板的渐变色点(R,G,B)，从低温到高温
		/// </summary>
		private static readonly int[][,] colorStops =
		{
			new int[,] { { 0, 0, 0 }, { 0, 0, 255 }, { 0, 255, 255 }, { 0, 255, 0 }, { 255, 255, 0 }, { 255, 0, 0 }, { 255, 255, 255 } },
			new int[,] { { 0, 0, 0 }, { 255, 255, 255 } },
			new int[,] { { 255, 255, 255 }, { 0, 0, 0 } },
			new int[,] { { 40, 20, 5 }, { 112, 66, 20 }, { 200, 160, 100 }, { 255, 240, 200 } },
			new int[,] { { 0, 0, 255 }, { 255, 0, 0 } },
			new int[,] { { 0, 0, 255 }, { 0, 200, 255 }, { 255, 255, 255 }, { 255, 200, 0 }, { 255, 0, 0 } },
			new int[,] { { 0, 0, 0 }, { 80, 0, 140 }, { 200, 30, 80 }, { 255, 140, 0 }, { 255, 255, 200 } }
		};

		/// <summary>
		/// 获取色板数据
		/// </summary>
		/// <param name="colorType">色板编号，超出范围时取0号色板</param>
		/// <returns>[256,3]的RGB数组</returns>
		public static int[,] getColorData(int colorType)
		{
			// Out-of-range palette numbers fall back to the first palette rather than throwing.
			if (colorType < 0 || colorType >= colorStops.Length) colorType = 0;
			int[,] stops = colorStops[colorType];
			int segments = stops.GetLength(0) - 1;
			int[,] colors = new int[256, 3];
			for (int i = 0; i < 256; i++)
			{
				// Spreads the 256 entries evenly over the segments between stops. For the first
				// palette (7 stops, 6 segments), i = 128 gives pos ≈ 3.012, so seg 3 and f ≈
				// 0.012. That blends (0,255,0) toward (255,255,0) into (3,255,0).
				double pos = i * segments / 255.0;
				// For i = 255, pos equals segments, so the Min keeps seg on the last segment with
				// f = 1, giving exactly the final stop instead of reading past the array.
				int seg = Math.Min((int)pos, segments - 1);
				double f = pos - seg;
				for (int c = 0; c < 3; c++)
					colors[i, c] = (int)Math.Round(stops[seg, c] + (stops[seg + 1, c] - stops[seg, c]) * f);
			}
			return colors;
		}

		/// <summary>
		/// 生成竖直色条图，255号颜色在顶部，上方标注最大值，下方标注最小值
		/// </summary>
		public static Bitmap getColorImage(int colorType, string maxLabel, string minLabel, Color textColor)
		{
			int[,] colors = getColorData(colorType);
			const int barWidth = 16;
			using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
			using (Bitmap measure = new Bitmap(1, 1))
			using (Graphics mg = Graphics.FromImage(measure))
			{
				// Labels are measured on a throwaway 1x1 bitmap so the output size is known before
				// it is created; null labels count as empty.
				SizeF maxSize = mg.MeasureString(maxLabel ?? "", font);
				SizeF minSize = mg.MeasureString(minLabel ?? "", font);
				int textHeight = (int)Math.Ceiling(Math.Max(maxSize.Height, minSize.Height));
				int width = (int)Math.Ceiling(Math.Max(barWidth, Math.Max(maxSize.Width, minSize.Width)));
				// The height is 256 one-pixel bar rows plus one text line above for the max label
				// and one below for the min. The width is the wider of the bar and either label.
				Bitmap bmp = new Bitmap(width, 256 + 2 * textHeight);
				using (Graphics g = Graphics.FromImage(bmp))
				using (Brush textBrush = new SolidBrush(textColor))
				{
					int left = (width - barWidth) / 2;
					for (int i = 0; i < 256; i++)
					{
						using (Pen pen = new Pen(Color.FromArgb(colors[i, 0], colors[i, 1], colors[i, 2])))
							g.DrawLine(pen, left, textHeight + 255 - i, left + barWidth - 1, textHeight + 255 - i);
					}
					g.DrawString(maxLabel ?? "", font, textBrush, (width - maxSize.Width) / 2, 0);
					g.DrawString(minLabel ?? "", font, textBrush, (width - minSize.Width) / 2, textHeight + 256);
				}
				// The bitmap is returned undisposed, so the caller owns it.
				return bmp;
			}
		}
	}
}
