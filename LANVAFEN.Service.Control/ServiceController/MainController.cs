/*
 * MainController sits between the screens and the lower layers. It sends motor and heater commands
 * by building PortArgs requests and passing them to DataCentre.GetClient.Factory(name), and it
 * reads and writes task, status, batch and wave-key records through a MainManager built from the
 * configuration. The longer sequences are homing every axis, preheating, stopping heat,
 * dispatching sample and wash tasks, exporting finished tasks and issuing wave keys. The
 * configuration and manager are static, so the constructor must run before any method that uses
 * them, and every instance shares whatever the most recent construction stored.
 */
using LANVAFEN.Service.Common.ExtendElement;
using LANVAFEN.Service.Common.Extend;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control;
using LANVAFEN.Service.CustomControl;
using LANVAFEN.Service.Dao;
using System;
using System.Collections.Generic;
using System.Linq;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.Model.Dao;
using System.Threading.Tasks;
using System.Text;
using System.Windows.Media.Animation;

namespace LANVAFEN.Service.Control.ServiceController
{
    public class MainController
    {
        /// <summary>
        /// XML配置文件
        /// </summary>
        private static ReadConfigUtil _config;

        /// <summary>
        /// 数据库接口
        /// </summary>
        private static MainManager _dataManager;

        /// <summary>
        /// 数据接口
        /// </summary>
        public MainManager DataManager;

        /// <summary>
        ///  构造方法
        /// </summary>
        public MainController(ReadConfigUtil config)
        {
            // Both static fields are replaced on each construction, so an earlier instance also
            // switches to this config and manager; the public DataManager field points at the same
            // manager.
            _config = config;
            _dataManager = new MainManager(config);
            DataManager = _dataManager;
        }


        public List<EquipmentMotor> GetEquipmentMotors()
        {
            // Motor data comes from DataCentre, not from this controller's manager.
            return DataCentre.GetMotor;
        }
        /// <summary>
        /// 初始化设备是否在线
        /// </summary>
        /// <returns></returns>
        public Task<(string name, bool success)> ClientOpen()
        {
            // Open runs on a thread-pool thread, and its name/success tuple becomes the task's
            // result.
            return System.Threading.Tasks.Task.Factory.StartNew<(string name, bool success)> (() => DataCentre.GetClient.Open());
        }


        /// <summary>
        /// 速度调试
        /// </summary>
        /// <param name="speed"></param>
        /// <returns></returns>
        public bool SetSpeed(MotorSpeed speed)
        {
            // Speed, acceleration and deceleration are written to the same node in that order;
            // because of &&, a failed write skips the writes after it, e.g. a failed speed write
            // leaves acceleration and deceleration untouched and returns false.
            PortArgs speedArgs = new PortArgs
            {
                TypeName = speed.NodeName,
                Distance = speed.Speed,
                WriteWay = WriteWay.Speed
            };
            var result = DataCentre.GetClient.Factory(speed.NodeName).Write(speedArgs);
            PortArgs acSpeed = new PortArgs
            {
                TypeName = speed.NodeName,
                Distance = speed.AcSpeed,
                WriteWay = WriteWay.AcSpeed
            };
            result = result && DataCentre.GetClient.Factory(speed.NodeName).Write(acSpeed);
            PortArgs deSpeed = new PortArgs
            {
                TypeName = speed.NodeName,
                Distance = speed.DeSpeed,
                WriteWay = WriteWay.DeSpeed
            };
            result = result && DataCentre.GetClient.Factory(speed.NodeName).Write(deSpeed);
            return result;
        }
        /// <summary>
        /// 当前溶解的剂量的方案
        /// </summary>
        /// <returns></returns>
        public List<(string to, string origin)> GetHeatAtPresent()
        {
            List<(string to, string origin)> values = new List<(string to, string origin)>();
            foreach (var item in _dataManager.GetHeatingTaskAtPresent())
            {
                // Replace removes every "A" in the origin name, so "A12" becomes "12" and "AA1"
                // becomes "1".
                values.Add((item.To, item.OriginLocalName.Replace("A", string.Empty)));
            }
            return values;
        }
        /// <summary>
        /// 检查是否加热已开启
        /// </summary>
        /// <returns></returns>
        public bool CheckHeatingIsRunning()
        {
            var heat = _dataManager.CheckHeatRodStatus();
            // Only these two states count as running; any other heat-rod state gives false.
            var values = new[] { EquipmentEnum.StateStart, EquipmentEnum.StateOperating };
            return values.Contains(heat.EquipmentState);
        }

        /// <summary>
        ///更新机械加热棒状态
        /// </summary>
        /// <returns></returns>
        public bool UpdateHeatingIsRunning()
        {
            // The Heat write sends Distance -100 with the Dissolve PID in Reserve, using
            // DataCentre's manager for the PID lookup.
            var args = new PortArgs()
            {
                TypeName = "Heat",
                Distance = -100,
                Reserve = DataCentre._dataManager.GetPid("Dissolve")
            };
            DataCentre.GetClient.Factory("Heat").Write(args);
            // The write's result is not checked: the heat-rod record is set to StateStop with Udf1
            // cleared and Udf2 "0" either way, and true means the update touched at least one row.
            var heatRod = _dataManager.CheckHeatRodStatus();
            heatRod.EquipmentState = EquipmentEnum.StateStop;
            heatRod.Udf1 = string.Empty;
            heatRod.Udf2 = "0";
            return _dataManager.Update(heatRod) > 0;
        }
        /// <summary>
        /// 所有设备回原点
        /// </summary>
        /// <returns></returns>
        public async Task<bool> StartEquipmentGoBackAsync()
        {
            // One PortArgs object is shared by all the axes below; only its TypeName changes
            // between reads and writes.
            var portArgs = new PortArgs { ReadWay = "OriginalPosition", WriteWay = WriteWay.MoveAuto};
            
            portArgs.TypeName = "MotorZ";
            // Z is homed first and on its own, before the other axes move; it is written only when
            // the origin read reports it is not already there. If Z fails, the other axes stay.
            var zHomed = (bool)DataCentre.GetClient.Factory("MotorZ").Read(portArgs);
            if (!zHomed)
            {
                zHomed = DataCentre.GetClient.Factory("MotorZ").Write(portArgs);
               
            }
            DataCentre.UpdateMotorPoint(portArgs.TypeName);
            // When speed writing is on, config speed entries 0 and 1 are written with Speed 6
            // before the X/Y/T homing, and the entries from GetSpeed are written again after it.
            if (_config.SpeedWrite)
            {
                var speedX = _config.GetSpeed[0];
                speedX.Speed = 6;
                SetSpeed(speedX);
                var speedY = _config.GetSpeed[1];
                speedY.Speed = 6;
                SetSpeed(speedY);
            }
            string[] gobackPoint = new string[] { "MotorX", "MotorY", "MotorT" };
            bool res = zHomed;
            foreach (var item in gobackPoint)
            {
                // Each axis runs on a pool thread but is awaited before the next starts, so X, Y
                // and T home one after another. A Read of true means the axis is already at its
                // origin and nothing is written. Once res is false, && skips the later axes' work,
                // but UpdateMotorPoint still runs for each.
                res =res && await Task.Factory.StartNew(() =>
                {
                    portArgs.TypeName = item;
                    return (bool)DataCentre.GetClient.Factory(item).Read(portArgs) || DataCentre.GetClient.Factory(item).Write(portArgs);
                });
                DataCentre.UpdateMotorPoint(item);
            }
            if (_config.SpeedWrite)
            {
                SetSpeed(_config.GetSpeed[0]);
                SetSpeed(_config.GetSpeed[1]);
            }
            
            // The cage write happens only while res is still true, but its status record is set to
            // StateProgressbar regardless.
            var cagePortArgs = new PortArgs { TypeName = "Cage", WriteWay = WriteWay.Input };
            res = res && DataCentre.GetClient.Factory("Cage").Write(cagePortArgs);
            var cageStatus = _dataManager.GetEquipmentStatusByName("Cage");
            cageStatus.EquipmentState = EquipmentEnum.StateProgressbar;
            _dataManager.Update(cageStatus);
            
            var dissolvePortArgs = new PortArgs { TypeName = "Dissolve", ReadWay = "OriginalPosition", WriteWay = WriteWay.None };
            // Dissolve is homed whatever the earlier steps gave, and an earlier failure is kept.
            res = ((bool)DataCentre.GetClient.Factory("Dissolve").Read(dissolvePortArgs) || DataCentre.GetClient.Factory("Dissolve").Write(dissolvePortArgs)) && res;
            DataCentre.UpdateMotorPoint("Dissolve");
            // The status record is named "DissolvePosition", while the port is "Dissolve".
            var dissolveStatus = _dataManager.GetEquipmentStatusByName("DissolvePosition");
            dissolveStatus.EquipmentState = EquipmentEnum.StateProgressbar;
            _dataManager.Update(dissolveStatus);
            // The drip nozzle is stopped in any case; the result is false if any step failed.
            res = DataCentre.GetStorageContent.Factory("DripNozzle").Stop(null) && res;
            return res;
        }
///<summary>
        /// 溶解z回原始点
        /// </summary>
        /// <returns></returns>
        public bool zBackToPoint()
        {
            // Z is moved with MoveAuto to the distance that DataCentre.MotorFinal gives for
            // "MotorZ".
            var args = new PortArgs { WriteWay = WriteWay.MoveAuto, TypeName = "MotorZ", Distance = DataCentre.MotorFinal("MotorZ") };
            var result = DataCentre.GetClient.Factory("MotorZ").Write(args);
            return result;
        }
        /// <summary>
        /// 获取残留洗针的任务集
        /// </summary>
        /// <returns></returns>
        public List<EquipmentTask> GetResidueWashTasks()
        {
            return _dataManager.GetResidueWashTask();
        }
        /// <summary>
        /// 获取待处理和处理中的任务
        /// </summary>
        /// <returns></returns>
        public List<EquipmentTask> GetResidueTask()
        {
            return _dataManager.GetEquipmentTasks();
        }
        /// <summary>
        /// 根据uuid获取指定状态的任务
        /// </summary>
        /// <returns></returns>
        public List<EquipmentTask> GetTaskByUUID(string guid, params TaskState[] states)
        {
            // The query result is copied into a new list.
            return _dataManager.QueryTaskByUuid(guid, states).ToList();
        }

        /// <summary>
        /// 删除未完成的任务
        /// </summary>
        public bool DeleteResidueTask(List<EquipmentTask> tasks)
        {
            // True when the delete reports at least one affected row; an empty list depends on
            // what Delete returns.
            var result = _dataManager.Delete(tasks);
            return result > 0;
        }

        /// <summary>
        /// 更新未完成任务的状态为停止
        /// </summary>
        public bool UpdateResidueTaskState(List<EquipmentTask> tasks)
        {
            var result = _dataManager.Update(tasks);
            return result > 0;
        }

        /// <summary>
        /// 更新执行任务的结果和剂量
        /// </summary>
        public bool UpdateTaskState(EquipmentTask task)
        {
            // Only tasks whose OriginLocalName equals the given task's are kept. Result and Amount
            // are copied to the first match only, yet every match is passed to Update, and true
            // requires Update to report exactly 1.
            var tasksTemp = _dataManager.GetEquipmentTasks(task).Where(item => item.OriginLocalName.Equals(task.OriginLocalName)).ToList();
            if (tasksTemp.Count > 0)
            {
                tasksTemp[0].Result = task.Result;
                tasksTemp[0].Amount = task.Amount;
                int result = _dataManager.Update(tasksTemp);
                return result == 1;
            }
            return false;
        }

        /// <summary>
        /// 查询规格信息
        /// </summary>
        /// <returns></returns>
        public List<EquipmentArea> QueryArea()
        {
            return _dataManager.GetAreasByDisable();
        }

        /// <summary>
        /// 设置配置文件 并返回新的Key
        /// </summary>
        /// <returns></returns>
        public string GetWavekeyValue()
        {
            OptionWindows optionWindows = new OptionWindows(_dataManager.GetWavekeys());
            // The chosen key is returned only when the dialog result is true; otherwise the result
            // is an empty string.
            return optionWindows.ShowDialog().Value ? optionWindows.WaveKey : string.Empty;
        }

        /// <summary>
        /// 转WORD
        /// </summary>
        /// <param name="wavekey"></param>
        /// <returns></returns>
        public async Task<bool> ConvertWordAsync(string wavekey)
        {
            try
            {
                string path = _config.ResultWordFilePath;
                // The balance's MaxVolume is passed only to the Word export.
                double minVol = DataCentre.GetBalanceValue.MaxVolume;
                List<EquipmentTask> tasks = _dataManager.QueryTaskByUuid(wavekey, TaskState.Used);
                // The task check comes before the path check, so with no Used tasks and a blank
                // path only the task message is shown.
                if (!tasks.Any())
                {
                    UMessageBox.Error("暂未发现已完成任务!");
                    return false;
                }
                if (string.IsNullOrWhiteSpace(path))
                {
                    UMessageBox.Error("请查看保存路径是否正确!");
                    return false;

                }

                // Word wins when both export types are set; with neither set, nothing is exported
                // and false is returned.
                bool res = false;
                if (_config.ExportTypeByWord)
                {
                    res = await Task.Factory.StartNew(() => Converter.ConvertToWord(tasks, path, minVol));
                }
                else if(_config.ExportTypeByExcel)
                {
                    res = await Task.Factory.StartNew(() => Converter.ConvertToExcel(tasks, path));
                }
                return res;
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception.
                throw new Exception("导出过程中出现异常", ex);//导出过程中出现异常
            }
        }
        /// <summary>
        /// 清楚任务
        /// </summary>
        public void deleteTask(string nodeName)
        {
            // Delegates to the manager's delete for this node; nothing is returned.
            _dataManager.QuerydeledeTask(nodeName);
        }
        public void QuerydeledeEmptyCupTask(string nodeName)
        {
            _dataManager.QuerydeledeEmptyCupTask(nodeName);
        }
        /// <summary>
        /// 发送SKU任务
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public IEnumerable<ResponseData> SendSampleToControl(List<SampleDetail> args, string waveKey)
        {
            // Each sample is checked on its own: a node that already has a task is refused, and
            // for every other node a new task is built and QuerydeledeTask is called for that
            // node. All accepted tasks are inserted together in one call after the loop. For
            // example, nodes N1 and N2 with N2 busy give a 200 response naming N1, then a 404
            // naming N2.
            var dbTasks = new List<EquipmentTask>();
            var responses = new List<ResponseData>();
            StringBuilder successTask = new StringBuilder();
            StringBuilder failTask = new StringBuilder();
            foreach (var item in args)
            {
                if (_dataManager.QueryContainTask(item.NodeName))
                {
                    failTask.AppendFormat("{0} ", item.NodeName);
                    continue;
                }
                successTask.AppendFormat("{0} ", item.NodeName);
                var task = CreateTask.NewSampleTask(item, waveKey);
                dbTasks.Add(task);
                _dataManager.QuerydeledeTask(item.NodeName);
            }
            _dataManager.Insert(dbTasks);
            ResponseData success = new ResponseData();
            ResponseData error = new ResponseData();
            // The success message comes first, then the refused nodes; an empty input gives an
            // empty list.
            if (successTask.Length > 0)
            {
                success.Code = 200;
                success.Message = successTask.ToString() + "任务下发成功！";
                responses.Add(success);
            }
            if (failTask.Length > 0)
            {
                error.Code = 404;
                error.Message = failTask.ToString() + "地址有在执行的任务，请勿重复下发任务！";
                responses.Add(error);
                return responses;
            }
            return responses;
        }

        /// <summary>
        /// 判断是否存在任务
        /// </summary>
        /// <returns></returns>
        public bool CheckExistTask()
        {
            // True when any task is New or Processing.
            return _dataManager.GetEquipmentTasks().Where(item => item.Status.Equals(TaskState.New) || item.Status.Equals(TaskState.Processing)).Any();
        }

        public List<EquipmentTask> CheckExistTaskBD(string wavekey)
        {
            // Only tasks with status Used for this wave key are returned.
            return _dataManager.GetEquipmentTasksBD(wavekey).Where(item => item.Status.Equals(TaskState.Used)).ToList();
        }
        public List<EquipmentTask> GetUpdateValue(params string[] values)
        {
            return _dataManager.GetTaskByConcentration(values);
        }
        /// <summary>
        /// 发送洗针任务
        /// </summary>
        /// <returns></returns>
        public bool SendWashTask(string detailName,string waveKey)
        {
            // No new wash task is created while any residue wash task exists.
            if (_dataManager.GetResidueWashTask().Any())
                return false;
            var task = CreateTask.NewWashTask(detailName);
            // With no wash route there is no task, and false is returned.
            if (task == null) return false;
            task.WaveKey = waveKey;
            return _dataManager.Insert(task) > 0;
        }

        /// <summary>
        /// 写入预热温度
        /// </summary>
        public void WritePreheatTemperature()
        {
            // The preheat setpoint is written with the Preheat PID, then Heat is polled with no
            // delay or timeout, blocking the caller until the rounded setpoint "sv" is at or below
            // the rounded current value "pv". For example, sv 60.4 and pv 59.6 both round to 60
            // and end the loop. A null read just polls again, and a dictionary without either key
            // throws.
            var args = new PortArgs()
            {
                TypeName = "Heat",
                Reserve = _dataManager.GetPid("Preheat"),
                Distance = Convert.ToInt32(_config.PreheatTemperature)
            };
            DataCentre.GetClient.Factory("Heat").Write(args);
            while (true)
            {
                var values = DataCentre.GetClient.Factory("Heat").Read(args) as Dictionary<string, double>;
                if (values == null)
                    continue;
                var setValue = Math.Round(values["sv"]);
                var current = Math.Round(values["pv"]);
                if (setValue <= current)
                    break;
            }
            // Once the target is reached, the same args are sent again with Distance -100.
            args.Distance = -100;
            DataCentre.GetClient.Factory("Heat").Write(args);
        }

        /// <summary>
        /// 停止加热任务
        /// </summary>
        public void StopHeatingTemperature()
        {
            // Nothing is written unless the heat rod is in StateStart or StateOperating. When it
            // is, -99 is written with the Dissolve PID and the HeatRod record is set to
            // StateOperating.
            if (CheckHeatingIsRunning())
            {
                var args = new PortArgs()
                {
                    TypeName = "Heat",
                    Distance = -99,
                    Reserve = DataCentre._dataManager.GetPid("Dissolve")
                };
                DataCentre.GetClient.Factory("Heat").Write(args);
                var equipment = DataCentre.GetEquipmentState("HeatRod");
                equipment.EquipmentState = EquipmentEnum.StateOperating;
                _dataManager.Update(equipment);
            }
        }

        public string GetWavekey()
        {
            // While tasks exist, the key of the first group is reused; GroupBy keeps
            // first-appearance order, so this is the first task's WaveKey.
            var values = _dataManager.GetExistTask();
            if (values.Any())
            {
                return values.GroupBy(item => item.WaveKey).FirstOrDefault()?.Key;
            }
            else
            {
                var batch = _dataManager.GetBatch();
                // The batch counter restarts at 1 when there is no batch or its creation day is
                // not today; otherwise it goes up by one.
                if (batch == null || batch.Createtime.ToString("yyyyMMdd") != DateTime.Now.ToString("yyyyMMdd"))
                {
                    batch = new Batch { CurrentValue = 1, Createtime = DateTime.Now };
                }
                else
                {
                    batch.CurrentValue++;
                }
                // A SerialKey of 0 marks a batch that is not stored yet, so it is inserted; any
                // other value updates the stored row.
                if (batch.SerialKey == 0) _dataManager.Insert(batch); else _dataManager.Update(batch);
                var wave = new Wavekey();
                // The key is today's yyyyMMdd followed by the counter padded to three digits, e.g.
                // counter 3 gives the date digits then "003". PadLeft never cuts, so counter 1000
                // adds four digits.
                wave.WaveKey = string.Format($"{DateTime.Now:yyyyMMdd}{batch.CurrentValue.ToString().PadLeft(3, '0')}");
                _dataManager.Insert(wave);
                return wave.WaveKey;
            }
        }
    }
}
