using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 运动状态
    /// </summary>
    [Table("motor_move_status")]
    public class EquipmentMotor
    {
        /// <summary>
        /// 自增键
        /// </summary>
        [Key]
        public int SerialKey { get; set; }

        /// <summary>
        /// 电机名称
        /// </summary>
        public string EquipmentName { get; set; }

        /// <summary>
        /// 当前电机位置
        /// </summary>
        public double FinalPoint { get; set; }

        /// <summary>
        /// 步数换算比例
        /// </summary>
        public double ConvertRatio { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
    }
}
