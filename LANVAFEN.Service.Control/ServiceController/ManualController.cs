/*
 * Carries out manual operator commands on the instrument, one device action per method. Motor,
 * heating, cage and manipulator commands build a PortArgs and write it through
 * DataCentre.GetClient.Factory(name). Fans, stirrers, valves, the timer output and the drip nozzle
 * are switched with Start or Stop from DataCentre.GetStorageContent. Pumps go through
 * DataCentre.GetPumpContent with a direction code and a signed amount. Slow operations run their
 * blocking writes and sleeps inside Task.Factory.StartNew so callers can await them. ManualMove
 * and MotorGoBackAsync keep each motor's FinalPoint in step with the moves they send and save it
 * through ManualDataManager.
 */
using Polly;
using LANVAFEN.Service.Common.Extend;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.Model.Dao;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace LANVAFEN.Service.Control.ServiceController
{   
    /// <summary>
    /// 手动控制器
    /// </summary>
    public class ManualController
    {
        /// <summary>
        /// Created once from the config and shared by every database call in this controller: point
        /// records, the preheat PID, the busy check, task inserts and motor updates.
        /// </summary>
        private readonly ManualDataManager _manualDataManager;

        public ManualController(ReadConfigUtil config)
        {
            _manualDataManager = new ManualDataManager(config);
        }

        /// <summary>
        /// 获取点位
        /// </summary>
        /// <returns></returns>
        public List<EquipmentArea> GetAreaInfo()
        {
            var res = _manualDataManager.Query<EquipmentArea>().ToList();

            // An empty table yields null, not an empty list, so callers must check for null.
            if (res.Any()) return res;

            return null;
        }

        /// <summary>
        /// 修改点位
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public bool UpdateAreaInfo(EquipmentArea area)
        {
            // Returns true only when at least one row was updated; any exception from the update
            // is swallowed and also reported as false.
            try
            {
                int res = _manualDataManager.Update(area);
                return res > 0;
            }
            catch (Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// 手动设置温度
        /// </summary>
        /// <param name="settingTemperature">预设温度值</param>
        public bool SetHeating(int settingTemperature)
        {
            // Distance carries the target temperature and Reserve carries the preheat PID read
            // from the database. SettingController.SettingTemperature sends the same Heat write
            // without Reserve.
            var args = new PortArgs
            {
                TypeName = "Heat",
                Reserve = _manualDataManager.GetPreheatPid(),
                Distance = settingTemperature,
            };
            return DataCentre.GetClient.Factory("Heat").Write(args);
        }

        /// <summary>
        ///  手动加液
        /// </summary>
        /// <param name="name">蠕动泵名称</param>
        /// <param name="amount">数量</param>
        public async Task<bool> ManualPumpInLiquidAsync(string name, int amount)
        {
            var res = await Task.Factory.StartNew<bool>(() =>
            {
                // The sign is forced per pump: both dichromate pumps always get a negative amount,
                // SilverSulfate a positive one, and other names keep the caller's sign. Example:
                // "PotassiumDichromate_Low" with 5 sends -5, and "SilverSulfate" with -5 sends 5.
                amount = name switch
                {
                    "PotassiumDichromate_Low" or "PotassiumDichromate_High" =>  -1 * Math.Abs(amount),
                    "SilverSulfate" => Math.Abs(amount),
                    _ => amount,
                };
                return DataCentre.GetPumpContent.Factory(name).LiquidOperation("In", amount);
            });

            return res;
        }

        /// <summary>
        /// 手动开启风机
        /// </summary>
        /// <param name="Name">目标</param>
        /// <returns></returns>
        public bool ManualFanStrat(object Name)
        {
            // Name is an object, so only a string equal to one of the two labels matches. Any
            // other value, null included, throws ArgumentNullException before a command is sent;
            // ManualFanStop applies the same rule.
            string optionName = Name switch
            {
                "样品" => "SampleFan",
                "消解" => "DissolveFan",
                _ => throw new ArgumentNullException(Name?.ToString()),
            };
            return DataCentre.GetStorageContent.Factory(optionName).Start(default);
        }

        /// <summary>
        /// 手动关闭风机
        /// </summary>
        /// <param name="Name">目标</param>
        /// <returns></returns>
        public bool ManualFanStop(object Name)
        {
            string optionName = Name switch
            {
                "样品" => "SampleFan",
                "消解" => "DissolveFan",
                _ => throw new ArgumentNullException(Name?.ToString()),
            };
            return DataCentre.GetStorageContent.Factory(optionName).Stop(default);
        }

        /// <summary>
        /// 手动旋转搅拌
        /// </summary>
        /// <param name="Name">目标（消解>滴定）</param>
        /// <returns></returns>
        public bool ManualStirStrat(object Name)
        {
            // Maps the label to a stirrer output. ManualStirStop accepts the same two labels, and
            // anything else throws.
            string optionName = Name switch
            {
                "消解" => "LiquidStir",
                "滴定" => "TitrationStir",
                _ => throw new ArgumentNullException(Name?.ToString()),
            };
            return DataCentre.GetStorageContent.Factory(optionName).Start(default);
        }

        /// <summary>
        /// 手动关闭搅拌
        /// </summary>
        /// <param name="Name">目标</param>
        /// <returns></returns>
        public bool ManualStirStop(object Name)
        {
            string optionName = Name switch
            {
                "消解" => "LiquidStir",
                "滴定" => "TitrationStir",
                _ => throw new ArgumentNullException(Name?.ToString()),
            };
            return DataCentre.GetStorageContent.Factory(optionName).Stop(default);
        }

        /// <summary>
        ///  手动阀出液
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="second">秒</param>
        /// <param name="waterName">位置</param>
        /// <returns></returns>
        public async Task<bool> ManualStorageOutLiquidAsync(string name, int second, string waterName = "R1")
        {
            // The task blocks for about 2 + second seconds in all. second is turned into
            // milliseconds, so 5 holds the valve open for about 5 s. waterName goes to both Start
            // and Stop of the named output, and "R1" is used when it is omitted.
            var res = await Task.Factory.StartNew(() =>
            {
                bool result = true;
                // The Timer output is pulsed for two seconds before the valve opens. Because of
                // the && chain, a failed step skips the later starts; the stops are always sent.
                result = result && DataCentre.GetStorageContent.Factory("Timer").Start(null);
                Thread.Sleep(2000);
                result = DataCentre.GetStorageContent.Factory("Timer").Stop(null) && result;
                result = result && DataCentre.GetStorageContent.Factory(name).Start(waterName);
                Thread.Sleep(1000 * second);
                result = DataCentre.GetStorageContent.Factory(name).Stop(waterName) && result;
                return result;
            });
            return res;
        }

        /// <summary>
        /// 手动出液
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="amount">出液量</param>
        /// <returns></returns>
        public async Task<bool> ManualPumpOutLiquidAsync(string name, int amount)
        {
            var res = await Task.Factory.StartNew<bool>(() =>
            {
                // The signs here are the reverse of ManualPumpInLiquidAsync: dichromate amounts
                // are made positive, and the two silver-sulfate variants are made negative.
                amount = name switch
                {
                    "PotassiumDichromate" or "PotassiumDichromate_Low" or "PotassiumDichromate_High" => Math.Abs(amount),
                    "SilverSulfate_1" or "SilverSulfate_13" => -1 * Math.Abs(amount),
                    _ => amount,
                };
                // The two silver-sulfate names differ only in the operation code and share one
                // pump. Example: "SilverSulfate_13" with 4 sends LiquidOperation("3", -4) to the
                // "SilverSulfate" pump; every other name uses "Out".
                var op = name.Equals("SilverSulfate_1") ? "2" : name.Equals("SilverSulfate_13") ? "3" : "Out";
                if (name.In("SilverSulfate_1","SilverSulfate_13"))
                {
                    name = "SilverSulfate";
                }
                return DataCentre.GetPumpContent.Factory(name).LiquidOperation(op, amount);
            });
            return res;
        }

        /// <summary>
        /// 直接点位移动
        /// </summary>
        /// <param name="point">目标点位</param>
        /// <returns></returns>
        public void SinglePointMove(EquipmentArea point)
        {
            // Looks up the requested point by name in the cached areas so that its Status can be
            // checked.
            EquipmentArea area = DataCentre.GetAreas.FirstOrDefault(item => item.PointName.Equals(point.PointName));

            // Only a known point whose Status is false is refused; a name not found among the
            // areas still queues a task.
            if (area != null && DataCentre.GetAreas != null && area.Status.Equals(false)) return;
            // While a task is in progress the request is dropped. Because the method is void, the
            // caller gets no sign either way.
            if (_manualDataManager.GetDoingTask()) return;
            // The move is queued as a new task record rather than executed here.
            EquipmentTask task = CreateTask.NewSinglePointTask(point.PointName);
            _manualDataManager.Insert(task);
        }

        /// <summary>
        /// 指定电机移动
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public async Task<bool> ManualMove(string name, double value)
        {
            var motor = DataCentre.GetMotor.FirstOrDefault(item => item.EquipmentName.Equals(name));
            // An unknown motor name returns false without writing anything.
            if (motor == null) return false;
            double convertValue = motor.ConvertRatio;
            // Distance is in device units: value times ConvertRatio, rounded by Math.Round's
            // default round-half-to-even. Example: value 2.5 with ratio 100 gives 250, and 0.025
            // with ratio 100 gives 2.
            var portArgs = new PortArgs()
            {
                WriteWay = WriteWay.RelativeMove,
                TypeName = name,
                Distance = Convert.ToInt32(Math.Round(value * convertValue)),
            };
            bool res = await Task.Factory.StartNew(() => DataCentre.GetClient.Factory(name).Write(portArgs));
            if (!res) return false;
            // FinalPoint is kept in the caller's units, not device units, and is changed only
            // after a successful write. It is lowered by value and clamped at 0, so a FinalPoint
            // of 3 moved by 5 is stored as 0.
            motor.FinalPoint -= value;
            motor.FinalPoint = motor.FinalPoint < 0 ? 0 : motor.FinalPoint;
            _manualDataManager.Update(motor);
            return true;
        }

        /// <summary>
        /// 电机归零方法
        /// </summary>
        /// <param name="name">指定电机名称</param>
        /// <returns></returns>
        public async Task<bool> MotorGoBackAsync(string name)
        {
            var motor = DataCentre.GetMotor.FirstOrDefault(item => item.EquipmentName.Equals(name));
            if (motor == null) return false;
            // Homing sends the stored FinalPoint converted to device units, so a motor at 3 with
            // ratio 100 is driven 300 back. "Dissolve" uses QuickMove, and every other motor uses
            // ShortMoveNegative.
            var portArgs = new PortArgs()
            {
                ManualOrAuto = "Manul",
                WriteWay = name.Equals("Dissolve") ? WriteWay.QuickMove : WriteWay.ShortMoveNegative,
                TypeName = name,
                Distance = Convert.ToInt32(Math.Round(motor.FinalPoint * motor.ConvertRatio)),
            };
            // Before X or Y goes home, Z is sent back first. If that Z write fails, X or Y is not
            // moved and false is returned.
            if (name == "MotorX" || name == "MotorY")
            {
                var portArg = new PortArgs()
                {
                    WriteWay = WriteWay.ShortMoveNegative,
                    TypeName = "MotorZ",
                    Distance = DataCentre.MotorFinal("MotorZ"),
                };
                // This Z write runs on the caller's thread before the awaited write, and its
                // distance comes from DataCentre.MotorFinal("MotorZ").
                bool zMoved = DataCentre.GetClient.Factory("MotorZ").Write(portArg);
                if (!zMoved) return false;
            }
            bool res = await Task.Factory.StartNew(() => DataCentre.GetClient.Factory(name).Write(portArgs));
            // FinalPoint is zeroed only on success, but the motor record is saved either way.
            if (res) motor.FinalPoint = 0;
            _manualDataManager.Update(motor);
            return res;
        }

        /// <summary>
        /// 笼手动操作
        /// </summary>
        /// <param name="way">写入方式</param>
        /// <returns></returns>
        public async Task<bool> CageManualOperate(WriteWay way)
        {
            // The cage action is chosen by the caller's WriteWay alone; no distance is sent.
            string opName = "Cage";

            var portArgs = new PortArgs()
            {
                WriteWay = way,
                TypeName = opName
            };

            bool res = await Task.Factory.StartNew(() => DataCentre.GetClient.Factory(opName).Write(portArgs));
            return res;
        }

        /// <summary>
        /// 机械手手动操作
        /// </summary>
        /// <param name="way">写入方式</param>
        /// <returns></returns>
        public async Task<bool> ManiManual(WriteWay way)
        {
            var portArgs = new PortArgs()
            {
                TypeName = "Mani",
                WriteWay = way
            };

            // As with the cage, only the WriteWay chooses the manipulator action.
            bool res = await Task.Factory.StartNew(() => DataCentre.GetClient.Factory("Mani").Write(portArgs));
            return res;
        }

        public bool DripNozzleManual(string way)
        {
            bool res = false;
            // "Arrive" switches the DripNozzle output on and "GoBack" switches it off; any other
            // string sends nothing and returns false.
            switch (way)
            {
                case "Arrive":
                    res = DataCentre.GetStorageContent.Factory("DripNozzle").Start(null);
                    break;
                case "GoBack":
                    res = DataCentre.GetStorageContent.Factory("DripNozzle").Stop(null);
                    break;
            }
            return res;
        }

        /// <summary>
        /// 电机停止
        /// </summary>
        /// <param name="motorName"></param>
        /// <returns></returns>
        public async Task<bool> MotorStop(string motorName)
        {
            var arg = new PortArgs()
            {
                TypeName = motorName,
                WriteWay = WriteWay.Stop
            };
            // Sends WriteWay.Stop with no distance. FinalPoint is not touched here, so stopping
            // mid-move leaves the stored position unchanged.
            return await Task.Factory.StartNew(() => DataCentre.GetClient.Factory(motorName).Write(arg));
        }
    }
}
