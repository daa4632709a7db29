using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 路径数据表
    /// route
    /// </summary>
    [Table("route")]
    public class Route
    {
        /// <summary>
        /// RouteID, not this key, is the route number; several RouteStep rows share one RouteID.
        /// </summary>
        [Key]
        public int SerialKey { get; set; }

        /// <summary>
        /// 任务枚举 TaskType
        /// </summary>
        public string TaskType { get; set; }

        /// <summary>
        /// 路径编号
        /// </summary>
        public int RouteID { get; set; }

        /// <summary>
        /// 路径类型 take_out_trans
        /// </summary>
        public string RouteType { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
    }
}
