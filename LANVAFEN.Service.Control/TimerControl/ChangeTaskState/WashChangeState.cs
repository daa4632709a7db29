/*
 * When CheckWashTaskIsRunning returns true, finds the first route from 1 to 10 that has any wash
 * tasks and moves all of its New tasks to Doing, each with a destination from DataCentre, then
 * saves them. The first non-empty route ends the search even if none of its tasks are New. If no
 * route up to 10 has tasks, nothing changes.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model.Dao;
using System.Collections.Generic;
using System.Linq;

namespace LANVAFEN.Service.Control.TimerControl.ChangeTaskState
{
    /// <summary>
    /// 清洗
    /// </summary>
    public class WashChangeState : ChangeTaskStateImp
    {
        public WashChangeState(ReadConfigUtil config) : base(config) { }
        public override void ChangeEquipmentTaskStateEvent()
        {
            if (!DataManager.CheckWashTaskIsRunning()) return;

            ChangeWashTaskState(1);
        }
        private void ChangeWashTaskState(int routeId)
        {
            List<EquipmentTask> list = DataManager.GetWashTaskByRouteId(routeId);

            if (list.Any())
            {
                List<EquipmentTask> res = list.Where(item => item.Status.Equals(TaskState.New)).ToList();

                if (res.Any()) ChangeTaskState(res);
            }
            else
            {
                if (routeId.Equals(10)) return;
                ChangeWashTaskState(routeId += 1);
            }
        }
        private void ChangeTaskState(List<EquipmentTask> defaultTasks)
        {
            foreach (var task in defaultTasks)
            {
                // A task whose lookup fails keeps its status but still goes to Update; a blank
                // destination leaves To unchanged.
                bool res = DataCentre.GetEquipmentAreaPoint(task.RouteId, out string to, task.RouteType, task.SampleConcentration);
                if (!res)
                {
                    continue;
                }
                task.To = !string.IsNullOrWhiteSpace(to) ? to : task.To;
                task.Status = TaskState.Doing;
            }

            DataManager.Update(defaultTasks);
        }
    }
}
