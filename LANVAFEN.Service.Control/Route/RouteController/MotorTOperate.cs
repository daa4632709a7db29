/*
 * Moves the MotorT device for four route steps. The _L and _W move steps write a normal move to
 * the point computed for the task's To location. The GoBack steps write a home command carrying
 * the motor's final value from DataCentre.MotorFinal. Unknown steps throw ArgumentNullException
 * with the step name, and the catch rethrows it unchanged, so the caller sees the original
 * exception.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Model.Control;
using System;

namespace LANVAFEN.Service.Control.Route.RouteController
{
    /// <summary>
    /// 转盘旋转操作
    /// </summary>
    public class MotorTOperate : FlowControlOperateImp
    {
        #region 01 属性及全局变量定义区
        private const string OpName = "MotorT";
        #endregion

        #region 02 公共方法
        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {
            try
            {
                switch (data.Task.RouteStep)
                {
                    case "T_Move_L":
                    case "T_Move_W":
                        return this.SendMove(data);
                    case "T_Move_GoBack_L":
                    case "T_Move_GoBack_W":
                        return this.SendGoBack(data);
                    default:
                        throw new ArgumentNullException(data.Task.RouteStep);
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 向南北信移动电机发送运动指令
        /// </summary>
        /// <param name="data">事件数据</param>
        /// <returns></returns>
        private bool SendMove(DataEventArgs data)
        {
            // GetArg is virtual, so a subclass can change how the target point is computed without
            // changing the write.
            var portArg = GetArg(data.Task.To);
            portArg.WriteWay = WriteWay._1普通写;
            var result = data.Client.Factory(OpName).Write(portArg);
            return result;
        }
        /// <summary>
        /// 南北信移动电机回原点
        /// </summary>
        /// <param name="data">事件数据</param>
        /// <returns></returns>
        private bool SendGoBack(DataEventArgs data)
        {
            PortArgs portArg = GetArg(data.Task.To);
            portArg.WriteWay = WriteWay._2回原点;
            // MotorFinal overwrites the Distance from GetArg, so for homing the To location only
            // feeds a CalculateAreaPoint call whose result is replaced.
            portArg.Distance = DataCentre.MotorFinal(OpName);
            var result = data.Client.Factory(OpName).Write(portArg);
            return result;
        }
        #endregion

        #region 03 内部方法
        protected virtual PortArgs GetArg(string to) => new PortArgs
        {
            TypeName = OpName,
            Distance = DataCentre.CalculateAreaPoint(to, OpName)//目标位置的点位
        };

        #endregion
    }
}
