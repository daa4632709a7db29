/*
 * Loads and saves the sample template as an Excel file at the configured TemplateFilePath. Loading
 * reads the sheet into a DataTable and maps its rows to SampleDetail objects. Saving builds an
 * eight-column DataTable from a SampleDetail list and writes it back to the same path. Path
 * problems are shown to the user through UMessageBox rather than thrown.
 */
using System.Collections.Generic;
using System.IO;
using System.Data;
using LANVAFEN.Service.Common.ExtendElement;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Common.Utils;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model.Control;

namespace LANVAFEN.Service.Control.ServiceController
{
    public class TemplateController
    {
        private readonly TemplateDataManager _templateDataManager;
        private readonly ReadConfigUtil _config;
        public TemplateController(ReadConfigUtil config)
        {
            _config = config;
            _templateDataManager = new TemplateDataManager(config);
        }

        public List<SampleDetail> GetSampleDetailsByTemplate()
        {
            // Returns null, not an empty list, when the path is blank or the file is missing, so
            // callers must check for null before using the result.
            if (string.IsNullOrWhiteSpace(_config.TemplateFilePath))
            {
                UMessageBox.Error($@"模板路径为空，无法进行保存与导入！");
                return null;
            }
            if (!File.Exists(_config.TemplateFilePath))
            {
                UMessageBox.Error($@"本地模板不存在！");
                return null;
            }

            DataTable dt = Converts.ReadExcel(_config.TemplateFilePath, true);
            List<SampleDetail> details = Converts.ConvertToList<SampleDetail>(dt);
            return details;
        }
        public void SaveTemplate(List<SampleDetail> details)
        {

            if (string.IsNullOrWhiteSpace(_config.TemplateFilePath))
            {
                UMessageBox.Error($@"导出模板失败，模板路径为空！");
                return;
            }

            #region to DataTable

            // Values are placed by position, so this column order must match the argument order in
            // the Rows.Add call below; e.g. the fourth value, item.Multiple, lands in the fourth
            // column, "样品倍数".
            DataTable dt = new DataTable("Template");
            dt.Columns.Add("节点名称", System.Type.GetType("System.String"));
            dt.Columns.Add("详细描述", System.Type.GetType("System.String"));
            dt.Columns.Add("样品体积", System.Type.GetType("System.Double"));
            dt.Columns.Add("样品倍数", System.Type.GetType("System.Double"));
            dt.Columns.Add("硫酸汞", System.Type.GetType("System.Double"));
            dt.Columns.Add("样品类型", System.Type.GetType("System.String"));
            dt.Columns.Add("样品浓度", System.Type.GetType("System.String"));
            dt.Columns.Add("快速滴定", System.Type.GetType("System.Boolean"));

            // details must not be null; an empty list gives a table with columns but no rows.
            details.ForEach(item => { dt.Rows.Add(item.NodeName, item.Detail, item.SampleVolume, item.Multiple, item.HgSO4, item.SampleType, item.Concentration, item.QuickTitration); });

            #endregion

            Converts.ConvertToExcel(dt, _config.TemplateFilePath);
        }
    }
}
