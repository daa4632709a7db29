/*
 * Picks at most one sample task per timer event and passes it to the flow controller, and does
 * nothing while task running is off in the configuration. Routes are searched upward from route 1.
 * At route 4, a task that has finished cooling is taken first whenever a sample is heating.
 */
using LANVAFEN.Service.Common;
using LANVAFEN.Service.Common.Logging;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.ControlProxy;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model;
using LANVAFEN.Service.Model.Dao;
using System;
using Microsoft.Extensions.Logging;

namespace LANVAFEN.Service.Control.TimerControl.WriteTaskToEquipment
{
   public class SampleWriteTask : WriteTaskToEquipmentImp
    {
        public SampleWriteTask(ReadConfigUtil config, FlowContent operateController) : base(config,operateController)
        {
        }


        /// <summary>
        /// 下样品线程
        /// </summary>

        public override void WriteTaskToEquipmentEvent()
        {
            if (!ReadConfig.TaskRunning) return;
            var newTask = GetNewTask(1);
            if (newTask == null) return;
            OperateController.OperateControllerContent(newTask);
        }
        /// <summary>
        /// Walks sample routes upward, stopping at the first route that still holds sample tasks
        /// but none admitted (Doing); route 11 is the last.
        /// </summary>
        private EquipmentTask GetNewTask(int routeId)
        {
            //让加热组件加热后直接转测量
            if (routeId.Equals(4) && DataManager.QuerySampleHeating())
            {
                // If no cooled task is found, route 4 falls back to the ordinary Doing lookup
                // below.
                var coolingTask = DataManager.QuerySampleCoolingAfter();
                if (coolingTask != null) return coolingTask;
            }

            var task = DataManager.QueryNewTaskFirst(TaskState.Doing, routeId);

            if (task != null) return task;
            // Example: route 1 has no Doing task and no "SY" tasks, so route 2 is tried. Route 2
            // has no Doing task but still holds sample tasks, so null is returned and route 3
            // onward is never examined.
            if (DataManager.QueryEqualsRouteIdCount(routeId, "SY") > 0)
                return null;

            if (routeId.Equals(11)) return null;
            return GetNewTask(++routeId);
        }
    }
}
