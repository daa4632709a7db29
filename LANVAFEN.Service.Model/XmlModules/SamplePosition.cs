namespace LANVAFEN.Service.Model.XmlModules
{
    /// <summary>
    /// 样品位置
    /// </summary>
    public class SamplePosition
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 间隔数量
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }
    }
}
