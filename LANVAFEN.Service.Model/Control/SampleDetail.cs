using Panuon.UI.Silver.Core;
using LANVAFEN.Service.Model.Enums;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading.Tasks;

namespace LANVAFEN.Service.Model.Control
{
    /// <summary>
    ///  样品详情
    /// </summary>
    [Table("sampledetails")]
    public class SampleDetail
    {
        /// <summary>
        /// 主键自增
        /// </summary>
        [Key]
        [Description("主键自增")]
        [IgnoreColumn]
        public int SerialKey { get; set; }

        /// <summary>
        /// 样品区域
        /// </summary>
        [Description("样品区域")]
        [IgnoreColumn]
        public string AreaPosition { get; set; }

        /// <summary>
        /// 节点名称
        /// </summary>
        [Description("节点名称")]
        [DisplayName("节点名称")]
        [ReadOnlyColumn]
        [ColumnWidth("1*")]
        public string NodeName { get; set; }

        /// <summary>
        /// 详细描述
        /// </summary>
        [DisplayName("详细描述")]
        [Description("详细描述")]
        [ColumnWidth("1*")]
        public string Detail { get; set; }

        /// <summary>
        /// 取样体积
        /// </summary>
        [Description("样品体积")]
        [DisplayName("取样体积")]
        [ReadOnlyColumn]
        [ColumnWidth("1*")]
        public double SampleVolume { get; set; }

        /// <summary>
        /// 取样倍数
        /// </summary>
        [Description("样品倍数")]
        [DisplayName("取样倍数")]
        [ReadOnlyColumn]
        [ColumnWidth("1*")]
        public double Multiple { get; set; }

        /// <summary>
        /// 硫酸汞
        /// </summary>
        [Description("硫酸汞")]
        [DisplayName("硫酸汞")]
        [ColumnWidth("1*")]
        public double HgSO4 { get; set; }

        /// <summary>
        /// 样品浓度 低/高
        /// </summary>
        [Description("样品浓度")]
        [DisplayName("样品浓度")]
        [ColumnWidth("1*")]
        public string Concentration { get; set; }

        /// <summary>
        /// 样品类型
        /// </summary>
        [Description("样品类型")]
        [DisplayName("样品类型")]
        [ReadOnlyColumn]
        [ColumnWidth("1*")]
        public string SampleType { get; set; }

        /// <summary>
        /// 是否标定
        /// </summary>
        [Description("是否标定")]
        [IgnoreColumn]
        public bool IsCalibration { get; set; }

        /// <summary>
        /// 酸碱性
        /// </summary>
        [Description("酸碱性")]
        [IgnoreColumn]
        public AcidBase AcidBaseProp { get; set; }

        /// <summary>
        /// 快速滴定
        /// </summary>
        [Description("快速滴定")]
        [DisplayName("快速滴定")]
        [IgnoreColumn]
        public bool QuickTitration { get; set; }

        /// <summary>
        /// 任务状态
        /// </summary>
        [Description("任务状态")]
        [IgnoreColumn]
        [DefaultValue(DetailState.New)]
        public DetailState TaskStatus { get; set; }

        /// <summary>
        /// Constructor defaults apply to new objects only; values read from the table overwrite
        /// them.
        /// </summary>
        public SampleDetail()
        {
            // The default type is "水样", so a new detail counts as an ordinary sample unless
            // changed.
            SampleType = "水样";
            QuickTitration = false;
            // Set in code because DefaultValue is only metadata and does not assign the property.
            TaskStatus = DetailState.New;
            // The format uses month, day, hour, minute and second, e.g. 03:12:05 on March 7 gives
            // "0307031205".
            Detail = DateTime.Now.ToString("MMddHHmmss");
        }
    }
}
