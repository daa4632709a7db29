/*
 * Base for jobs that change a task's state. The constructor keeps the config and creates a
 * `ServiceDataManager` from it for subclasses to query and update through.
 */
using LANVAFEN.Service.Common.Logging;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.ControlProxy;
using LANVAFEN.Service.Dao;
using Microsoft.Extensions.Logging;

namespace LANVAFEN.Service.Control.Interface
{
    public abstract class ChangeTaskStateImp
    {
        protected readonly ServiceDataManager DataManager;
        protected readonly ReadConfigUtil ReadConfig;

        protected ChangeTaskStateImp(ReadConfigUtil config)
        {
            if (ReadConfig == null) ReadConfig = config;
            if (DataManager == null) DataManager = new ServiceDataManager(config);
        }

        /// <summary>
        /// 改变Task中State的值
        /// </summary>
        public abstract void ChangeEquipmentTaskStateEvent();
    }
}
