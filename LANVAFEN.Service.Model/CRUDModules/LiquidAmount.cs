using Panuon.UI.Silver.Core;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 液体数量
    /// </summary>
    [Table("liquid_amount")]
    public class LiquidAmount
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
        /// 泵容量
        /// </summary>
        [ColumnWidth("1*"), DisplayName("泵容量")]
        public double Capacity { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [ColumnWidth("1*"), DisplayName("数量/滴")]
        public double Amount { get; set; }

        /// <summary>
        /// 转换比例
        /// </summary>
        [ColumnWidth("1*"), DisplayName("转换比例")]
        public int ConvertRatio { get; set; }
    }
}
