using LANVAFEN.Service.Model.Enums;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 执行路径缓存表
    /// </summary>
    [Table("routecache")]
    public class RouteCache
    {
        /// <summary>
        /// Each row is one pending or running route for a task, and Status holds its
        /// RouteCacheState.
        /// </summary>
        [Key]
        public int SerialKey { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 来源
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// 任务编号
        /// </summary>
        public int TaskKey { get; set; }

        /// <summary>
        /// 路径编号
        /// </summary>
        public int RouteID { get; set; }

        /// <summary>
        /// 任务优先级
        /// </summary>
        public int Priority { get; set; }

        /// <summary>
        /// 路径枚举
        /// </summary>
        public string RouteStep { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public RouteCacheState Status { get; set; }
    }
}
