/*
 * Declares fixed-layout structs that mirror the camera's binary records. They cover per-spot,
 * per-line and per-area measurement settings and results, an image header with isotherm, alarm and
 * sensor correction fields, float measurement parameters, a typed data entry and the file header.
 * None of them has logic. Each relies on sequential marshaling, so field order, field types and
 * SizeConst values set every byte offset and must match the binary format exactly. With no
 * explicit CharSet, char fields marshal as single ANSI bytes, and every offset worked out below
 * depends on that.
 */
using System;
using System.Runtime.InteropServices;

namespace IRMeterLibrary
{
    /// <summary>
    /// Only a container for the nested structs; it holds no state.
    /// </summary>
    public class IR160struct
    {
        /// <summary>
        /// Marshals to 32 bytes. The two one-byte chars come first, then six Int16 values ending at
        /// offset 14, Humid and Modify at 14 and 15, two Int16 at 16 and 18, and the 12-byte
        /// reserved tail. Every Int16 lands on an even offset, so no padding is inserted.
        /// </summary>
        public struct Line_Para
        {
            public char Opened_Flag; //适配标识  
            public char Emiss; //发射率  
            public Int16 Row; //开始测温行  
            public Int16 Column; //开始测温的点  
            public Int16 AD_Value; //线点的AD值  
            public Int16 Temp; //平均温度  
            public Int16 Dist; //测量距离  
            public Int16 Env; //环境温度  
            public char Humid; //相对湿度  
            public char Modify; //修改数据  
            public Int16 Ref_Temp; //环境反射温度  
            public Int16 Offset_Temp; //自定义的偏移温度  
            /// <summary>
            /// ByValArray makes the reserved field an inline 12-element block rather than a
            /// reference, so the struct size does not depend on the array instance.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            private char[] Reserved;
        }
        /// <summary>
        /// Same layout as Line_Para, with Posx and Posy in place of Row and Column, so it also
        /// marshals to 32 bytes.
        /// </summary>
        public struct Spot_Para
        {
            public char Opened_Flag; //适配标识  
            public char Emiss; //发射率  
            public Int16 Posx; //点位x坐标  
            public Int16 Posy; //点位y坐标  
            public Int16 AD_Value; //AD值  
            public Int16 Temp; //温度值  
            public Int16 Dist; //测量距离  
            public Int16 Env; //环境温度  
            public char Humid; //相对湿度  
            public char Modify; //修改数据  
            public Int16 Ref_Temp; //环境反射温度  
            public Int16 Offset_Temp; //自定义的偏移温度  
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            private char[] Reserved;
        }
        /// <summary>
        /// Has no reserved tail yet still totals 32 bytes. Two chars are followed by twelve Int16
        /// values ending at offset 26, two chars at 26 and 27, and two Int16 at 28 and 30.
        /// </summary>
        public struct Area_Para
        {
            public char Opened_Flag; //适配标识  
            public char Emiss; //发射率  
            public Int16 Posx1; //区域左上角坐标x  
            public Int16 Posy1; //区域左上角坐标y  
            public Int16 Posx2; //区域右下角坐标x  
            public Int16 Posy2; //区域右下角坐标y  
            public Int16 Max_Temp; //区域内最高温  
            public Int16 Max_AD; //区域内最高AD  
            public Int16 Min_Temp; //区域内最低温  
            public Int16 Min_AD; //区域内最低AD  
            public Int16 Averg_Temp; //区域内平均温  
            public Int16 Averg_AD; //区域内平均AD  
            public Int16 Dist; //测量距离  
            public Int16 Env; //环境温度  
            public char Humid; //相对湿度  
            public char Modify; //修改数据  
            public Int16 Ref_Temp; //环境反射温度  
            public Int16 Offset_Temp; //自定义的偏移温度  
        }

        /// <summary>
        /// The four leading char arrays are inline blocks of 16, 16, 2 and 2 bytes, so SaturColor
        /// starts at offset 36. Single-byte fields come in pairs (SaturColor and Emiss, Humid and
        /// Modify, Temp_Range and ISO0_Color, ISO1_Color and Alarm_Switch), so every ushort falls
        /// on an even offset without padding. Adding or removing one byte field would shift every
        /// later offset.
        /// </summary>
        public struct IR_Header_t
        {
            // 光标测量，从Spot到ISO1_Color为测量光标参数
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] Spot; // 光点
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] Area; // 面
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public char[] Line; // 线
            //等温线参数
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public char[] ISO; // 等温线 
            public char SaturColor;//饱和区着色
            //共用部分 发射率，距离，偏移
            public byte Emiss; // 发射率
            public ushort Dist;    // 距离
            public ushort Env;  // 环境温度
            public byte Humid;  // 相对湿度
            public byte Modify; // 需要修正
            public ushort Ref_Temp;  // 环境反射温度
            public ushort Offset_Temp;   // 偏移参数 
            public ushort Level_Temp;  // 亮度 AD值
            public ushort Span_Temp;   // 对比度AD值
            public ushort Max_Temp; //图像的最高温度   
            public ushort Min_Temp; //图像的最低温度   
            public ushort Camera_Lens; // 镜头焦距  
            public char Temp_Range; // 测温范围 //70 表示-40~80 商规 //150 表示  
                                    // -40~120 另一型号  
            public char ISO0_Color; // 低温区间显示的颜色  
            public ushort ISO0_Type;   // 低温值是相对还是绝对温度  
            public ushort ISO0_Level;  // 伪彩等温线 低温级别
            public ushort ISO0_Width;  // 伪彩等温线 低温区域宽度
            public ushort ISO1_Type;   // 高温值是相对还是绝对温度  
            public ushort ISO1_Level;  // 伪彩等温线 高温级别
            public ushort ISO1_Width;  // 伪彩等温线 高温区域宽度
            public char ISO1_Color; // 高温区间显示的颜色  
            public char Alarm_Switch; //  4.3(G)/7.8(M) new 报警设置开关和模式
            public ushort Alarm_Temp;  //  4.3(G)/7.8(M) new 报警温度
            public ushort Alarm_Color; //  4.3(G)/7.8(M) new 报警颜色设置
            public ushort Color;       // 彩色范围
            public ushort FPGA_Level;  // FPGA实际使用的数值 不要随意修改
            public ushort FPGA_Span;   // FPGA实际使用的数值 不要随意修改
            // 增加三个修正温度用于实时修正操作
            public ushort Sensor1_Temp;   //   RJ45/485 Field/- new 第一个探头的实时修正温度
            public ushort Sensor2_Temp;   //   RJ45/485 Field/- new 第二个探头的实时修正温度
            public ushort Sensor3_Temp;   //   RJ45/485 Field/- new 第三个探头的实时修正温度
            public ushort SensorModify;   //   RJ45/485 Field/- new 实时修正温度开关 对高17bit置位为有效 对高18置位为进入透过率为0.5的OE模式
            public ushort DeltaAD; // 客户不再关注绝对温度请使用DeltaAD得到环境温度
            public ushort Second; // 存储时间
            public ushort Image_zoom;   // 图片缩放倍数
            /// <summary>
            /// The 159-element reserved block starts at offset 98 and ends on an odd offset. The
            /// marshaler therefore pads one byte at the end to keep the struct size a multiple of
            /// its two-byte alignment.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 159)]
            private char[] reserved; // 预留
        };

        /// <summary>
        /// Holds only float fields, so the CharSet setting has no effect on layout. Eight four-byte
        /// floats give 32 bytes, and the last two are spare slots.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct _IR_Para_Setup
        {
            // 发射率
            public float Emiss;
            // 环境温度
            public float Env;
            // 相对湿度
            public float Humid;
            // 反射率
            public float Reflec;
            // 距离
            public float Dist;
            // 偏移温度
            public float Offset;
            public float reserved_1;
            public float reserved_2;
        };

        /// <summary>
        /// Four consecutive ints, 16 bytes with no padding.
        /// </summary>
        public struct Type_Data_t
        {
            public int type;
            public int pointer;
            public int length;
            public int reserved;
        };

        /// <summary>
        /// Marshals to 160 bytes: the 8-byte Flag, Length at 8, five 16-byte ANSI string fields
        /// from 12 to 92, seven Int16 values to 106, two ushorts to 110, four bytes to 114, eight
        /// two-byte values to 130, and the 30-byte reserved tail. Each ByValTStr field keeps at
        /// most 15 characters, because the last position holds the terminating null.
        /// </summary>
        public struct File_Para_t
        {
            // 文件标志 ”IRA ”(3字节) + 版本(1字节) + 文件头长度(4字节)
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] Flag;
            // 文件头长度
            public Int32 Length;
            // 生产厂商
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Producer;
            // 生产日期(年/月/日)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Product_Date;
            // 序列号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Serial_Num;
            // 版本号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Version;
            // 图片保存时间
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Save_Time;
            // 图像宽度
            public Int16 Image_Width;
            // 图像高度
            public Int16 Image_Height;
            // 额外行数
            public Int16 Addition_Width;
            // 额外列数
            public Int16 Addition_Height;
            // 红外数据宽度
            public Int16 IR_Width;
            // 红外数据高度
            public Int16 IR_Height;
            // 图像类型 1=可见光 2= 红外 3= 老式融合 4= 新式融合 0=自动
            public Int16 File_Type;
            public ushort TypeNum; // 添加文件数据个数
            public ushort TimeStampEnable; // 客户不再关注时间使能
            /// <summary>
            /// The four byte fields fill offsets 110 to 113, so SaveAs_JPEG_Width starts on an even
            /// offset without padding.
            /// </summary>
            public byte temp_unit; // 文本数据温度模式保存
            public byte image_zoom;  // 本地图片保存放大倍率
            public byte date_formate; // 保存文件数据抬头时间格式
            public byte Reserved1; // 预留
            public ushort SaveAs_JPEG_Width; //jpeg格式单次截图宽度
            public ushort SaveAs_JPEG_Height; // jpeg格式单次截图高度
            public ushort Mix_IR_Zoom; // 融合压缩比
            public ushort Mix_Visible_Zoom; // 融合压缩比
            public Int16 Mix_IR_Hor_Offset; // 融合压缩偏移
            public Int16 Mix_IR_Ver_Offset; // 融合压缩偏移
            public Int16 Mix_Visible_Hor_Offset; // 融合压缩偏移
            public Int16 Mix_Visible_Ver_Offset; // 融合压缩偏移
            /// <summary>
            /// Fills the header out to exactly 160 bytes, a multiple of the four-byte alignment set
            /// by Length.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public byte[] reserved; // 预留
        };
    };
}
