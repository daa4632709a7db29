/*
 * Runs the FAS titration step. It selects low or high concentration and writes titration commands
 * in drops of 20000 steps. From camera readings it judges when the fall in blue value holds for
 * the wait time. It then computes and stores the result and deducts the used volume from the FAS
 * or FAS2 stock. Operate and ManualSampleDropLiquid are the entry points: each sets _graber and
 * _liquid and, unless FAS is disabled, resets the other per-run fields before any titration. Wash
 * routes go to WashLiquid; sample runs chain ConvertConcentration, AdjustCamera, StartDropLiquid
 * and CalculateResult, and report progress through Messager.Send.
 */
using Microsoft.Extensions.Logging;
using LANVAFEN.Service.Common.Calculate;
using LANVAFEN.Service.Common.Camera;
using LANVAFEN.Service.Common.Logging;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Common.UserDelegate;
using LANVAFEN.Service.Control.Common;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.Model.Dao;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace LANVAFEN.Service.Control.Route.RouteController
{
    public class TitrationOperate : FlowControlOperateImp
    {
        /// <summary>
        /// FAS is the client key, liquid name and config entry name for all titrant commands; the
        /// high-concentration stock is tracked separately under FAS2.
        /// </summary>
        private const string OpName = "FAS";

        private static readonly ILogger logger = LogFactory.BuildLogger(typeof(TitrationOperate));

        /// <summary>
        /// 采集到滴定信号终止之后的间隔时间短
        /// </summary>
        private int _signalTimeLen;

        /// <summary>
        /// Counts successful drops in the current run. Each entry point resets it to zero, and it
        /// is reported as Count in DropValue messages.
        /// </summary>
        private int _titrationCount = 0;
        /// <summary>
        /// Volume added per 20000-step drop. It comes from the config's FAS entry (LowValue or
        /// HighValue), or from DropAmountValue in manual runs, and every volume is divided by it to
        /// get motor steps.
        /// </summary>
        private double _amountValue = 0;
        /// <summary>
        /// Only Enable is read from it; when false, no titration runs.
        /// </summary>
        private DropLiquid _liquid;
        /// <summary>
        /// Taken from data.LiquidDrop; it supplies every colour reading and the camera settings
        /// used in AdjustCamera.
        /// </summary>
        private ColorDataGraber _graber;
        /// <summary>
        /// The concentration command last chosen; WashLiquid overwrites it on each of its two
        /// passes.
        /// </summary>
        private WriteWay _concentrationType;
        /// <summary>
        /// 滴定参数定义（权重、阈值、滴定体积最大值）
        /// </summary>
        private TitrationValue _balanceVals;
        /// <summary>
        /// Set from data.DataManager by the entry points and used by CalculateResult and
        /// GetSampleResult, so an entry point must run before those. Stock totals go through
        /// DataCentre._dataManager instead.
        /// </summary>
        private OperateDataManager _dataManager;

        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {
            _graber = data.LiquidDrop.Graber;
            _liquid = data.DataManager.QueryLiquid(OpName);
            // When the FAS liquid is disabled, nothing is titrated and the result is whatever
            // stopping the drip nozzle returns.
            if (!_liquid.Enable) return DataCentre.GetStorageContent.Factory(DripNozzleType).Stop();

            _signalTimeLen = 10;
            _titrationCount = 0;
            _dataManager = data.DataManager;
            _balanceVals = DataCentre.GetBalanceValue;

            bool result;

            // Only the route type Wash picks the wash flow; any other value, null included, runs a
            // sample titration.
            var routeType = data.Task.RouteType;
            switch (routeType)
            {
                case "Wash":
                    result = WashLiquid(data);
                    break;
                default:
                    result = SampleDropLiquid(data);
                    break;
            }

            // The drip nozzle is stopped after both branches, but its outcome is not part of the
            // returned result.
            DataCentre.GetStorageContent.Factory(DripNozzleType).Stop();

            return result;
        }

        /// <summary>
        /// 清洗或润洗
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        private bool WashLiquid(DataEventArgs data)
        {
            logger.LogInformation("进入润洗（清洗）流程");
            double washVolume;
            // The task type picks the volume: 润洗 uses WashVolume and 清洗 uses ClearVolume. Any
            // other type throws before any command is sent.
            switch (data.Task.TaskType)
            {
                case "润洗":
                    washVolume = _liquid.WashVolume;
                    break;
                case "清洗":
                    washVolume = _liquid.ClearVolume;
                    break;
                default:
                    throw new ArgumentNullException(data.Task.TaskType);
            }

            var res = true;
            // Both lines are washed in turn, Low then High, each with the full volume. The config
            // lookup needs an entry named FAS, or reading LowValue or HighValue throws
            // NullReferenceException.
            foreach (var concentration in new string[] { "Low", "High" })
            {
                (_concentrationType, _amountValue) = concentration switch
                {
                    "Low" => (WriteWay.SetLowConcentrationCmd, DataCentre.GetConfig.DropOnceAmounts.FirstOrDefault(item =>
                    item.Name.Equals(OpName)).LowValue),
                    "High" => (WriteWay.SetHighConcentrationCmd, DataCentre.GetConfig.DropOnceAmounts.FirstOrDefault(item =>
                    item.Name.Equals(OpName)).HighValue),
                    _ => throw new ArgumentNullException(data.Task.SampleConcentration),
                };
                ConvertConcentration(_concentrationType);
                // Each _amountValue of volume is 20000 steps: washVolume 5 with _amountValue 0.05
                // gives 100 drops, so 2,000,000 steps.
                var motorSteps = Convert.ToInt64(Math.Round(washVolume / _amountValue * 20000));

                //写入滴定液
                var portArgs = new PortArgs() { TypeName = OpName, WriteWay = WriteWay.TitrationCmd, Distance = motorSteps };
                if (data.Task.TaskType == "清洗")
                {
                    // Because && short-circuits, once res is false the later writes and the stock
                    // update in this loop are skipped, though the waits still run.
                    res = res && DataCentre.GetClient.Factory(OpName).Write(portArgs);
                    // Waits 600 ms per whole drop. The long division truncates, so 2,000,000 steps
                    // waits 60000 ms but 30000 steps only 600 ms.
                    Thread.Sleep((int)(motorSteps / 20000L * 600));
                }


                if (data.Task.TaskType == "润洗")
                {
                    // 润洗 first runs the steps in reverse and then forward, waiting 600 ms and then
                    // 700 ms per drop.
                    portArgs.Distance *= -1;
                    res = res && DataCentre.GetClient.Factory(OpName).Write(portArgs);
                    Thread.Sleep((int)(motorSteps / 20000L * 600));
                    portArgs.Distance *= -1;
                    res = res && DataCentre.GetClient.Factory(OpName).Write(portArgs);
                    Thread.Sleep((int)(motorSteps / 20000L * 700));
                }

                //累计体积
                var liquidname = OpName;
                if (concentration == "High")
                {
                    liquidname = "FAS2";
                }
                // First throws when no LiquidTotal row has this name.
                var liquid = DataCentre._dataManager.Query<LiquidTotal>().Where(it => it.LiquidName.Equals(liquidname)).First();
                // Each concentration pass reduces the stock of its own line, FAS for Low and FAS2
                // for High.
                liquid.Total -= washVolume;
                res = res && DataCentre._dataManager.Update(liquid) > 0;
            }

            logger.LogInformation("润洗（清洗）流程完成");

            return res;
        }

        /// <summary>
        /// 水样滴定
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        private bool SampleDropLiquid(DataEventArgs data)
        {
            bool result;
            (_concentrationType, _amountValue) = data.Task.SampleConcentration switch
            {
                "Low" => (WriteWay.SetLowConcentrationCmd, DataCentre.GetConfig.DropOnceAmounts.FirstOrDefault(item =>
                    item.Name.Equals(OpName)).LowValue),
                "High" => (WriteWay.SetHighConcentrationCmd, DataCentre.GetConfig.DropOnceAmounts.FirstOrDefault(item =>
                    item.Name.Equals(OpName)).HighValue),
                _ => throw new ArgumentNullException(data.Task.SampleConcentration),
            };
            // A SampleConcentration other than Low or High has already thrown above, before the
            // camera opens. The result of this switch write is ignored.
            ConvertConcentration(_concentrationType);

            result = true;

            data.LiquidDrop.Camera.OpenCamera();//打开相机
            // The stirrer object lives through the titration and the result calculation and is
            // disposed when the block ends.
            using (var titrationStir = new TitrationStirOperate())
            {
                if (titrationStir.StartStir)
                {
                    // BeforeWaitTime is in seconds; a value of 5 waits 5000 ms.
                    Thread.Sleep(1000 * _balanceVals.BeforeWaitTime);//等待充分混合
                    var task = data.Task;
                    AdjustCamera(task.SampleConcentration);
                    // StartDropLiquid adds the titrated volume to task.Amount. data.Task is
                    // reassigned so that the stock deduction below reads the same task.
                    StartDropLiquid(ref task);
                    data.Task = task;
                    result = CalculateResult(task);
                }
                else result = titrationStir.StartStir;
            }

            //累计体积
            var liquidname = OpName;
            if (data.Task.SampleConcentration == "High")
            {
                liquidname = "FAS2";
            }
            var liquid = DataCentre._dataManager.Query<LiquidTotal>().Where(it => it.LiquidName.Equals(liquidname)).First();
            // Deducts only the volume actually titrated in this run, whether or not the result was
            // saved.
            liquid.Total -= data.Task.Amount;
            // The update runs even when titration failed, and a failed update makes the whole
            // result false.
            result = DataCentre._dataManager.Update(liquid) > 0 && result;

            Messager.Send("DropEnd", null);
            return result;
        }

        /// <summary>
        /// The manual counterpart of SampleDropLiquid, driven by form values. Each key read must be
        /// present, or the indexer throws KeyNotFoundException; the Convert calls throw
        /// FormatException on text they cannot parse.
        /// </summary>
        public bool ManualSampleDropLiquid(Dictionary<string, string> values)
        {
            // A 水样 task with multiple 1 makes CalculateResult compute through GetSampleResult with
            // a multiplier of 1.
            var manualTask = new EquipmentTask { TaskType = "水样", GetSampleMultiple = 1 };
            var data = DataCentre.GetDataArgs(manualTask);
            data.Task.QuickTitration = Convert.ToBoolean(values["IfFastDiding"]);
            _graber = data.LiquidDrop.Graber;
            _liquid = data.DataManager.QueryLiquid(OpName);

            // As in Operate, a disabled FAS liquid only stops the drip nozzle.
            if (!_liquid.Enable) return DataCentre.GetStorageContent.Factory(DripNozzleType).Stop();

            _signalTimeLen = 10;
            _titrationCount = 0;
            _dataManager = data.DataManager;
            _balanceVals = DataCentre.GetBalanceValue;

            // Form values overwrite the loaded balance values. YuZhiValue sets both LowValue and
            // HighValue, so the threshold is the same for either concentration.
            _balanceVals.LowValue = Convert.ToDouble(values["YuZhiValue"]);
            _balanceVals.HighValue = Convert.ToDouble(values["YuZhiValue"]);
            _balanceVals.MaxVolume = Convert.ToDouble(values["MaxTiJiValue"]);
            _balanceVals.AfterWaitTime = Convert.ToInt32(values["CheckTimeValue"]);
            _balanceVals.QuickTitrationValue = Convert.ToDouble(values["FastDidingValue"]);

            // NongDuValue must be 低 or 高; anything else throws before any command is sent.
            data.Task.SampleConcentration = values["NongDuValue"] switch
            {
                "低" => "Low",
                "高" => "High",
                _ => throw new ArgumentNullException(values["NongDuValue"]),
            };

            (_concentrationType, _amountValue) = data.Task.SampleConcentration switch
            {
                "Low" => (WriteWay.SetLowConcentrationCmd, Convert.ToDouble(values["DropAmountValue"])),
                "High" => (WriteWay.SetHighConcentrationCmd, Convert.ToDouble(values["DropAmountValue"])),
                _ => throw new ArgumentNullException(data.Task.SampleConcentration),
            };
            // The per-drop volume comes from DropAmountValue, not the config, whichever
            // concentration is chosen.
            ConvertConcentration(_concentrationType);

            var result = true;

            data.LiquidDrop.Camera.OpenCamera();

            using (var titrationStir = new TitrationStirOperate())
            {
                if (titrationStir.StartStir)
                {
                    // Waits DengDaiTimeValue seconds instead of BeforeWaitTime.
                    Thread.Sleep(1000 * Convert.ToInt32(values["DengDaiTimeValue"]));
                    var task = data.Task;
                    AdjustCamera(task.SampleConcentration);
                    StartDropLiquid(ref task);
                    data.Task = task;
                    result = CalculateResult(task);
                }
                else result = titrationStir.StartStir;
            }

            //累计体积
            var liquid = DataCentre._dataManager.Query<LiquidTotal>().Where(it => it.LiquidName.Equals(data.Task.SampleConcentration == "High" ? "FAS2" : OpName)).First();
            // Deducts from FAS2 for High and from FAS otherwise, as SampleDropLiquid does, and the
            // update also runs after a failed titration.
            liquid.Total -= data.Task.Amount;
            result = DataCentre._dataManager.Update(liquid) > 0 && result;

            Messager.Send("DropEnd", null);
            // Sends DropEndWindows as well as the DropEnd that the route flow sends.
            Messager.Send("DropEndWindows", null);
            return result;
        }

        /// <summary>
        /// 兼容不同的天气|光线竟争
        /// </summary>
        /// <returns></returns>
        private void StartDropLiquid(ref EquipmentTask task)
        {
            try
            {
                //积分电平
                var balanceVal = GetBalanceVal(task);

                //初始化采集数据
                var clrs = new List<ColorDataPoint>();
                // Seven readings are grabbed before the first drop, so the comparison window below
                // starts full.
                for (var i = 0; i < 7; i++)
                {
                    clrs.Add(_graber.GrabSignal(500));
                }

                //快速滴定
                if (task.QuickTitration)
                {
                    // Quick titration adds QuickTitrationValue in one write: 1.0 with _amountValue
                    // 0.05 gives 400000 steps. Convert.ToInt32 throws OverflowException for counts
                    // beyond int range.
                    var quickMotorStep = Convert.ToInt32(Math.Round(_balanceVals.QuickTitrationValue / _amountValue * 20000));
                    bool res = DataCentre.GetClient.Factory(OpName).Write(new PortArgs() { TypeName = OpName, WriteWay = WriteWay.TitrationCmd, Distance = quickMotorStep });
                    // Only a successful write adds the volume and waits 5 s; a failed one is not
                    // retried.
                    if (res)
                    {
                        task.Amount += _balanceVals.QuickTitrationValue;
                        logger.LogInformation($"快速滴定一次性写入{quickMotorStep},写入{(res ? "成功" : "失败")}");
                        Thread.Sleep(5000);
                        logger.LogInformation("等待五秒");
                    }
                }

                var finished = false;
                while (!finished)
                {
                    // The limit is checked before each drop, so the last drop can take Amount past
                    // MaxVolume, and the quick step alone can already reach it.
                    if (task.Amount >= _balanceVals.MaxVolume)
                    {
                        logger.LogInformation("已达到最大滴定体积，结束滴定");
                        break;
                    }
                    var dropres = DataCentre.GetClient.Factory(OpName).Write(new PortArgs() { TypeName = OpName, WriteWay = WriteWay.TitrationCmd, Distance = 20000 });
                    // A failed write is retried every 2 s without counting a drop; while writes
                    // keep failing and Amount is below MaxVolume, the loop does not end.
                    if (!dropres)
                    {
                        logger.LogInformation("写入失败，等待两秒后再次写入");
                        Thread.Sleep(2000);
                        continue;
                    }
                    // Each successful write is one 20000-step drop worth _amountValue of volume.
                    _titrationCount++;
                    task.Amount += _amountValue;
                    Thread.Sleep(800);
                    // After drop n the list holds 7 + n readings, since every drop appends one and
                    // the fade check only overwrites the newest.
                    if (_titrationCount.Equals(clrs.Count - 7))
                        clrs[clrs.Count - 1] = _graber.GrabSignal(_signalTimeLen);
                    else
                        clrs.Add(_graber.GrabSignal(_signalTimeLen));

                    if (clrs.Count < 7)
                        continue;
                    // clrs[index] is the reading six places before the newest, clrs[index + 6].
                    var index = clrs.Count - 7;

                    //计算当前吸光度
                    var nbsv = clrs[index + 6].GetBSV();
                    // The baseline is the mean of the two oldest readings in the seven-reading
                    // window.
                    var obsv = (clrs[index].GetBSV() + clrs[index + 1].GetBSV()) / 2d;
                    // The change of the newest blue value against the baseline, as a percent of
                    // the newest: nbsv 80 and obsv 100 give (80 - 100) * 100 / 80 = -25.
                    var compareValue = (nbsv - obsv) * 100 / nbsv;

                    logger.LogInformation($"第{_titrationCount}滴,累计体积:{task.Amount},蓝色值:{nbsv},比较值:{compareValue}");
                    logger.LogInformation($"蓝色值:{nbsv},设定阈值:{balanceVal},当前值:{compareValue}");

                    Messager.Send("DropValue", new Dictionary<string, double>() {
                            { "Count", _titrationCount },
                            { "Amount", task.Amount },
                            { "BlueValue",nbsv}}
                        );

                    //小于阈值 直接进行下一滴
                    if (compareValue > balanceVal) continue;

                    //大于阈值 观察是否褪色
                    logger.LogInformation($"当前值{compareValue}已到达设定阈值{balanceVal}，观察是否褪色");
                    // Reached only when compareValue is at or below balanceVal. With threshold 20,
                    // balanceVal is -20, so -25 gets here, while -10 took another drop. The
                    // stopwatch times how long the change holds.
                    var sw = new Stopwatch();
                    sw.Start();
                    while (true)
                    {
                        // Re-grabs into the newest slot and compares against the same baseline, so
                        // the window does not move while waiting.
                        clrs[index + 6] = _graber.GrabSignal(_signalTimeLen);

                        nbsv = clrs[index + 6].GetBSV();
                        var compareV = (nbsv - obsv) * 100 / nbsv;

                        Messager.Send("DropValue", new Dictionary<string, double>() {
                                { "Count", _titrationCount },
                                { "Amount", task.Amount },
                                { "BlueValue",nbsv}}
                            );
                        logger.LogInformation($"蓝色值:{nbsv},设定阈值:{balanceVal},当前值:{compareV},参照值:{compareValue}");
                        // The change counts as held while it stays within 70% of the one that
                        // started the check: from -25 the limit is -17.5, so -20 holds and -15
                        // counts as faded.
                        if (compareV <= compareValue * 0.7)
                        {
                            // Elapsed time is in whole seconds by integer division. With
                            // AfterWaitTime 10, the check continues until 10 full seconds have
                            // passed, re-grabbing after each 1 s pause.
                            if (sw.ElapsedMilliseconds / 1000 < _balanceVals.AfterWaitTime)
                            {
                                logger.LogInformation("未褪色，未达到褪色检测时限，继续检测");
                                Thread.Sleep(1000);
                                continue;
                            }
                            logger.LogInformation("未褪色，已达到褪色检测时限，结束滴定");
                            // Setting finished ends the outer loop; break alone only leaves the
                            // fade check.
                            finished = true;
                            break;
                        }

                        logger.LogInformation("出现褪色，结束当前褪色检测，继续滴定");
                        // A faded colour resumes dropping, and the next drop appends a fresh
                        // reading, which moves the window forward by one.
                        break;
                    }
                    sw.Stop();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取蓝色积分电平的判定值
        /// </summary>
        /// <returns></returns>
        private double GetBalanceVal(EquipmentTask task)
        {
            // Negates the configured threshold to match the sign of compareValue, which goes
            // negative when the newest blue value falls below the baseline: LowValue 20 gives -20.
            return task.SampleConcentration switch
            {
                "Low" => _balanceVals.LowValue * -1,
                "High" => _balanceVals.HighValue * -1,
                _ => throw new ArgumentNullException(task.SampleConcentration),
            };
        }

        /// <summary>
        /// 调整相机的曝光值
        /// </summary>
        /// <returns></returns>
        private void AdjustCamera(string level)
        {
            // Grabber events are switched off while the ROI and exposure change, and switched back
            // on at the end.
            _graber.IsNoFiredEvent = true;
            if (TitrationSettings.SensorPara.UseAutoUpdateRoiPos) _graber.UpdateRoiPos();
            // Only High sets a manual exposure; Low uses the grabber's preset, and any other level
            // gets only the optional ROI update.
            switch (level)
            {
                case "Low":
                    _graber.PresetLightParam();
                    break;
                case "High":
                    _graber.WebCam.SetProperties(AForge.Video.DirectShow.CameraControlProperty.Exposure, -3, AForge.Video.DirectShow.CameraControlFlags.Manual);
                    // Waits 2 s after setting the exposure before reading it back for the log.
                    Thread.Sleep(2000);
                    _graber.WebCam.GetProperties(AForge.Video.DirectShow.CameraControlProperty.Exposure, out var value, out var flag);
                    logger.LogInformation($"高浓度设置了曝光值 ---> -2，当前曝光值为：{value}");
                    break;
                default:
                    break;
            }
            _graber.IsNoFiredEvent = false;
        }

        /// <summary>
        /// 转换试剂浓度
        /// </summary>
        /// <param name="way"></param>
        /// <returns></returns>
        private bool ConvertConcentration(WriteWay way)
        {
            // Sends the concentration command named by way to the FAS client; the callers in this
            // class ignore the returned result.
            var portArgs = new PortArgs() { TypeName = OpName, WriteWay = way };
            var result = DataCentre.GetClient.Factory(OpName).Write(portArgs);
            return result;
        }

        /// <summary>
        /// 转换试剂浓度
        /// </summary>
        /// <param name="way"></param>
        /// <returns></returns>
        private static bool ConvertConcentrationM(WriteWay way)
        {
            // Sends the same command as ConvertConcentration without using any instance state.
            var portArgs = new PortArgs() { TypeName = OpName, WriteWay = way };
            var result = DataCentre.GetClient.Factory(OpName).Write(portArgs);
            return result;
        }

        /// <summary>
        /// 计算检测结果
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        private bool CalculateResult(EquipmentTask task)
        {
            try
            {
                var v = new Dictionary<string, string>();
                // Only 水样 tasks compute a value; 空白 and 标定 record 0. Any other type throws, and
                // the catch turns that into a false return.
                task.Result = task.TaskType switch
                {
                    "水样" => GetSampleResult(task),
                    "空白" => 0d,
                    "标定" => 0d,
                    _ => throw new ArgumentNullException(task.TaskType),
                };
                // Rounded to two places and then clamped, so -1.234 becomes 0.
                task.Result = Math.Round(task.Result, 2);//耗氧量小数点后保留两位
                task.Result = task.Result < 0 ? 0 : task.Result;
                // For Low samples, a result strictly between 0 and 4 is reported as ND: 3.5 gives
                // ND, while 0 and 4 stay numeric. High results are always numeric text.
                task.Udf1 = task.SampleConcentration.Equals("Low") ? (0.0 < task.Result && task.Result < 4 ? "ND" : task.Result + "") : task.Result + "";
                
				// Rounds through decimal with the default to-even rule, so 12.345 becomes 12.34,
				// and the same value is sent as Volume below.
				task.Amount = Convert.ToDouble(Math.Round((decimal)task.Amount, 2));//修改小数点后位数
                // The update's return value is not checked; only an exception makes this method
                // return false.
                _dataManager.Update(task);
                v.Add("LocalName", task.OriginLocalName);
                v.Add("Volume", Math.Round((decimal)task.Amount, 2).ToString());
                v.Add("Result", task.Udf1);
                // The SampleResult message carries the location name, the rounded volume and the
                // Udf1 text.
                Messager.Send("SampleResult", v);
                return true;

            }
            catch (Exception ex)
            {
                logger.LogError(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// The operation name passed to the storage factory to stop the drip nozzle.
        /// </summary>
        private const string DripNozzleType = "DripNozzle";

        /// <summary>
        /// 计算水样检测结果
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public double GetSampleResult(EquipmentTask task)
        {
            //从数据库中查询空白实验的结果
            var kbTasks = _dataManager.GetTaskByWaveKey(task.WaveKey, task.SampleConcentration, "空白")
                ?? _dataManager.GetLastOtherTaskByWaveKey("空白", task.SampleConcentration);
            // Needs _dataManager and _balanceVals set by an entry point. Blank tasks come from the
            // same WaveKey and concentration, falling back to the last other blank task when that
            // lookup returns null. tempCount is zeroed before V0 is computed.
            SampleCalculate.tempCount = 0;
            SampleCalculate.GeBlankTaskResult(kbTasks, _balanceVals.MaxVolume, out double V0);


            //从数据库中查询标定实验的结果
            var bdTasks = _dataManager.GetTaskByWaveKey(task.WaveKey, task.SampleConcentration, "标定")
                ?? _dataManager.GetLastOtherTaskByWaveKey("标定", task.SampleConcentration);
            // Calibration tasks are looked up the same way and give T, limited by the same
            // MaxVolume.
            SampleCalculate.GetBDTaskResult(bdTasks, _balanceVals.MaxVolume, task.SampleConcentration, out double T);


            //计算水样结果
            var sampleV = Math.Round(task.Amount, 2);
            // Worked example: T 0.01, V0 10, sample volume 8 and multiple 1 give 0.01 * 2 * 8000 /
            // 10 = 16. A sample volume above V0 gives a negative value here, which CalculateResult
            // clamps to 0.
            var res = T * (V0 - sampleV) * 8000 / 10 * task.GetSampleMultiple;
            return res;
        }
    }
}
