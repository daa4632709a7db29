/*
 * Creates one task-flow handler per configured responsibility and links them into a single chain
 * in a fixed order, starting at "CC". `OperateControllerContent` turns an equipment task into
 * `DataEventArgs` through `DataCentre` and hands it to the head of the chain.
 */
using LANVAFEN.Service.Common;
using LANVAFEN.Service.Common.Logging;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.ControlProxy;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model.Dao;
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Extensions.Logging;
using WorkflowCore.Interface;

namespace LANVAFEN.Service.Control
{
    public class FlowContent
    {
        protected ServiceDataManager DataManager;
        private readonly Dictionary<string, TaskFlowImp> _res;
        private readonly IWorkflowHost host;
        private static readonly ILogger logger = LogFactory.BuildLogger(typeof(FlowContent));

        public FlowContent(ReadConfigUtil config)
        {
            try
            {
                _res = new Dictionary<string, TaskFlowImp>();
                var list = config.GetResponsibility;
                foreach (var info in list)
                {
                    // A type that cannot be created, or is not a `TaskFlowImp`, is skipped. Its
                    // name is then missing from `_res`.
                    var handler = Assembly.GetExecutingAssembly().CreateInstance(info.Flow) as TaskFlowImp;
                    if (handler == null) continue;
                    handler.ProxyName = info.Name;
                    _res.Add(info.Name, handler);
                }

                // `SetNextFlow` returns its argument, so each call links the next pair. Every
                // listed name must be present; a missing one throws `KeyNotFoundException` partway
                // through, leaving the chain partly linked.
                _res["CC"]
                    .SetNextFlow(_res["Ca"])
                    .SetNextFlow(_res["DAL"])
                    .SetNextFlow(_res["DAW"])
                    .SetNextFlow(_res["DM"])
                    .SetNextFlow(_res["DC"])
                    .SetNextFlow(_res["LH"])
                    .SetNextFlow(_res["LS"])
                    .SetNextFlow(_res["Mani"])
                    .SetNextFlow(_res["MTM"])
                    .SetNextFlow(_res["MXM"])
                    .SetNextFlow(_res["MYM"])
                    .SetNextFlow(_res["MZM"])
                    .SetNextFlow(_res["SAL1"])
                    .SetNextFlow(_res["SAL2"])
                    .SetNextFlow(_res["TAL1"])
                    .SetNextFlow(_res["TAL2"])
                    .SetNextFlow(_res["SC"]);
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so construction succeeds even if the chain
                // is incomplete.
                logger.LogError(ex.ToString());
            }
        }

        public void OperateControllerContent(EquipmentTask task)
        {
            try
            {
                var info = DataCentre.GetDataArgs(task);
                // Without a "CC" handler this throws, and the error is only logged below.
                _res["CC"].OperateHandle(info);
            }
            catch (Exception ex)
            {
                logger.LogError(ex.ToString());
            }
        }
    }
}
