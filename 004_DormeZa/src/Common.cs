/*
 * Finds COM port names for a USB VID/PID by walking the registry's USB enumeration keys. Also
 * reads a 4-byte float in a chosen byte order, converts between structs and bytes through
 * unmanaged memory, and turns a character code into a one-character string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace DormeZa
{
    public static class Common
    {
        /// <summary>
        /// 设备管理器中指定VID/PID的USB串口名(从注册表读取)
        /// </summary>
        public static List<string> ComPortNames(string vid, string pid)
        {
            List<string> ports = new List<string>();
            // Matches at the start of the device key name, ignoring case, with any single
            // character between the VID and PID parts: vid "ABCD" and pid "1234" match
            // "VID_ABCD&PID_1234".
            Regex pattern = new Regex(string.Format("^VID_{0}.PID_{1}", vid, pid), RegexOptions.IgnoreCase);
            using (RegistryKey usb = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB"))
            {
                if (usb == null)
                    return ports;
                // Each instance key that has a PortName value adds an entry, so one VID/PID can
                // yield several ports.
                foreach (string device in usb.GetSubKeyNames())
                {
                    if (!pattern.IsMatch(device))
                        continue;
                    using (RegistryKey deviceKey = usb.OpenSubKey(device))
                    {
                        foreach (string instance in deviceKey.GetSubKeyNames())
                        {
                            // Instances without Device Parameters or a PortName are skipped by the
                            // null checks.
                            using (RegistryKey parameters = deviceKey.OpenSubKey(instance + @"\Device Parameters"))
                            {
                                string portName = parameters?.GetValue("PortName") as string;
                                if (portName != null)
                                    ports.Add(portName);
                            }
                        }
                    }
                }
            }
            return ports;
        }

        /// <summary>
        /// 从index处取4字节浮点数，isLittleEndian为false时按大端(仪表的字节序)
        /// </summary>
        public static float GetFloat(byte[] data, int index, bool isLittleEndian)
        {
            byte[] bytes = new byte[4];
            // Throws if fewer than 4 bytes exist from index onward.
            Array.Copy(data, index, bytes, 0, 4);
            // Bytes are reversed only when the requested order differs from the machine's:
            // big-endian 3F 80 00 00 gives 1.0 on a little-endian PC.
            if (isLittleEndian != BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return BitConverter.ToSingle(bytes, 0);
        }

        public static byte[] StructureToByteArray(object obj)
        {
            int size = Marshal.SizeOf(obj);
            byte[] bytes = new byte[size];
            // The unmanaged buffer is freed in finally even if marshaling throws.
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                // fDeleteOld is false because the buffer is newly allocated and holds no earlier
                // structure.
                Marshal.StructureToPtr(obj, buffer, false);
                Marshal.Copy(buffer, bytes, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return bytes;
        }

        /// <summary>
        /// 字节转结构体，obj给出类型；数据不足时obj置null
        /// </summary>
        public static void ByteArrayToStructure(byte[] bytes, ref object obj)
        {
            // obj must be a boxed instance of the target struct: its size and type drive the copy,
            // and its values are replaced. Only the first size bytes are read, and any extra bytes
            // are ignored.
            int size = Marshal.SizeOf(obj);
            if (bytes == null || bytes.Length < size)
            {
                obj = null;
                return;
            }
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(bytes, 0, buffer, size);
                obj = Marshal.PtrToStructure(buffer, obj.GetType());
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// Chr(65) gives "A"; the char cast keeps only the low 16 bits of larger codes.
        /// </summary>
        public static string Chr(int code)
        {
            return ((char)code).ToString();
        }
    }
}
