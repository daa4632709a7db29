/*
 * Reads EquipmentTask rows through SqlSugar to decide which task a station may take up next. Tasks
 * are split by the RouteType strings "SY", "Wash", "BD" and "SP", then by RouteId, RouteStepId and
 * status. Most methods add extra conditions only for certain route numbers, using WhereIF. Some of
 * those conditions are raw SQL subqueries on equipment_task that look at other tasks in the table.
 * Because those subqueries are not tied to the outer row, they work as all-or-nothing gates: while
 * a blocking task exists, no row qualifies.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Model.Dao;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANVAFEN.Service.Dao
{
    public class ServiceDataManager : DataManagerImp
    {
        /// <summary>
        /// The config is handed straight to InitData when the object is built, before any query
        /// method can be called.
        /// </summary>
        public ServiceDataManager(ReadConfigUtil config)
        {
            InitData(config);
        }

        /// <summary>
        /// 根据表名、工站ID、任务状态值、获取任务优先级最高的任务对象
        /// </summary>
        /// <returns></returns>
        public EquipmentTask QueryNewTaskFirst(TaskState status, int routeId)
        {
            // Tasks are sorted by descending Priority, so First returns the highest-priority
            // match. For route 11 the status argument is ignored and any task whose raw status is
            // not '4' or '6' qualifies; for every other route the status must equal the argument.
            return Db.Queryable<EquipmentTask>().OrderBy(it => it.Priority, OrderByType.Desc)
                .Where(item => item.RouteType.Equals("SY"))
                .Where("RouteID=@routeID ", new { routeID = routeId })
                .WhereIF(routeId.Equals(11), "status not in ('4','6')")
                .WhereIF(!routeId.Equals(11), "status= @status", new { status })
                                    .Clone()
                                    .First();
        }

        /// <summary>
        /// 根据任务状态，路线ID值（默认语言任务），统计表中任务数量
        /// </summary>
        /// <returns></returns>
        public int QueryEqualsRouteIdCount(int routeId, string opType = "SY")
        {
            // Counts SY tasks by default, or tasks of the given opType, that are Doing on this
            // route. The ordering has no effect on the count.
            return Db.Queryable<EquipmentTask>()
                      .OrderBy(it => it.Priority, OrderByType.Desc)
                      .Where(item => item.RouteType.Equals(opType))
                      .Where(item => item.RouteId.Equals(routeId))
                      .Where(item => item.Status.Equals(TaskState.Doing))
                                    .Clone()//放到最后
                                    .Count();
        }
        /// <summary>
        /// 根据工序ID查询状态为doing的存在数量
        /// </summary>
        /// <param name="routeId"></param>
        /// <returns></returns>
        public int RouteIdStateEqualsDoing(int routeId)
        {
            // Builds the same query as QueryEqualsRouteIdCount with its default "SY", so for the
            // same route both return the same number.
            return Db.Queryable<EquipmentTask>()
                   .OrderBy(it => it.Priority, OrderByType.Desc)
                   .Where(it => it.RouteType.Equals("SY"))
                   .Where(it => it.RouteId.Equals(routeId))//查询条件
                   .Where(it => it.Status.Equals(TaskState.Doing))
                   .Count();
        }
        /// <summary>
        /// 查询走阳光银路线的等待任务
        /// </summary>
        /// <returns></returns>
        public bool CheckRouteIdNew()
        {
            // True only when a New SY task waits on route 1 and no BD task on route 5 or 6 has a
            // raw Status other than '4'. A single such BD task blocks the result whatever SY rows
            // exist.
            return Db.Queryable<EquipmentTask>()
                      .OrderBy(it => it.Priority, OrderByType.Desc)
                      .Where(it => it.RouteType.Equals("SY"))
                      .Where(it => it.RouteId.Equals(1))
                      .Where("NOT EXISTS(SELECT * FROM equipment_task WHERE Status != '4' and (RouteID = '5' or RouteID = '6') AND RouteType = 'BD')")
                      .Where(it => it.Status.Equals(TaskState.New))
                                    .Any();
        }

        /// <summary>
        /// 查询状态为1或者3的其他的路径（非1）任务
        /// </summary>
        /// <returns></returns>
        public bool CheckElseRouteId(int routeId)
        {
            // The base filter always needs a New or Doing SY task on the given route. Routes 1, 2,
            // 5 and 10 must also pass a gate on the other SY tasks; any other route passes on the
            // base filter alone.
            return Db.Queryable<EquipmentTask>()
                     .OrderBy(it => it.Priority, OrderByType.Desc)
                     .Where(item => item.RouteType.Equals("SY"))
                     .Where(item => item.RouteId.Equals(routeId) && new[] { TaskState.New, TaskState.Doing }.Contains(item.Status))
                     .WhereIF(routeId.Equals(1), @"(
	NOT EXISTS(SELECT * FROM `equipment_task` WHERE RouteType='SY' AND status in (3,1) AND RouteID>1) 
	OR
	EXISTS
	(
		SELECT 1 FROM equipment_task WHERE RouteType='SY' and  RouteID='4' and RouteStepID='27' AND Status='3' AND 
		NOT EXISTS
		(
			SELECT 1 From equipment_task WHERE RouteType='SY' and `Status`in ('3','1') and RouteID>'1' and (RouteID<>'4' or (RouteID='4' and RouteStepID<>'27'))
		)
	)
	OR
	EXISTS 
	(
		SELECT COUNT(*) From equipment_task WHERE RouteType = 'SY' and Status='1' and RouteID='2' and RouteStepID='1' and NOT EXISTS(SELECT 1 From equipment_task WHERE status='3' and (RouteID<>'4' or (RouteID= '4' and RouteStepID<>'27'))) GROUP BY RouteType HAVING COUNT(*)<24
	)
)")
                     .WhereIF(routeId.Equals(2), "((NOT EXISTS(SELECT 1 From equipment_task WHERE Status IN ('3','1') AND RouteType='SY' AND RouteID>2))  \r\n" +
                     "or EXISTS(SELECT 1 From equipment_task WHERE  RouteType='SY' and Status=3 AND RouteID='9' and RouteStepID='30' \r\n" +
                     "and NOT EXISTS(SELECT * From equipment_task WHERE RouteType='SY' AND RouteID='7' AND Status='1')))", new { routeId = routeId + 1 })
                     .WhereIF(routeId.Equals(5), "NOT EXISTS(SELECT * From equipment_task WHERE RouteType='SY' AND RouteID>=9 AND Status in (1,3))")
                     .WhereIF(routeId.Equals(10), "NOT EXISTS(SELECT 1 From equipment_task WHERE RouteType='SY' AND RouteID in (9) and status not in (4,6))")
                                    .Clone()//放到最后
                                    .Any();
        }
        /// <summary>
        /// 查询走阳光银路线的等待任务
        /// </summary>
        /// <param name="routeId"></param>
        /// <returns></returns>
        public List<EquipmentTask> GetTaskByRouteId(int routeId)
        {
            // Returns the New SY tasks on the route, highest priority first.
            return Db.Queryable<EquipmentTask>()
                     .OrderBy(it => it.Priority, OrderByType.Desc)
                     .Where(it => it.RouteType.Equals("SY"))
                     .Where(it => it.RouteId.Equals(routeId))
                     .Where(it => it.Status.Equals(TaskState.New))
                     .WhereIF(routeId.Equals(10), it => !it.Status.Equals(TaskState.Finish))
                                    .Clone()//放到最后
                                    .ToList();
        }

        public bool GetLessThanRouteId(int routeId)
        {
            // Always needs some SY task in Doing.
            return Db.Queryable<EquipmentTask>().OrderBy(it => it.Priority, OrderByType.Desc).Where(item => item.RouteType.Equals("SY"))
                     .Where(item => item.Status.Equals(TaskState.Doing))
                     .WhereIF(routeId.Equals(11), "NOT EXISTS(SELECT * FROM equipment_task WHERE Status='3' and RouteID='4' AND RouteStepID='27')")
                     .WhereIF(!routeId.Equals(11), item => item.RouteId < routeId)
                             .Clone()//放到最后
                             .Any();
        }

        #region 冲洗使用

        /// <summary>
        /// 根据表名、工站ID、任务状态值、获取任务优先级最高的任务对象
        /// </summary>
        /// <returns></returns>
        public EquipmentTask QueryDoingWashTaskFirst(TaskState status, int routeId)
        {
            // Unlike the SY lookup, there is no ordering here, so when several Wash tasks match,
            // the database decides which row comes back. Route 6 ignores the status argument and
            // accepts any raw status except '4' and '6'.
            return Db.Queryable<EquipmentTask>()
                      .Where(item => item.RouteType.Equals("Wash"))
                      .Where("RouteID=@routeID ", new { routeID = routeId })
                      .WhereIF(routeId.Equals(6), "status not in ('4','6')")
                      .WhereIF(!routeId.Equals(6), "status= @status", new { status })
                                      .Clone()//放到最后
                                      .First();
        }
        /// <summary>
        /// 查询冲洗表中是否存在正在进行的任务
        /// </summary>
        /// <returns></returns>
        public bool CheckWashTaskIsRunning()
        {
            // True while any Wash task is New or Doing, whatever its route.
            return Db.Queryable<EquipmentTask>()
                      .Where(item => item.RouteType.Equals("Wash"))
                      .Where(item => item.Status.Equals(TaskState.New) || item.Status.Equals(TaskState.Doing))
                                      .Any();
        }
        /// <summary>
        /// 根据工站ID查询冲洗任务列表
        /// </summary>
        /// <returns></returns>
        public List<EquipmentTask> GetWashTaskByRouteId(int routeId)
        {
            // Every Wash task on the route is returned whatever its status, except on route 6,
            // where Finish tasks are left out.
            return Db.Queryable<EquipmentTask>()
                      .Where(item => item.RouteType.Equals("Wash"))
                      .Where(item => item.RouteId.Equals(routeId))
                      .WhereIF(routeId.Equals(6), item => !item.Status.Equals(TaskState.Finish))
                                      .ToList();
        }
        #endregion

        /// <summary>
        /// 查询样品表中是否存在正在进行的任务
        /// </summary>
        /// <returns></returns>
        public bool CheckSampleTask()
        {
            // True if an SY task on route 1 or 2, or any lower route, is Doing. ToList loads the
            // matching rows before Any checks them in memory.
            return Db.Queryable<EquipmentTask>()
                      .Where(it => it.RouteType.Equals("SY"))
                      .Where(it => it.RouteId < 3)
                      .Where(it => it.Status.Equals(TaskState.Doing))
                      .Clone()//放到最后
                      .ToList().Any();
        }

        #region 订单优先级


        /// <summary>
        /// 根据工站ID获取BD任务列表
        /// </summary>
        /// <returns></returns>
        public List<EquipmentTask> GetBdTaskByRouteId(int routeId)
        {
            // Returns BD tasks on the route in every status, except on route 9, where Finish tasks
            // are dropped. No ordering is applied.
            return Db.Queryable<EquipmentTask>()
                      .Where(it => it.RouteType.Equals("BD"))
                      .Where(it => it.RouteId.Equals(routeId))
                      .WhereIF(routeId.Equals(9), item => !item.Status.Equals(TaskState.Finish))
                                      .Clone()//放到最后
                                      .ToList();

        }


        /// <summary>
        /// 查询是否存在其他路径（非1）BD有1存在将样品送出
        /// </summary>
        /// <returns></returns>
        public bool CheckElseBdRouteId(int routeId)
        {
            // Needs a BD task on the route with raw status 1 or 3. Route 1 also needs every BD
            // task on other routes to have status 4. Route 8 needs no BD task on route 7 at all,
            // whatever its status.
            return Db.Queryable<EquipmentTask>()
                      .Where(item => item.RouteType.Equals("BD"))
                      .Where("RouteID=@routeID and status in(1,3) ", new { routeID = routeId })
                      .WhereIF(routeId.Equals(1), $"(SELECT COUNT(*) From equipment_task WHERE RouteType='BD' AND RouteID<>1 and status<>4) <1")
                      .WhereIF(routeId.Equals(8), $"(SELECT COUNT(*) From equipment_task WHERE RouteType='BD' AND RouteID=7) <1")
                                      .Clone()//放到最后
                                      .Any();
        }

        public EquipmentTask QueryDoingBdTaskFirst(TaskState status, int routeId)
        {

            // Same pattern as the Wash lookup, with route 9 as the exception that accepts any
            // status but 4 and 6.
            return Db.Queryable<EquipmentTask>()
                      .Where(item => item.RouteType.Equals("BD"))
                      .Where("RouteID=@routeID ", new { routeID = routeId })
                      .WhereIF(routeId.Equals(9), $"status not in (4,6)")
                      .WhereIF(!routeId.Equals(9), "status= @status", new { status })
                                      .Clone()//放到最后
                                      .First();
        }
        #endregion

        #region 后处理工站
        public EquipmentTask QueryDoingSpTaskFirst(TaskState status, int routeId)
        {

            // SP tasks get no route exception; the status must always equal the argument, and no
            // ordering is applied.
            return Db.Queryable<EquipmentTask>()
                      .Where(item => item.RouteType.Equals("SP"))
                      .Where("RouteID=@routeID ", new { routeID = routeId })
                      .Where("status= @status", new { status })
                                      .Clone()//放到最后
                                      .First();
        }
        #endregion

        /// <summary>
        /// 查询低于指定优先级的任务
        /// 用于横向判断
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool CheckTaskByPriority(int value)
        {
            // Only New and Doing tasks count, and any RouteType qualifies.
            TaskState[] states = { TaskState.New, TaskState.Doing };

            // The comparison is strictly greater. With value 5, a pending task of priority 6 makes
            // this true and one of priority 5 does not.
            return Db.Queryable<EquipmentTask>()
                                   .Where(item => states.Contains(item.Status) && item.Priority > value)
                                   .Any();
        }

        /// <summary>
        /// 根据移动模块状态的路线名查询是否为可以是等待或者进行的状态  针对于冲洗路线放到前面判断
        /// </summary>
        /// <param name="routeName"></param>
        /// <returns></returns>
        public bool GetTaskByStateNew(params string[] routeName)
        {
            // True when any task whose RouteType is one of the given names is New; Doing tasks are
            // not counted.
            return Db.Queryable<EquipmentTask>()
                                   .Where(item => routeName.Contains(item.RouteType) && item.Status == TaskState.New)
                                   .Any();
        }

        /// <summary>
        /// 查询BD路线中RouteID=7、RouteStepID=25且正在进行的任务是否存在
        /// </summary>
        /// <returns></returns>
        public bool GetBdTaskIsCooling()
        {
            // Matches only BD tasks that are Doing at route 7, step 25.
            return Db.Queryable<EquipmentTask>().Where(item => item.RouteType.Equals("BD") && item.Status.Equals(TaskState.Doing) && item.RouteId.Equals(7) && item.RouteStepId.Equals(25)).Any();
        }




        /// <summary>
        /// 查询样品路线中RouteID=5、RouteStepID=28且处于等待状态的任务是否存在
        /// </summary>
        /// <returns></returns>
        public bool GetBdTaskIsT_Move_W()
        {
            // Despite the BD in its name, this checks SY tasks that are New at route 5, step 28.
            return Db.Queryable<EquipmentTask>().Where(item => item.RouteType.Equals("SY") && item.Status.Equals(TaskState.New) && item.RouteId.Equals(5) && item.RouteStepId.Equals(28)).Any();
        }

        /// <summary>
        /// 查询是否存在RouteID大于5的等待或进行中的样品任务
        /// </summary>
        /// <returns></returns>
        public bool GetSYRouteIDIsNotOne()
        {
            // Covers SY tasks on route 6 and above that are Doing or New.
            TaskState[] states = { TaskState.Doing, TaskState.New };
            return Db.Queryable<EquipmentTask>()
                .Where(item => item.RouteType.Equals("SY") && states.Contains(item.Status) && item.RouteId > 5)
                .Any();
        }


        /// <summary>
        /// 查询样品是否处于加热状态
        /// </summary>
        /// <returns></returns>
        public bool QuerySampleHeating()
        {
            // True when an SY task is Doing at route 4, step 27, the same route and step the
            // route-1 and route-11 gates above treat specially.
            return Db.Queryable<EquipmentTask>()
                .Where(item => item.RouteType.Equals("SY") && item.RouteId.Equals(4) && item.RouteStepId.Equals(27) && item.Status.Equals(TaskState.Doing))
                .Any();
        }


        /// <summary>
        /// 样品是否处于冷却状态
        /// </summary>
        /// <returns></returns>
        public EquipmentTask QuerySampleCoolingAfter()
        {

            // Returns an SY task that is Doing on route 10 or higher. With no ordering, the
            // database decides which one comes back if several match.
            return Db.Queryable<EquipmentTask>()
                .Where(item => item.RouteType.Equals("SY") && item.RouteId > 9 && item.Status.Equals(TaskState.Doing)).First();
        }
    }
}
