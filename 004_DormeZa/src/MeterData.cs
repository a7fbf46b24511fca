/*
 * Holds one decoded measurement frame and its readings. DeepClone copies the frame and each
 * DetailData, so a snapshot is unaffected by later changes to the original.
 */
using System.Collections.Generic;
using System.Linq;

namespace DormeZa
{
    /// <summary>
    /// 一帧仪表测量数据(命令0xC3)
    /// </summary>
    public class MeterData
    {
        public byte Cmd;
        public byte Gear;
        public byte DataCount;
        public byte GlobalFlag;
        public List<DetailData> Data = new List<DetailData>();

        public MeterData DeepClone()
        {
            // MemberwiseClone alone would share the Data list; replacing it with cloned items
            // keeps the copy independent.
            MeterData copy = (MeterData)MemberwiseClone();
            copy.Data = Data.Select(d => d.Clone()).ToList();
            return copy;
        }

        /// <summary>
        /// 清空读数，解析器只会追加
        /// </summary>
        public void Clear()
        {
            Data.Clear();
        }
    }

    /// <summary>
    /// 一个读数：数值、小数位类型、显示标志、单位码
    /// </summary>
    public class DetailData
    {
        public float Value;
        public byte DecType;
        public byte ShowFlag;
        public byte Unit;

        /// <summary>
        /// A shallow copy is enough because every field is a value type.
        /// </summary>
        public DetailData Clone()
        {
            return (DetailData)MemberwiseClone();
        }
    }
}
