namespace LANVAFEN.Service.Model.EventArgs
{
    /// <summary>
    /// 调整结果参数
    /// </summary>
    public class AdjustResultArgs
    {
        /// <summary>
        /// 键值
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 当前值
        /// </summary>
        public double Value { get; set; }
    }
}
