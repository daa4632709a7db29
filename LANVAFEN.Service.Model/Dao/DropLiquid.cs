/*
 * Row of liquid_volume that also drives a data grid. The key and LiquidName are hidden,
 * Description is read-only, and the volumes and Enable share the width equally through star
 * sizing.
 */
using Panuon.UI.Silver.Core;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 液体体积
    /// </summary>
    [Table("liquid_volume")]
    public class DropLiquid
    {
        /// <summary>
        /// 自增键
        /// </summary>
        [Key, IgnoreColumn]
        public int SerialKey { get; set; }

        /// <summary>
        /// 液体名称
        /// </summary>
        [IgnoreColumn]
        public string LiquidName { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [ColumnWidth("1*"), DisplayName("名称"), ReadOnlyColumn]
        public string Description { get; set; }

        /// <summary>
        /// 清洗体积
        /// </summary>
        [ColumnWidth("1*"), DisplayName("润洗体积")]
        public double WashVolume { get; set; }

        /// <summary>
        /// The grid heads this column 清洗体积, while WashVolume is headed 润洗体积.
        /// </summary>
        [ColumnWidth("1*"), DisplayName("清洗体积")]
        public double ClearVolume { get; set; }

        /// <summary>
        /// 样品体积
        /// </summary>
        [ColumnWidth("1*"), DisplayName("样品体积")]
        public double SampleVolume { get; set; }

        /// <summary>
        /// 启停
        /// </summary>
        [ColumnWidth("1*"), DisplayName("启停")]
        public bool Enable { get; set; }
    }
}
