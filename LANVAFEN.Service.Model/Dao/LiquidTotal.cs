using Panuon.UI.Silver.Core;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 液体总量
    /// </summary>
    [Table("liquid_total")]
    public class LiquidTotal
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
        /// 液体总量
        /// </summary>
        [ColumnWidth("1*"), DisplayName("液体总量")]
        public double Total { get; set; }
    }
}
