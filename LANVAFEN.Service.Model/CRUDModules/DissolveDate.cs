using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 溶解计时
    /// </summary>
    [Table("dissolve_date")]
    public class DissolveDate
    {
        /// <summary>
        /// 自增键
        /// </summary>
        [Key]
        public int SerialKey { get; set; }

        /// <summary>
        /// 位置名
        /// </summary>
        public string PositionName { get; set; }

        /// <summary>
        /// 样品来源
        /// </summary>
        public string SampleSource { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public DateTime LastTryTime { get; set; }

        /// <summary>
        /// 是否开启
        /// </summary>
        public bool Start { get; set; }
    }
}
