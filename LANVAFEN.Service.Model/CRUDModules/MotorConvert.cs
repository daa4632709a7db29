using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 机械运动转化
    /// </summary>
    [Table("motor_convert")]
    public class MotorConvert
    {
        /// <summary>
        /// 自增键
        /// </summary>
        [Key]
        public int SerialKey { get; set; }

        /// <summary>
        /// 电机名称
        /// </summary>
        public string MotorName { get; set; }

        /// <summary>
        /// 电机不同位的转化比例【滑台、视频微瞄电机使用】
        /// </summary>
        public double ConvertRatio { get; set; }
    }
}
