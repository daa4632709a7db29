/*
 * Dispenses the SilverSulfate reagent into a reaction position through its pump, then lowers that
 * liquid's stored stock. The volume comes from the task type, and the pump feedback channel comes
 * from the target position. When the liquid is disabled, the step succeeds without dispensing
 * anything.
 */
using System;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Model.Dao;
using System.Linq;


namespace LANVAFEN.Service.Control.Route.RouteController
{
    public class DissolveAddLiquidOperate : FlowControlOperateImp
    {
        private const string OpName = "SilverSulfate";
        private DropLiquid liquid;

        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {
            liquid = data.DataManager.QueryLiquid(OpName);

            if (!liquid.Enable)
            {
                return true;
            }

            // The task type 润洗 uses WashVolume and 清洗 uses ClearVolume. Any other type uses
            // SampleVolume.
            var volume = data.Task.TaskType switch
            {
                "润洗" => liquid.WashVolume,
                "清洗" => liquid.ClearVolume,
                _ => liquid.SampleVolume
            };

            // Positions R1–R12 map to channel "2" and R13–R24 map to "3". Any other target throws,
            // so the pump is never driven for an unknown position.
            var feedbackInfo = data.Task.To switch
            {
                var to when new[] {"R1","R2","R3","R4","R5","R6","R7","R8","R9","R10","R11","R12" }.Contains(to)
                => "2",
                var to when new[] { "R13", "R14", "R15", "R16", "R17", "R18", "R19", "R20", "R21", "R22", "R23", "R24" }.Contains(to)
                => "3",
                _ => throw new ArgumentNullException(data.Task.To),
            };
            // The volume is negated before it is sent. Convert.ToInt32 rounds it to the nearest
            // whole number, so 2.6 is sent as -3.
            var result = DataCentre.GetPumpContent.Factory(OpName).LiquidOperation(feedbackInfo, -1 * Convert.ToInt32(volume));
            System.Threading.Thread.Sleep(1000);
            var total = DataCentre._dataManager.Query<LiquidTotal>().Where(it => it.LiquidName.Equals(OpName)).First();
            // Stock drops by a fixed 15 whatever volume was dispensed. First() throws if no
            // LiquidTotal row exists for SilverSulfate.
            total.Total -= 15;
            // Because &= does not short-circuit, the stock update runs even when the pump call
            // failed.
            result &= DataCentre._dataManager.Update(total) > 0;

            return result;
        }
    }
}
