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
   public class CalibrationWriteTask : WriteTaskToEquipmentImp
    {
        public CalibrationWriteTask(ReadConfigUtil config, FlowContent operateController) : base(config,operateController)
        {
        }



        /// <summary>
        /// 下标定线程
        /// </summary>

        public override void WriteTaskToEquipmentEvent()
        {
            if (!ReadConfig.TaskRunning) return;
            var bdTask = GetBdNewTask(1);

            if (bdTask == null) return;
            OperateController.OperateControllerContent(bdTask);
        }

        /// <summary>
        /// Searches routes from routeId upward for the first admitted (Doing) calibration task. It stops at the
        /// first route that has no admitted task but still holds calibration tasks, so later routes
        /// wait. Route 9 is the last one searched.
        /// </summary>
        private EquipmentTask GetBdNewTask(int routeId)
        {
            var task = DataManager.QueryDoingBdTaskFirst(TaskState.Doing, routeId);

            if (task != null) return task;
            if (DataManager.QueryEqualsRouteIdCount(routeId, "BD") > 0)
                return null;
            if (routeId.Equals(9)) return null;
            return GetBdNewTask(++routeId);
        }
    }
}
