/*
 * Table row types that hold every value as a string. ListData carries a main reading and two sub
 * readings, and an explicit cast narrows it to Cut_ListData for single-reading export. Each
 * property becomes a column when ModelHandler builds a DataTable.
 */
namespace DormeZa
{
    /// <summary>
    /// 只有主读数的表格行(单读数导出)
    /// </summary>
    public class Cut_ListData
    {
        public string No { get; set; }
        public string MainValue { get; set; }
        public string MainUnit { get; set; }
        public string Time { get; set; }
    }

    /// <summary>
    /// 表格中的一行采样数据
    /// </summary>
    public class ListData
    {
        public string No { get; set; }
        public string MainValue { get; set; }
        public string MainUnit { get; set; }
        public string SubValue { get; set; }
        public string SubUnit { get; set; }
        public string SubValue2 { get; set; }
        public string SubUnit2 { get; set; }
        public string Time { get; set; }

        /// <summary>
        /// Copies the number, main value, main unit and time; the sub readings are dropped.
        /// </summary>
        public static explicit operator Cut_ListData(ListData data)
        {
            return new Cut_ListData { No = data.No, MainValue = data.MainValue, MainUnit = data.MainUnit, Time = data.Time };
        }
    }
}
