namespace LANVAFEN.Service.Model.XmlModules
{
    /// <summary>
    /// 其他位置参数
    /// </summary>
    public class OtherPositionArgs
    {
        /// <summary>
        /// 类型名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 不需要计算的值
        /// </summary>
        public string TagText { get; set; }
    }
}
