namespace LANVAFEN.Service.Model.EventArgs
{
    /// <summary>
    /// 执行响应
    /// </summary>
    public class ExecuteResponse
    {
        /// <summary>
        /// 编码
        /// </summary>
        public ECode Code { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Message { get; set; }
    }
}
