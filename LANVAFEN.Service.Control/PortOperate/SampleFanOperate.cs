/*
 * A storage operation that only sets OpName to SampleFan and inherits all other behavior from
 * StorageOperateImp.
 */
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate
{
    /// <summary>
    /// 水样回收
    /// </summary>
    public class SampleFanOperate : StorageOperateImp
    {
        public SampleFanOperate(OptClient client) : base(client)
        {
            OpName = "SampleFan";
        }
    }
}
