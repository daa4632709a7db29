/*
 * Switches the FAS reagent to low concentration, waits one second, then runs the inherited
 * MotorWrite with the requested quantity.
 */
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.ServerClient;
using System.Threading;

namespace LANVAFEN.Service.Control.PortOperate
{
    public class FasLowOperate : PortOperateImp
    {
        public FasLowOperate(OptClient client) : base(client)
        {
            OpName = "FAS";
        }

        public override bool LiquidOperation(string pipeName, long quantity)
        {
            var portArgs = new PortArgs() { TypeName = OpName, WriteWay = WriteWay.SetLowConcentrationCmd };
            _client.Factory(OpName).Write(portArgs);

            // Only MotorWrite's result is returned; the result of the concentration write is not
            // checked.
            Thread.Sleep(1000);

            return MotorWrite(quantity);
        }
    }
}
