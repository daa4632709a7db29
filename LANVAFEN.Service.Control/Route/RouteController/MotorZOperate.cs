/*
 * Lowers the MotorZ axis to a From or To location, or homes it. The static AxisZdownOrUp flag
 * records which kind of move ran last. ManiOperate reads that flag to decide how to check a grab,
 * so the Z step must run before the grab step for the flag to be current. Homing also completes a
 * task whose OriginLocalName is marked Cancel in CancelCache, and it clears that entry.
 */
using LANVAFEN.Service.Common.Extend;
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
    /// Z轴操作类
    /// </summary>
    public class MotorZOperate : FlowControlOperateImp
    {
        #region 01 属性及全局变量定义区
        private const string OpName = "MotorZ";
        /// <summary>
        /// Shared by all instances: true after a To descent or a homing, false after a From
        /// descent.
        /// </summary>
        public static bool AxisZdownOrUp;
        #endregion

        #region 02 公共方法
        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {
            switch (data.Task.RouteStep)
            {
                case "Z_Move_Down_From": return SetSerialPortData(data, data.Task.From);
                case "Z_Move_Down_To": return SetSerialPortData(data, data.Task.To, true);
                case "Z_Move_GoBack_From":
                case "Z_Move_GoBack_To":
                    return MotorZGoBack(data);
                default: return false;
            }
        }

        /// <summary>
        /// 向串口发送高度数据
        /// </summary>
        /// <param name="data">事件数据</param>
        /// <param name="local">位置</param>
        /// <param name="isdeduct">是否加上偏移值</param>
        protected virtual bool SetSerialPortData(DataEventArgs data, string local,bool isdeduct = false)
        {
            //获取该位置Z轴的高度
            var commandValue = DataCentre.CalculateAreaPoint(local, OpName);
            //如果是大工位有反向加值
            if (isdeduct)
            {
                AxisZdownOrUp = true;
                // To descents get 10000 added to the computed point, so a point of 35000 is sent
                // as 45000.
                commandValue += 10000;
            }
            else
                AxisZdownOrUp = false;
            var portArg = new PortArgs
            {
                WriteWay = WriteWay._1普通写,
                TypeName = OpName,
                Distance = commandValue,
            };

            return data.Client.Factory(OpName).Write(portArg);
        }

        /// <summary>
        /// 回原点
        /// </summary>
        /// <param name="data">事件数据</param>
        /// <returns></returns>
        public bool MotorZGoBack(DataEventArgs data)
        {
            PortArgs portArg = new PortArgs
            {
                WriteWay = WriteWay._2回原点,
                TypeName = OpName,
                Distance = DataCentre.MotorFinal(OpName)
            };
            var result = data.Client.Factory(OpName).Write(portArg);
            // Set to true even when the homing write fails.
            AxisZdownOrUp = true;

            // Only a cached value equal to Cancel completes the task, and other values stay in the
            // cache. The task is marked TaskState.已完成 and persisted after the homing write, and
            // the homing result is still returned.
            if (CancelCache.Contains(data.Task.OriginLocalName))   
            {
                if(CancelCache.Get(data.Task.OriginLocalName).Equals("Cancel"))
                {
                    var task = data.Task;
                    task.Status = TaskState.已完成;
                    data.DataManager.Update(task);
                    CancelCache.Remove(data.Task.OriginLocalName);
                }
                
            }
           
            return result;
        }
        #endregion



    }
}
