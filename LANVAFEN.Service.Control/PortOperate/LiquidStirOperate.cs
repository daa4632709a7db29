/*
 * A storage operation that only sets OpName to LiquidStir and inherits all other behavior from
 * StorageOperateImp.
 */
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate
{
    /// <summary>
    /// 液体搅拌操作器
    /// </summary>
    public class LiquidStirOperate : StorageOperateImp
    {
        public LiquidStirOperate(OptClient client) : base(client)
        {
            OpName = "LiquidStir";
        }
    }
}
