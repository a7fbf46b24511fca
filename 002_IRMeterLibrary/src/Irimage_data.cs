/*
 * Loads an infrared image file and splits its section directory into header, audio, text note,
 * visible-light image and custom user bytes. It then renders the per-pixel AD samples into a
 * false-colour bitmap. OpenImage must come first: it resets state, opens a native handle through
 * FPGAFuntionClass and ends by setting ColorType, which triggers the first render. AdToBmp reads
 * the AD samples from the file bytes once into adList and reuses them when the palette, level/span
 * or isotherms change, raising IrBitmapUpdata after each pass. Temperature lookups convert AD
 * values through the native handle, and SaveAs resizes, JPEG-encodes and passes the image to the
 * native saveas.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using IRMeterLibrary.IRObject;

namespace IRMeterLibrary
{
	/// <summary>
	/// 红外图像对象类
	/// </summary>
	public class Irimage_data : Base_Irimage_data
	{
		#region 属性声明部分

		/// <summary>
		/// 红外文件FPGA操作句柄
		/// </summary>
		private uint fileHandle;
		/// <summary>
		/// 声音备注文件数据流
		/// </summary>
		private byte[] audioFile;
		/// <summary>
		/// 用户备注里的ASCII文本数据
		/// </summary>
		private string userstr;
		/// <summary>
		/// 当前红外文件包含的可见光图像
		/// </summary>
		private Bitmap visibleImage;
		/// <summary>
		/// 当前红外文件包含的红外图像
		/// </summary>
		private Bitmap irImage;
		/// <summary>
		/// 用户自定义数据流
		/// </summary>
		private byte[] userBytes;
		/// <summary>
		/// 红外数据区起始位置
		/// </summary>
		private int irStartIndex;
		/// <summary>
		/// 红外文件头数据索引
		/// </summary>
		private IR160struct.IR_Header_t IR_head;
		/// <summary>
		/// 图像AD数据
		/// </summary>
		private List<UInt16> adList;
		/// <summary>
		/// 手动调色当前色阶级
		/// </summary>
		private int userLevel;
		/// <summary>
		/// 手动调色当前色阶宽
		/// </summary>
		private int userSpan;
		/// <summary>
		/// 系统设定的色阶最大值
		/// </summary>
		private int maxRange;
		/// <summary>
		/// 系统设定的色阶最小值
		/// </summary>
		private int minRange;
		/// <summary>
		/// 当前色板数据
		/// </summary>
		private int[,] selectcolortype;
		/// <summary>
		/// 框选图层最大最小值对象
		/// </summary>
		private IrRectDataObj tempobj;
		/// <summary>
		/// 框选图层的最大温度
		/// </summary>
		private float rectMaxtemp;
		/// <summary>
		/// 框选图层的最小温度
		/// </summary>
		private float rectMintemp;
		/// <summary>
		/// 框选图层的中心温度
		/// </summary>
		private float rectMidtemp;
		/// <summary>
		/// 框选图层的最大温度点
		/// </summary>
		private Point rectMaxtempPoint;
		/// <summary>
		/// 框选图层的最小温度点
		/// </summary>
		private Point rectMintempPoint;
		/// <summary>
		/// 框选图层的中心温度
		/// </summary>
		private Point rectMidtempPoint;
		/// <summary>
		/// 图像最大AD值
		/// </summary>
		private int rectMaxAD;
		/// <summary>
		/// 图像最小AD值
		/// </summary>
		private int rectMinAD;
		/// <summary>
		/// 用户色阶级对应的最大温度
		/// </summary>
		private float levelSpanMaxTemp;
		/// <summary>
		/// 用户色阶级对应的最小温度
		/// </summary>
		private float levelSpanMinTemp;
		/// <summary>
		/// AD列表
		/// </summary>
		private Dictionary<int, int> listADN;
		/// <summary>
		/// 最高温度个数
		/// </summary>
		private Dictionary<string, int> adTempList;
		/// <summary>
		/// Largest pixel count in any one-decimal temperature bucket. It is set only while the
		/// AdTempList getter builds its table, so MaxTempCount reads 0 or the previous file's value
		/// until that getter has run.
		/// </summary>
		private int maxTempcount;
		/// <summary>
		/// 等温彩图集合
		/// </summary>
		private List<EqualTempObj> equalList;
		/// <summary>
		/// IR参数配置
		/// </summary>
		private IR160struct._IR_Para_Setup irParaSetup;
		/// <summary>
		/// 保存图片格式
		/// </summary>
		private System.Drawing.Imaging.ImageFormat saveImageFormat;

		/// <summary>
		/// 色阶宽
		/// </summary>
		private int tempSpan;

		#region 委托方法
		/// <summary>
		/// Handlers receive the native file handle and the file name, so a listener can tell which
		/// image raised the notification.
		/// </summary>
		public delegate void IrImageUpdataEventHandler(uint fileHandle, string fileName, Bitmap bmp);
		public delegate void IrColorUpdataEventHandler(uint fileHandle, string fileName, int colorIndex, int[,] colorArr);
		public delegate void IrEqualTempUpdataEventHandler(uint fileHandle, string fileName, EqualTempObj eobj);
		public delegate void IrLevelSpanEventHandler(uint fileHandle,string fileName, float maxTemp, float minTemp);
		public delegate void IrOpenEventHandler(uint fileHandle, string fileName);
		#endregion
		#region 事件部分
		/// <summary>
		/// IrBitmapUpdata fires after every AdToBmp pass and IrColorUpdata after a palette change.
		/// IrEqualTempUpdata fires once per isotherm whose isUpdata is set, IrOpenEvent at the end
		/// of OpenImage, and IrLevelSpanEvent after a level/span change made by temperatures or by
		/// DefaultLevel_Span.
		/// </summary>
		public event IrImageUpdataEventHandler IrBitmapUpdata;
		public event IrColorUpdataEventHandler IrColorUpdata;
		public event IrEqualTempUpdataEventHandler IrEqualTempUpdata;
		public event IrOpenEventHandler IrOpenEvent;
		public event IrLevelSpanEventHandler IrLevelSpanEvent;
		#endregion
		#endregion

		#region 构造函数
		/// <summary>
		/// 构造函数
		/// </summary>
		public Irimage_data()
		{
			// The collections are created here because OpenImage only clears them and never
			// recreates them.
			adList = new List<ushort>();
			equalList = new List<EqualTempObj>();
			listADN = new Dictionary<int, int>();
			adTempList = new Dictionary<string, int>();
			saveImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
		}
		#endregion

		#region 一些常用的属性接口
		/// <summary>
		/// 获取红外文件头
		/// </summary>
		public IR160struct.IR_Header_t IRHeader { get { return IR_head; } }
		/// <summary>
		/// 可见光图像数据
		/// </summary>
		public Bitmap VisibleImage { get { return visibleImage; } }
		/// <summary>
		/// 红外图像数据
		/// </summary>
		public Bitmap IrImage { get { return irImage; } }
		/// <summary>
		/// 图像AD数据列表
		/// </summary>
		public List<ushort> AdList { get { return adList; } }
		/// <summary>
		/// 图像的最高温度记录
		/// </summary>
		public Dictionary<string, int> AdTempList
		{
			get
			{
				// The table is built lazily and cached; OpenImage and SetIrParaSetupAll clear it
				// so the next read rebuilds it. While listADN is still empty because nothing has
				// been rendered, the table stays empty and the build is repeated on every read.
				if (adTempList.Count == 0)
				{
					// The first stage merges AD values that convert to the same float temperature.
					// The second stage merges those temperatures again by their one-decimal text.
					// Example: AD 8000 with 3 pixels giving 25.03 and AD 8001 with 2 pixels giving
					// 25.04 both land in "25.0" with a count of 5.
					Dictionary<float, int> listtemp = new Dictionary<float, int>();
					float temp;
					string stmp;
					maxTempcount = 0;
					foreach (KeyValuePair<int, int> k in listADN)
					{
						temp = getSpotTemp(k.Key);
						if (!listtemp.ContainsKey(temp)) listtemp.Add(temp, k.Value);
						else
							listtemp[temp] = listtemp[temp] + k.Value;
					}
					foreach (KeyValuePair<float, int> tempCount in listtemp)
					{
						temp = tempCount.Key;
						stmp = temp.ToString("F1");
						if (!adTempList.ContainsKey(stmp))
						{
							adTempList.Add(stmp, tempCount.Value);
							if (tempCount.Value > maxTempcount) maxTempcount = tempCount.Value;
							
						}
						else
						{
							adTempList[stmp] = adTempList[stmp] + tempCount.Value;
							// A merged bucket can overtake the current maximum, so the comparison
							// is repeated whenever an existing bucket grows.
							if (adTempList[stmp] > maxTempcount) maxTempcount = adTempList[stmp];
						}
					}
				}
				return adTempList;
			}
		}
		/// <summary>
		/// 图像最高温度的个数
		/// </summary>
		public int MaxTempCount { get { return maxTempcount; } }
		/// <summary>
		/// FPGA语音数据流
		/// </summary>
		public byte[] AudioFile { get { return audioFile; } }
		/// <summary>
		/// FPGA用户自定义数据流
		/// </summary>
		public byte[] UserBytes { get { return userBytes; } }
		/// <summary>
		/// 图像文件句柄
		/// </summary>
		public uint FileHandle { get { return fileHandle; } }
		/// <summary>
		/// 色阶级AD的下限值
		/// </summary>
		public int MinRange { get { return minRange; } }
		/// <summary>
		/// 色阶级AD的上限值
		/// </summary>
		public int MaxRange { get { return maxRange; } }
		/// <summary>
		/// 玩家设定的色阶宽
		/// </summary>
		public int UserSpan { get { return userSpan; } }
		/// <summary>
		/// 玩家设定的色阶级
		/// </summary>
		public int UserLevel { get { return userLevel; } }
		/// <summary>
		/// 用户备注中的文本备注数据
		/// </summary>
		public string getUserStr { get { return userstr; } }
		#endregion

		#region 打开与关闭图像的方法
		/// <summary>
		/// 打开一个红外图像文件
		/// </summary>
		/// <param name="path">红外图像路径</param>
		public void OpenImage(string path)
		{
			//初始化工作
			if (irImage != null) irImage.Dispose(); irImage = null;
			// rectMaxAD starts at 0 and rectMinAD at 999999, so the first AD read during rendering
			// replaces both. The value -99999 marks the RectMaxTemp and RectMinTemp caches as not
			// yet computed.
			rectMaxAD = 0; rectMinAD = 999999; rectMaxtemp = -99999;
			rectMintemp = -99999; 
			// -1 marks the histogram maximum as not yet counted; AdToBmp resets it to 0 before
			// counting.
			colorStatisticsMaxNumber = -1;
			adList.Clear();
			equalList.Clear();
			audioFile = null;
			visibleImage = null;
			userstr = "";
			userBytes = null;
			// Setting -1 makes the ColorType = 0 assignment at the end differ from the current
			// value, so the palette is reloaded and the new file is rendered.
			colortype = -1;
			// The base class opens the file before the section parsing below, which reads the
			// inherited headdata, imagebytes and nowdatanum.
			base.OpenImage(path);
			// Closes the handle of any previously opened file before the new one is opened, so one
			// instance holds at most one native handle.
			CloseImage();
			// A handle of 0 means no open file. getPointTemp, getSpotTemp_para and getRectTemp
			// then skip the native call, and CloseImage does nothing.
			fileHandle = FPGAFuntionClass.FPGA_open(path);
			
			// A level and span of 0/0 mean no user setting, so RefreshBitmap falls back to the
			// header's FPGA level and span.
			userLevel = 0;
			userSpan = 0;

			// listADN is cleared so that the first render of this file refills the per-AD pixel
			// counts.
			listADN.Clear();
			adTempList.Clear();

			//解析文件数据
			for (int i = 0; i < headdata.TypeNum; i++)
			{
				// Each directory entry is a Type_Data_t read at the running offset nowdatanum.
				// Parsing stops at the first entry that would run past the file bytes. An entry
				// whose section lies out of range is skipped.
				if (!IsInImageBytes(nowdatanum, Marshal.SizeOf(typeof(IR160struct.Type_Data_t))))
					break;
				IR160struct.Type_Data_t typedata = (IR160struct.Type_Data_t)BytesToStruct(imagebytes, typeof(IR160struct.Type_Data_t), nowdatanum);
				nowdatanum += Marshal.SizeOf(typedata);
				// A header section is checked against the header struct size rather than its
				// stated length, because it is read as a whole struct.
				if (typedata.type == 0)
				{
					if (!IsInImageBytes(typedata.pointer, Marshal.SizeOf(typeof(IR160struct.IR_Header_t))))
						continue;
				}
				else if (!IsInImageBytes(typedata.pointer, typedata.length))
				{
					continue;
				}
				switch (typedata.type)
				{
					case 0:	//红外文件头数据
						IR_head = (IR160struct.IR_Header_t)BytesToStruct(imagebytes, typeof(IR160struct.IR_Header_t), typedata.pointer);
						// Stored temperatures are tenths offset by 100, so a stored 1250 becomes
						// 1250 / 10 - 100 = 25.0. The AD samples are then taken to start 1792
						// bytes past this section's pointer.
						levelSpanMaxTemp = IR_head.Max_Temp / 10.0f - 100;
						levelSpanMinTemp = IR_head.Min_Temp / 10.0f - 100;
						//红外数据区的起始位置
						irStartIndex = typedata.pointer + 1792;
						// Temp_Range 0 sets MinRange/MaxRange to -20 and 150, and Temp_Range 1
						// sets them to 0 and 400. Any other value keeps the previous file's range.
						switch ((int)IR_head.Temp_Range)
						{
							case 0:
								maxRange = 150;
								minRange = -20;
								break;
							case 1:
								maxRange = 400;
								minRange = 0;
								break;
						}
						break;
					case 1:	//声音文件流
						audioFile = SoundFile(imagebytes, typedata.pointer, typedata.length);
						break;
					case 3:	//用户自定义文字备注
						// Encoding.ASCII decodes bytes above 127 as '?'. The replace strips those
						// together with any literal question marks.
						userstr = Encoding.ASCII.GetString(imagebytes, typedata.pointer, typedata.length);
						userstr = userstr.Replace("?", "");
						break;
					case 4: //可见光图像数据
						// A zero-length visible-light section leaves visibleImage null.
						if (typedata.length > 0)
						{
							visibleImage = DealVisibleLightImage(imagebytes, typedata.pointer, typedata.length);
						}
						break;
					case 6: //用户自定义信息
						userBytes = CustomData(imagebytes, typedata.pointer, typedata.length);
						break;
				}
			}

			// Loads palette 0, renders the bitmap for the first time and raises IrColorUpdata.
			// That render fills adList, listADN and the min/max AD positions. IrOpenEvent then
			// tells listeners the file is ready.
			ColorType = 0;
			if (IrOpenEvent != null)
			{
				IrOpenEvent(fileHandle, filename);
			}
		}

		/// <summary>
		/// 判断指定区域是否位于文件数据范围内
		/// </summary>
		private bool IsInImageBytes(int offset, int length)
		{
			// The test is written as offset <= Length - length so that it cannot overflow the way
			// offset + length could. Example with 100 bytes: offset 98 with length 2 passes (98 <=
			// 98), while offset 99 fails.
			return imagebytes != null && offset >= 0 && length >= 0 && offset <= imagebytes.Length - length;
		}

		/// <summary>
		/// 获取当前红外文件的配置参数
		/// </summary>
		/// <returns></returns>
		public IR160struct._IR_Para_Setup IrParaSetupAll()
		{
			// Reads the parameters from the native handle on every call and keeps a copy in
			// irParaSetup.
			irParaSetup = FPGAFuntionClass.getIRParaSetup(fileHandle);
			return irParaSetup;
		}
		/// <summary>
		/// 重新设置当前红外参数
		/// </summary>
		/// <param name="irParaSetup"></param>
		public void SetIrParaSetupAll(IR160struct._IR_Para_Setup irParaSetup)
		{
			this.irParaSetup = irParaSetup;
			// New parameters change the AD-to-temperature mapping. The cached temperature
			// histogram and the RectMaxTemp/RectMinTemp caches are therefore dropped before the
			// parameters are sent to the native handle.
			adTempList.Clear();
			rectMaxtemp = -99999; rectMintemp = -99999;
			FPGAFuntionClass.setIRParaSetup(fileHandle, irParaSetup);
		}
		/// <summary>
		/// 针对当前红外文件读取指定AD的温度值
		/// </summary>
		/// <param name="_ad"></param>
		/// <param name="emiss"></param>
		/// <param name="dist"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		public float GetSpotTemp_para(int _ad,float emiss,float dist,float offset)
		{
			// Unlike the lower-case getSpotTemp_para overload, this method calls the native
			// function even when fileHandle is 0.
			return FPGAFuntionClass.getSpotTemp_para(fileHandle, _ad, emiss, dist, offset);
		}
		#endregion

		#region 等温线处理方法
		/// <summary>
		/// 添加一个等温线
		/// </summary>
		/// <param name="obj"></param>
		public void AddEqualTemp(EqualTempObj obj)
		{
			if (obj != null)
			{
				// Index records the object's position in equalList, which GetEqualTempObj uses for
				// lookup. Objects are only appended here and are cleared all together in
				// OpenImage.
				obj.Index = equalList.Count;
				equalList.Add(obj);
				UpdataEqualTemp();
			}
		}
		/// <summary>
		/// Changes an existing isotherm in place; an index past the end of the list is ignored.
		/// </summary>
		public void UpdataEqualTemp(int index, bool enable, float temp1, float temp2, Color color, EqualTempObj.EqualMode mode)
		{
			EqualTempObj obj = GetEqualTempObj(index);
			if (obj != null)
			{
				obj.Enable = enable;
				obj.Color = color;
				obj.Mode = mode;
				obj.Temp1 = temp1;
				obj.Temp2 = temp2;

				UpdataEqualTemp();
			}
		}
		public void UpdataEqualTemp()
		{
			// Only isotherms whose isUpdata flag is set are reported. The bitmap is then redrawn
			// in any case, so every enabled isotherm is painted.
			foreach (EqualTempObj obj in equalList)
			{
				if (IrEqualTempUpdata != null
					&& obj.isUpdata)
					IrEqualTempUpdata(fileHandle, filename, obj);
			}
			RefreshBitmap();

		}
		public EqualTempObj GetEqualTempObj(int index)
		{
			EqualTempObj obj = null;
			// Returns null when index is at or beyond Count.
			if (equalList.Count > index)
				obj = equalList[index];
			return obj;
		}
		public int EqualTempObjCount
		{
			get { return equalList.Count; }
		}
		private int colortype = 0;
		/// <summary>
		/// 当前色板
		/// </summary>
		public int ColorType
		{
			get { return colortype; }
			set
			{
				// The palette also reloads when irImage is null, so assigning the same value still
				// produces a first render. RefreshBitmap runs before IrColorUpdata, so handlers
				// already see the recoloured image.
				if (colortype != value || irImage==null)
				{
					colortype = value;
					selectcolortype = Colordata.getColorData(colortype);
					RefreshBitmap();
					if (IrColorUpdata != null)
					{
						IrColorUpdata(fileHandle, filename, value, selectcolortype);
					}
				}
			}
		}
		#endregion

		#region 色阶级的处理方法
		public void SetLevel_Span(float minTemp, float maxTemp)
		{
			// A 0/0 pair means reset: DefaultLevel_Span restores the header's temperature range
			// instead.
			if (minTemp != 0 || maxTemp != 0)
			{
				levelSpanMaxTemp = maxTemp;
				levelSpanMinTemp = minTemp;
				
				// Temperatures become ADs through the native conversion. The level is the AD of
				// the low end and the span is the AD distance between the ends. Example: min maps
				// to 7000 and max to 9000, giving level 7000 and span 2000. The int arguments
				// select the private overload, which stores the values and redraws.
				int tempMaxAD = TempToAD(maxTemp);
				int tempMinAD = TempToAD(minTemp);
				int span = tempMaxAD - tempMinAD;
				SetLevel_Span(tempMinAD, span);

				// Fired after the redraw; the maximum comes before the minimum in the argument
				// order.
				if (IrLevelSpanEvent != null)
					IrLevelSpanEvent(fileHandle, filename, maxTemp, minTemp);
			}
			else
			{
				DefaultLevel_Span();
			}
		}
		/// <summary>
		/// 设置色阶级参数
		/// </summary>
		/// <param name="level">色阶级</param>
		/// <param name="span">色阶宽</param>
		private void SetLevel_Span(int level, int span)
		{
			userLevel = level;  //设置色阶级
			userSpan = span;	//设置色阶宽
			RefreshBitmap();
		}
		/// <summary>
		/// 默认色阶
		/// </summary>
		public void DefaultLevel_Span()
		{
			levelSpanMaxTemp = IR_head.Max_Temp / 10.0f - 100;
			levelSpanMinTemp = IR_head.Min_Temp / 10.0f - 100;
			// A level and span of 0 make RefreshBitmap use the header's FPGA_Level and FPGA_Span.
			SetLevel_Span(0, 0);
			if (IrLevelSpanEvent != null)
				IrLevelSpanEvent(fileHandle, filename, levelSpanMaxTemp,levelSpanMinTemp);
		}
		/// <summary>
		/// 色阶级当前最大温度值
		/// </summary>
		public float LevelSpanMaxTemp { get { return levelSpanMaxTemp; } }
		/// <summary>
		/// 色阶级当前最小温度
		/// </summary>
		public float LevelSpanMinTemp { get { return levelSpanMinTemp; } }
		#endregion

		#region 框选图层的温度处理相关方法
		/// <summary>
		/// 当前框选范围内的AD最大温度
		/// </summary>
		public float RectMaxTemp
		{
			get
			{
				// Computed on first read from the largest AD seen while rendering. It stays cached
				// until OpenImage or SetIrParaSetupAll resets it.
				if (rectMaxtemp == -99999) rectMaxtemp = getSpotTemp(rectMaxAD);
				// A result below the header minimum temperature is replaced by the header maximum,
				// and that replacement is cached as well.
				if (rectMaxtemp < (IRHeader.Min_Temp / 10.0f) - 100)
				{
					rectMaxtemp = IRHeader.Max_Temp / 10.0f - 100;
				}
				return rectMaxtemp;
			}
		}
		/// <summary>
		/// 当前框选范围内的AD最小温度
		/// </summary>
		public float RectMinTemp
		{
			get
			{
				// Same lazy caching as RectMaxTemp, based on the smallest AD seen, but without the
				// header check.
				if (rectMintemp == -99999) rectMintemp = getSpotTemp(rectMinAD);
				return rectMintemp;
			}
		}
		/// <summary>
		/// 当前框选范围内的AD中心温度
		/// </summary>
		public float RectMidTemp
		{
			get
			{
				// Uses the centre of the whole IR frame and recomputes it on every read. With
				// integer division a 160x120 frame gives (80, 60).
				rectMidtempPoint = new Point(headdata.IR_Width / 2, headdata.IR_Height / 2);
				rectMidtemp = getPointTemp(rectMidtempPoint);
				return rectMidtemp;
			}

		}
		/// <summary>
		/// 当前框选范围内的最大温度的坐标位置
		/// </summary>
		public Point RectMaxTempPoint { get { return rectMaxtempPoint; } }
		/// <summary>
		/// 当前框选范围内的最小温度的坐标位置
		/// </summary>
		public Point RectMinTempPoint { get { return rectMintempPoint; } }
		/// <summary>
		/// 当前框选范围内的中心温度的坐标位置
		/// </summary>
		public Point RectMidTempPoint { get { return rectMidtempPoint; } }
		#endregion

		#region 图像更新等图像处理方法
		/// <summary>
		/// 根据当前的色阶级色阶宽与色板参数重绘图像数据
		/// </summary>
		public void RefreshBitmap()
		{
			int _level; int _span;
			// User values apply only when both are non-zero. If either is 0, the header's FPGA
			// level and span are used.
			if (userLevel != 0 && userSpan != 0)
			{
				_level = UserLevel;
				_span = UserSpan;
			}
			else
			{
				_level = IR_head.FPGA_Level;
				_span = IR_head.FPGA_Span;
			}
			AdToBmp(colortype, _level, _span);
		}

		/// <summary>
		/// 根据温度数据推算对应的色板序号
		/// </summary>
		/// <param name="temp">温度</param>
		/// <returns>色板图层的序号</returns>
		public int TempToColorIndex(float temp)
		{
			//求出当前温度对应的色板序号
			int curuser_level, curuser_span;
			curuser_level = UserLevel;
			curuser_span = UserSpan;
			// This falls back to the header values only when both user values are 0. RefreshBitmap
			// falls back when just one of them is 0.
			if (curuser_level == 0 && curuser_span == 0)
			{
				curuser_level = IRHeader.FPGA_Level;
				curuser_span = IRHeader.FPGA_Span;
			}
			// Maps the temperature's AD linearly onto 0..255 using the same level and span,
			// truncating the result. Example: AD 8000 with level 7000 and span 2000 gives 1000 *
			// 255 / 2000 = 127.5, so 127. Results outside the 256-entry ColorStatistics range are
			// clamped.
			int _colorindex = (int)(((TempToAD(temp) - curuser_level) * 255.0) / curuser_span);
			if (_colorindex >= ColorStatistics.Length)
				_colorindex = ColorStatistics.Length - 1;
			else if (_colorindex < 0) _colorindex = 0;
			return _colorindex;
		}
		/// <summary>
		/// 保存图片格式
		/// </summary>
		public System.Drawing.Imaging.ImageFormat SaveImageFormat
		{
			get
			{
				return saveImageFormat;
			}
			set
			{
				saveImageFormat = value;
			}
		}
		/// <summary>
		/// AD转换位图颜色的方法
		/// </summary>
		/// <param name="colortype">色板的编号</param>
		/// <param name="level">色阶级</param>
		/// <param name="span">色阶宽</param>
		private void AdToBmp(int colortype,int level,int span)
		{
			//更新等温线数据
			EqualTempObj eqobj;
			// Isotherm thresholds are compared as ADs and are recomputed from their temperatures
			// on every render. Changed temperatures or conversion parameters therefore show up in
			// the overlay.
			if (equalList != null && equalList.Count > 0)
			{
				foreach (EqualTempObj obj in equalList)
				{
					eqobj = obj;
					eqobj.Temp1AD = TempToAD(eqobj.Temp1);
					eqobj.Temp2AD = TempToAD(eqobj.Temp2);
				}
			}
			//开始转换AD为颜色值
			if (headdata.IR_Width > 0 && headdata.IR_Height > 0)
			{
				// The bitmap is created once at IR resolution and then redrawn in place; OpenImage
				// and CloseImage dispose it and set it to null.
				if (irImage == null)
					irImage = new Bitmap(headdata.IR_Width, headdata.IR_Height);
				if (selectcolortype == null) ColorType = 0;
				int red = 0, green = 0, blue = 0,
					ad;

				int nextdataposition = irStartIndex;
				int readindex = 0;
				bool isNewADList = true;
				// The palette-index histogram is rebuilt on every render, because level, span and
				// palette change which index each pixel falls into.
				colorStatisticsMaxNumber = 0;
				Array.Clear(colorStatistics, 0, colorStatistics.Length);
				//在colorStatistics列表当中添加与AD相关的颜色数
				bool isAddListADN = false;
				// listADN is filled only when it is empty, which is the first render after
				// OpenImage. AD values do not change afterwards, so the counts remain valid.
				if (listADN.Count == 0) isAddListADN = true;
				for (int y = 0; y < headdata.IR_Height; y++)
				{
					for (int x = 0; x < headdata.IR_Width; x++)
					{
						// readindex is the row-major pixel index. adList is filled from the file
						// on the first render and reused afterwards, so only the first render
						// tracks the min/max AD and their positions.
						if (adList.Count > readindex)
						{
							ad = adList[readindex];
						}
						else
						{
							// Each sample is 2 bytes, read from irStartIndex + 2 * pixel index. If
							// the data ends early, the rest of the row is skipped, and every later
							// row stops at its first pixel because the position no longer
							// advances.
							if (IsInImageBytes(nextdataposition, 2)) ad = getShort(imagebytes, nextdataposition);
							else
							{
								break;
							}
							adList.Add((UInt16)ad);

							if (ad > rectMaxAD)
							{
								rectMaxAD = ad;
								rectMaxtempPoint.X = x;
								rectMaxtempPoint.Y = y;
							}
							if (ad < rectMinAD)
							{
								rectMinAD = ad;
								rectMintempPoint.X = x;
								rectMintempPoint.Y = y;
							}
						}
						//ad对应的个数
						if (isAddListADN)
							if (!listADN.ContainsKey(ad))								
								listADN.Add(ad, 1);
							else
								listADN[ad]=listADN[ad]+1;

						nextdataposition += 2;

						// Maps the AD onto a 0..255 palette row with rounding. Example: AD 8000
						// with level 7000 and span 2000 gives 1000 * 256 / 2000 + 0.5 = 128.5, so
						// 128. Clamping puts ADs outside the span on the first or last palette
						// colour.
						int calcolorAD = (int)((ad - level) * 256.0 / span+0.5);

						if (calcolorAD > 255) calcolorAD = 255;
						if (calcolorAD < 0) calcolorAD = 0;
						red = selectcolortype[calcolorAD, 0];
						green = selectcolortype[calcolorAD, 1];
						blue = selectcolortype[calcolorAD, 2];
						
						// isNewADList is always true here, so every rendered pixel is counted into
						// colorStatistics.
						if (isNewADList)
						{
							countColorIndex(calcolorAD);
						}
						Color c = Color.FromArgb(red, green, blue);
						if (equalList != null && equalList.Count > 0)
						{
							// Isotherms are applied in list order, so when several match, the
							// pixel takes the colour of the last one. Above compares with Temp1AD,
							// Less compares with Temp2AD, and Between includes both ends.
							foreach (EqualTempObj obj in equalList)
							{
								eqobj = obj;
								
								if (eqobj != null && eqobj.Enable)
								{
									switch (eqobj.Mode)
									{
										case EqualTempObj.EqualMode.Above:
											if (ad >= eqobj.Temp1AD)
												c = eqobj.Color;
											break;
										case EqualTempObj.EqualMode.Less:
											if (ad <= eqobj.Temp2AD)
												c = eqobj.Color;
											break;
										case EqualTempObj.EqualMode.Between:
											if (ad >= eqobj.Temp1AD && ad <= eqobj.Temp2AD)
												c = eqobj.Color;
											break;
									}
								}
							}
						}
						irImage.SetPixel(x, y, c);

						readindex++;
					}

				}
				// Raised once after the whole frame is drawn, passing the shared irImage instance
				// itself.
				if (IrBitmapUpdata != null)
					IrBitmapUpdata(fileHandle, filename, irImage);
			}
		}
		#endregion

		#region 调色板颜色值统计
		/// <summary>
		/// 获取框选/点/线温度
		/// </summary>
		/// <param name="listpoint"></param>
		/// <param name="emiss"></param>
		/// <param name="dist"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		public IrRectDataObj getRectTemp(List<PointF> listpoint, float emiss, float dist, float offset)
		{
			if (listpoint != null)
			{
				// An emissivity of 0 means the header's emissivity is used; distance and offset
				// are passed on as given.
				if (emiss == 0)
					emiss = IRHeader.Emiss;
				int rectMax = -900000;
				int rectMin = 900000;
				PointF maxp=new PointF();
				PointF minp=new PointF() ;
				Int64 sum = 0;
				// The same IrRectDataObj is reused on every call, so a caller holding an earlier
				// result sees it overwritten by the next call.
				if (tempobj == null)
					tempobj = new IrRectDataObj();
				tempobj.Clear();
				for (int i = 0; i < listpoint.Count; i++)
				{
					PointF p = listpoint[i];
					// Each point is truncated to whole pixels and clamped to the frame. If adList
					// has not been filled yet, its AD reads as 0.
					int tempX = (int)p.X;
					int tempY = (int)p.Y;
					if (tempY >= headdata.IR_Height) tempY = headdata.IR_Height - 1;
					else if (tempY < 0) tempY = 0;
					if (tempX >= headdata.IR_Width) tempX = headdata.IR_Width - 1;
					else if (tempX < 0) tempX = 0;
					int ADaddr = tempY * headdata.IR_Width + tempX;
					int tempAD = 0;
					if (adList.Count > ADaddr)
						tempAD = adList[ADaddr];
					// Strict comparisons keep the first point that reaches the maximum or minimum
					// as its reported position.
					if (tempAD > rectMax)
					{
						rectMax = tempAD;
						maxp = p;
					}
					if (tempAD < rectMin)
					{
						rectMin = tempAD;
						minp = p;
					}
					sum += tempAD;
				}
				// The ADs are averaged and truncated before conversion, so this is the temperature
				// of the mean AD rather than the mean of the temperatures.
				int avgad = (int)(sum * 1.0 / listpoint.Count);
				// Without an open handle, the returned object keeps the values set by Clear.
				if (fileHandle != 0)
				{
					float _maxTemp = GetSpotTemp_para(rectMax, emiss, dist, offset);
					float _minTemp = GetSpotTemp_para(rectMin, emiss, dist, offset);
					float _avgTemp = GetSpotTemp_para(avgad, emiss, dist, offset);

					tempobj.MaxTemp = _maxTemp;
					tempobj.MinTemp = _minTemp;
					tempobj.AvgTemp = _avgTemp;
					tempobj.MaxTempPoint = maxp;
					tempobj.MinTempPoint = minp;
					// The emissivity and distance reported back come from the header, not from the
					// arguments used for the conversion.
					tempobj.Eess = IR_head.Emiss;
					tempobj.Dist = IR_head.Dist;
				}
				return tempobj;
			}
			else return null;
		}
		/// <summary>
		/// 当前图像色阶级统计数组
		/// </summary>
		public int[] ColorStatistics
		{
			get
			{
				return colorStatistics;
			}
		}

		/// <summary>
		/// 图像中与色板颜色相关联的最大个数
		/// </summary>
		public int ColorStatisticsMaxNumber
		{
			get
			{
				return colorStatisticsMaxNumber;
			}
		}
		/// <summary>
		/// 获取当前色板数组
		/// </summary>
		public int[,] ColorArray
		{
			get { return selectcolortype; }
		}
		/// <summary>
		/// 色阶级统计的数组
		/// </summary>
		private int[] colorStatistics = new int[256];
		/// <summary>
		/// 色阶级的最大个数
		/// </summary>
		private int colorStatisticsMaxNumber = -1;
		private void countColorIndex(int num)
		{
			// colorStatistics has 256 bins, one for each palette row index produced by AdToBmp.
			// The running maximum is kept here so no separate scan is needed.
			int val = colorStatistics[num] + 1;
			colorStatistics[num] = val;
			if (val > colorStatisticsMaxNumber)
			{
				colorStatisticsMaxNumber = val;
			}
		}
		#endregion

		#region 当前点温度获取方法
		/// <summary>
		/// 根据当前光标的位置求出对应的温度数据
		/// </summary>
		/// <param name="x">X轴坐标位置</param>
		/// <param name="y">Y轴坐标位置</param>
		/// <returns></returns>
		public float getPointTemp(int x, int y)
		{
			int ad;
			float returntemp = 0;
			// Returns 0 when no file is open, including after CloseImage.
			if (adList != null)
			{
				ad = PointToAD(x, y);
				if (fileHandle != 0)
					returntemp = getSpotTemp(ad);
			}
			return returntemp;
		}
		/// <summary>
		/// 当前文件AD转换温度的方法
		/// </summary>
		/// <param name="ad">ad数值</param>
		/// <returns>温度数值</returns>
		public float getSpotTemp(int ad)
		{
			// Has no handle check of its own; getPointTemp checks fileHandle before calling it.
			return FPGAFuntionClass.getSpotTemp(fileHandle, ad);
		}
		/// <summary>
		/// 以自定义的一组参数计算指定位置的温度数值
		/// </summary>
		/// <param name="point">位置</param>
		/// <param name="emiss">IR传感器当前环境发射率</param>
		/// <param name="dist">IR传感器当前环境测量距离</param>
		/// <param name="offset">IR传感器当前环境温度偏差值</param>
		/// <returns></returns>
		public float getSpotTemp_para(Point point, float emiss, float dist, float offset)
		{
			return getSpotTemp_para(point.X, point.Y, emiss, dist, offset);
		}
		/// <summary>
		/// 以自定义的一组参数实时计算一个位置对应的温度数值
		/// </summary>
		/// <param name="x">x轴</param>
		/// <param name="y">y轴</param>
		/// <param name="emiss">发射率</param>
		/// <param name="dist">距离</param>
		/// <param name="offset">温漂</param>
		/// <returns>温度数值</returns>
		public float getSpotTemp_para(int x, int y, float emiss, float dist, float offset)
		{
			int ad;
			float returntemp = 0;
			if (adList != null)
			{
				ad = PointToAD(x, y);
				// Converts the stored AD at that pixel with the given parameters instead of the
				// file's own.
				returntemp = getSpotTemp_para(ad, emiss, dist, offset);
			}
			return returntemp;
		}
		/// <summary>
		/// 以自定义的一组参数实时计算一个ad值的对应的温度数值
		/// </summary>
		/// <param name="ad">AD数值</param>
		/// <param name="emiss">发射率</param>
		/// <param name="dist">距离</param>
		/// <param name="offset">温漂</param>
		/// <returns>温度值</returns>
		public float getSpotTemp_para(int ad, float emiss, float dist, float offset)
		{
			float returntemp = 0;
			if (fileHandle != 0)
				returntemp = FPGAFuntionClass.getSpotTemp_para(fileHandle, ad, emiss, dist, offset);
			return returntemp;
		}
		/// <summary>
		/// 根据当前光标的位置求出对应的温度数据
		/// </summary>
		/// <param name="point">光标位置</param>
		/// <returns></returns>
		public float getPointTemp(Point point)
		{
			return getPointTemp(point.X, point.Y);
		}
		#endregion

		#region 温度与AD转换的方法
		/// <summary>
		/// 温度值转换为AD数值
		/// </summary>
		/// <param name="temp"></param>
		/// <returns></returns>
		public int TempToAD(float temp)
		{
            // SetLevel_Span, TempToColorIndex and the isotherm thresholds in AdToBmp all go
            // through this native conversion.
            return FPGAFuntionClass.getAD(fileHandle, temp);
		}
		/// <summary>
		/// 将位置转换为AD数值
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public int PointToAD(int x, int y)
		{
			// Clamps the row-major address rather than x and y separately, so an x past the width
			// lands on the next row. Example with width 160: (170, 0) gives address 170, which is
			// the pixel at (10, 1). Addresses past the last pixel clamp to that pixel.
			int ADaddr = y * headdata.IR_Width + x;
			if (ADaddr >= headdata.IR_Width * headdata.IR_Height)
			{
				ADaddr = headdata.IR_Width * headdata.IR_Height - 1;
			}
			else if (ADaddr < 0)
			{
				ADaddr = 0;
			}
			// Before the first render adList is empty, so every position reads AD 0.
			if (ADaddr < adList.Count)
				return adList[ADaddr];
			else return 0;
		}
		/// <summary>
		/// 将位置转换为AD数值
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public int PointToAD(Point point)
		{
			return PointToAD(point.X, point.Y);
		}
		#endregion

		#region 图像保存与转换的方法
		/// <summary>
		/// 保存方法
		/// </summary>
		/// <param name="_fileName">目标文件名</param>
		/// <returns></returns>
		public int SaveAs(string _fileName, Bitmap bmp, byte[] userBytes, int imagetype)
		{
			int returnvalue = 0;
			// With no bitmap given, the rendered IR image is saved, and the type is forced to 0 so
			// the IR sizing rules apply.
			if (bmp == null)
			{
				bmp = irImage;
				imagetype = 0;
			}
			if (bmp != null)
			{
				int imagewidth, imageheight;
				double d1, d2, d3;
				// The first else below pairs with the inner size check and the second with the
				// imagetype test. Types other than 0 and 3 therefore take the visible-light image
				// size.
				if (imagetype == 0 || imagetype == 3)
					if (headdata.SaveAs_JPEG_Width != 0 && headdata.SaveAs_JPEG_Height != 0
						&& headdata.SaveAs_JPEG_Width != 65535 && headdata.SaveAs_JPEG_Height != 65535)
					{
						// The header's save size is used unless either dimension is 0 or 65535.
						imagewidth = headdata.SaveAs_JPEG_Width;
						imageheight = headdata.SaveAs_JPEG_Height;
					}
					else
					{
						// Otherwise the image size is fitted to the IR aspect ratio using the
						// smaller scale. Example: Image 640x480 with IR 80x80 gives scales 8 and
						// 6, so the scale is 6 and the size 480x480.
						imagewidth = headdata.Image_Width;
						imageheight = headdata.Image_Height;
						d1 = imagewidth * 1.0 / headdata.IR_Width;
						d2 = imageheight * 1.0 / headdata.IR_Height;
						if (d1 != d2)
						{
							d3 = Math.Min(d1, d2);
							imagewidth = (int)(headdata.IR_Width * d3);
							imageheight = (int)(headdata.IR_Height * d3);
						}
						// An 80x80 result is enlarged eight times to 640x640. A 32x31 IR frame
						// becomes 640x620 regardless of the computed size.
						if (imagewidth == 80 && imageheight == 80)
						{
							imagewidth = imagewidth * 8;
							imageheight = imageheight * 8;
						}
						else if (headdata.IR_Width == 32 && headdata.IR_Height == 31)
						{
							imagewidth = headdata.IR_Width * 20;
							imageheight = headdata.IR_Height * 20;

						}
					}
				else
				{
					imagewidth = visibleImage.Width;
					imageheight = visibleImage.Height;
				}
				// Any width below 200 is then tripled in both directions.
				if (imagewidth < 200)
				{
					imagewidth *= 3;
					imageheight *= 3;
				}
				// The resized copy is the bitmap that gets encoded. It is disposed at the end,
				// leaving irImage and the caller's bitmap untouched.
				bmp = new Bitmap(bmp, imagewidth, imageheight);

				byte[] picbytes = Bitmap2Bytes(bmp);
				if (picbytes.Length > 0)
				{
					// A read-only target is made writable so that the native save can overwrite
					// it.
					if (File.Exists(_fileName))
					{
						FileAttributes attributes = File.GetAttributes(_fileName);
						if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
						{
							File.SetAttributes(_fileName, FileAttributes.Normal);
						}
					}
					// When there are no user bytes, an empty array with length 0 is passed
					// instead.
					if (userBytes != null)
					{
						returnvalue = FPGAFuntionClass.saveas(fileHandle, _fileName, picbytes, picbytes.Length, userBytes, userBytes.Length);
					}
					else
						returnvalue = FPGAFuntionClass.saveas(fileHandle, _fileName, picbytes, picbytes.Length, new Byte[0], 0);

				}
				bmp.Dispose();
			}
			// Returns 0 when there is nothing to save or the encoding is empty; otherwise returns
			// the native saveas result.
			return returnvalue;
		}
		/// <summary>
		/// 关闭IR图像对象
		/// </summary>
		/// <returns>关闭IR文件FPGA是否处理成功</returns>
		public int CloseImage()
		{
			int result = -1;
			// Returns -1 when no file is open; otherwise returns the native close result.
			if (fileHandle != 0)
			{
				result = FPGAFuntionClass.FPGA_close(fileHandle);
				// Resetting the handle to 0 makes the guarded temperature lookups return 0 until
				// the next OpenImage.
				fileHandle = 0;
				if (irImage != null) irImage.Dispose();
				if (visibleImage != null) visibleImage.Dispose();
				irImage = null; visibleImage = null;
			}
			return result;
		}
		/// <summary>
		/// 将位图转换为数据流
		/// </summary>
		/// <param name="bmp">图像对象</param>
		/// <returns>图像数据流</returns>
		private byte[] Bitmap2Bytes(Bitmap bmp)
		{
			MemoryStream ms = new MemoryStream();
			// Encodes the bitmap as JPEG into memory and returns the bytes.
			bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
			byte[] bt = ms.ToArray();
			ms.Close();
			return bt;
		}
		#endregion
	}
}
