/*
 * Drives a multi-step heating program on the heater as a state machine. It is polled repeatedly,
 * and the persisted HeatRod equipment status carries progress between calls. Stop writes the Step1
 * temperature and moves to Waiting. Waiting reads the setpoint "sv" and the reading "pv", and once
 * the reading reaches the setpoint it moves to Start and stamps LastTryTime. Start compares the
 * minutes elapsed with the current step's HeatingTime, then either writes the next step's
 * temperature and returns to Waiting, or ends the program and returns to Stop. Udf1 names the
 * current step and Udf2 accumulates the minutes of finished steps. Only the call that finishes the
 * program returns true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.Model.Dao;
using LANVAFEN.Service.ServerClient;
using Logger = LANVAFEN.Service.Common.Logging.LogFactory;
using LANVAFEN.Service.Common.UserDelegate;

namespace LANVAFEN.Service.Control.Route.RouteController
{
    /// <summary>
    /// 加液加热操作
    /// </summary>
    public class LiquidHeatingOperate : FlowControlOperateImp
    {
        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {
            _client = data.Client;
            _dataManager = data.DataManager;
            // Reserve carries the PID obtained for "Dissolve". The same PortArgs object is reused
            // for every read and write in this call.
            var portArgs = new PortArgs
            {
                TypeName = OpName,
                Reserve = _dataManager.GetPid("Dissolve"),
            };
            var status = DataCentre.GetEquipmentState(EquipmentName);
            // An equipment state other than Stop, Waiting or Start makes the step report not
            // finished.
            return status.EquipmentState switch
            {
                //加热完成与初始情况相同，只是启动第一段温度
                EquipmentEnum.Stop => StopOperate(portArgs, status),
                //监控升温过程
                EquipmentEnum.Waiting => WaitingOperate(portArgs, status),
                //监控时间
                EquipmentEnum.Start => StartOperate(portArgs, status),
                _ => false,
            };
        }

        #region Action
        /// <summary>
        /// 温度监控
        /// </summary>
        /// <param name="portArgs"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        private bool StopOperate(PortArgs portArgs, EquipmentStatus status)
        {
            var temperature = DataCentre.GetHeatingTime("Step1").Temperature;
            portArgs.Distance = temperature;
            // If the write fails, nothing is persisted and the next poll tries Step1 again.
            if (_client.Factory(OpName).Write(portArgs))
            {
                logger.LogInformation($"步骤一温度设置成功，温度设置为{temperature}");
                //记录表状态
                status.Udf1 = "Step1";
                status.EquipmentState = EquipmentEnum.Waiting;
                _dataManager.Update(status);

                //向前端发消息，监测清液加热状态
                var tasks = _dataManager.QueryHeatingTaskbyState("Liquid_Heating");
                if (tasks.Count > 0)
                {
                    var tube = tasks.Select(task => task.To).ToList();
                    Messager.Send("clearCycleProcess", tube);
                }
                
            }
            // This always returns false, because heating has only just begun.
            return false;
        }
        /// <summary>
        /// 定时监控
        /// </summary>
        /// <param name="portArgs"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        private bool StartOperate(PortArgs portArgs, EquipmentStatus status)
        {

            // LastTryTime is the moment the temperature was reached, as set in WaitingOperate.
            var duration = DateTime.Now - status.LastTryTime;
            // The elapsed time is converted to minutes. For example, 1 h 5 min 30 s gives 60 + 5 +
            // 0.5 = 65.5.
            var spend = duration.Hours * 60 + duration.Minutes + duration.Seconds / 60d;
            var ring = (Convert.ToDouble(status.Udf2) + spend) / DataCentre.GetHeatingTimeSum();
            UpdateRings(ring);
            // With no step recorded in Udf1 there is nothing to time, so the state is left as it
            // is.
            var heating = status.Udf1 is null ? null : DataCentre.GetHeatingTime(status.Udf1);
            if (heating is null)
            {
                return false;
            }
            if (spend < heating?.HeatingTime)
            {
                return false;
            }

            // The step's nominal HeatingTime is added, not the measured time, so Udf2 only ever
            // advances in whole step lengths.
            var sumTime = Convert.ToDouble(status.Udf2);
            sumTime += heating.HeatingTime;
            status.Udf2 = sumTime.ToString(CultureInfo.CurrentCulture);
            //进行下一步计时
            if (!heating.CurrentStep.Equals(heating.NextStep) &&
                DataCentre.GetHeatingTime(heating.NextStep).HeatingTime > 0)
            {
                var temperature = DataCentre.GetHeatingTime(heating.NextStep).Temperature;
                portArgs.Distance = temperature;
                // When the write fails, the state stays Start and the same step times out again on
                // the next poll, so the write is retried.
                var result = _client.Factory(OpName).Write(portArgs);
                if (result)
                {
                    logger.LogInformation($"温度{temperature}下发成功！");
                    status.EquipmentState = EquipmentEnum.Waiting;
                    status.Udf1 = heating.NextStep;
                    // LastTryTime is cleared here and is stamped again when WaitingOperate sees
                    // the new temperature reached.
                    status.LastTryTime = DateTime.MinValue;
                    _dataManager.Update(status);
                }
                return false;
            }
            else
            {
                // -100 is written as the final value. The status is reset only if that write
                // succeeds.
                portArgs.Distance = -100;
                var result = _client.Factory(OpName).Write(portArgs);
                if (!result)
                {
                    return false;
                }
                //加热完成
                status.Udf2 = "0";
                status.Udf1 = string.Empty;
                status.LastTryTime = DateTime.MinValue;
                status.EquipmentState = EquipmentEnum.Stop;//完成加热
                _dataManager.Update(status);
                return true;
            }
            
        }
        /// <summary>
        /// 等待温度到达
        /// </summary>
        /// <param name="portArgs"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        private bool WaitingOperate(PortArgs portArgs, EquipmentStatus status)
        {
            long setTemp = 0;
            // The heater read yields a dictionary with "sv" and "pv". A result that is not a
            // dictionary counts as not ready.
            var modelTemp = _client.Factory(OpName).Read(portArgs) as Dictionary<string, double>;
            if (modelTemp is null)
            {
                return false;
            }
            // When "sv" rounds to -99, the setpoint is rewritten from the step in Udf1, or from
            // Step1 when Udf1 is empty. The result of that write is not checked, and setTemp still
            // serves for the comparison below.
            if (Math.Round(modelTemp["sv"]) == -99)
            {
                if (status.Udf1 == "" || status.Udf1 is null)
                {
                    setTemp = DataCentre.GetHeatingTime("Step1").Temperature;
                }
                else
                {
                    setTemp = DataCentre.GetHeatingTime(status.Udf1).Temperature;
                }

                portArgs.Distance = setTemp;
                _client.Factory(OpName).Write(portArgs);
            }
            else
                setTemp = Convert.ToInt64(Math.Round(modelTemp["sv"]));

            logger.LogInformation($"设定温度：{setTemp},实际温度：{Math.Round(modelTemp["pv"])}");
            // Both values are rounded before comparing. With a setpoint of 95, a reading of 94.6
            // rounds to 95 and counts as reached.
            if (setTemp > Math.Round(modelTemp["pv"]))
            {
                return false;
            }
            //温度到达开始记时，记录当前时间
            logger.LogInformation($"温度到达：{Math.Round(modelTemp["pv"])}，开始计时保持！");
            // This call still returns false, and timing begins on the next poll, in StartOperate.
            status.EquipmentState = EquipmentEnum.Start;
            status.LastTryTime = DateTime.Now;
            _dataManager.Update(status);
            return false;
        }
        #endregion

        /// <summary>
        /// 更新比值
        /// </summary>
        private void UpdateRings(double ringValue)
        {
            // "value1" always carries the progress fraction. "value2" is added only when tubes are
            // in the "Liquid_Heating" state, and the whole dictionary is sent as "ringRadius".
            var dict = new Dictionary<string, object> { { "value1", ringValue } };

            //以下为需要监测清液进度的试管
            var tasks = _dataManager.QueryHeatingTaskbyState("Liquid_Heating");
            if (tasks.Count > 0)
            {
                var tube = tasks.Select(task => task.To).ToList();
                dict.Add("value2", tube);
            }

            Messager.Send("ringRadius", dict);
        }

        /// <summary>
        /// _client and _dataManager are refreshed on every Operate call and shared with the state
        /// handlers.
        /// </summary>
        private OptClient _client;
        private OperateDataManager _dataManager;
        private const string OpName = "Heat";
        private const string EquipmentName = "HeatRod";
        private static readonly ILogger logger = Logger.BuildLogger.Invoke(typeof(LiquidHeatingOperate));
    }
}
