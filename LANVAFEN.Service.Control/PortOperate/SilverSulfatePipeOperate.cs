/*
 * Controls the silver sulfate pipe valve. Start writes ResetValveCmd and Stop writes SetValveCmd,
 * both with TypeName SilverSulfate and the caller's reserve value as Reserve. Both go through the
 * client keyed SilverSulfatePipe, and each returns the write result unchanged.
 */
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate
{
    /// <summary>
    /// 硫酸银管
    /// </summary>
    public class SilverSulfatePipeOperate : StorageOperateImp
    {
        public SilverSulfatePipeOperate(OptClient client) : base(client)
        {
            OpName = "SilverSulfatePipe";
        }

        public override bool Start(object reserve = null)
        {
            var portArgs = new PortArgs() { TypeName = "SilverSulfate" ,WriteWay = WriteWay.ResetValveCmd,Reserve = reserve};
            return Client.Factory(OpName).Write(portArgs);
        }

        public override bool Stop(object reserve = null)
        {
            var portArgs = new PortArgs() { TypeName = "SilverSulfate", WriteWay = WriteWay.SetValveCmd, Reserve = reserve };
            return Client.Factory(OpName).Write(portArgs);
        }
    }
}
