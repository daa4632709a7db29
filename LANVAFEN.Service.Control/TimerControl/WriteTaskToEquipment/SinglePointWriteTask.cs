/*
 * Hands the first single-point task on route 1 to the flow controller each time the event fires,
 * without walking other routes.
 */
using LANVAFEN.Service.Common;
using LANVAFEN.Service.Common.Logging;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.ControlProxy;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model.Dao;
using Microsoft.Extensions.Logging;

namespace LANVAFEN.Service.Control.TimerControl.WriteTaskToEquipment
{
    public class SinglePointWriteTask : WriteTaskToEquipmentImp
    {
        public SinglePointWriteTask(ReadConfigUtil config, FlowContent operateController) : base(
            config, operateController)
        {
        }

        /// <summary>
        /// Only route 1 is searched, and TaskRunning is not checked here.
        /// </summary>
        private EquipmentTask GetSinglePointNewTask(int routeId)
        {
            // Unlike the other writers, this lookup asks for tasks in the New state rather than
            // Doing.
            var task = DataManager.QueryDoingSpTaskFirst(TaskState.New, routeId);
            return task;
        }

        public override void WriteTaskToEquipmentEvent()
        {
            // The task checked is the task dispatched.
            var task = GetSinglePointNewTask(1);
            // When route 1 has no New task, the event ends without calling the controller.
            if (task == null) return;
            OperateController.OperateControllerContent(task);
        }
    }
}
