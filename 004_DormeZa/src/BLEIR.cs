/*
 * Declares entry points into the native BLEIRDll, all using the Cdecl calling convention. It also
 * adds two managed saveIRFile overloads that pass null with length zero for the images they leave
 * out before reaching the full native export.
 */
using System.Runtime.InteropServices;

namespace DormeZa
{
    /// <summary>
    /// 温度计数据接口类
    /// </summary>
    public class BLEIR
    {
        /// <summary>
        /// Takes the high and low tables as separate arrays, each followed by its own length
        /// argument.
        /// </summary>
        [DllImport("BLEIRDll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int initInfo(byte[] bytes,byte[] BDHigh,int hlen, byte[] BDLow, int llen);

        /// <summary>
        /// The CCD image sits between the JPEG and the realData buffer, and realData is the only
        /// buffer passed without a length.
        /// </summary>
        [DllImport("BLEIRDll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int saveIRFile(string path, byte[] jpeg, int jpeg_Length, byte[] CCD_image, int CCD_Length, byte[] realData, byte[] irAD, int irAD_Length
            , byte[] iruserdata, int iruserdata_Length, byte[] multimeter, int multimeter_length);

        [DllImport("BLEIRDll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int addPhotoFile(string path, byte[] photo, int photoLength);

        [DllImport("BLEIRDll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int irWidth();

        [DllImport("BLEIRDll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int irHight();

        [DllImport("BLEIRDll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int MeterShowType();

        [DllImport("BLEIRDll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ReleaseRes();

        /// <summary>
        /// Sends null and 0 in place of the CCD image, so the native call receives only the JPEG
        /// and the data buffers.
        /// </summary>
        public static int saveIRFile(string path, byte[] jpeg, int jpeg_Length, byte[] realData, byte[] irAD, int irAD_Length
            , byte[] iruserdata, int iruserdata_Length, byte[] multimeter, int multimeter_length)
        {
            return saveIRFile(path, jpeg, jpeg_Length, null, 0, realData, irAD, irAD_Length, iruserdata, iruserdata_Length, multimeter, multimeter_length);
        }

        /// <summary>
        /// Sends null and 0 for the JPEG to the overload above, which also sends null for the CCD
        /// image, so neither image is written.
        /// </summary>
        public static int saveIRFile(string path, byte[] realData, byte[] irAD, int irAD_Length
            , byte[] iruserdata, int iruserdata_Length, byte[] multimeter, int multimeter_length)
        {
            return saveIRFile(path, null, 0, realData, irAD, irAD_Length, iruserdata, iruserdata_Length, multimeter, multimeter_length);
        }
    }
}
