/*
 * Pairs a temperature value with a count; a plain mutable record with no logic, whose fields both
 * start at zero.
 */
namespace IRMeterLibrary
{
    public class IrTempCount
    {
        private float temp;
        /// <summary>
        /// 温度点
        /// </summary>
        public float Temp
        {
            get => temp;
            set => temp = value;
        }
        private int count;
        /// <summary>
        /// 统计个数
        /// </summary>
        public int Count
        {
            get => count;
            set => count = value;
        }
    }
}
