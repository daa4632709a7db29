using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 路径节点数据表
    /// routestep
    /// </summary>
    [Table("routestep")]
    public class RouteStep
    {
        /// <summary>
        /// 任务编号
        /// </summary>
        [Key]
        public int SerialKey { get; set; }

        /// <summary>
        /// 路径枚举
        /// </summary>
        public int RouteId { get; set; }

        public string RouteOpKey { get; set; }

        public int RouteStepId { get; set; }

        public int NextStep { get; set; }

        /// <summary>
        /// 路径执行顺序
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 执行步骤
        /// </summary>
        public string Step { get; set; }

        /// <summary>
        /// 开始点位
        /// </summary>
        public string From { get; set; }

        /// <summary>
        /// 结束点位
        /// </summary>
        public string To { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
    }
}
