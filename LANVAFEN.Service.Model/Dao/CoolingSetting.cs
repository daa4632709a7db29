/*
 * Row of cooling_setting: a TypeName with its Start or Stop state, the last try time and a cooling
 * time in minutes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 冷却设置
    /// </summary>
    [Table("cooling_setting")]
    public class CoolingSetting
    {
        /// <summary>
        /// SerialKey is the key; inserting with 0 lets the database number the row.
        /// </summary>
        [Key]
        public int SerialKey { get; set; }

        public string TypeName { get; set; }

        /// <summary>
        /// Start/Stop
        /// </summary>
        public string CoolingState { get; set; }

        public DateTime LastTryTime { get; set; }

        /// <summary>
        /// 冷却时间(分钟)
        /// </summary>
        public double CoolingTime { get; set; }
    }
}
