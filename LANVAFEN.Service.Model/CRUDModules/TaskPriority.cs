using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 任务优先级 （数字越大 优先级越高）
    /// task_priority
    /// </summary>
    [Table("task_priority")]
    public class TaskPriority
    {
        /// <summary>
        /// Per the table note, a larger Priority value means higher priority.
        /// </summary>
        [Key]
        public int SerialKey { get; set; }

        /// <summary>
        /// 任务step
        /// TaskPriorityStepEnum
        /// </summary>
        public string Step { get; set; }

        /// <summary>
        /// 优先级
        /// </summary>
        public int Priority { get; set; }
    }
}
