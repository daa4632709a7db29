/*
 * Advances sample tasks, those of type "SY", from New to Doing each time
 * ChangeEquipmentTaskStateEvent runs. After the gate checks it walks route IDs upward from 1 and
 * hands each route to a rule chosen by its number; the first route whose rule acts ends the walk.
 * Route 1 releases a capped batch with no destination lookup, and routes 7 and 10 release one task
 * at a time. Other routes release their New tasks in bulk through ChangeTaskState, which looks up
 * a destination in DataCentre and saves through DataManager.Update.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Model.Dao;
using System.Collections.Generic;
using System.Linq;

namespace LANVAFEN.Service.Control.TimerControl.ChangeTaskState
{
    /// <summary>
    /// 样品任务时间定时器
    /// </summary>
    public class SampleChangeState : ChangeTaskStateImp
    {
        public SampleChangeState(ReadConfigUtil config) : base(config) { }
        public override void ChangeEquipmentTaskStateEvent()
        {
            // Requires GetTaskByStateNew for "SY" to return true; when CheckTaskByPriority(300) is
            // true, the walk also needs GetBdTaskIsCooling to return true and GetSYRouteIDIsNotOne
            // to return false.
            if (!DataManager.GetTaskByStateNew(new[] { "SY" })) return;

            if (DataManager.CheckTaskByPriority(300))
            {
                if (!DataManager.GetBdTaskIsCooling()) return;
                if (DataManager.GetSYRouteIDIsNotOne()) return;
            }
            ChangeTaskStateEvent(1);
        }
        private void ChangeTaskStateEvent(int routeId)
        {
            try
            {
                switch (routeId)
                {
                    case (int)RouteID.One:
                        CheckRouteIsFirst(routeId);
                        break;
                    case (int)RouteID.Five:
                    case (int)RouteID.Two:
                        CheckRouteIsTwoOrFive(routeId);
                        break;
                    case (int)RouteID.Seven:
                        CheckRouteIsStir(routeId);
                        break;
                    case (int)RouteID.Ten:
                        CheckRouteIsTitration(routeId);
                        break;
                    default:
                        CheckRouteOthers(routeId);
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // Callers receive a plain Exception that carries only the message; as the walk
                // recurses, each level rewraps it the same way.
                throw new System.Exception(ex.Message);
            }
        }

        private void CheckRouteOthers(int routeId)
        {
            //根据route id获取当前定时器
            List<EquipmentTask> list = DataManager.GetTaskByRouteId(routeId);

            //判断大于当前route Id是否都完成，如果都完成修改状态
            if (list.Any() && !DataManager.GetLessThanRouteId(routeId))
            {
                List<EquipmentTask> res = list.Where(item => item.Status.Equals(TaskState.New)).ToList();
                // The loop skips New tasks of type "补杯", and at the first other task it sends the
                // whole res list, "补杯" tasks included, to ChangeTaskState and stops. E.g. res =
                // [补杯, normal] changes both, while a res holding only "补杯" tasks, or none, falls
                // through to the next route.
                foreach (var task in res)
                {
                    if (task.TaskType == "补杯") continue;
                    if (res.Any())
                        ChangeTaskState(res, "");
                    return;
                }

                // Route 11 ends the walk in both branches.
                if (routeId.Equals(11))
                    return;
                ChangeTaskStateEvent(routeId += 1);
            }
            else
            {
                if (routeId.Equals(11))
                    return;
                ChangeTaskStateEvent(routeId += 1);
            }
        }
        private void CheckRouteIsTwoOrFive(int routeId)
        {
            // When CheckElseRouteId returns true this route takes the call: an empty list or a
            // true GetLessThanRouteId ends the walk with no change instead of moving on.
            if (DataManager.CheckElseRouteId(routeId))
            {
                //当routeId匹配此方法只会存在一个equipmentId
                List<EquipmentTask> list = DataManager.GetTaskByRouteId(routeId);

                //判断大于当前route Id是否都完成
                if (!list.Any() || DataManager.GetLessThanRouteId(routeId))
                {
                    return;
                }

                List<EquipmentTask> defaultTasks = list.Where(item => item.Status.Equals(TaskState.New)).ToList();

                if (defaultTasks.Any())
                {
                    ChangeTaskState(defaultTasks, "");
                }
            }
            else
            {
                ChangeTaskStateEvent(routeId += 1);
            }
        }

        private void CheckRouteIsFirst(int routeId)
        {
            //判断是否存在处于Doing状态的共用瓶下发状态
            bool firstTrue = DataManager.CheckRouteIdNew();
            //判断是否存在大于1的任务 如是是 则执行任务
            bool elseRouteId = DataManager.CheckElseRouteId(routeId);

            if (firstTrue && elseRouteId)
            {
                // The batch is capped at 24 minus the value from RouteIdStateEqualsDoing. E.g. a
                // value of 20 gives a cap of 4, so 10 New tasks yield 4 and 3 New tasks yield 3. A
                // value above 24 makes length negative, Take returns nothing and the method
                // returns.
                int routeIdState = 24 - DataManager.RouteIdStateEqualsDoing(routeId);
                List<EquipmentTask> list = DataManager.GetTaskByRouteId(routeId).Where(item => item.Status.Equals(TaskState.New)).ToList();
                int length = list.Count - routeIdState > 0 ? routeIdState : list.Count;


                List<EquipmentTask> defaultTasks = list.Take(length).ToList();
                if (!defaultTasks.Any()) return;
                // Route-1 tasks are set to Doing directly, without a DataCentre lookup, so their
                // To is left as it was.
                defaultTasks.ForEach(item => item.Status = TaskState.Doing);

                DataManager.Update(defaultTasks);
            }
            else
            {
                ChangeTaskStateEvent(routeId += 1);
            }
        }

        /// <summary>
        /// routeId 7jb
        /// </summary>
        private void CheckRouteIsStir(int routeId)
        {
            List<EquipmentTask> list = DataManager.GetTaskByRouteId(routeId);

            #region 当前机器人上分瓶或混匀
            List<EquipmentTask> doingTask = list.Where(item => item.Status.Equals(TaskState.Doing)).ToList();
            #endregion

            #region 是否有下一步机器人任务
            int nextRouteId = routeId + 1;
            List<EquipmentTask> nextTask = DataManager.GetTaskByRouteId(nextRouteId);
            #endregion

            #region is change next action
            // Releases one New task only when no route-7 task is Doing and route 8 has no tasks;
            // otherwise the walk moves on to route 8.
            if (list.Any(item => item.Status == TaskState.New) && !doingTask.Any() && !nextTask.Any())/*当前节点是否存在任务为new,**只有一个节点的时候del && 当前任务都不是doing,*所有任务都处于done状态,在更改下一节点*/
            {
                EquipmentTask newState = list.FirstOrDefault(item => item.Status.Equals(TaskState.New));
                if (newState is null) return;
                ChangeTaskState(newState, "jb");
            }
            else
            {
                ChangeTaskStateEvent(routeId += 1);
            }
            #endregion
        }
        /// <summary>
        /// routeId 10dd
        /// </summary>
        private void CheckRouteIsTitration(int routeId)
        {
            List<EquipmentTask> list = DataManager.GetTaskByRouteId(routeId);
            int nextRouteId = routeId + 1;
            List<EquipmentTask> nextList = DataManager.GetTaskByRouteId(nextRouteId);

            #region 判断当前routeid是否为done(detail，effect),total task
            // The third clause excludes Doing tasks, so this effectively needs a New task on route
            // 10, an empty route 11 and CheckElseRouteId returning true.
            if (list.Any(item => item.Status == TaskState.New || item.Status == TaskState.Doing) && !nextList.Any() && !list.Any(item => item.Status.Equals(TaskState.Doing))
                /*&& 判断当前任务不是其他任务类型*/&& DataManager.CheckElseRouteId(routeId))/*是否可以下发下一节点*/
            {
                var hasNewTask = list.Any(item => item.Status.Equals(TaskState.New));
                if (!hasNewTask) return;
                EquipmentTask newState = list.FirstOrDefault(item => item.Status.Equals(TaskState.New));
                ChangeTaskState(newState, "dd");
            }
            else
            {
                ChangeTaskStateEvent(routeId += 1);
            }
            #endregion
        }

        private void ChangeTaskState(EquipmentTask defaultTask, string typejbOrDd)
        {
            List<EquipmentTask> tasks = new List<EquipmentTask>
            {
                defaultTask
            };
            this.ChangeTaskState(tasks, typejbOrDd);
        }

        private void ChangeTaskState(List<EquipmentTask> defaultTasks, string typejbOrDd)
        {
            foreach (var task in defaultTasks)
            {
                #region Task类型更改
                // Only "jb" alters behaviour here: a "补杯" task at route 7, step 1 becomes Doing
                // even if the destination lookup below fails, while "dd" and "" take the common
                // path.
                if (typejbOrDd == "jb"
                    && task.TaskType == "补杯"
                    //路线为七
                    && task.RouteId == (int)RouteID.Seven
                    //节点为转出
                    && task.RouteStepId == 1)
                {
                    task.Status = TaskState.Doing;
                }
                #endregion

                // A task whose lookup fails is skipped but still saved with the batch; a blank
                // destination keeps the existing To.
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
