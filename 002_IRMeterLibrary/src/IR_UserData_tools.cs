/*
 * Converts a user's saved marker overlay between object lists and a single byte block, in both
 * directions. The block starts with a four-byte length of the basic struct, followed by the basic
 * struct itself. Its Count and pointer tell the reader how many section headers follow and where
 * they start. Each section header gives a marker type, item count, item size and the absolute
 * offset of its packed items. Both directions go through Marshal. The reader copes with stored
 * structs shorter or longer than the current types by zero-filling or truncating. Any out-of-range
 * offset makes reading return null rather than a partial result.
 */
using IRMeterLibrary.IRObject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace IRMeterLibrary
{
    public class IR_UserData_tools
    {
        /// <summary>
        /// Unpacks the object into the five-argument overload; it dereferences userdata, so a null
        /// argument throws.
        /// </summary>
        public static byte[] UserObjToBytes(ReadUserIRObject userdata)
        {
            return UserObjToBytes(userdata.PointListData, userdata.LineListData, userdata.RectListData, userdata.PointToPointListData, userdata.IRBaseData);
        }
        // 对象转byte数组
        public static byte[] UserObjToBytes(List<IR_Point_Struct> pointObjList, List<IR_Line_Struct> lineObjList, List<IR_Rect_Struct> rectObjList, List<IR_PointToPoint_Struct> PtoPObjList, IR_UserBasic_Struct userbasic)
        {
            // Builds the block in three passes. First it sizes and types each non-empty section,
            // then it serializes every item into its own list, then it gives each header its
            // absolute offset while appending it. Headers and payloads both follow the fixed order
            // point, line, rect, point-to-point, with Type codes 0 to 3 matching the reader's
            // switch. A null list and an empty list both produce no header and no payload.
            List<byte> bytes = new List<byte>();//整个数据数组

            // Measured from the runtime type, so the prefix always equals the number of bytes
            // StructToBytes will emit for userbasic.
            int baseSize = IR_UserData_tools.StructSize(userbasic.GetType());
            // 添加 IR_UserBasic_Struct 的长度 这个是不变的
            byte[] basicSize = BitConverter.GetBytes(baseSize);
            bytes.AddRange(basicSize);

            // Counts non-empty sections; this becomes userbasic.Count, which the reader uses as
            // the number of headers to read.
            int segmentCount = 0;
            // 构建 IR_User_Struct 数据段头
            IR_User_Struct head_point = new IR_User_Struct();
            IR_User_Struct head_line = new IR_User_Struct();
            IR_User_Struct head_rect = new IR_User_Struct();
            IR_User_Struct head_pToP = new IR_User_Struct();

            // Running offset from the start of the output. It starts past the prefix and the basic
            // struct and grows by one header size per non-empty section, so after the four checks
            // it marks where the first payload begins; later it advances by payload lengths.
            // Example: with a 20-byte basic struct, 16-byte headers, two 12-byte points and one
            // 24-byte rect, headers start at 24, points at 56 and the rect at 80, and the block
            // ends at 104.
            int allIRHeadSize = baseSize + 4;  // 记录所有的数据段头的大小 
            // 构建 point 数据 IR_User_Struct头
            if (pointObjList != null && pointObjList.Count > 0)
            {
                segmentCount++;//添加数据段的数量
                head_point.Type = 0;
                // The count is stored as a byte, so a list longer than 255 wraps (300 becomes 44)
                // while all of its items are still written below.
                head_point.Count = (byte)pointObjList.Count;
                // The item size comes from the first element; all items in a list share that
                // struct type, so each occupies the same number of bytes.
                head_point.Size = IR_UserData_tools.StructSize(pointObjList[0].GetType());
                allIRHeadSize += StructSize(head_point.GetType());
            }
            // 构建 line 数据 IR_User_Struct头
            if (lineObjList != null && lineObjList.Count > 0)
            {
                segmentCount++;//添加数据段的数量
                head_line.Type = 1;
                head_line.Count = (byte)lineObjList.Count;
                head_line.Size = StructSize(lineObjList[0].GetType());

                allIRHeadSize += StructSize(head_line.GetType());
            }
            // 构建 rect 数据 IR_User_Struct头
            if (rectObjList != null && rectObjList.Count > 0)
            {
                segmentCount++;//添加数据段的数量
                head_rect.Type = 2;
                head_rect.Count = (byte)rectObjList.Count;
                head_rect.Size = StructSize(rectObjList[0].GetType());
                allIRHeadSize += StructSize(head_rect.GetType());
            }
            // 构建 pToP 数据 IR_User_Struct头
            if (PtoPObjList != null && PtoPObjList.Count > 0)
            {
                segmentCount++;//添加数据段的数量
                head_pToP.Type = 3;
                head_pToP.Count = (byte)PtoPObjList.Count;
                head_pToP.Size = IR_UserData_tools.StructSize(PtoPObjList[0].GetType());
                allIRHeadSize += StructSize(head_pToP.GetType());
            }

            // pointer is set to baseSize, which is relative to the end of the four-byte prefix;
            // the reader adds 4 to it to reach the first header.
            userbasic.Count = segmentCount;//添加数据段的数量
            userbasic.pointer = baseSize;//添加数据的头指针位置

            bytes.AddRange(IR_UserData_tools.StructToBytes(userbasic));//添加 IR_UserBasic_Struct

            // 构建各数据数组二进制
            List<byte> pointBytes = new List<byte>();
            List<byte> lineBytes = new List<byte>();
            List<byte> rectBytes = new List<byte>();
            List<byte> pToPBytes = new List<byte>();
            if (pointObjList != null && pointObjList.Count > 0)
            {
                foreach (IR_Point_Struct item in pointObjList)
                {
                    pointBytes.AddRange(IR_UserData_tools.StructToBytes(item));
                }
            }
            if (lineObjList != null && lineObjList.Count > 0)
            {
                foreach (IR_Line_Struct item in lineObjList)
                {
                    lineBytes.AddRange(IR_UserData_tools.StructToBytes(item));
                }
            }
            if (rectObjList != null && rectObjList.Count > 0)
            {
                foreach (IR_Rect_Struct item in rectObjList)
                {
                    rectBytes.AddRange(IR_UserData_tools.StructToBytes(item));
                }
            }
            if (PtoPObjList != null && PtoPObjList.Count > 0)
            {
                foreach (IR_PointToPoint_Struct item in PtoPObjList)
                {
                    pToPBytes.AddRange(IR_UserData_tools.StructToBytes(item));
                }
            }

            // 设置IR_User_Struct 四个结构体的指针值
            if (pointObjList != null && pointObjList.Count > 0)
            {
                // Unlike the basic pointer, each header pointer is absolute from the start of the
                // block, and the reader uses it without adding the prefix. The offset of the next
                // section needs this section's payload length, which is why the payloads are
                // serialized before any header is appended.
                head_point.pointer = allIRHeadSize;// 添加数据的头指针位置
                bytes.AddRange(IR_UserData_tools.StructToBytes(head_point));//添加 IR_User_Struct
                allIRHeadSize += pointBytes.Count;
            }
            if (lineObjList != null && lineObjList.Count > 0)
            {
                head_line.pointer = allIRHeadSize;// 添加数据的头指针位置
                bytes.AddRange(IR_UserData_tools.StructToBytes(head_line));//添加 IR_User_Struct
                allIRHeadSize += lineBytes.Count;
            }
            if (rectObjList != null && rectObjList.Count > 0)
            {
                head_rect.pointer = allIRHeadSize;// 添加数据的头指针位置
                bytes.AddRange(IR_UserData_tools.StructToBytes(head_rect));//添加 IR_User_Struct
                allIRHeadSize += rectBytes.Count;
            }
            if (PtoPObjList != null && PtoPObjList.Count > 0)
            {
                head_pToP.pointer = allIRHeadSize;// 添加数据的头指针位置
                bytes.AddRange(IR_UserData_tools.StructToBytes(head_pToP));//添加 IR_User_Struct
                allIRHeadSize += pToPBytes.Count;
            }

            // Payloads are appended in the same order as their headers, which is what makes the
            // offsets assigned above match the actual data positions.
            bytes.AddRange(pointBytes);
            bytes.AddRange(lineBytes);
            bytes.AddRange(rectBytes);
            bytes.AddRange(pToPBytes);
            return bytes.ToArray();
        }

        // 将byte数组转对象
        public static ReadUserIRObject BytesToUserObj(byte[] bytes)
        {
            // Returns null for null input, for input of four bytes or less, or when any region
            // falls outside the array. On success, all four lists are non-null, though possibly
            // empty.
            ReadUserIRObject obj = null;
            if (bytes != null && bytes.Length > 4)
            {
                int startIndex = 4;//第 0-3 位数据是 IR_UserBasic_Struct 结构体长度
                // 读取IR_UserBasic_Struct拷贝的字节长度
                int baseSize = BitConverter.ToInt32(bytes, 0);
                if (!IsInRange(bytes, startIndex, baseSize))
                {
                    return null;
                }

                // 读取IR_UserBasic_Struct结构体
                IR_UserBasic_Struct basic = new IR_UserBasic_Struct();
                basic = (IR_UserBasic_Struct)BytesToStruct(bytes, basic.GetType(), startIndex, baseSize);

                List<IR_Line_Struct> tempLineObjList = new List<IR_Line_Struct>();
                List<IR_Point_Struct> tempPointObjList = new List<IR_Point_Struct>();
                List<IR_Rect_Struct> tempRectObjList = new List<IR_Rect_Struct>();
                List<IR_PointToPoint_Struct> tempPToPObjList = new List<IR_PointToPoint_Struct>();

                // A Count of zero or below reads no headers and yields empty lists.
                for (int i = 0; i < basic.Count; i++)
                {
                    IR_User_Struct head = new IR_User_Struct();
                    int headSize = IR_UserData_tools.StructSize(head.GetType());
                    // Header i sits at basic.pointer, plus the four-byte prefix, plus i header
                    // sizes. The sum is taken in long so large stored values cannot wrap into a
                    // seemingly valid offset.
                    long headOffset = (long)basic.pointer + startIndex + (long)i * headSize;
                    if (!IsInRange(bytes, headOffset, headSize))
                    {
                        return null;
                    }
                    // Reads exactly headSize bytes, which the check above has just confirmed
                    // exist.
                    head = (IR_User_Struct)BytesToStruct(bytes, head.GetType(), (int)headOffset);
                    // Every item of the section is checked before any is decoded, so a truncated
                    // section rejects the whole block instead of returning some items.
                    for (int j = 0; j < head.Count; j++)
                    {
                        // This long-based check passes only when the sum lies within the array
                        // length, so the int arithmetic in the decode loops below cannot overflow.
                        // A stored Size of zero passes and yields zeroed items.
                        if (!IsInRange(bytes, head.pointer + (long)j * head.Size, head.Size))
                        {
                            return null;
                        }
                    }

                    // Type codes other than 0 to 3 are skipped without error, and two headers with
                    // the same code both append to the same list.
                    switch (head.Type)
                    {
                        case 0:
                            for (int j = 0; j < head.Count; j++)
                            {
                                IR_Point_Struct val = new IR_Point_Struct();
                                // head.Size is passed as the stored length, so records written by
                                // a smaller or larger struct still map field by field from their
                                // first byte.
                                val = (IR_Point_Struct)BytesToStruct(bytes, val.GetType(), head.pointer + j * head.Size, head.Size);
                                tempPointObjList.Add(val);
                            }
                            break;
                        case 1:
                            for (int j = 0; j < head.Count; j++)
                            {
                                IR_Line_Struct val = new IR_Line_Struct();
                                val = (IR_Line_Struct)BytesToStruct(bytes, val.GetType(), head.pointer + j * head.Size, head.Size);
                                tempLineObjList.Add(val);
                            }
                            break;
                        case 2:
                            for (int j = 0; j < head.Count; j++)
                            {
                                IR_Rect_Struct val = new IR_Rect_Struct();
                                val = (IR_Rect_Struct)BytesToStruct(bytes, val.GetType(), head.pointer + j * head.Size, head.Size);
                                tempRectObjList.Add(val);
                            }
                            break;
                        case 3:
                            for (int j = 0; j < head.Count; j++)
                            {
                                IR_PointToPoint_Struct val = new IR_PointToPoint_Struct();
                                val = (IR_PointToPoint_Struct)BytesToStruct(bytes, val.GetType(), head.pointer + j * head.Size, head.Size);
                                tempPToPObjList.Add(val);
                            }
                            break;
                    }
                }

                obj = new ReadUserIRObject();
                obj.IRBaseData = basic;
                obj.PointListData = tempPointObjList;
                obj.LineListData = tempLineObjList;
                obj.RectListData = tempRectObjList;
                obj.PointToPointListData = tempPToPObjList;
            }

            return obj;
        }

        /// <summary>
        /// byte[] 转 struct
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="structType"></param>
        /// <param name="index"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private static object BytesToStruct(byte[] bytes, Type structType, int index, int length)
        {
            // Copies at most the current struct size into a zeroed buffer of that size. A shorter
            // stored record leaves the trailing fields zero, and a longer one has its extra bytes
            // dropped. For example, a 20-byte struct read from a 16-byte record gets zeros in its
            // last four bytes. The caller must ensure index plus length lies within the array,
            // since Array.Copy throws otherwise.
            int size = StructSize(structType);

            byte[] bufferTemp = new byte[size];
            Array.Copy(bytes, index, bufferTemp, 0, Math.Min(length, size));

            return BytesToStruct(bufferTemp, structType, 0);

        }

        private static bool IsInRange(byte[] bytes, long index, long length)
        {
            // Taking long arguments lets callers pass sums of int values without overflow; a
            // zero-length region at the very end of the array counts as in range.
            return index >= 0 && length >= 0 && index + length <= bytes.Length;
        }
        /// <summary>
        /// 获取结构体长度
        /// </summary>
        /// <param name="structType"></param>
        /// <returns></returns>
        private static int StructSize(Type structType)
        {
            // Marshal.SizeOf gives the unmanaged size, including inline arrays and padding, which
            // is exactly what StructToBytes produces and BytesToStruct consumes.
            return Marshal.SizeOf(structType);
        }

        /// <summary>
        /// byte[] 转 struct
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="structType"></param>
        /// <returns></returns>
        private static object BytesToStruct(byte[] bytes, Type structType, int startnum)
        {
            // Reads exactly the struct size starting at startnum, so the source must hold that
            // many bytes or Marshal.Copy throws. The finally block frees the unmanaged buffer even
            // when the copy or the conversion throws.
            int size = Marshal.SizeOf(structType);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(bytes, startnum, buffer, size);
                return Marshal.PtrToStructure(buffer, structType);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// struct 转 bytes
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static byte[] StructToBytes(object obj)
        {
            // Sizes the buffer from the boxed value, marshals it to unmanaged memory, then copies
            // it back into a managed array of the same length. Passing false skips releasing old
            // contents of the freshly allocated buffer.
            int size = Marshal.SizeOf(obj);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(obj, buffer, false);
            byte[] bytes = new byte[size];
            Marshal.Copy(buffer, bytes, 0, size);
            Marshal.FreeHGlobal(buffer);
            return bytes;
        }
    }
}
