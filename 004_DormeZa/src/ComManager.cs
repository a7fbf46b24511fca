/*
 * Wraps a serial port at 115200 baud, 8N1. WriteData converts hex text or ASCII into bytes and
 * writes them under a lock. The port's DataReceived handler reads whatever bytes are waiting and
 * passes them to fp_RxDataInd. Open errors and each sent command are reported through
 * DisplayMsgCallback.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Text;

namespace DormeZa
{
    /// <summary>
    /// USB BLE 适配器的串口通讯：十六进制文本命令写入，收到的数据原样交给fp_RxDataInd
    /// </summary>
    public class ComManager
    {
        public delegate void FP_ReceiveDataInd(byte[] data, uint length);

        public delegate void DisplayMsgDelegate(MsgType msgType, string msg);

        public enum TransmissionType
        {
            Text,
            Hex
        }

        /// <summary>
        /// Hex is the default, so WriteData expects space-separated hex text unless this is
        /// changed.
        /// </summary>
        public TransmissionType CurrentTransmissionType = TransmissionType.Hex;

        public DisplayMsgDelegate DisplayMsgCallback;

        public FP_ReceiveDataInd fp_RxDataInd;

        public SerialPort comPort;

        /// <summary>
        /// Serializes writes so bytes from commands sent on two threads do not interleave on the
        /// port.
        /// </summary>
        private readonly object writeLock = new object();

        public ComManager(string portName)
        {
            comPort = new SerialPort(portName, 115200, Parity.None, 8, StopBits.One);
            comPort.DataReceived += comPort_DataReceived;
        }

        /// <summary>
        /// 打开串口，已打开时直接返回true
        /// </summary>
        public bool OpenPort()
        {
            try
            {
                if (!comPort.IsOpen)
                    comPort.Open();
                return true;
            }
            catch (Exception ex)
            {
                DisplayMsgCallback?.Invoke(MsgType.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 写入命令：Hex模式下为空格分隔的十六进制文本
        /// </summary>
        public void WriteData(string msg)
        {
            lock (writeLock)
            {
                // On a closed port WriteData does nothing and logs nothing.
                if (!comPort.IsOpen)
                    return;
                // Hex parsing throws on a token that is not hex, such as "0G", and the exception
                // propagates to the caller.
                byte[] data = CurrentTransmissionType == TransmissionType.Hex ? HexToBytes(msg) : Encoding.ASCII.GetBytes(msg);
                comPort.Write(data, 0, data.Length);
                DisplayMsgCallback?.Invoke(MsgType.CMD, msg);
            }
        }

        public static byte[] HexToBytes(string hex)
        {
            // Empty entries are dropped, so runs of spaces are allowed, and each token is read in
            // base 16: "01 92 FD" gives {0x01, 0x92, 0xFD}.
            return hex.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => Convert.ToByte(s, 16)).ToArray();
        }

        /// <summary>
        /// Runs on a SerialPort worker thread, so fp_RxDataInd is called off the UI thread.
        /// </summary>
        private void comPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // A packet can arrive split over several events; each chunk is passed on as is, and
            // the receiver reassembles it.
            byte[] buffer = new byte[comPort.BytesToRead];
            int count = comPort.Read(buffer, 0, buffer.Length);
            // Only the bytes actually read are forwarded, trimmed with Take.
            if (count > 0)
                fp_RxDataInd?.Invoke(buffer.Take(count).ToArray(), (uint)count);
        }
    }
}
