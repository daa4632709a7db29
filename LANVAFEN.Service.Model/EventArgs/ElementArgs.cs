namespace LANVAFEN.Service.Model.EventArgs
{
    /// <summary>
    /// 元素
    /// </summary>
    public class ElementArgs
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Current { get; set; }

        /// <summary>
        /// 启用
        /// </summary>
        public bool Enable { get; set; }
    }
}
