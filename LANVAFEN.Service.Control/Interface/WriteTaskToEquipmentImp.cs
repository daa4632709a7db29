/*
 * Base for periodic jobs that pick a task and write it to equipment. The constructor keeps the
 * config, creates a `ServiceDataManager`, and keeps the `FlowContent` to which subclasses pass a
 * selected task via `OperateControllerContent`.
 */
using LANVAFEN.Service.Common.Logging;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Dao;
using Microsoft.Extensions.Logging;
using LANVAFEN.Service.Control.ControlProxy;

namespace LANVAFEN.Service.Control.Interface
{
    public abstract class WriteTaskToEquipmentImp
    {
        protected readonly ServiceDataManager DataManager;
        protected readonly ReadConfigUtil ReadConfig;
        protected readonly FlowContent OperateController;

        protected WriteTaskToEquipmentImp(ReadConfigUtil config,FlowContent operateController)
        {
            if (ReadConfig == null) ReadConfig = config;
            if (DataManager == null) DataManager = new ServiceDataManager(config);
            OperateController ??= operateController;
        }

        /// <summary>
        /// 写任务到设备的Event类型
        /// </summary>
        public abstract void WriteTaskToEquipmentEvent();
    }
}
