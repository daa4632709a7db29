/*
 * Carries one task's context through the flow chain and proxies. It holds the task, the data
 * manager, the client and the route proxy context. `AfterInvoke` reads `Task` and `DataManager`
 * from it.
 */
using LANVAFEN.Service.Common.Model;
using LANVAFEN.Service.Control.ControlProxy;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model.Dao;
using LANVAFEN.Service.ServerClient;
using System;
using System.Collections.Generic;

namespace LANVAFEN.Service.Control.Modules
{
    /// <summary>
    /// 操作数据层的服务接口
    /// Proxy - 流程集合对象
    /// Task - 传入需处理的任务
    /// DataManager - 数据库进程处理对象
    /// Client - 进行程序调用的CS客户端
    /// </summary>
    public class DataEventArgs : EventArgs
    {
        public ProxyRouteContext Proxy { get; set; }
        public EquipmentTask Task { get; set; }
        public OperateDataManager DataManager { get; set; }
        public OptClient Client { get; set; }

        /// <summary>
        /// Liquid drop and motor data are nullable and may stay unset for tasks that do not use
        /// them.
        /// </summary>
        public LiquidDropArgs? LiquidDrop { get; set; }
        public LiquidDropArgs? LiquidDrop2 { get; set; }

        public List<EquipmentMotor>? Motor { get; set; }
    }
}
