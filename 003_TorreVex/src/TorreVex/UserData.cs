/*
 * Declares the plain data types of an infrared imaging program: enums for drawing tools, hit-test
 * areas, export formats, cursors and selected object kinds, plus structs for measurement points,
 * lines and rectangles. The sequential-layout structs with MarshalAs attributes are shaped for
 * copying to and from unmanaged memory. The u-prefixed structs and BaseInfo carry measurement
 * records without marshaling attributes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TorreVex
{
    /// <summary>
    /// None is listed last but set to 0, so default(DrawType) is None, and the rest count up from
    /// 1: DrawPoint=1, DrawLine=2, DrawRect=3.
    /// </summary>
    public enum DrawType
    {
        DrawPoint = 1,
        DrawLine,
        DrawRect,
        None = 0
    }

    /// <summary>
    /// Values after None increase implicitly, so Move=1, Point1 to Point4 are 2 to 5, and
    /// PointRecLeft to PointRecBottom are 6 to 9.
    /// </summary>
    public enum AreaType
    {
        None=0,
        Move,
        Point1,
        Point2,
        Point3,
        Point4,
        PointRecLeft,
        PointRecRight,
        PointRecTop,
        PointRecBottom
    }

    public enum FileType
    {
        PDF,
        RTF,
        XLS
    }

    public enum CursorType	
    {
        Cross = 0, 
        Arrow = 1,
        SizeAll= 2, 
        SizeNS = 3,
        SizeWE = 4, 
        SizeNESW = 5,
        SizeNWSE= 6
    }

    /// <summary>
    /// Field order is the memory order. The ByValArray arrays are laid out inline with fixed
    /// lengths of 10, 4 and 4. An array of a different length set on the managed side fails when
    /// marshaled to unmanaged memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct IrRealtimeData
    {
        public byte Unit;
        public byte ImageMode;
        public byte Zoom;
        public byte ColorIndex;

        public sPoint CenterTemp;
        public sPoint MaxTemp;
        public sPoint MinTemp;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public sPoint[] Point;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public sLine[] Line;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public sRect[] Rect;
    }

    /// <summary>
    /// With no CharSet given, each char marshals as one ANSI byte. The unmanaged size is then
    /// 2+2+4+1+1 = 10, padded to 12 for float alignment.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct sPoint
    {
        public ushort X;
        public ushort Y;
        public float Temp;
        public char ID;
        public char Reseved;
    }

    /// <summary>
    /// Unmanaged size is 2+2+4+2+2+4+4+1+1 = 22 bytes, padded to 24 for four-byte alignment. sRect
    /// has the same layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct sLine
    {
        public ushort MaxTempX;
        public ushort MaxTempY;
        public float MaxTemp;
        public ushort MinTempX;
        public ushort MinTempY;
        public float MinTemp;
        public float AvgTemp;

        public char ID;
        public char Reseved;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct sRect
    {
        public ushort MaxTempX;
        public ushort MaxTempY;
        public float MaxTemp;
        public ushort MinTempX;
        public ushort MinTempY;
        public float MinTemp;
        public float AvgTemp;

        public char ID;
        public char Reseved;
    }

    /// <summary>
    /// 用户数据中的波谱数据
    /// </summary>
    public struct UserData                              // Total 16 Bytes
    {
        public byte Type;							    // 0 - int, 1 - float, 2 - char
        public byte Count;							    // Max return 250 Items
        public byte reserved1;
        public byte reserved2;
        public int Size;							    // Per Item Size
        public int pointer;							    // memory pointer (to return)
        public int reserved;							    // seconds field
    }


    public struct BaseInfo
    {
        public int Count;
        public int point;
        public short usercolor;
        public short userimagetype;
        public int userLevel;
        public int userSpan;
        public float MaxTemp;
        public float MinTemp;
        public short versionCode;
        public byte ShowMax;
        public byte ShowMin;
        public float IrUserOffsetX;
        public float IrUserOffsetY;
    }

    /// <summary>
    /// 红外图谱库中通用的点数据
    /// </summary>
    public struct uPoint
    {
        public short id;            // 编号
        public byte Lock;
        public byte showPoint;
        public float pointX;
        public float pointY;
        public float Temp;
        public int Eess;            // emiss 发射率
        public float Dist;            // dist
        /// <summary>
        /// Unlike the other fields, this holds a position within the data rather than a value
        /// itself.
        /// </summary>
        public int Offset;          // （temprefl， 反射温度）数据中的偏移量
    };

    /// <summary>
    /// 红外图谱库中通用的矩形数据
    /// </summary>
    public struct uRect
    {
        public short id;            // 编号
        public short Lock;
        public float left;
        public float top;
        public float right;
        public float bottom;
        public byte showMax;
        public byte showMin;
        public byte showAvg;
        public byte showMark;
        public float Maxtemp;
        public float Mintemp;
        public float Avgtemp;
        public int Eess;            // emiss 发射率
        public float Dist;            // dist
    }

    /// <summary>
    /// 红外图谱库中通用的线数据
    /// </summary>
    public struct uLine
    {
        public short id;            // 编号
        public short Lock;
        public float startPointX;
        public float startPointY;
        public float endPointX;
        public float endPointY;
        public byte showMax;
        public byte showMin;
        public byte showAvg;
        public byte showMark;
        public float Maxtemp;
        public float Mintemp;
        public float Avgtemp;
        public int Eess;            // emiss 发射率
        public float Dist;            // dist
        public int Offset;						// （temprefl， 反射温度）数据中的偏移量
    }

    /// <summary>
    /// Values are implicit: PointType=0, LineType=1, RectType=2.
    /// </summary>
    public enum ObjType   // 选中的是什么东西
    {
        PointType,
        LineType,
        RectType
    }

    /// <summary>
    /// Implementers receive the command-line arguments as a list of strings and return a bool.
    /// </summary>
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }
}
