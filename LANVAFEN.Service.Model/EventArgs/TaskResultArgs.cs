namespace LANVAFEN.Service.Model.EventArgs
{
    /// <summary>
    /// 任务结果参数
    /// </summary>
    public class TaskResultArgs
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public string Amount { get; set; }

        /// <summary>
        /// 结果
        /// </summary>
        public string Result { get; set; }

        /// <summary>
        /// 结果颜色
        /// </summary>
        public string ResultColor { get; set; }

        /// <summary>
        /// Black is the default colour, so a result with no explicit colour still has a valid hex
        /// colour string.
        /// </summary>
        public TaskResultArgs()
        {
            ResultColor = "#000000";
        }
    }
}
