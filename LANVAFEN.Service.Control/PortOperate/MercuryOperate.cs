/*
 * A storage operation that only sets OpName to Mercury and inherits all other behavior from
 * StorageOperateImp.
 */
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate
{
    /// <summary>
    /// 汞盐掩蔽剂
    /// </summary>
    public class MercuryOperate : StorageOperateImp
    {
        public MercuryOperate(OptClient client) : base(client)
        {
            OpName = "Mercury";
        }
    }
}
