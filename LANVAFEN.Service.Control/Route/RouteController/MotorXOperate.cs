/*
 * Moves the MotorX axis to the task's From or To location for X_Move_From and X_Move_To by writing
 * the point that CalculateAreaPoint returns. Other steps return false without writing.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Model.Control;

namespace LANVAFEN.Service.Control.Route.RouteController
{
    /// <summary>
    /// X轴移动电机操作
    /// </summary>
    public class MotorXOperate : FlowControlOperateImp
    {
        #region 01 属性及全局变量定义区
        private const string OpName = "MotorX";
        #endregion

        #region 02 公共方法
        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {
            switch (data.Task.RouteStep)
            {
                case "X_Move_From": return SetModbusValue(data, data.Task.From);
                case "X_Move_To": return SetModbusValue(data, data.Task.To);
                default: return false;
            }
        }

        /// <summary>
        /// 向modbus发送数据到X轴电机（改变目标位置距离零点的距离）
        /// </summary>
        /// <param name="data">事件数据</param>
        /// <param name="local">目标位置</param>
        private static bool SetModbusValue(DataEventArgs data, string local)
        {
            // The point computed by DataCentre for the location on MotorX is sent with
            // WriteWay._1普通写. Unlike MotorYOperate, no stored motor position is updated after the
            // write.
            var portArg = new PortArgs
            {
                WriteWay = WriteWay._1普通写,
                TypeName = OpName,
                Distance = DataCentre.CalculateAreaPoint(local, OpName)
            };
            var result = data.Client.Factory(OpName).Write(portArg);
            return result;
        }
        #endregion

    }
}
