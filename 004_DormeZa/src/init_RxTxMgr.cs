/*
 * Declares a struct of two strings, a struct pairing a received-data value with a sent-data value,
 * and enums for a value display format and a message kind.
 */
using System.Text;
using System.Management;
using DormeZa;

namespace DormeZa
{
    #region 结构体

    public struct USBControllerDevice
    {
        public string Antecedent;
        public string Dependent;
    }

    public struct RxTxMgrData
    {
        public RxDataIn rxDataIn;
        public TxDataOut txDataOut;
    }

    #endregion

    #region 枚举
    public enum ValueDisplay
    {
        /// <summary>
        /// The enum values are given explicitly as 0, 1 and 2.
        /// </summary>
        Hex = 0,
        Dec = 1,
        Ascii = 2
    }

    public enum MsgType
    {
        Info = 0,
        CMD = 1,
        Error = 2
    }

    #endregion
}
