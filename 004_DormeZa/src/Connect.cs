/*
 * Declares enumerations for event kinds, discovery and connection states and address types, plus a
 * struct holding a connection's handle, address type byte and address string. Nothing here has any
 * logic.
 */
using System;
using System.Windows;


namespace DormeZa
{
    #region 枚举

    public enum EventType
    {
        /// <summary>
        /// An explicit zero start; the members after it take 1, 2 and 3 in order.
        /// </summary>
        Init = 0x00,
        Scan,
        Establish,
        PairBond,
    }

   public enum DiscoverConnectStatus
    {
        Idle = 0x00,
        Scan,
        ScanCancel,
        GetSet,
        Establish,
        EstablishCancel,
        Terminate,
    }

    public enum GAP_AddrType
    {
        Public=0x00,
        Static,
        PrivateNonResolve,
        PrivateResolve
    }

    #endregion
    
    #region 结构体

    public struct ConnectInfo
    {
        public UInt16 handle;
        public Byte addrType;
        public String bDA;//MAX LEN 17,00:00:00:00:00:00
    }

    #endregion
    
}
