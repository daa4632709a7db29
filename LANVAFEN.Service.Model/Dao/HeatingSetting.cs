/*
 * Row of heating_setting for one heating segment: step and next-step names, a whole-degree
 * temperature and a hold time in whole minutes, keyed by SerialKey.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 消解加热分段设置
    /// </summary>
    [Table("heating_setting")]
    public class HeatingSetting
    {
        [Key]
        public int SerialKey { get; set; }

        public string CurrentStep { get; set; }

        public string NextStep { get; set; }

        /// <summary>
        /// 温度
        /// </summary>
        public int Temperature { get; set; }

        /// <summary>
        /// 保持时间(分钟)
        /// </summary>
        public int HeatingTime { get; set; }
    }
}
