/*
 * Advances calibration tasks, those of type "BD", from New to Doing on each call to
 * ChangeEquipmentTaskStateEvent. After two gate checks it walks route IDs upward from 1, and the
 * first route whose rule applies is the only one changed in that call. Routes 5 and 8 release at
 * most one task, and any other route releases all its New tasks. Released tasks get a destination
 * from DataCentre before the batch is saved through DataManager.Update.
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
    /// 标定
    /// </summary>
    public class CalibrationChangeState : ChangeTaskStateImp
    {
        public CalibrationChangeState(ReadConfigUtil config) : base(config) { }
        public override void ChangeEquipmentTaskStateEvent()
        {
            // Proceeds only when GetTaskByStateNew for "BD" returns true and
            // CheckTaskByPriority(400) returns false; if either gate fails, no task is touched.
            if (!DataManager.GetTaskByStateNew(new[] { "BD" })) return;

            if (DataManager.CheckTaskByPriority(400)) return;

            ChangeTaskStateEvent();
        }
        /// <summary>
        /// Each handler either changes tasks on routeId and stops, or calls back here with routeId
        /// + 1; the default handler stops recursing at route 10, so the walk covers at most routes
        /// 1 to 10.
        /// </summary>
        private void ChangeTaskStateEvent(int routeId = 1)
        {
            switch (routeId)
            {
                case (int)RouteID.Eight:
                    CheckBdRouteIsTitration(routeId);
                    break;
                case (int)RouteID.Five:
                    CheckRouteIsStir(routeId);
                    break;
                default:
                    CheckBdRouteOthers(routeId);
                    break;
            }
        }
        /// <summary>
        /// routeId 5
        /// </summary>
        private void CheckRouteIsStir(int routeId)
        {
            List<EquipmentTask> list = DataManager.GetBdTaskByRouteId(routeId);

            #region 当前机器人上分瓶或混匀
            List<EquipmentTask> doingTask = list.Where(item => item.Status.Equals(TaskState.Doing)).ToList();
            #endregion

            #region 是否有下一步机器人任务
            int nextRouteId = routeId + 1;
            List<EquipmentTask> nextTask = DataManager.GetBdTaskByRouteId(nextRouteId);
            #endregion

            #region is change next action
            // Releases one New task only when no route-5 task is Doing and route 6 has no
            // calibration tasks; e.g. one Doing task on route 5 sends the walk on to route 6.
            if (list.Any(item => item.Status == TaskState.New) && !doingTask.Any() && !nextTask.Any())/*当前节点是否存在任务为new,**只有一个节点的时候del && 当前任务都不是doing,*所有任务都处于done状态,在更改下一节点*/
            {
                EquipmentTask newState = list.FirstOrDefault(item => item.Status.Equals(TaskState.New));
                if (newState is null) return;
                ChangeTaskState(new List<EquipmentTask> { newState });
            }
            else
            {
                ChangeTaskStateEvent(routeId += 1);
            }
            #endregion
        }
        /// <summary>
        /// routeId 8
        /// </summary>
        private void CheckBdRouteIsTitration(int routeId)
        {
            // A true result from CheckSampleTask ends the whole walk here, so routes 9 and 10 are
            // not examined in this call.
            if (DataManager.CheckSampleTask()) return;
            //当routeId匹配此方法只会存在一个equipmentId
            List<EquipmentTask> list = DataManager.GetBdTaskByRouteId(routeId);
            //是否有下游任务
            List<EquipmentTask> nextList = DataManager.GetBdTaskByRouteId(routeId + 1);

            #region 判断当前routeid是否为done(detail，effect),total task
            // The third clause excludes Doing tasks, so this effectively needs a New task on route
            // 8, an empty route 9 and CheckElseBdRouteId returning true.
            if (list.Any(item => item.Status == TaskState.New || item.Status == TaskState.Doing) && !nextList.Any() && !list.Any(item => item.Status.Equals(TaskState.Doing))
                /*&& 判断当前任务不是其他任务类型*/&& DataManager.CheckElseBdRouteId(routeId))/*是否可以下发下一节点*/
            {
                var hasNewTask = list.Any(item => item.Status.Equals(TaskState.New));
                if (!hasNewTask) return;
                EquipmentTask newState = list.FirstOrDefault(item => item.Status.Equals(TaskState.New));
                ChangeTaskState(new List<EquipmentTask> { newState });
            }
            else
            {
                ChangeTaskStateEvent(routeId += 1);
            }
            #endregion
        }

        private void CheckBdRouteOthers(int routeId)
        {
            //根据route id获取当前定时器
            List<EquipmentTask> list = DataManager.GetBdTaskByRouteId(routeId);

            //判断大于当前route Id是否都完成
            bool lessThan = DataManager.GetLessThanRouteId(routeId);

            //如果大于当前routeId都为完成修改状态
            if (list.Any() && !lessThan)
            {
                // When the route has tasks but none are New, nothing changes and the walk still
                // stops here.
                List<EquipmentTask> res = list.Where(item => item.Status.Equals(TaskState.New)).ToList();

                if (res.Any()) ChangeTaskState(res);
            }
            else
            {
                if (routeId.Equals(10)) return;
                ChangeTaskStateEvent(routeId += 1);
            }
        }

        private void ChangeTaskState(List<EquipmentTask> defaultTasks)
        {
            foreach (var task in defaultTasks)
            {
                // A task whose destination lookup fails keeps its status but is still passed to
                // Update; a blank destination keeps the existing To.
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
