/*
 * Writes a batch of task results as a Word table or an Excel sheet, named after the first task's
 * WaveKey. Both exports are built from Titles and Row, so they keep the same six columns.
 */
using LANVAFEN.Service.Model.Dao;
using NPOI.XSSF.UserModel;
using NPOI.XWPF.UserModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LANVAFEN.Service.Common.ExtendElement
{
    /// <summary>
    /// 检测结果导出为Word或Excel，文件以批次号命名，保存到配置的目录
    /// </summary>
    public static class Converter
    {
        private static readonly string[] Titles = { "位置", "类型", "浓度", "样品体积(ml)", "滴定体积(ml)", "结果(mg/L)" };

        /// <summary>
        /// The order here must match Titles; Udf1 fills the result column.
        /// </summary>
        private static string[] Row(EquipmentTask task) => new[]
        {
            task.OriginLocalName, task.TaskType, task.SampleConcentration, task.GetSampleVolume.ToString(), task.Amount.ToString(), task.Udf1
        };

        public static bool ConvertToWord(List<EquipmentTask> tasks, string path, double minVol)
        {
            var doc = new XWPFDocument();
            // tasks[0] is read for the batch name, so an empty list throws before any file is
            // written.
            doc.CreateParagraph().CreateRun().SetText($"COD检测结果 批次：{tasks[0].WaveKey}");
            doc.CreateParagraph().CreateRun().SetText($"最大滴定体积：{minVol} ml");
            var table = doc.CreateTable(tasks.Count + 1, Titles.Length);
            // Row 0 is the header, followed by one row per task, which matches the tasks.Count + 1
            // table rows created; null fields become empty cells.
            var rows = new[] { Titles }.Concat(tasks.Select(Row)).ToList();
            for (int i = 0; i < rows.Count; i++)
                for (int j = 0; j < Titles.Length; j++)
                    table.GetRow(i).GetCell(j).SetText(rows[i][j] ?? string.Empty);
            Directory.CreateDirectory(path);
            // File.Create overwrites an earlier export of the same batch. The method returns true
            // or throws.
            using (var stream = File.Create(Path.Combine(path, tasks[0].WaveKey + ".docx"))) doc.Write(stream);
            return true;
        }

        public static bool ConvertToExcel(List<EquipmentTask> tasks, string path)
        {
            var workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet(tasks[0].WaveKey);
            var rows = new[] { Titles }.Concat(tasks.Select(Row)).ToList();
            for (int i = 0; i < rows.Count; i++)
            {
                var row = sheet.CreateRow(i);
                for (int j = 0; j < Titles.Length; j++) row.CreateCell(j).SetCellValue(rows[i][j] ?? string.Empty);
            }
            Directory.CreateDirectory(path);
            using (var stream = File.Create(Path.Combine(path, tasks[0].WaveKey + ".xlsx"))) workbook.Write(stream);
            return true;
        }
    }
}
