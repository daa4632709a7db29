/*
 * Moves the MotorY axis to the task's From or To location. On a successful write it updates the
 * stored motor record, so later steps see the new position. Unknown steps throw
 * ArgumentNullException with the step name.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.Model.Dao;
using System;
using System.Linq;

namespace LANVAFEN.Service.Control.Route.RouteController
{
    /// <summary>
    /// Y轴移动电机操作
    /// </summary>
    public class MotorYOperate : FlowControlOperateImp
    {
        #region 01 属性及全局变量定义区
        private const string OpName = "MotorY";
        #endregion

        #region 02 公共方法
        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {
            switch (data.Task.RouteStep)
            {
                case "Y_Move_From": return SetSerialPortData(data, data.Task.From);
                case "Y_Move_To": return SetSerialPortData(data, data.Task.To);
                default: throw new ArgumentNullException(data.Task.RouteStep);
            }
        }

        /// <summary>
        /// 向Y轴电机发送运动指令（改变目标位置距离零点的距离）
        /// </summary>
        /// <param name="data">串口数据</param>
        /// <param name="local">本地的</param>
        private static bool SetSerialPortData(DataEventArgs data, string local)
        {
            var portArg = new PortArgs
            {
                WriteWay = WriteWay._1普通写,
                TypeName = OpName,
                Distance = DataCentre.CalculateAreaPoint(local, OpName)
            };
            var result = data.Client.Factory(OpName).Write(portArg);

            if (result)
            {
                // First throws InvalidOperationException when no motor record named MotorY exists.
                var motorMsg = DataCentre.GetMotor.First(item => item.EquipmentName.Equals(OpName));
                if (motorMsg is null) throw new ArgumentNullException(OpName);
                // FinalPoint changes by the negated distance divided by ConvertRatio, so Distance
                // 2000 with ConvertRatio 100 adds -20. Each successful move accumulates onto the
                // previous FinalPoint.
                motorMsg.FinalPoint += -(portArg.Distance / motorMsg.ConvertRatio);//modbus发出的指令数值是初始点距离目标点的点位距离，所以需要取反
                DataCentre._dataManager.Update(motorMsg);
                return true;
            }
            else
                return false;
        }
        #endregion
    }
}
