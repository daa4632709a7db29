using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 状态机
    /// </summary>
    [Table("statemachine")]
    public class StateMachine
    {
        /// <summary>
        /// Status is a plain int here rather than one of the shown state enums.
        /// </summary>
        [Key]
        public int SerialKey { get; set; }
        public string Name { get; set; }
        public int Status { get; set; }
    }
}
