/*
 * Turns a list of objects into a DataTable with one column per public property. A DataTable can
 * then be written to xlsx through NPOI, to comma-separated csv, or to tab-separated txt. The csv
 * and txt writers share Lines, which yields the header line and then one line per row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace DormeZa
{
    /// <summary>
    /// 对象列表转DataTable：每个公共属性一列
    /// </summary>
    public class ModelHandler<T>
    {
        /// <summary>
        /// Column types follow the property types. Null property values are stored as DBNull, which
        /// the exporters' Convert.ToString turns into an empty string.
        /// </summary>
        public DataTable FillDataTable(List<T> modelList)
        {
            PropertyInfo[] properties = typeof(T).GetProperties();
            DataTable table = new DataTable(typeof(T).Name);
            foreach (PropertyInfo property in properties)
                table.Columns.Add(property.Name, property.PropertyType);
            foreach (T model in modelList)
            {
                DataRow row = table.NewRow();
                foreach (PropertyInfo property in properties)
                    row[property.Name] = property.GetValue(model, null) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }
    }

    /// <summary>
    /// DataTable导出为xlsx：可选的标题行，然后列名行和数据行
    /// </summary>
    public static class NPOIHelper
    {
        public static void ExportDTtoExcel(DataTable table, string header, string fileName)
        {
            XSSFWorkbook workbook = new XSSFWorkbook();
            // The sheet takes its name from TableName, which FillDataTable sets to the type name,
            // for example "ListData".
            ISheet sheet = workbook.CreateSheet(string.IsNullOrEmpty(table.TableName) ? "Sheet1" : table.TableName);
            int rowIndex = 0;
            // A null header omits the title row, but an empty string still occupies row 0.
            if (header != null)
                sheet.CreateRow(rowIndex++).CreateCell(0).SetCellValue(header);
            IRow names = sheet.CreateRow(rowIndex++);
            for (int c = 0; c < table.Columns.Count; c++)
                names.CreateCell(c).SetCellValue(table.Columns[c].ColumnName);
            foreach (DataRow dataRow in table.Rows)
            {
                IRow row = sheet.CreateRow(rowIndex++);
                for (int c = 0; c < table.Columns.Count; c++)
                    row.CreateCell(c).SetCellValue(Convert.ToString(dataRow[c]));
            }
            // FileMode.Create overwrites an existing file.
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                workbook.Write(stream);
        }
    }

    /// <summary>
    /// DataTable导出为csv
    /// </summary>
    public static class CsvHelper
    {
        public static void dt2csv(DataTable table, string fileName)
        {
            // Encoding.UTF8 makes WriteAllLines emit a byte order mark.
            File.WriteAllLines(fileName, Lines(table, ",", Quote), Encoding.UTF8);
        }

        private static string Quote(string value)
        {
            // A value containing a comma, quote or newline is wrapped in quotes with inner quotes
            // doubled, so a"b,c becomes "a""b,c". A carriage return alone does not trigger
            // quoting.
            return value.IndexOfAny(new[] { ',', '"', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Yields lazily, so the table is read while File.WriteAllLines enumerates the lines.
        /// </summary>
        internal static IEnumerable<string> Lines(DataTable table, string separator, Func<string, string> format)
        {
            yield return string.Join(separator, table.Columns.Cast<DataColumn>().Select(c => format(c.ColumnName)));
            foreach (DataRow row in table.Rows)
                yield return string.Join(separator, row.ItemArray.Select(v => format(Convert.ToString(v))));
        }
    }

    /// <summary>
    /// DataTable导出为制表符分隔的txt
    /// </summary>
    public static class TxtHelper
    {
        public static void dt2txt(DataTable table, string fileName)
        {
            // The format passes values through unchanged, so unlike csv nothing is quoted.
            File.WriteAllLines(fileName, CsvHelper.Lines(table, "\t", v => v), Encoding.UTF8);
        }
    }
}
