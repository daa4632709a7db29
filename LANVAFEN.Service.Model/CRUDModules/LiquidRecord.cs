using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 液体记录
    /// </summary>
    [Table("liquid_record")]
    public class LiquidRecord
    {
        /// <summary>
        /// 自增键
        /// </summary>
        [Key()]
        public int SerialKey { get; set; }

        /// <summary>
        /// 位置名
        /// </summary>
        public string Point { get; set; }

        /// <summary>
        /// 滴定高锰酸钾状态
        /// </summary>
        public string TitrationPotassiumPermanganateStatus { get; set; }

        /// <summary>
        /// 添加高锰酸钾状态
        /// </summary>
        public string AddliquidPotassiumPermanganateStatus { get; set; }

        /// <summary>
        /// 滴定草酸钠状态
        /// </summary>
        public string TitrationSodiumOxalateStatus { get; set; }
    }
}
