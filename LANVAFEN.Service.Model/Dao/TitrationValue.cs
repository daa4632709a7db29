/*
 * Maps the titration_value table, one row per titration type, and sets its grid layout. The key
 * and TitrationType are hidden, Description is a read-only label and the remaining settings are
 * editable. It keeps separate low and high thresholds and a fade-check time.
 */
using LANVAFEN.Service.Model.Enums;
using Panuon.UI.Silver.Core;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 滴定操作表
    /// </summary>
    [Table("titration_value")]
    public class TitrationValue
    {
        [Key]
        [IgnoreColumn]
        public int SerialKey { get; set; }

        [ReadOnlyColumn]
        [ColumnWidth("0.5*")]
        [DisplayName("类型")]
        public string Description { get; set; }

        [IgnoreColumn]
        public string TitrationType { get; set; }

        [ColumnWidth("0.5*")]
        [DisplayName("阈值")]
        public double LowValue { get; set; }

        [ColumnWidth("0.5*")]
        [DisplayName("高浓度阈值")]
        public double HighValue { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("滴定前等待(s)")]
        public int BeforeWaitTime { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("到达后检查次数")]
        public int ArriveCheckCount { get; set; }

        /// <summary>
        /// AfterWaitTime and BeforeWaitTime are in seconds but IntervalTime is in milliseconds, so
        /// a 2 s wait and a 2000 ms interval are the same length.
        /// </summary>
        [ColumnWidth("1*")]
        [DisplayName("褪色检测时间(s)")]
        public int AfterWaitTime { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("间隔时间(ms)")]
        public int IntervalTime { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("正常最大体积(ml)")]
        public double MaxVolume { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("标定最大体积(ml)")]
        public double CalibrationMaxDropVolume { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("快速滴定(ml)")]
        public double QuickTitrationValue { get; set; }
    }
}
