/*
 * Maps the titration2_value table, one row per titration type, and sets its grid layout. The key
 * and TitrationType are hidden, Description is a read-only label and the rest are editable. Unlike
 * TitrationValue it keeps a single threshold, RangeValue, and no fade-check time.
 */
using LANVAFEN.Service.Model.Enums;
using Panuon.UI.Silver.Core;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 滴定操作表
    /// </summary>
    [Table("titration2_value")]
    public class Titration2Value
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

        /// <summary>
        /// With two 0.5* and six 1* columns shown, the stars total 7, so each 0.5* column gets 1/14
        /// of the width and each 1* column gets 2/14.
        /// </summary>
        [ColumnWidth("0.5*")]
        [DisplayName("阈值")]
        public double RangeValue { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("滴定前等待(s)")]
        public int BeforeWaitTime { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("到达后检查次数")]
        public int ArriveCheckCount { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("间隔时间(ms)")]
        public int IntervalTime { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("正常最大体积(ml)")]
        public double NormalMaxDropVolume { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("标定最大体积(ml)")]
        public double CalibrationMaxDropVolume { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("快速滴定(ml)")]
        public double QuicklyTitrationValue { get; set; }
    }
}
