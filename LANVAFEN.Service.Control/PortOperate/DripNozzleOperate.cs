/*
 * Replaces the inherited Start and Stop with direct writes through Client.Factory(OpName). Start
 * sends OpenCmd and Stop sends StopCmd under the name DripNozzle, and each returns the write
 * result.
 */
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate
{
    /// <summary>
    /// 保持滴管通入
    /// </summary>
    public class DripNozzleOperate : StorageOperateImp
    {
        public DripNozzleOperate(OptClient client) : base(client)
        {
            OpName = "DripNozzle";
        }

        public override bool Start(object reserve = null)
        {
            // The TypeName and the factory key are both DripNozzle, the same name TitrationOperate
            // uses when it stops the nozzle.
            var args = new PortArgs() { TypeName = OpName, WriteWay = WriteWay.OpenCmd };
            return Client.Factory(OpName).Write(args);
        }

        public override bool Stop(object reserve = null)
        {
            var args = new PortArgs() { TypeName = OpName, WriteWay = WriteWay.StopCmd };
            return Client.Factory(OpName).Write(args);
        }
    }
}
