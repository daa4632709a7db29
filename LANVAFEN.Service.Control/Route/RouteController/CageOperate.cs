/*
 * Drives the cage device between two EquipmentEnum states for the route steps CA_Down and CA_Rise.
 * Operate reads the cage state from DataCentre and writes a PortArgs built by CageWriteOperate
 * through the client factory keyed by "Cage". On success it flips the stored state. It persists
 * the state through the data manager on every call, even when nothing was written.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Control.Route;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.Model.Dao;
using System;

namespace LANVAFEN.Service.Control.Route.RouteController
{
    public class CageOperate : FlowControlOperateImp
    {
        #region 01 属性及全局变量定义区
        private const string OpName = "Cage";
        #endregion

        #region 02 公开方法
        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {
            var cageState = DataCentre.GetEquipmentState(OpName);

            // Stays false when the step is neither case or the cage is already in the target
            // state, so such calls report failure but still persist the state below.
            bool res = false;
            //根据操作入口选择编写方式
            switch (data.Task.RouteStep)
            {
                case "CA_Down":
                    if (cageState.EquipmentState.Equals(EquipmentEnum.手动))
                    {
                        var way = WriteWay._1自动;
                        // The state changes only when the write succeeds.
                        var portArgs = CageWriteOperate(way);
                        res = data.Client.Factory(OpName).Write(portArgs);
                        if (res) cageState.EquipmentState = EquipmentEnum.自动;
                    }
                    break;
                case "CA_Rise":
                    if (cageState.EquipmentState.Equals(EquipmentEnum.自动))
                    {
                        var way = WriteWay._0手动;
                        var portArgs = CageWriteOperate(way);
                        res = data.Client.Factory(OpName).Write(portArgs);
                        if (res) cageState.EquipmentState = EquipmentEnum.手动;

                        // After a rise the thread blocks for CoolingPipeWatingTime seconds, so 2.5
                        // gives 2500 ms. The wait runs even when the write failed.
                        System.Threading.Thread.Sleep(Convert.ToInt32(DataCentre.GetConfig.CoolingPipeWatingTime * 1000));
                    }
                    break;
            }

            data.DataManager.Update(cageState);//更新状态类型
            return res;
        }
        #endregion

        #region 03 内部方法
        /// <summary>
        /// Sets only the type name and write way. The caller passes WriteWay._1自动 for CA_Down and
        /// WriteWay._0手动 for CA_Rise.
        /// </summary>
        private PortArgs CageWriteOperate(WriteWay way)
        {
            PortArgs portArgs = new PortArgs
            {
                TypeName = OpName,
                WriteWay = way,//自动(1)、手动(0)
            };
            return portArgs;
        }
        #endregion
    }
}
