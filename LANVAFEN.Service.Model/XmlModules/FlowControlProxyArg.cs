namespace LANVAFEN.Service.Model.XmlModules
{
    /// <summary>
    /// 流向控制代理
    /// </summary>
    public class FlowControlProxyArg
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 流向
        /// </summary>
        public string Flow { get; set; }

        /// <summary>
        /// 代理
        /// </summary>
        public string Proxy { get; set; }
    }
}
