/*
 * Moves tabular data between Excel files, DataTables and typed lists through NPOI. ReadExcel loads
 * the first sheet into an object-typed DataTable, ConvertToList maps its columns onto writable
 * properties, and ConvertToExcel writes a DataTable back as an .xlsx file with a header row.
 */
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LANVAFEN.Service.Common.Utils
{
    /// <summary>
    /// Excel与DataTable、实体列表之间的转换
    /// </summary>
    public static class Converts
    {
        /// <summary>
        /// 读取第一个工作表；isFirstRowColumn 为真时第一行为列名
        /// </summary>
        public static DataTable ReadExcel(string path, bool isFirstRowColumn)
        {
            var table = new DataTable();
            using (var stream = File.OpenRead(path))
            {
                // WorkbookFactory detects the format, so both .xls and .xlsx files load.
                var sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
                var first = sheet.GetRow(sheet.FirstRowNum);
                // The first row fixes the column count, since LastCellNum is one past its last
                // cell; cells further right in later rows are dropped. Repeated header names throw
                // DuplicateNameException.
                for (int j = 0; j < first.LastCellNum; j++)
                    table.Columns.Add(isFirstRowColumn ? first.GetCell(j)?.ToString() : "Column" + j, typeof(object));
                for (int i = sheet.FirstRowNum + (isFirstRowColumn ? 1 : 0); i <= sheet.LastRowNum; i++)
                {
                    var row = sheet.GetRow(i);
                    // Rows never created in the sheet are skipped rather than added as empty rows.
                    if (row == null) continue;
                    table.Rows.Add(Enumerable.Range(0, table.Columns.Count).Select(j => CellValue(row.GetCell(j))).ToArray());
                }
            }
            return table;
        }

        private static object CellValue(ICell cell)
        {
            // Formula, blank and missing cells give DBNull, and dates arrive as their numeric
            // double.
            switch (cell?.CellType)
            {
                case CellType.Numeric: return cell.NumericCellValue;
                case CellType.Boolean: return cell.BooleanCellValue;
                case CellType.String: return cell.StringCellValue;
                default: return DBNull.Value;
            }
        }

        /// <summary>
        /// 列名对应属性的Description，没有时对应属性名
        /// </summary>
        public static List<T> ConvertToList<T>(DataTable table) where T : new()
        {
            var properties = typeof(T).GetProperties().Where(p => p.CanWrite).ToList();
            var list = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                var item = new T();
                foreach (DataColumn column in table.Columns)
                {
                    // A property whose Description equals the column name wins over one whose
                    // property name does; a column "Amount" fills the property described as Amount
                    // before one named Amount.
                    var property = properties.FirstOrDefault(p => p.GetCustomAttribute<DescriptionAttribute>()?.Description == column.ColumnName)
                                   ?? properties.FirstOrDefault(p => p.Name == column.ColumnName);
                    // Unmatched columns and DBNull cells leave the property at its default.
                    if (property == null || row[column] == DBNull.Value) continue;
                    // ChangeType rounds a double into an integer property to the nearest even
                    // number, so 2.5 becomes 2 and 3.5 becomes 4.
                    property.SetValue(item, Convert.ChangeType(row[column], property.PropertyType));
                }
                list.Add(item);
            }
            return list;
        }

        public static void ConvertToExcel(DataTable table, string path)
        {
            var workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet(table.TableName);
            var header = sheet.CreateRow(0);
            for (int j = 0; j < table.Columns.Count; j++) header.CreateCell(j).SetCellValue(table.Columns[j].ColumnName);
            for (int i = 0; i < table.Rows.Count; i++)
            {
                var row = sheet.CreateRow(i + 1);
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    var cell = row.CreateCell(j);
                    var value = table.Rows[i][j];
                    // Doubles and bools keep their cell type. Everything else is written as text,
                    // with DBNull as an empty string.
                    if (value is double number) cell.SetCellValue(number);
                    else if (value is bool flag) cell.SetCellValue(flag);
                    else cell.SetCellValue(value?.ToString());
                }
            }
            // The target folder is created first so that a new path can be written.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (var stream = File.Create(path)) workbook.Write(stream);
        }
    }
}
