using LANVAFEN.Service.Model.Enums;

namespace LANVAFEN.Service.Model.EventArgs
{
    /// <summary>
    ///  端口事件参数
    /// </summary>
    public class PortEventArgs
    {
        /// <summary>
        /// 读写方式
        /// </summary>
        public ArgType WriteWay { get; set; }

        /// <summary>
        /// 节点Id
        /// </summary>
        public byte NodeId { get; set; }

        /// <summary>
        /// 写数据
        /// </summary>
        public object WriteData { get; set; }

        /// <summary>
        /// WriteData gets a boxed int zero, not a byte, so a consumer that casts it straight to
        /// byte without converting will fail.
        /// </summary>
        public PortEventArgs()
        {
            NodeId = 0x00;
            WriteData = 0x00;
        }
    }
}
