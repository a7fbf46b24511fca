/*
 * Builds the Bluetooth module's commands as space-separated hex byte strings, either fixed or with
 * a connection handle or peer address filled into a fixed prefix.
 */
using System;

namespace DormeZa
{
    public class CMDBT
    {
        //蓝牙模块复位
        public static string BTInit = "01 00 FE 26 08 05 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 01 00 00 00 ";

        //扫描命令
        public static string BTScan = "01 04 FE 03 03 01 00";

        //取消扫描
        public static string BTScanCancel = "01 05 FE 00";

        //指定写命令
        public static string BTWriteChar(ushort handle=0)
        {
            byte h = (byte)((handle & 0xFF00) >> 8);
            byte l = (byte)(handle & 0xFF);
            // Hex digits come out lowercase and padded to two, so 0x0A gives "0a".
            string strH = Convert.ToString(h, 16).PadLeft(2, '0');
            string strL = Convert.ToString(l, 16).PadLeft(2, '0');

            string str;
            // The handle goes out low byte first, so handle 0x0102 yields "... 06 02 01 15 00 01
            // 00".
            str = string.Format("01 92 FD 06 {0} {1} 15 00 01 00", strL, strH);
            return str;
        }

        //指定连接命令 linkSlave:连接数据
        public static string BTEstablish(LinkSlave linkSlave)
        {
            string str = "01 09 FE 09 00 00";
            try
            {
                //地址类型
                str = str + " " + ((int)linkSlave.addrType).ToString().PadLeft(2, '0');

                // The address parts are appended last to first, so "11:22:33" adds " 33 22 11"
                // after the type.
                string[] bda = linkSlave.addrBDA.Split(':');
                for (int i = 0; i < bda.Length; i++)
                {
                    str = str + " " + bda[bda.Length - 1 - i];
                }
            }
            catch { }
            return str;
        }

        //终止连接命令
        public static string BTTerminateLink(ushort handle=0)
        {
            
            byte h = (byte)((handle & 0xFF00) >> 8);
            byte l = (byte)(handle & 0xFF);
            string strH = Convert.ToString(h, 16).PadLeft(2,'0');
            string strL = Convert.ToString(l, 16).PadLeft(2,'0');
            // As in BTWriteChar, the handle is written low byte first.
            string str = "01 0A FE 03 ";
            str = str + strL + " ";
            str = str + strH;
            str = str + " 13";
            return str;
        }
    }
}
