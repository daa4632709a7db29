/*
 * Adds indicator liquid for a titration step. Operate loads the Indicator liquid record into
 * instance fields shared with the two helpers. When the liquid is disabled, it only starts the
 * DripNozzle device. Otherwise it starts DripNozzle and runs the Timer device for 2 s. It then
 * doses by running the Indicator device for a number of seconds taken from the liquid record, and
 * deducts a fixed amount from the stored LiquidTotal. Wash routes dose by task type, and other
 * routes by SampleVolume.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Control.Route;
using LANVAFEN.Service.Model.Dao;
using System;
using System.Linq;

namespace LANVAFEN.Service.Control.Route.RouteController
{
    public class TitrationAddIndicatorOperate : FlowControlOperateImp
    {
        #region 01 属性及全局变量定义区
        private string OpName = "Indicator";
        /// <summary>
        /// _liquid and _task are set at the start of each Operate call and read by WashLiquid and
        /// OtherAddLiquid. The helpers depend on Operate having set them first, and overlapping
        /// calls on one instance would share them.
        /// </summary>
        private DropLiquid _liquid;
        private EquipmentTask _task;
        private string DripNozzleType = "DripNozzle";
        #endregion

        #region 02 公开方法
        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {
            _task = data.Task;
            _liquid = data.DataManager.QueryLiquid(OpName);
            //如果不添加指示剂则开爪
            if (!_liquid.Enable)
            {
                return DataCentre.GetStorageContent.Factory(DripNozzleType).Start(null);
            }
            else
            {

                //开爪操作
                DataCentre.GetStorageContent.Factory(DripNozzleType).Start(null);
                //加液前先开启搅拌(搅拌时间设定为2s)
                DataCentre.GetStorageContent.Factory("Timer").Start(null);
                System.Threading.Thread.Sleep(2000);
                DataCentre.GetStorageContent.Factory("Timer").Stop(null);

                //添加指示剂

                bool res;
                switch (_task.RouteType)
                {
                    case "Wash":
                        res = this.WashLiquid();
                        break;
                    default:
                        res = this.OtherAddLiquid();
                        break;
                }

                return res;
            }

        }

        private bool WashLiquid()
        {
            // The volume fields are used as seconds of run time, so WashVolume 1.25 runs the
            // device for 1250 ms.
            double second;
            switch (_task.TaskType)
            {
                case "润洗":
                    second = _liquid.WashVolume;
                    break;
                case "清洗":
                    second = _liquid.ClearVolume;
                    break;
                default:
                    throw new ArgumentNullException(_task.TaskType);
            }
            bool res = DataCentre.GetStorageContent.Factory(OpName).Start(null);
            System.Threading.Thread.Sleep(Convert.ToInt32(Math.Round(1000 * second)));
            res = DataCentre.GetStorageContent.Factory(OpName).Stop(null) && res;

            // First throws when no LiquidTotal named Indicator exists. The total drops by 5 per
            // wash dose and by 0.2 per sample dose. The result is false unless Update reports a
            // changed row.
            var total = DataCentre._dataManager.Query<LiquidTotal>().Where(it => it.LiquidName.Equals(OpName)).First();
            total.Total -= 5;
            res = res && DataCentre._dataManager.Update(total) > 0;

            return res;
        }

        private bool OtherAddLiquid()
        {
            bool res = DataCentre.GetStorageContent.Factory(OpName).Start(null);
            // For example, SampleVolume 0.35 gives Math.Round(350.0), which is 350 ms.
            System.Threading.Thread.Sleep(Convert.ToInt32(Math.Round(1000 * _liquid.SampleVolume)));
            res = DataCentre.GetStorageContent.Factory(OpName).Stop(null) && res;

            var total = DataCentre._dataManager.Query<LiquidTotal>().Where(it => it.LiquidName.Equals(OpName)).First();
            total.Total -= 0.2;
            res = res && DataCentre._dataManager.Update(total) > 0;

            return res;
        }
        #endregion

    }
}
