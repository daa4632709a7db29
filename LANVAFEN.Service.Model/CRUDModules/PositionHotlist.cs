/*
 * Maps the position_hotlist table, one row per position with its name, its current occupant as
 * text and an enable flag, keyed by SerialKey.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 寄存器热度表
    /// </summary>
    [Table("position_hotlist")]
    public class PositionHotlist
    {
        [Key]
        public int SerialKey { get; set; }

        public string PositionName { get; set; }

        public string CurrentOccupy { get; set; }

        public bool Enable { get; set; }
    }
}
