namespace LANVAFEN.Service.Model.EventArgs
{
    /// <summary>
    /// 加热改变参数
    /// </summary>
    public class HeatingChangeArgs
    {
        /// <summary>
        /// 请求温度名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 显值
        /// </summary>
        public bool Dispaly { get; set; }

        /// <summary>
        /// 进度显示
        /// </summary>
        public double Progress { get; set; }
    }
}
