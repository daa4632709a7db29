/*
 * Dispenses silver sulfate with the inherited MotorWrite while it holds the named pipe through
 * OptionSilverSulfatePipe. The pipe is claimed before the write and released when the using block
 * exits, including on return.
 */
using LANVAFEN.Service.Control.Common;
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate
{
    /// <summary>
    /// 硫酸银
    /// </summary>
    public class SilverSulfateOperate : PortOperateImp
    {
        public SilverSulfateOperate(OptClient optClient) : base(optClient)
        {
            OpName = "SilverSulfate";
        }

        public override bool LiquidOperation(string pipeName, long quantity)
        {
            using (new OptionSilverSulfatePipe(pipeName))
            {
                return MotorWrite(quantity);
            }
        }
    }
}
