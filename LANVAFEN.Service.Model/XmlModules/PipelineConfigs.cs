using System.Collections.Generic;

namespace LANVAFEN.Service.Model.XmlModules
{
    /// <summary>
    /// 流路配置
    /// </summary>
    public class PipelineConfigs
    {
        /// <summary>
        /// Null until it is assigned or filled by deserialization, so callers must check it before
        /// they enumerate it.
        /// </summary>
        public List<PipelineContent> PipeContents { get; set; }
    }

    /// <summary>
    /// 流路内容
    /// </summary>
    public class PipelineContent
    {
        /// <summary>
        /// 流路名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 流路别名
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        /// 流路节点
        /// </summary>
        public List<string> Nodes { get; set; }
    }
}
