/*
 * A storage operation that only sets OpName to Water and inherits the rest from StorageOperateImp.
 */
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate
{
    public class WaterOperate : StorageOperateImp
    {
        public WaterOperate(OptClient client) : base(client)
        {
            OpName = "Water";
        }
    }
}
