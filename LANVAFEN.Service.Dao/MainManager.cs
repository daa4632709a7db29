/*
 * Reads and removes equipment tasks and reads batches, wave keys, equipment status, areas and PID
 * settings, all through the Db client inherited from DataManagerImp. The constructor calls
 * InitData, so the client exists before any query runs. Several task queries treat Doing and
 * Pendding as the active states and filter by wave key, origin point, route step or route type.
 * The two delete methods remove tasks at a point, and the First lookups return a single row chosen
 * by name or by newest creation time.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Model.Dao;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANVAFEN.Service.Dao
{
    public class MainManager : DataManagerImp
    {
        /// <summary>
        /// InitData must run here; without it Db stays null and every query fails.
        /// </summary>
        public MainManager(ReadConfigUtil config)
        {
            InitData(config);
        }
        #region 查询批次
        /// <summary>
        /// 查询批次数据信息 按Key排序
        /// </summary>
        /// <returns></returns>
        public List<Wavekey> GetWavekeys()
        {
            // Sorted descending by WaveKey, so the highest key comes first.
            return Db.Queryable<Wavekey>().OrderBy(item=>item.WaveKey,OrderByType.Desc).ToList();
        }
        #endregion

        #region 通过批次唯一标识获取指定状态的批次任务

        public List<EquipmentTask> QueryTaskByUuid(string uuid, params TaskState[] states)
        {
           // Returns the tasks of the given wave whose status is one of the passed states.
           return Db.Queryable<EquipmentTask>().Where(item => item.WaveKey.Equals(uuid))
               .Where(item => states.Contains(item.Status)).Clone().ToList();
        }

        #endregion

        #region  返回批次数据信息


        public Batch GetBatch()
        {
            // Picks the batch with the latest Createtime.
            return Db.Queryable<Batch>().OrderBy(item => item.Createtime, OrderByType.Desc).First();
        }

        #endregion

        #region  查询当前加热任务

        public List<EquipmentTask> GetHeatingTaskAtPresent()
        {
            // Active means Doing or Pendding; heating tasks are the ones on the Liquid_Heating
            // route step.
            TaskState[] states = new TaskState[] { TaskState.Doing, TaskState.Pendding };
            return Db.Queryable<EquipmentTask>()
                .Where(item => item.RouteStep.Equals("Liquid_Heating") && states.Contains(item.Status))
                .ToList();
        }

        public bool QueryContainTask(string pointName)
        {
            // True when some task from this origin point is still Doing or Pendding.
            return Db.Queryable<EquipmentTask>().Where(item => item.OriginLocalName.Equals(pointName) && (item.Status.Equals(TaskState.Doing) || item.Status.Equals(TaskState.Pendding))).Any();
        }

        public void QuerydeledeTask(string pointName)
        {
            // Removes the point's "补杯" tasks in any status and keeps its other tasks.
            Db.Deleteable<EquipmentTask>().Where(item => item.OriginLocalName.Equals(pointName) && item.TaskType.Equals("补杯")).ExecuteCommand();
        }
        public void QuerydeledeEmptyCupTask(string pointName)
        {
            // Unlike QuerydeledeTask, this removes every task at the point, whatever its type or
            // status.
            Db.Deleteable<EquipmentTask>().Where(item => item.OriginLocalName.Equals(pointName)).ExecuteCommand();
        }

        public EquipmentStatus CheckHeatRodStatus()
        {
            // Reads the status row for the equipment named HeatRod.
            return Db.Queryable<EquipmentStatus>().First(item => item.EquipmentName.Equals("HeatRod"));
        }
        #endregion

        #region 查询残余清洗任务 Idle 空闲 Pendding 挂起 Finished 完成 Doing 执行中

        /// <summary>
        ///     查询残余清洗任务
        /// </summary>
        /// <returns></returns>
        public List<EquipmentTask> GetResidueWashTask()
        {
            // Selects wash-route tasks that are still Doing or Pendding.
            return Db.Queryable<EquipmentTask>()
                .Where(item => item.RouteType.Equals("Wash"))
                .Where(item => item.Status.Equals(TaskState.Doing) || item.Status.Equals(TaskState.Pendding))
                .ToList();
        }

        #endregion
        #region  查询开始的任务
        public List<EquipmentTask> GetEquipmentTasks()
        {
            TaskState[] states = new TaskState[] { TaskState.Doing, TaskState.Pendding };
            // Takes the wave key of the first active-task group the database returns. If no task
            // is active, the ?. leaves waveKey null. The next query then returns every task of
            // that wave, finished ones included.
            string waveKey = Db.Queryable<EquipmentTask>().Where(item => states.Contains(item.Status)).GroupBy(item=>item.WaveKey).First()?.WaveKey;
            return Db.Queryable<EquipmentTask>().Where(item=>item.WaveKey.Equals(waveKey)).ToList();
        }
        public List<EquipmentTask> GetEquipmentTasks(EquipmentTask task)
        {
            TaskState[] states = new TaskState[] { TaskState.Doing, TaskState.Pendding };
            // Runs the same two-step lookup as the overload above: the active wave's key, then all
            // of that wave's tasks.
            string waveKey = Db.Queryable<EquipmentTask>().Where(item => states.Contains(item.Status)).GroupBy(item => item.WaveKey).First()?.WaveKey;
            return Db.Queryable<EquipmentTask>().Where(item => item.WaveKey.Equals(waveKey)).ToList();
        }
        public List<EquipmentTask> GetEquipmentTasksBD(string waveKey)
        {
            // Returns only the tasks of the wave that are already Finished.
            return Db.Queryable<EquipmentTask>().Where(item => item.WaveKey.Equals(waveKey) && item.Status.Equals(TaskState.Finished)).ToList();
        }
        #endregion
        /// <summary>
        /// 通过浓度获取
        /// </summary>
        /// <returns></returns>
        public List<EquipmentTask> GetTaskByConcentration(params string[] values)
        {
            // values must hold at least two items, wave key first and concentration second, or the
            // indexing throws IndexOutOfRangeException.
            string guid = values[0];
            string concentration = values[1];
            return Db.Queryable<EquipmentTask>().Where(item => item.WaveKey.Equals(guid) && item.SampleConcentration.Equals(concentration))?.ToList();
        }

        public List<EquipmentArea> GetAreasByDisable()
        {
            // Returns the areas whose Status flag is false.
            return Db.Queryable<EquipmentArea>().Where(item => item.Status.Equals(false)).ToList();
        }

        public EquipmentStatus GetEquipmentStatusByName(string name)
        {
            return Db.Queryable<EquipmentStatus>().First(item => item.EquipmentName.Equals(name));
        }

        /// <summary>
        /// 查询未完成的任务
        /// </summary>
        public List<EquipmentTask> GetExistTask()
        {
            // This set is New and Doing, not the Doing and Pendding pair used elsewhere, so
            // Pendding tasks are not counted.
            TaskState[] states = { TaskState.New, TaskState.Doing };
            return Db.Queryable<EquipmentTask>().Where(item => states.Contains(item.Status)).ToList();
        }

        public PID GetPid(string type)
        {
            // Looks up the PID settings row whose TypeName equals type.
            return Db.Queryable<PID>().First(item => item.TypeName.Equals(type));

        }
    }
}
