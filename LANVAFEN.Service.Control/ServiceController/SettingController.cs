/*
 * Serves the settings screen: it pushes motor speeds and the heater set point to the devices, and
 * reads and saves setting tables through SettingDataManager. It also derives the blank or
 * calibration value for a wave key. GetBlankCalibrationValue picks the stored tasks and resets the
 * shared result buffer. It then averages the calibration tasks below the balance's MaxVolume, or
 * trims outliers from the blank tasks recursively. The buffer temp and the counter tempCount
 * belong to the instance and persist between calls, so GetBlankTaskResult needs tempCount reset to
 * 0 before it starts.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.Model.Dao;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANVAFEN.Service.Control.ServiceController
{
    /// <summary>
    /// 设置控制器
    /// </summary>
    public class SettingController
    {
        private readonly SettingDataManager _settingDataManager;

        public SettingController(ReadConfigUtil config)
        {
            _settingDataManager = new(config);
        }

        /// <summary>
        /// 设置电机速度
        /// </summary>
        /// <param name="speed">速度信息 </param>
        /// <returns></returns>
        public bool SetSpeed(MotorSpeed speed)
        {
            // Speed, acceleration and deceleration are three separate writes to the same node.
            // Through &&, a failed write skips the ones after it, and the method returns false.
            var args = new PortArgs()
            {
                TypeName = speed.NodeName,
                Distance = speed.Speed,
                WriteWay = WriteWay.SettingSpeed
            };
            bool res = DataCentre.GetClient.Factory(speed.NodeName).Write(args);
            var acSpeedArgs = new PortArgs()
            {
                TypeName = speed.NodeName,
                Distance = speed.AcSpeed,
                WriteWay = WriteWay.SettingAcSpeed
            };
            res = res && DataCentre.GetClient.Factory(speed.NodeName).Write(acSpeedArgs);
            var deSpeedArgs = new PortArgs()
            {
                TypeName = speed.NodeName,
                Distance = speed.DeSpeed,
                WriteWay = WriteWay.SettingDeSpeed
            };
            res = res && DataCentre.GetClient.Factory(speed.NodeName).Write(deSpeedArgs);
            return res;
        }

        /// <summary>
        /// 设置加热温度值
        /// </summary>
        /// <param name="temperature">温度值</param>
        /// <returns></returns>
        public bool SettingTemperature(int temperature)
        {
            var args = new PortArgs()
            {
                TypeName = "Heat",
                Distance = temperature,
            };

            return DataCentre.GetClient.Factory("Heat").Write(args);
        }

        /// <summary>
        /// 获取选择的数据
        /// </summary>   
        /// <returns></returns>
        public List<T> GetData<T>() where T : class
        {
            // Returns every row of the table for T; an empty table gives an empty list.
            var res = _settingDataManager.Query<T>().ToList();
            return res;
        }

        /// <summary>
        /// 获取波长
        /// </summary>
        /// <returns></returns>
        public List<Wavekey> GetWavekeys()
        {
            var res = _settingDataManager.GetWavekeys();
            return res;
        }

        /// <summary>
        /// 获取空白或标定值
        /// </summary>
        /// <param name="item">空白或标定</param>
        /// <returns></returns>
        public double GetBlankCalibrationValue(string WaveKey, string level, string item)
        {
            var balValue = DataCentre.GetBalanceValue;
            // The method falls back to the last other task only when the first lookup returns
            // null; an empty list is used as it is.
            var bdTasks = DataCentre._dataManager.GetTaskByWaveKey(WaveKey, level, item) ?? DataCentre._dataManager.GetLastOtherTaskByWaveKey(item, level);
            // Resetting the counter makes the deepest recursion level write temp[0], which is the
            // slot returned.
            tempCount = 0;
            // "标定" takes the calibration path. Every other item takes the blank path, where only
            // "空白" also trims by spread.
            if (item == "标定")
            {
                GetBDTaskResult(item, bdTasks, balValue.MaxVolume, out double bdValue);
                return bdValue;
            }
            else
            {
                GetBlankTaskResult(item, bdTasks, balValue.MaxVolume, out double blankValue);
                return blankValue;
            }


        }

        /// <summary>
        /// This buffer holds one result for each recursion level. Only temp[0] is returned; the
        /// deepest level writes it first, and the levels above write the later slots.
        /// </summary>
        double[] temp = new double[50];
        /// <summary>
        /// Index of the next free slot in temp. Each level of GetBlankTaskResult takes one slot, so
        /// more than 50 levels in one call would throw IndexOutOfRangeException.
        /// </summary>
        int tempCount = 0;

        public void GetBlankTaskResult(string type, List<EquipmentTask> noneTasks, double maxVolume, out double blankValue)
        {
            // With more than one task, the maximum is dropped while it reaches maxVolume. After
            // that, for "空白", the minimum is dropped while the spread is over 0.8. Each level
            // recurses once, so the recursion keeps going until neither rule applies.
            if (noneTasks?.Count > 1)
            {
                double noneMaxValue = noneTasks.Max(item => item.Amount);
                double noneMinValue = noneTasks.Min(item => item.Amount);

                if (noneMaxValue >= maxVolume)
                {
                    // Every task equal to the maximum is removed at once, so duplicates of the
                    // maximum go together.
                    GetBlankTaskResult(type, noneTasks.Where(item => !(item.Amount == noneMaxValue)).ToList(), maxVolume, out blankValue);
                }
                else if (type == "空白" && (noneMaxValue - noneMinValue) > 0.8)
                {
                    GetBlankTaskResult(type, noneTasks.Where(item => !(item.Amount == noneMinValue)).ToList(), maxVolume, out blankValue);
                }
                // Example with amounts 1, 2 and 10, maxVolume 9 and type "空白": 10 is dropped, then
                // the spread of 1 drops the 1. The single 2 is written to temp[0], the outer
                // levels write 1.5 and 4.33 to later slots, and 2 is returned.
                temp[tempCount++] = Math.Round(noneTasks.Average(item => item.Amount), 2);
                blankValue = temp[0];
            }
            else
            {
                var noneTask = noneTasks?.FirstOrDefault();

                // A single task at or over maxVolume counts as 0, and no task at all also gives 0.
                if (noneTask != null && noneTask.Amount >= maxVolume)
                {
                    temp[tempCount++] = 0;
                }
                else
                    temp[tempCount++] = Math.Round(noneTask?.Amount ?? 0, 2);
                blankValue = temp[0];
            }
        }
        public void GetBDTaskResult(string type, List<EquipmentTask> bdTasks, double maxVolume, out double bdValue)
        {
            if (bdTasks != null && bdTasks.Any())
            {
                // Removes every task at or over maxVolume from the caller's own list; i--
                // re-checks the item that shifts into the freed index. Example: 5, 12 and 7 with
                // maxVolume 10 leave 5 and 7, which average to 6.
                for (int i = 0; i < bdTasks.Count; i++)
                {
                    if (bdTasks[i].Amount >= maxVolume)
                    {
                        bdTasks.Remove(bdTasks[i]);
                        i--;
                    }
                }
                // If every task was over the limit, the result is maxVolume itself, rounded to two
                // places.
                if (bdTasks.Count == 0)
                {
                    bdValue = Math.Round(maxVolume, 2);
                }
                else
                {
                    double res = bdTasks.Average(item => item.Amount);
                    bdValue = Math.Round(res, 2);
                }
            }
            else
            {
                var bdTask = bdTasks?.FirstOrDefault();
                if (bdTask != null && bdTask.Amount >= maxVolume)
                    bdValue = 0;
                else
                    bdValue = Math.Round(bdTask?.Amount ?? 0, 2);
            }
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="lists"></param>
        /// <returns></returns>
        public bool UpdateValues<T>(List<T> lists) where T : class, new()
        {
            // True when at least one row was changed.
            int result =_settingDataManager.Update(lists);
            return result > 0;
        }
    }
}
