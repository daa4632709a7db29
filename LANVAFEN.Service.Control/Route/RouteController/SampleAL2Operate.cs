/*
 * Doses PotassiumDichromate with two pumps, a "_Low" line and a "_High" line. The enable flag and
 * volumes come from the shared "PotassiumDichromate" liquid record. Washing draws in and pushes
 * out every line. A sample addition picks one line from the task's SampleConcentration through
 * GetOpName, which sets _opName and _dropAmount before they are used. Pump movement is (volume /
 * drop amount) × 20000, negative for "In" and positive for "Out", and each pass lowers that line's
 * stock by 5.
 */
using System;
using System.Linq;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.Model.Dao;

namespace LANVAFEN.Service.Control.Route.RouteController
{
    public class SampleAL2Operate : FlowControlOperateImp
    {
        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {
            _task = data.Task;
            _liquid = data.DataManager.QueryLiquid("PotassiumDichromate");

            if (!_liquid.Enable)
            {
                return true;
            }
            return _task.RouteType switch
            {
                "Wash" => WashLiquid(),
                _ => OtherAddLiquid(),
            };
        }

        private bool WashLiquid()
        {
            var result = true;
            var liquids = new[] { "PotassiumDichromate_Low", "PotassiumDichromate_High" };
            foreach (var opt in liquids)
            {
                // Each line is first sent back to its "Out" original position before it draws
                // liquid.
                DataCentre.GetPumpContent.Factory(opt).GoBackOriginalPosition("Out");
                var volume = _task.TaskType switch
                {
                    "润洗" => _liquid.WashVolume,
                    "清洗" => _liquid.ClearVolume,
                    _ => throw new ArgumentNullException(_task.TaskType),
                };
                // The drop amount comes from the DropOnceAmounts entry named
                // "PotassiumDichromate": LowValue for the low line and HighValue for the high
                // line.
                var dropVolume = opt switch
                {
                    "PotassiumDichromate_Low" => DataCentre.GetConfig.DropOnceAmounts
                        .FirstOrDefault(oo => oo.Name.Equals("PotassiumDichromate")).LowValue,
                    "PotassiumDichromate_High" => DataCentre.GetConfig.DropOnceAmounts
                        .FirstOrDefault(oo => oo.Name.Equals("PotassiumDichromate")).HighValue,
                    _ => throw new ArgumentNullException(_task.TaskType),
                };
                // Each line is washed in turn; a failure of either line fails the wash.
                var passed = DataCentre.GetPumpContent.Factory(opt).LiquidOperation("In", Convert.ToInt64(Math.Round((volume / dropVolume) * 20000 * -1)));
                // "Out" runs only if "In" succeeded. With volume 1 and drop amount 0.5, the pump
                // moves -40000 in and then 40000 out.
                passed = passed && DataCentre.GetPumpContent.Factory(opt).LiquidOperation("Out", Convert.ToInt64(Math.Round((volume / dropVolume) * 20000)));
                var total = DataCentre._dataManager.Query<LiquidTotal>().Where(it => it.LiquidName.Equals(opt)).First();
                total.Total -= 5;
                // Stock is lowered only when both pump moves passed. The trailing && result keeps
                // earlier failures, but the second line is still updated after the first line
                // fails.
                result = passed && DataCentre._dataManager.Update(total) > 0 && result;
            }
            return result;
        }

        private bool OtherAddLiquid()
        {
            GetOpName();
            // The chosen line returns to its "In" original position before the end-point check.
            DataCentre.GetPumpContent.Factory(_opName).GoBackOriginalPosition("In");
            var result = DataCentre.GetPumpContent.Factory(_opName).ArriveEndPoint();
            // Nothing is dispensed unless the pump reached its end point and drew the liquid in.
            if (result)
                result = DataCentre.GetPumpContent.Factory(_opName).LiquidOperation("In", Convert.ToInt64(Math.Round((_liquid.SampleVolume / _dropAmount) * 20000 * -1)));

            // With SampleVolume 2 and a drop amount of 0.4, the pump moves 5 × 20000 = 100000 out.
            // Nothing moves out if an earlier step failed.
            result = result && DataCentre.GetPumpContent.Factory(_opName).LiquidOperation("Out", Convert.ToInt64(Math.Round((_liquid.SampleVolume / _dropAmount) * 20000)));
            var total = DataCentre._dataManager.Query<LiquidTotal>().Where(it => it.LiquidName.Equals(_opName)).First();
            total.Total -= 5;
            // The stock of the chosen line is lowered by 5 only when every pump step succeeded.
            result = result && DataCentre._dataManager.Update(total) > 0;
            return result;
        }

        /// <summary>
        /// "Low" and "High" select the matching line and drop amount. Any other concentration
        /// throws, so OtherAddLiquid never runs with a stale line.
        /// </summary>
        private void GetOpName()
        {
            (_opName, _dropAmount) = _task.SampleConcentration switch
            {
                "Low" => ("PotassiumDichromate_Low", DataCentre.GetConfig.DropOnceAmounts
                        .FirstOrDefault(item => item.Name.Equals("PotassiumDichromate")).LowValue),
                "High" => ("PotassiumDichromate_High", DataCentre.GetConfig.DropOnceAmounts
                        .FirstOrDefault(item => item.Name.Equals("PotassiumDichromate")).HighValue),
                _ => throw new ArgumentNullException(_task.SampleConcentration),
            };
        }

        double _dropAmount;
        private string _opName;
        private DropLiquid _liquid;
        private EquipmentTask _task;
    }
}
