/*
 * Maps the task_route table of route entries: an operation key, type, from and to points, next
 * route, route id and initial step. IsInit is text, not a bool, so it is tested as a string.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 任务路径输入枚举 task_route
    /// </summary>
    [Table("task_route")]
    public class Routes
    {
        [Key]
        public int SerialKey { get; set; }
        public string OpKey { get; set; }
        public string RouteType { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string IsInit { get; set; }
        public int NextRoute { get; set; }

        public int RouteId { get; set; }

        public int InitStep { get; set; }
        public string Description { get; set; }
    }
}
