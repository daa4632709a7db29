using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Model.Dao;
using System.Reflection.Emit;
using System.Security.Cryptography;

namespace LANVAFEN.Service.Dao
{
    public class OperateDataManager : DataManagerImp
    {
        public OperateDataManager(ReadConfigUtil config)
        {
            InitData(config);
        }

        /// <summary>
        /// 按照浓度梯度查询任务
        /// </summary>
        /// <returns></returns>
        public List<EquipmentTask> GetTaskByWaveKey(string waveKey, string level,string taskType)
        {
            List<EquipmentTask> result = Db.Queryable<EquipmentTask>().Where(item => item.TaskType.Equals(taskType) && item.WaveKey.Equals(waveKey) && item.SampleConcentration.Equals(level)).ToList();
            // An empty result becomes null, so callers must check for null rather than for an
            // empty list.
            if (result.Count< 1)
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// 按照浓度梯度去查询除其他实验外的最新一轮任务
        /// </summary>
        /// <returns></returns>
        public List<EquipmentTask> GetLastOtherTaskByWaveKey(string taskType, string level)
        {
            // Picks the batch of the newest finished (外排) task for this type and level; only its
            // WaveKey is used, and if none matches it becomes null before the second query runs.
            EquipmentTask equipmentTask = Db.Queryable<EquipmentTask>()
                .Where(item => item.TaskType.Equals(taskType) && item.Status.Equals(TaskState.外排) && item.SampleConcentration.Equals(level))
                .OrderBy(item => item.CreateTime, OrderByType.Desc)
            .First();
            string waveKey = equipmentTask?.WaveKey;
            // This second query filters by level as GetTaskByWaveKey does, but not by status, so
            // every task of the chosen batch, type and level is returned.
            var result = Db.Queryable<EquipmentTask>().Where(item => item.WaveKey.Equals(waveKey)).Where(item => item.TaskType.Equals(taskType) && item.SampleConcentration.Equals(level)).ToList();
            if (result.Count < 1)
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// 查询当前可以关联相同工艺的任务
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public List<EquipmentTask> GetIsHaveEquipment(EquipmentTask data)
        {
            // A task counts as joinable only when route type, route, step and ready (就绪) status
            // all match the given task; the given task itself is returned too if it is ready.
            return Db.Queryable<EquipmentTask>().Where(item => item.RouteType.Equals(data.RouteType)).Where(item => item.RouteId.Equals(data.RouteId))
                .Where(item => item.RouteStepId.Equals(data.RouteStepId)).Where(item => item.Status.Equals(TaskState.就绪)).ToList();
        }

        /// <summary>
        /// 查询是否有正在执行或为执行的任务
        /// </summary>
        /// <returns></returns>
        public bool GetTaskIsDoingOrNew()
        {
            // True when any task is ready (就绪) or waiting (等待); other states do not count.
            return Db.Queryable<EquipmentTask>().Where(item => item.Status.Equals(TaskState.就绪) || item.Status.Equals(TaskState.等待)).Any();
        }
        /// <summary>
        /// 查询相同waveKey是否有标定任务
        /// </summary>
        /// <param name="wavekey"></param>
        /// <returns></returns>
        public bool GetEquipmentTasksBD(string wavekey)
        {
            // A calibration (标定) task still blocks this batch until it reaches 外排.
            return Db.Queryable<EquipmentTask>().Where(item=>item.WaveKey == wavekey && item.TaskType =="标定" && !item.Status.Equals(TaskState.外排)).Any();
        }

        public List<EquipmentTask>QueryHeatingTaskbyState(string opType)
        {
          return  Db.Queryable<EquipmentTask>().Where(item=>item.RouteStep.Equals(opType) && item.Status.Equals(TaskState.就绪)).ToList();
        }

        public DropLiquid QueryLiquid(string pumpName)
        {
            // Returns the first matching row, or null when none matches.
            return Db.Queryable<DropLiquid>().First(item => item.LiquidName.Equals(pumpName));
        }
        public PID GetPid(string type)
        {
            return Db.Queryable<PID>().First(item => item.TypeName.Equals(type));
        }

    }
}
