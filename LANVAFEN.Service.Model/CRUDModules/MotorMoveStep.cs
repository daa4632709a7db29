using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 运动步骤
    /// </summary>
    [Table("motor_move_step")]
    public class MotorMoveStep
    {
        /// <summary>
        /// 自增键
        /// </summary>
        [Key]
        public int SerialKey { get; set; }

        /// <summary>
        /// 电机运动类型
        /// </summary>
        public string MoveType { get; set; }

        /// <summary>
        /// 当前运动类型
        /// </summary>
        public string CurrentType { get; set; }

        /// <summary>
        /// 下一个运动类型
        /// </summary>
        public string NextType { get; set; }

        /// <summary>
        /// 当前步骤
        /// </summary>
        public string CurrentStep { get; set; }

        /// <summary>
        /// 下一个步骤
        /// </summary>
        public string NextStep { get; set; }

        /// <summary>
        /// 是否在初始化中执行
        /// </summary>
        public string IsInit { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
    }
}
