/*
 * A storage operation that only sets OpName to DissolveFan; all other behavior comes from
 * StorageOperateImp.
 */
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate
{
    public class DissolveFanOperate : StorageOperateImp
    {
        public DissolveFanOperate(OptClient client) : base(client)
        {
            OpName = "DissolveFan";
        }
    }
}
