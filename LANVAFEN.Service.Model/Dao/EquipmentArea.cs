/*
 * A site of the equipment in table equipment_area: a named point plus the X, Y, Z and T
 * coordinates it inherits from Axis.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LANVAFEN.Service.Model.CRUDModules;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 设备站点
    /// </summary>
    [Table("equipment_area")]
    public record EquipmentArea : Axis
    {
        /// <summary>
        /// Primary key; record equality also compares the inherited coordinates.
        /// </summary>
        [Key]
        public int SerialKey { get; set; }

        public string AreaName { get; set; }

        public string PointName { get; set; }

        public bool Status { get; set; }
    }
}
