/*
 * Formats Celsius readings as text in Celsius, Fahrenheit or Kelvin, converts between those units,
 * and declares bindings to the native FPGA_CalcTemp_List.dll along with plain structs for
 * measurement shapes and user data. Native calls share one handle: FPGA_open returns it, the other
 * functions take it, and FPGA_close releases it. getSpotTemp turns a raw AD value into a
 * temperature and getAD goes the other way.
 */
using System;
using System.Media;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using IRMeterLibrary.IRObject;



namespace IRMeterLibrary
{
	#region ㄧ般函式
	/// <summary>
	/// 温度单位，数值与IRImageView.TempType一致
	/// </summary>
	public enum TempUnit : int
	{
		Centigrade = 0,
		Fahrenheit = 1,
		Kelvin = 2
	}
	public class IR_Tools
	{
		public IR_Tools()
		{ 
			}

		/// <summary>
		/// The temp argument is always in Celsius, and type picks the output unit by the TempUnit
		/// values. Any other value, including 0, falls to the default Celsius case. For example, 25
		/// with type 1 gives 32 + 45 = 77, which prints as "77.0°F". F1 formatting follows the
		/// current culture's decimal separator.
		/// </summary>
		public static string TempToString(float temp, int type)
		{
			string strTemp="";
			switch(type)
			{
				case (int)TempUnit.Fahrenheit:{strTemp=string.Format("{0}°F", CentigradeToFahrenheit(temp).ToString("F1"));break;}
				case (int)TempUnit.Kelvin:{strTemp=string.Format("{0}K", CentigradeToKelvin(temp).ToString("F1"));break;}
				default:{strTemp=string.Format("{0}°C",temp.ToString("F1"));break;}
			}

			return strTemp;
		}

		
		//Temp(°C) to °F
		public static float CentigradeToFahrenheit(float temp)
		{
			// The arithmetic runs in double and is then narrowed to float, so 100 gives 212.
			float tempF=(float)(32 + temp*1.8);
			return tempF;
		}
		//Temp(°C) to K
		public static float CentigradeToKelvin(float temp)
		{
			// 0 gives 273.15, rounded to the nearest float.
			float tempK=(float)(temp + 273.15);
			return tempK;
		}
		//Temp(K) to °C
		public static float KelvinToCentigrade(float temp)
		{
			float tempC=(float)(temp - 273.15);
			return tempC;
		}
		//Temp(°F) to °C
		public static float FahrenheitToCentigrade(float temp)
		{
			// Inverse of CentigradeToFahrenheit, so 212 gives (212 - 32) / 1.8 = 100.
			float tempC=(float)((temp-32)/1.8);
			return tempC;
		}


	}//end IR_Tools
	#endregion
	
	#region 透過FPGA_CalcTemp_List.dll與C檔連結 
	public static class FPGAFuntionClass
	{
		/// <summary>
		/// The returned handle is the first argument of every other native call here until it is
		/// passed to FPGA_close.
		/// </summary>
		[DllImport("FPGA_CalcTemp_List.dll", EntryPoint="FPGA_open")]	
		public static extern System.UInt32 FPGA_open ( string _fileName );
        [DllImport("FPGA_CalcTemp_List.dll", EntryPoint = "FPGA_close")]
        public static extern int FPGA_close(uint fileHandle);
		[DllImport("FPGA_CalcTemp_List.dll", EntryPoint="getSpotTemp")]	
		public static extern float getSpotTemp (UInt32 fileHandle ,int _ad );

		[DllImport("FPGA_CalcTemp_List.dll", EntryPoint="getAD")]	
		public static extern System.UInt16 getAD (UInt32 fileHandle, float _temp);

		[DllImport("FPGA_CalcTemp_List.dll", EntryPoint="getIRParaSetup")]	
		public static extern IR160struct._IR_Para_Setup getIRParaSetup (UInt32 fileHandle);

		[DllImport("FPGA_CalcTemp_List.dll", EntryPoint="setIRParaSetup")]	
		public static extern void setIRParaSetup (UInt32 fileHandle, IR160struct._IR_Para_Setup _paraSetup);

        [DllImport("FPGA_CalcTemp_List.dll", EntryPoint = "saveas")]
        public static extern int saveas(uint fileHandle, string _fileName, byte[] jpegData, int jpegLength,byte[] userData, int userLength);

		[DllImport("FPGA_CalcTemp_List.dll", EntryPoint="getSpotTemp_para")]	
		public static extern float getSpotTemp_para (UInt32 fileHandle ,int _ad, float emiss , float dist, float offset);



	}// END FPGA_Funtion
	#endregion
}

#region 封裝FPGA設定資料

namespace IRMeterLibrary.IRObject
{
	/// <summary>
	/// Show flags are bytes, and MaxTemp, MinTemp and AvgTemp hold the measured results for the
	/// line.
	/// </summary>
	public struct IR_Line_Struct
	{
		public ushort ID;
		public ushort Lock;
		public float StartPointX;
		public float StartPointY;
		public float EndPointX;
		public float EndPointY;
		public byte ShowMax;
		public byte ShowMin;
		public byte ShowAvg;
		public byte ShowMark;
		public float MaxTemp;
		public float MinTemp;
		public float AvgTemp;
		public int Eess;
		public float Dist;
		public int Offset;

	}

	public struct IR_PointToPoint_Struct
	{
		

		public ushort ID;
		public ushort Lock;
		public float StartPointX;
		public float StartPointY;
		public float EndPointX;
		public float EndPointY;
		public byte showPointA;
		public byte showPointB;
		public byte showDelta;
		public byte ShowMark;
		public float PointATemp;
		public float PointBTemp;
		public float DeltaTemp;
		public int Eess;
		public float Dist;
		public int Offset;
	}


	/// <summary>
	/// Unlike the other shapes, Lock here is a byte, so field sizes and offsets differ from theirs.
	/// </summary>
	public struct IR_Point_Struct
	{	

		public ushort ID;
		public byte Lock;
		public byte ShowPoint;
		public float PointX;
		public float PointY;
		public float Temp;
		public int Eess;
		public float Dist;
		public int Offset;
	}


	public struct IR_Rect_Struct
	{
		
		public ushort ID; 
		public ushort Lock; 
		public float Left; 
		public float Top; 
		public float Right; 
		public float Bottom;
		public byte ShowMax; 
		public byte ShowMin; 
		public byte ShowAvg; 
		public byte ShowMark; 
		public float MaxTemp; 
		public float MinTemp; 
		public float AvgTemp;
		public int Eess;
		public float Dist;
		public int Offset;
	}

	//紅外線函示
	public struct IR_UserBasic_Struct
	{
		public Int32 Count;
		public Int32 pointer;
		public UInt16 UserColor;
		public UInt16 UserImageType;
		public Int32 UserLevel;
		public Int32 UserSpan;
		public float MaxTemp;
		public float MinTemp;
		public Int16 VersionCode;
		public byte ShowMax;
		public byte ShowMin;
		public float IrUserOffsetX;
		public float IrUserOffsetY;
		public Int16 ShowDataType;
		public Int16 Reserved;
	}

	public struct IR_User_Struct
	{
		public byte Type;
		public byte Count;
		public byte reserved1;
		public byte reserved2;
		public Int32 Size;
		public Int32 pointer;
		public Int32 reserved;
	}


	/// <summary>
	/// Zero means no source has been read.
	/// </summary>
	public enum ReadType : int
	{
		None=0,
		Jpeg=1,
		Hir=2
	}
}
#endregion
