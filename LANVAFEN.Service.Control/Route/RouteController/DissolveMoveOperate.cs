/*
 * Runs the Clear_In and Clear_Out steps for the dissolve block. Operate first slows the first two
 * configured motor speeds and homes Z, X and Y through XYZGoBack. It then restores the configured
 * speeds through SetSpeed and writes a move to the "Dissolve" device. Last, it persists the
 * "DissolvePosition" state. Each homing call blocks on an async method, so the whole step runs on
 * the caller's thread. XYZGoBack and SetSpeed reach devices through DataCentre.GetClient rather
 * than the client carried in the event data.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Control.Route;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.Model.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LANVAFEN.Service.Control.Route.RouteController
{
    public class DissolveMoveOperate : FlowControlOperateImp
    {
        #region 01 属性及全局变量定义区
        private const string Name = "DissolvePosition";
        private const string OpName = "Dissolve";
        #endregion

        #region 02 公开方法
        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {
            var dissolveState = DataCentre.GetEquipmentState(Name);
            // Distance is the negated GetPositionDistance value, so a configured 120 is sent as
            // -120. Both steps share these args, and only WriteWay differs.
            var portArgs = new PortArgs
            {
                ManualOrAuto = "Auto",
                TypeName = OpName,
                Distance = -DataCentre.GetConfig.GetPositionDistance(OpName),
            };
            // Starts true so the first axis is always attempted. It stays true only while every
            // axis so far has homed.
            var homed = true;
            
            switch (data.Task.RouteStep)
            {
                //清理溶杯
                case "Clear_In":
                    // The first two GetSpeed entries, held as speedX and speedY, are set to speed
                    // 6 before homing. The success value returned by SetSpeed is not checked.
                    var speedX = config.GetSpeed[0];
                    speedX.Speed = 6;
                    this.SetSpeed(speedX);
                    var speedY = config.GetSpeed[1];
                    speedY.Speed = 6;
                    this.SetSpeed(speedY);
                    // The axes home in Z, X, Y order before the restore; once one fails the later
                    // ones are not moved, and an exception fails the step.
                    new List<string> { "MotorZ", "MotorX", "MotorY" }.ForEach(item =>
                    {
                        homed = homed && this.XYZGoBack(item).GetAwaiter().GetResult();
                    });
                    // Speeds are written again from config after homing, whether or not homing
                    // succeeded.
                    this.SetSpeed(config.GetSpeed[0]);
                    this.SetSpeed(config.GetSpeed[1]);
                    // Clear_In writes WriteWay._0手动 to the block while marking the stored state
                    // EquipmentEnum.自动. Clear_Out does the reverse.
                    portArgs.WriteWay = WriteWay._0手动;
                    // The state only moves from 手动 to 自动 here, and any other current value is left
                    // as it is.
                    if (dissolveState.EquipmentState.Equals(EquipmentEnum.手动))
                    {
                        dissolveState.EquipmentState = EquipmentEnum.自动;
                    }
                    break;
                case "Clear_Out":
                    speedX = config.GetSpeed[0];
                    speedX.Speed = 6;
                    this.SetSpeed(speedX);
                    speedY = config.GetSpeed[1];
                    speedY.Speed = 6;
                    this.SetSpeed(speedY);
                    new List<string> { "MotorZ", "MotorX", "MotorY" }.ForEach(item =>
                    {
                        homed = homed && this.XYZGoBack(item).GetAwaiter().GetResult();
                    });
                    this.SetSpeed(config.GetSpeed[0]);
                    this.SetSpeed(config.GetSpeed[1]);
                    portArgs.WriteWay = WriteWay._1自动;
                    if (dissolveState.EquipmentState.Equals(EquipmentEnum.自动))
                    {
                        dissolveState.EquipmentState = EquipmentEnum.手动;
                    }
                    break;
                default:
                    // Any other step throws before any device write or state update.
                    throw new ArgumentNullException(data.Task.RouteStep);
            }

            // The block is not moved while an axis failed to home.
            var result = homed && data.Client.Factory(OpName).Write(portArgs);
            data.DataManager.Update(dissolveState);
            return result;
        }

        /// <summary>
        /// Homes one axis. It reads the axis with ReadWay OriginalPosition and, through ||
        /// short-circuiting, writes the WriteWay._2回原点 command only when that read returns false.
        /// The cast expects Read to return a boxed bool. The motor point is refreshed in both
        /// cases. The body contains no await, so the task is already finished when returned.
        /// </summary>
        private async Task<bool> XYZGoBack(string name)
        {
            var portArgs = new PortArgs
            {
                ReadWay = "OriginalPosition",
                TypeName = name,
                WriteWay = WriteWay._2回原点,
            };

            var res = (bool)DataCentre.GetClient.Factory(name).Read(portArgs) || DataCentre.GetClient.Factory(name).Write(portArgs);
            DataCentre.UpdateMotorPoint(name);
            return res;
        }

        /// <summary>
        /// 设置X,Y轴电机运动速度
        /// </summary>
        /// <param name="speed">速度</param>
        public bool SetSpeed(MotorSpeed speed)
        {
            // The speed travels in the Distance field. WriteWay._7设置速度 selects the set-speed
            // command on the node named by NodeName.
            PortArgs portArgs = new PortArgs
            {
                TypeName = speed.NodeName,
                Distance = speed.Speed,
                WriteWay = WriteWay._7设置速度,
            };

            var res = DataCentre.GetClient.Factory(speed.NodeName).Write(portArgs);
            return res;
        }
        #endregion
    }
}
