/*
 * Buffers received bytes in a locked queue and cuts them into HCI event packets. ParseData skips
 * to the next 0x04 type byte, then waits for the 3-byte header plus the declared number of
 * parameter bytes. For vendor events it also splits off a two-byte opcode. DataUtils reads
 * little-endian fields from a payload, RxDataIn holds one parsed event, and LinkSlave holds one
 * found device. ParseData takes one packet per call, so after several packets are enqueued it must
 * be called until it returns false.
 */
using System.Collections.Generic;
using System.Linq;

namespace DormeZa
{
    /// <summary>
    /// 串口数据缓存：把收到的字节重组为HCI事件包 04 事件码 长度 参数
    /// </summary>
    public class CommParser
    {
        /// <summary>
        /// Every access goes under sync, so enqueuing and parsing may run on different threads.
        /// </summary>
        private readonly Queue<byte> buffer = new Queue<byte>();
        private readonly object sync = new object();

        public void EnQueueData(byte[] data)
        {
            lock (sync)
            {
                foreach (byte b in data)
                    buffer.Enqueue(b);
            }
        }

        public int GetDataSize()
        {
            lock (sync)
                return buffer.Count;
        }

        /// <summary>
        /// 取出一个完整的事件包；不完整时返回false并保留数据。厂商事件(0xFF)的前两个参数字节为eventOpcode，
        /// data为其后的参数；其它事件eventOpcode为0xFFFF，data为全部参数。length为参数总长度
        /// </summary>
        public bool ParseData(ref byte type, ref ushort cmdOpcode, ref ushort eventOpcode, ref byte length, ref byte[] data)
        {
            lock (sync)
            {
                // Bytes before a 0x04 are dropped as noise, and they stay dropped even if
                // ParseData then returns false.
                while (buffer.Count > 0 && buffer.Peek() != (byte)BLETypes.HCI_EVENT_PACKET)
                    buffer.Dequeue();
                // The header is the type byte, the event code and the parameter length.
                if (buffer.Count < 3)
                    return false;
                byte[] head = buffer.Take(3).ToArray();
                // For example, header 04 FF 06 needs 9 bytes queued; with only 7 queued nothing is
                // removed and the call returns false.
                if (buffer.Count < 3 + head[2])
                    return false;
                for (int i = 0; i < 3; i++)
                    buffer.Dequeue();
                byte[] param = new byte[head[2]];
                for (int i = 0; i < param.Length; i++)
                    param[i] = buffer.Dequeue();
                type = head[0];
                // cmdOpcode receives the event code byte, not a command opcode.
                cmdOpcode = head[1];
                length = head[2];
                // For 04 FF 06 1B 05 ..., eventOpcode is 0x051B and data holds the remaining 4
                // bytes. A vendor event with fewer than two parameters falls to the else branch.
                if (cmdOpcode == (byte)HCI_GATTMessages.HCI_GATT_EVENT && param.Length >= 2)
                {
                    eventOpcode = (ushort)(param[0] | param[1] << 8);
                    data = param.Skip(2).ToArray();
                }
                else
                {
                    // 0xFFFF marks that no vendor opcode was read.
                    eventOpcode = 0xFFFF;
                    data = param;
                }
                return true;
            }
        }
    }

    /// <summary>
    /// 按小端顺序从数据中读取，越界时置dataErr
    /// </summary>
    public class DataUtils
    {
        /// <summary>
        /// Returns 0 when the index is out of range, and dataErr is then set.
        /// </summary>
        public byte Unload8Bits(byte[] data, ref int index, ref bool dataErr)
        {
            byte value = 0;
            Unload8Bits(data, ref index, ref value, ref dataErr);
            return value;
        }

        public void Unload8Bits(byte[] data, ref int index, ref byte value, ref bool dataErr)
        {
            // On error the index is left unchanged. dataErr is only ever set to true here, never
            // cleared, so a caller resets it before a series of reads.
            if (data == null || index < 0 || index >= data.Length)
            {
                dataErr = true;
                return;
            }
            value = data[index++];
        }

        public ushort Unload16Bits(byte[] data, ref int index, ref bool dataErr)
        {
            byte low = Unload8Bits(data, ref index, ref dataErr);
            byte high = Unload8Bits(data, ref index, ref dataErr);
            // Little-endian: bytes 1B 05 give 0x051B. If only one byte remains, the high byte
            // reads as 0 and dataErr is set.
            return (ushort)(low | high << 8);
        }
    }

    /// <summary>
    /// 解析出的一个HCI事件
    /// </summary>
    public class RxDataIn
    {
        public byte type;
        public ushort cmdOpcode;
        public ushort eventOpcode;
        public byte length;
        public byte[] data;
    }

    public class TxDataOut
    {
    }

    /// <summary>
    /// 搜索到的从设备(仪表)
    /// </summary>
    public class LinkSlave
    {
        /// <summary>
        /// 地址文本 "AA:BB:CC:DD:EE:FF"，高字节在前
        /// </summary>
        public string addrBDA { get; set; }
        /// <summary>
        /// 收到的地址字节，低字节在前
        /// </summary>
        public byte[] slaveBDA = new byte[6];
        public string bleName = "";
        public GAP_AddrType addrType = GAP_AddrType.Public;

        /// <summary>
        /// A list that displays LinkSlave objects shows their BLE names, which are empty until set.
        /// </summary>
        public override string ToString()
        {
            return bleName;
        }
    }

    public enum BLETypes : byte
    {
        /// <summary>
        /// The first byte of every HCI event packet; ParseData resynchronizes on it.
        /// </summary>
        HCI_EVENT_PACKET = 0x04
    }

    public enum HCIEventCode : byte
    {
        HCI_NUM_COMPLETED_PKTS_EVENT = 0x13,
        HCI_BLE_EVENT = 0x3E
    }

    public enum HCI_GATTMessages : byte
    {
        /// <summary>
        /// The vendor-specific event code whose first two parameter bytes ParseData reads as
        /// eventOpcode.
        /// </summary>
        HCI_GATT_EVENT = 0xFF
    }

    public enum ATTMessageNotificationType : ushort
    {
        ATT_HANDLE_VALUE_NOTI_EVENT = 0x051B,
        ATT_MTU_SIZE_EVENT = 0x05B1
    }

    public enum GAPMessageNotificationType : ushort
    {
        GAP_DEVICE_INIT_DONE_EVENT = 0x0600,
        GAP_DEVICE_DISCOVERY_DONE_EVENT = 0x0601,
        GAP_LINK_ESTABLISHED_EVENT = 0x0605,
        GAP_LINK_TERMINATED_EVENT = 0x0606,
        GAP_LINK_PARAM_UPDATE_EVENT = 0x0607,
        GAP_DEVICE_INFO_EVENT = 0x060D
    }

    public enum HCI_OpCodes : ushort
    {
        HCI_EXTENSION_CMD_COMPLETE_EVENT = 0x067F
    }

    public enum HCIOpCode : ushort
    {
        HCI_EXT_GET_NVINFO = 0xFC2A,
        GAP_DEVICE_DISCOVERY_REQUEST = 0xFE04,
        GAP_DEVICE_DISCOVERY_CANCEL = 0xFE05,
        GAP_ESTABLISH_LINK_REQUEST = 0xFE09,
        GAP_TERMINATE_LINK_REQUEST = 0xFE0A
    }
}
