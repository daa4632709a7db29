using Panuon.UI.Silver.Core;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 液体预占
    /// </summary>
    [Table("liquid_reserve")]
    public class LiquidReserve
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
        [ColumnWidth("1*"), DisplayName("液体名称"), ReadOnlyColumn]
        public string Description { get; set; }

        /// <summary>
        /// 预占值
        /// </summary>
        [ColumnWidth("1*"), DisplayName("预占值")]
        public double Value { get; set; }
    }
}
