namespace LANVAFEN.Service.Model.EventArgs
{
    /// <summary>
    /// 显示状态值参数
    /// </summary>
    public class ShowStatusValueArgs
    {
        /// <summary>
        /// 名字
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 当前内容
        /// </summary>
        public string CurrentContent { get; set; }

        /// <summary>
        /// 启用
        /// </summary>
        public bool Enable { get; set; }

        /// <summary>
        /// Enable is left out of the text, so two entries that differ only in Enable print the
        /// same.
        /// </summary>
        public override string ToString()
        {
            return $"{Name}, {CurrentContent}";
        }
    }
}
