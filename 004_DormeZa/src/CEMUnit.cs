/*
 * Maps the meter's unit codes to display text and a legend code, maps show flags to reading
 * symbols, and turns global flag bits into words. EVDARIAUnit then turns a legend code into the
 * chart legend name. Its table stays empty until InitEVDARIAUnit is called.
 */
using System.Collections.Generic;
using System.Linq;

namespace DormeZa
{
    /// <summary>
    /// 仪表的单位码、显示标志与全局标志。数值以基本单位传来(电压V、电阻Ω、频率Hz、电容pF)，
    /// 由MeterLCD.GetValueStr按单位文字换算；57、58为THD
    /// </summary>
    public static class CEMUnit
    {
        // 单位码 → 单位文字、图例码(EVDARIAUnit)
        private static readonly Dictionary<byte, KeyValuePair<string, byte>> units = new Dictionary<byte, KeyValuePair<string, byte>>
        {
            { 1, Unit("V", 1) }, { 2, Unit("V~", 2) }, { 3, Unit("mV", 1) }, { 4, Unit("mV~", 2) }, { 5, Unit("KV", 1) }, { 6, Unit("KV~", 2) },
            { 7, Unit("A", 3) }, { 8, Unit("A~", 4) }, { 9, Unit("mA", 3) }, { 10, Unit("mA~", 4) }, { 11, Unit("uA", 3) }, { 12, Unit("uA~", 4) },
            { 13, Unit("Ω", 5) }, { 14, Unit("KΩ", 5) }, { 15, Unit("MΩ", 5) },
            { 16, Unit("Hz", 6) }, { 17, Unit("KHz", 6) }, { 18, Unit("MHz", 6) },
            { 19, Unit("nF", 7) }, { 20, Unit("uF", 7) }, { 21, Unit("mF", 7) }, { 22, Unit("F", 7) },
            { 23, Unit("°C", 8) }, { 24, Unit("°F", 8) }, { 25, Unit("K", 8) },
            { 26, Unit("%", 9) }, { 57, Unit("%", 9) }, { 58, Unit("%", 9) }
        };

        /// <summary>
        /// Index i names bit i of the global flag byte, so bit 0 is AUTO and bit 7 is APO.
        /// </summary>
        private static readonly string[] flags = { "AUTO", "HOLD", "REL", "MAX", "MIN", "PEAK", "LowBat", "APO" };

        private static KeyValuePair<string, byte> Unit(string text, byte legend)
        {
            return new KeyValuePair<string, byte>(text, legend);
        }

        public static string GetUnit(byte unit)
        {
            KeyValuePair<string, byte> entry;
            // An unknown code gives an empty string rather than throwing: code 14 gives "KΩ", and
            // code 30 gives "".
            return units.TryGetValue(unit, out entry) ? entry.Key : "";
        }

        public static byte GetLegendUnit(byte unit)
        {
            KeyValuePair<string, byte> entry;
            // An unknown code gives legend 0, which EVDARIAUnit maps to an empty name. For
            // example, code 14 gives legend 5, which is "Ω".
            return units.TryGetValue(unit, out entry) ? entry.Value : (byte)0;
        }

        /// <summary>
        /// 读数旁的符号：1 二极管，2 通断，3 钳形(L)，4 柔性探头(G)，5 高压(H)
        /// </summary>
        public static string GetSymbol(byte showFlag)
        {
            switch (showFlag)
            {
                case 1: return "Diode";
                case 2: return "Break";
                case 3: return "L";
                case 4: return "G";
                case 5: return "H";
                default: return "";
            }
        }

        /// <summary>
        /// 全局标志各位对应的文字
        /// </summary>
        public static object GetOtherSymbol(byte globalFlag)
        {
            // Joins the names of the set bits in ascending bit order: 0x03 gives "AUTO HOLD", 0x41
            // gives "AUTO LowBat", and 0 gives an empty string.
            return string.Join(" ", flags.Where((f, i) => (globalFlag & (1 << i)) != 0));
        }
    }

    /// <summary>
    /// 曲线图图例的单位(按图例码)
    /// </summary>
    public static class EVDARIAUnit
    {
        /// <summary>
        /// Filled by InitEVDARIAUnit; until then GetUnit returns "" for every code.
        /// </summary>
        private static readonly Dictionary<byte, string> legends = new Dictionary<byte, string>();

        public static void InitEVDARIAUnit()
        {
            string[] names = { "", "DCV", "ACV", "DCA", "ACA", "Ω", "Hz", "F", "Temp", "%" };
            // Clearing first lets InitEVDARIAUnit be called again without Add throwing on
            // duplicate keys.
            legends.Clear();
            // The legend code equals the array index, from 1 DCV to 9 %, which matches the legend
            // codes in CEMUnit's table.
            for (byte i = 0; i < names.Length; i++)
                legends.Add(i, names[i]);
        }

        public static string GetUnit(byte legend)
        {
            string name;
            return legends.TryGetValue(legend, out name) ? name : "";
        }
    }
}
