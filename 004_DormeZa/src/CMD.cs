/*
 * Builds the adapter command text that writes one command byte to the meter's data characteristic.
 */
namespace DormeZa
{
    /// <summary>
    /// 仪表命令：命令字节装入仪表帧 D5 命令 00 00 0D，再装入GATT写特征值命令，由适配器转发给仪表
    /// </summary>
    public class CMD
    {
        /// <summary>
        /// 仪表数据特征值句柄(其通知配置句柄为0x0015，见CMDBT.BTWriteChar)
        /// </summary>
        public const ushort WriteHandle = 0x0014;

        public static string GetMeterCMD(byte cmd)
        {
            // The handle goes low byte first, so 0x0014 gives "14 00", and cmd 0xC3 yields "... 14
            // 00 D5 C3 00 00 0D".
            return string.Format("01 92 FD 09 00 00 {0:X2} {1:X2} D5 {2:X2} 00 00 0D", WriteHandle & 0xFF, WriteHandle >> 8, cmd);
        }
    }
}
