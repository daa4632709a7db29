/*
 * Starts the LiquidStir storage device, waits three seconds unless the task type is 补杯, then stops
 * it. It returns true whatever Start or Stop report.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Control.Route;

namespace LANVAFEN.Service.Control.Route.RouteController
{
    public class LiquidStirOperate : FlowControlOperateImp
    {
        #region 01 私有属性及变量
        private readonly string OpName = "LiquidStir";
        #endregion

        #region 02 公开方法
        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {
            DataCentre.GetStorageContent.Factory(OpName).Start(null);
            // For 补杯 tasks the device is started and then stopped at once, with no wait.
            if (data.Task.TaskType != "补杯")
            {
                System.Threading.Thread.Sleep(3000);//模拟搅拌脚步下搅拌搅拌液体
            }
            DataCentre.GetStorageContent.Factory(OpName).Stop(null);
            return true;
        }
        #endregion
    }
}
