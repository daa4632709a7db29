/*
 * One row of table dissolve_interval that keeps the time of the last run.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 溶解间隔时长
    /// </summary>
    [Table("dissolve_interval")]
    public class DissolveInterval
    {
        /// <summary>
        /// Primary key of the row.
        /// </summary>
        [Key]
        public int SerialKey { get; set; }

        /// <summary>
        /// 最后一次执行的时间
        /// </summary>
        public DateTime LastTryTime { get; set; }
    }
}
