/*
 * Maps the statemachine table, one row per piece of equipment with its name, its current
 * EquipmentEnum state, two free text fields and the time of its last try.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 状态机
    /// </summary>
    [Table("statemachine")]
    public class EquipmentStatus
    {
        [Key]
        public int SerialKey { get; set; }
        public string EquipmentName { get; set; }
        public EquipmentEnum EquipmentState { get; set; }

        public string Udf1 { get; set; }

        public string Udf2 { get; set; }

        public System.DateTime LastTryTime { get; set; }
    }
}
