/*
 * One row of table batch that holds a running batch number together with its day.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 批次管理
    /// </summary>
    [Table("batch")]
    public class Batch
    {
        /// <summary>
        /// Primary key of the row.
        /// </summary>
        [Key]
        public int SerialKey { get; set; }

        /// <summary>
        /// 当前批次值
        /// </summary>
        public int CurrentValue { get; set; }

        /// <summary>
        /// 该天产生的日期
        /// </summary>
        public DateTime Createtime { get; set; }
    }
}
