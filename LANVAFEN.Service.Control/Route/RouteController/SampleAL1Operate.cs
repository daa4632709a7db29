/*
 * Adds the Mercury reagent by running its storage device for a time set by the volume, then lowers
 * its stock. Operate caches the task and liquid record, pulses the Timer device for two seconds
 * and sends "Wash" routes to WashLiquid and every other route to OtherAddLiquid. A disabled liquid
 * makes the step succeed without dispensing.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Model.Dao;
using Logger = LANVAFEN.Service.Common.Logging.LogFactory;

namespace LANVAFEN.Service.Control.Route.RouteController
{
    /// <summary>
    /// 水样1加液汞溶液
    /// </summary>
    public class SampleAL1Operate : FlowControlOperateImp
    {
        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {
            _task = data.Task;
            _liquid = data.DataManager.QueryLiquid(OpName);

            if (!_liquid.Enable)
            {
                return true;
            }
            DataCentre.GetStorageContent.Factory("Timer").Start();
            System.Threading.Thread.Sleep(2000);
            DataCentre.GetStorageContent.Factory("Timer").Stop();
            return data.Task.RouteType switch
            {
                "Wash" => WashLiquid(),
                _ => OtherAddLiquid(),
            };
        }

        private bool WashLiquid()
        {
            // Washing accepts only task types 润洗 (WashVolume) and 清洗 (ClearVolume). Any other
            // value throws before the device starts.
            var volume = _task.TaskType switch
            {
                "润洗" => _liquid.WashVolume,
                "清洗" => _liquid.ClearVolume,
                _ => throw new ArgumentNullException(_task.TaskType),
            };

            var result = DataCentre.GetStorageContent.Factory(OpName).Start();
            // A volume of 1.5 keeps the device on for 1500 ms.
            System.Threading.Thread.Sleep(Convert.ToInt32(Math.Round(1000 * volume)));
            // Stop is evaluated before && result, so the device is always stopped even if it
            // failed to start.
            result = DataCentre.GetStorageContent.Factory(OpName).Stop() && result;
            var total = DataCentre._dataManager.Query<LiquidTotal>().Where(it => it.LiquidName.Equals(OpName)).First();
            // A wash lowers stock by a fixed 5. Because &= does not short-circuit, the update runs
            // even when the device failed.
            total.Total -= 5;
            result &= DataCentre._dataManager.Update(total) > 0;
            return result;
        }

        private bool OtherAddLiquid()
        {
            var result = DataCentre.GetStorageContent.Factory(OpName).Start();
            // SampleVolume is converted at 1000 ms per unit, so 1.2 runs the device for 1200 ms.
            System.Threading.Thread.Sleep(Convert.ToInt32(Math.Round(_liquid.SampleVolume*1000)));
            result = DataCentre.GetStorageContent.Factory(OpName).Stop() && result;
            var total = DataCentre._dataManager.Query<LiquidTotal>().Where(it => it.LiquidName.Equals(OpName)).First();
            // Sample additions lower stock by a fixed 2, not by the volume dispensed.
            total.Total -= 2;
            result &= DataCentre._dataManager.Update(total) > 0;
            return result;
        }

        private const string OpName = "Mercury";
        private DropLiquid _liquid;
        private EquipmentTask _task;
    }
}
