/*
 * Maps rows of the motor_speed table and sets how they appear in a grid. The key and SystemName
 * are kept out of the grid, and DetailName shows read-only. Speed, acceleration, deceleration and
 * the auto-set flag are editable columns of equal width, since each uses "1*".
 */
using Panuon.UI.Silver.Core;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 电机速度表
    /// </summary>
    [Table("motor_speed")]
    public class MotorSpeed
    {
        [IgnoreColumn]
        [Key]
        public int SerialKey { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("名称")]
        [ReadOnlyColumn]
        public string DetailName { get; set; }

        [IgnoreColumn]
        public string SystemName { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("速度")]
        public int Speed { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("加速度")]
        public int AcSpeed { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("减速度")]
        public int DeSpeed { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("自动设置速度")]
        public bool ConnectAutoUpdate { get; set; }
    }
}
