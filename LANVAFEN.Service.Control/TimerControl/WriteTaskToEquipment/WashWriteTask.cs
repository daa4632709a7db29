/*
 * Picks at most one wash task per timer event while task running is on, and passes it to the flow
 * controller. Routes are searched upward from 1.
 */
using LANVAFEN.Service.Common;
using LANVAFEN.Service.Common.Logging;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.ControlProxy;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model.Dao;
using System;
using Microsoft.Extensions.Logging;

namespace LANVAFEN.Service.Control.TimerControl.WriteTaskToEquipment
{
  public class WashWriteTask : WriteTaskToEquipmentImp
    {
        public WashWriteTask(ReadConfigUtil config, FlowContent operateController) : base(config,operateController)
        {
        }

        /// <summary>
        /// 任务线程
        /// </summary>

        public override void WriteTaskToEquipmentEvent()
        {
            if (!ReadConfig.TaskRunning) return;
            var washTask = GetWashNewTask(1);

            if (washTask == null) return;
            OperateController.OperateControllerContent(washTask);
        }

        /// <summary>
        /// Same search as for samples over wash routes, ending at route 6.
        /// </summary>
        private EquipmentTask GetWashNewTask(int routeId)
        {
            // A Doing wash task on the current route wins before any later route is looked at.
            var task = DataManager.QueryDoingWashTaskFirst(TaskState.Doing, routeId);

            if (task != null) return task;
            if (DataManager.QueryEqualsRouteIdCount(routeId, "Wash") > 0)
                return null;

            // Example: routes 1 to 5 each hold no wash tasks, so the recursion reaches route 6
            // and, finding nothing there either, returns null.
            if (routeId.Equals(6)) return null;
            return GetWashNewTask(++routeId);
        }
    }
}
