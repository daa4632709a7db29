/*
 * Adds water to a dissolve position by running the Water storage device for a time proportional to
 * the volume. Operate caches the task, client and liquid record in fields and then dispatches on
 * RouteType to one of three step methods, so those methods are only valid after Operate has set
 * that state. Every path first pulses the Timer device for two seconds. Each step then reduces the
 * Water stock by a fixed 45. A disabled liquid makes the whole step succeed without adding water.
 */
using System;
using System.Linq;

using Microsoft.Extensions.Logging;

using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.Model.Dao;
using LANVAFEN.Service.ServerClient;

using Logger = LANVAFEN.Service.Common.Logging.LogFactory;

namespace LANVAFEN.Service.Control.Route.RouteController
{
    public class DissolveAddWaterOperate : FlowControlOperateImp
    {
        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {
            _task = data.Task;
            _client = data.Client;
            _liquid = data.DataManager.QueryLiquid(OpName);

            if (!_liquid.Enable)
            {
                return true;
            }
            location = _task.To;
            logger.LogInformation($"加水{location}");
            DataCentre.GetStorageContent.Factory("Timer").Start();
            System.Threading.Thread.Sleep(2000);
            DataCentre.GetStorageContent.Factory("Timer").Stop();
            // Only the route types "SY", "BD" and "Wash" are handled. Any other value throws.
            return _task.RouteType switch
            {
                "SY" => SYStep(),
                "BD" => BDStep(),
                "Wash" => WashStep(),
                _ => throw new ArgumentNullException(_task.RouteType),
            };
        }

        private bool WashStep()
        {
            // Washing requires task type 润洗 or 清洗. Any other type throws before the device is
            // started.
            var volume = _task.TaskType switch
            {
                "润洗" => _liquid.WashVolume,
                "清洗" => _liquid.ClearVolume,
                _ => throw new ArgumentNullException(_task.TaskType),
            };

            var result = DataCentre.GetStorageContent.Factory(OpName).Start(location);
            // The device runs for 1000 ms per unit of volume, so a volume of 2.5 keeps it on for
            // 2500 ms.
            System.Threading.Thread.Sleep(Convert.ToInt32(Math.Round(1000 * volume)));
            // Stop is placed before && result so that the device is always stopped, even when
            // Start reported failure.
            result = DataCentre.GetStorageContent.Factory(OpName).Stop(location) && result;
            var total = DataCentre._dataManager.Query<LiquidTotal>().Where(it => it.LiquidName.Equals(OpName)).First();
            total.Total -= 45;
            // Because && short-circuits, a failed start or stop leaves the stock unchanged.
            result = result && DataCentre._dataManager.Update(total) > 0;
            return result;
        }

        /// <summary>
        /// 酸液步骤
        /// </summary>
        /// <returns></returns>
        private bool SYStep()
        {
            PortArgs portArgs = new PortArgs
            {
                TypeName = "Heat"
            };
            // The Heat client returns a dictionary, and its "pv" entry is compared with the
            // configured add-water temperature.
            var modelTemp = _client.Factory("Heat").Read(portArgs) as System.Collections.Generic.Dictionary<string, double>;
            // If the configured AddWaterTemperature is below the current "pv", no water is added
            // and the step fails.
            if (DataCentre.GetConfig.AddWaterTemperature < modelTemp["pv"])
            {
                logger.LogInformation($"加水时温度不匹配：加水温度为：{DataCentre.GetConfig.AddWaterTemperature}，实际温度为：{modelTemp["pv"]}");
                return false;
            }
            //硫酸
            DataCentre.GetStorageContent.Factory(OpName).Start(location);
            // The sample volume is delivered in two runs of 60% and 40%. With SampleVolume 10, the
            // runs last 6000 ms and 4000 ms. Only the second run's start and stop results count
            // toward the returned value.
            System.Threading.Thread.Sleep(Convert.ToInt32(Math.Round(1000 * _liquid.SampleVolume * 0.6)));
            DataCentre.GetStorageContent.Factory(OpName).Stop(location);
            var result = DataCentre.GetStorageContent.Factory(OpName).Start(location);
            System.Threading.Thread.Sleep(Convert.ToInt32(Math.Round(1000 * _liquid.SampleVolume * 0.4)));
            result = DataCentre.GetStorageContent.Factory(OpName).Stop(location) && result;

            var total = DataCentre._dataManager.Query<LiquidTotal>().Where(it => it.LiquidName.Equals(OpName)).First();
            total.Total -= 45;
            result = result && DataCentre._dataManager.Update(total) > 0;
            return result;
        }

        /// <summary>
        /// 碱液步骤
        /// </summary>
        /// <returns></returns>
        private bool BDStep()
        {
            // This second Timer pulse adds to the one in Operate, so this route waits four seconds
            // before water flows.
            DataCentre.GetStorageContent.Factory("Timer").Start();
            System.Threading.Thread.Sleep(2000);
            DataCentre.GetStorageContent.Factory("Timer").Stop();
            var result = DataCentre.GetStorageContent.Factory(OpName).Start(location);
            // Only half the sample volume is delivered here. With SampleVolume 10, the device runs
            // for 5000 ms.
            System.Threading.Thread.Sleep(Convert.ToInt32(Math.Round(1000 * _liquid.SampleVolume * 0.5)));
            result = DataCentre.GetStorageContent.Factory(OpName).Stop(location) && result;
            var total = DataCentre._dataManager.Query<LiquidTotal>().Where(it => it.LiquidName.Equals(OpName)).First();
            total.Total -= 45;
            result = result && DataCentre._dataManager.Update(total) > 0;
            return result;
        }

        private static readonly ILogger logger = Logger.BuildLogger.Invoke(typeof(OptClient));
        private const string OpName = "Water";
        /// <summary>
        /// Holds the target position taken from the task's To field. It is passed to every Start
        /// and Stop call on the Water device.
        /// </summary>
        private string location;
        private OptClient _client;
        private DropLiquid _liquid;
        private EquipmentTask _task;
    }
}
