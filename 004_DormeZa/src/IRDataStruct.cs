using System;
using System.Runtime.InteropServices;

namespace DormeZa
{
    /// <summary>
    /// 体温数据结构的定义
    /// </summary>
    public class IRDataStruct
    {
        /// <summary>
        /// 低温点校正表
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Low_Biaoding_t
        {
            /// <summary>
            /// 温度
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=20)]
            public ushort[] temper;

            /// <summary>
            /// AD值
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public ushort[] AD;
        }

        /// <summary>
        /// 高温校正数据表
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct High_Biaoding_t
        {
            /// <summary>
            /// 温度
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public ushort[] temper;
            /// <summary>
            /// A值
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public ushort[] AD;
        }

        /// <summary>
        /// 红外基本信息
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IrBaseInfo_t
        {
            /// <summary>
            /// 6002
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] ir_Flag;
            /// <summary>
            /// 保留
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public char[] ir_Parm;
            /// <summary>
            /// 测温值偏移
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public char[] ir_Reserved; /* ir_Reserved[2:op_OffValue] 偏移量 ir_Reserved[1:op_IsShow] 显示参数 ir_Reserved[0]:"3":Y模式 "6":WK模式 "9":可调WK模式*/
            /// <summary>
            /// 厂商名称
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] ir_Producer;
            /// <summary>
            /// 生产日期
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] ir_Product_Date;
            /// <summary>
            /// 体温计序列号
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] ir_Serial_Num;
            /// <summary>
            /// 软件或固件版本
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] ir_Version;
            /// <summary>
            /// 体温计拍摄时采用的照片分辨率宽度
            /// </summary>
            public ushort ir_Image_Width;
            /// <summary>
            /// 体温计拍摄时采用的照片分辨率高度
            /// </summary>
            public ushort ir_Image_Height;
            /// <summary>
            /// 红外端口原始分辨率宽度
            /// </summary>
            public ushort ir_Width;
            /// <summary>
            /// 红外端口原始分辨率高度
            /// </summary>
            public ushort ir_Height;
            /// <summary>
            /// 保留 0x8006文件标志
            /// </summary>
            public ushort ir_FileType;
            /// <summary>
            /// 下面都是红外裸数据
            /// </summary>
            public ushort ir_TypeNum;
            /// <summary>
            /// JPEG数据宽度
            /// </summary>
            public ushort ir_SaveAs_JPEG_Width;
            /// <summary>
            /// JPEG数据高度
            /// </summary>
            public ushort ir_SaveAs_JPEG_Height;
            /// <summary>
            /// 红外拉伸倍数
            /// </summary>
            public ushort ir_Mix_IR_ZOOM;
            /// <summary>
            /// 照片拉伸倍数
            /// </summary>
            public ushort ir_Mix_Visible_ZOOM;
            /// <summary>
            /// 红外水平偏移量
            /// </summary>
            public ushort ir_Mix_IR_Hor_Offset;
            /// <summary>
            /// 红外垂直偏移量
            /// </summary>
            public ushort ir_Mix_IR_Ver_Offset;
            /// <summary>
            /// 照片水平偏移量
            /// </summary>
            public ushort ir_Mix_Visible_Hor_Offset;
            /// <summary>
            /// 照片垂直偏移量
            /// </summary>
            public ushort ir_Mix_Visible_Ver_Offset;
            /// <summary>
            /// 保留 距离
            /// </summary>
            public ushort ir_Dist;
            /// <summary>
            /// 保留 环境温度
            /// </summary>
            public ushort ir_Env;
            /// <summary>
            /// 保留 湿度
            /// </summary>
            public ushort ir_Humid;
            /// <summary>
            /// 保留 体温计型号
            /// </summary>
            public byte meter_type;
            /// <summary>
            /// 备用字段
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
            public byte[] ir_Reserved5;
        }

        /// <summary>
        /// 红外实时数据
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IrRealtimeInfoBase
        {
            /// <summary>
            /// 修正
            /// </summary>
            public byte Modify;
            /// <summary>
            /// 温度显示区间 H/L
            /// </summary>
            public byte Range;
            /// <summary>
            /// 单位 ℃/℉
            /// </summary>
            public byte Unit;
            /// <summary>
            /// 辐射率 10~100%
            /// </summary>
            public byte Ess;
            /// <summary>
            /// 保留
            /// </summary>
            public byte Modify2;
            /// <summary>
            /// 色带
            /// </summary>
            public byte ColorIndex;
            /// <summary>
            /// 反应速度 LOW/MID/QUICK
            /// </summary>
            public ushort FPGA_Level;
            /// <summary>
            /// 保留
            /// </summary>
            public ushort FPGA_Span;
            /// <summary>
            /// 前温度传感器温度
            /// </summary>
            public ushort Sensor1_Temp;
            /// <summary>
            /// 后温度传感器温度
            /// </summary>
            public ushort Sensor2_Temp;
            /// <summary>
            /// 鼻腔补偿温度
            /// </summary>
            public ushort Ref_Temp;
            /// <summary>
            /// 温度补偿 0x0000~0xffef
            /// </summary>
            public ushort Offset_Temp;
            /// <summary>
            /// 干净黑体AD值 0x0000~0x2bf0
            /// </summary>
            public ushort DeltaAD;
            /// <summary>
            /// 鼻腔测温值温度 0x0000~0xffef
            /// </summary>
            public ushort Tsensor;
            /// <summary>
            /// 红外最低点温度
            /// </summary>
            public ushort Min_temp;
            /// <summary>
            /// 红外最高点温度
            /// </summary>
            public ushort Max_temp;
            /// <summary>
            /// 保留
            /// </summary>
            public int Time;
            /// <summary>
            /// 临停时间
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public byte[] ParmReserved;
        }

        /// <summary>
        /// 全部数据
        /// </summary>
        public struct IRData
        {
            /// <summary>
            /// 基本信息
            /// </summary>
            public IrBaseInfo_t IrBaseInfo;
            /// <summary>
            /// 低温点校正数据
            /// </summary>
            public Low_Biaoding_t Low_Biaoding;
            /// <summary>
            /// 高温点校正数据
            /// </summary>
            public High_Biaoding_t High_Biaoding;
            /// <summary>
            /// 实时数据
            /// </summary>
            public IrRealtimeInfoBase irRealtimeInfo;
        }
    }
}
