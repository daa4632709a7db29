/*
 * Defines the links of a chain of responsibility that routes a task's current route step to device
 * handling. Each flow inspects data.Task.RouteStep. When the step matches, the flow hands the
 * whole DataEventArgs to data.Proxy.InvokeProxyMethod under its ProxyName and stops; otherwise it
 * passes the same data to NextFlow. A step that no link accepts reaches a link whose NextFlow is
 * null and is dropped without error. Most links compare the step exactly. CaFlow and
 * DissolveMoveFlow accept either of two names through In. The add-water, manipulator and
 * motor-move links accept any step containing their text, so where such texts overlap, the link
 * placed earlier in the chain wins.
 */
using LANVAFEN.Service.Common.Extend;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Control.Route.RouteController;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace LANVAFEN.Service.Control.Route.RouteFlow
{
    /// <summary>
    /// Handles only the exact step "Sample_Cooling". string.Equals here is ordinal and
    /// case-sensitive, and RouteStep must not be null because Equals is called on it.
    /// </summary>
    public class SampleCoolingFlow : TaskFlowImp
    {
        public override void OperateHandle(DataEventArgs data)
        {
            if (data.Task.RouteStep.Equals("Sample_Cooling"))
            {
                // Once a link matches, the chain stops here and later links never see this step.
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                // The null-conditional call makes the last link a silent sink for steps that no
                // link matched.
                NextFlow?.OperateHandle(data);
            }
        }
    }

    /// <summary>
    /// Same pattern as SampleCoolingFlow, for the exact step "Calibration_Cooling".
    /// </summary>
    public class CalibrationCoolingFlow : TaskFlowImp
    {
        public override void OperateHandle(DataEventArgs data)
        {
            if (data.Task.RouteStep.Equals("Calibration_Cooling"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }


    /// <summary>
    /// 消解加水
    /// </summary>
    public class DissolveAddWaterFlow : TaskFlowImp
    {
        /// <summary>
        /// Substring test: any step containing "Clear_AW", wherever that text appears, is taken
        /// here.
        /// </summary>
        public override void OperateHandle(DataEventArgs data)
        {
            if (data.Task.RouteStep.Contains("Clear_AW"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }
    /// <summary>
    /// Exact match on "Sample_AL1". "Sample_AL2" goes to the next class, so the two steps can be
    /// given different ProxyName values.
    /// </summary>
    public class SampleAL1Flow : TaskFlowImp
    {
        public override void OperateHandle(DataEventArgs data)
        {
            if (data.Task.RouteStep.Equals("Sample_AL1"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }

    public class SampleAL2Flow : TaskFlowImp
    {
        public override void OperateHandle(DataEventArgs data)
        {
            if (data.Task.RouteStep.Equals("Sample_AL2"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }
    public class DissolveAddLiquidFlow : TaskFlowImp
    {
        /// <summary>
        /// Exact match on "Clear_AL1" only; any other Clear_AL step is passed on to NextFlow.
        /// </summary>
        public override void OperateHandle(DataEventArgs data)
        {
            if (data.Task.RouteStep.Equals("Clear_AL1"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }
    public class CaFlow : TaskFlowImp
    {
        public override void OperateHandle(DataEventArgs data)
        {
            // Either "CA_Down" or "CA_Rise" is accepted, so both steps reach the same proxy name.
            if (data.Task.RouteStep.In("CA_Down", "CA_Rise"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }

    /// <summary>
    /// 消解加料
    /// </summary>
    public class DissolveMoveFlow : TaskFlowImp
    {
        public override void OperateHandle(DataEventArgs data)
        {
            // Both "Clear_In" and "Clear_Out" share this link's ProxyName.
            if (data.Task.RouteStep.In("Clear_In", "Clear_Out"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }

    /// <summary>
    /// 消解冷却
    /// </summary>
    public class DissolveCoolingFlow : TaskFlowImp
    {
        /// <summary>
        /// Exact match on "Clear_Cooling". Unlike DissolveAddWaterFlow's substring test, a longer
        /// step that merely contains this text does not match.
        /// </summary>
        public override void OperateHandle(DataEventArgs data)
        {
            if (data.Task.RouteStep.Equals("Clear_Cooling"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }

    /// <summary>
    /// 液体加热
    /// </summary>
    public class LiquidHeatingFlow : TaskFlowImp
    {
        public override void OperateHandle(DataEventArgs data)
        {
            if (data.Task.RouteStep.Equals("Liquid_Heating"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }

    /// <summary>
    /// 液体搅拌
    /// </summary>
    public class LiquidStirFlow : TaskFlowImp
    {
        public override void OperateHandle(DataEventArgs data)
        {
            if (data.Task.RouteStep.Equals("Liquid_Stir"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }


    /// <summary>
    /// 机械手任务流
    /// </summary>
    public class ManiFlow : TaskFlowImp
    {
        public override void OperateHandle(DataEventArgs data)
        {
            // Any step with "Mani" anywhere in it is taken, case-sensitively. Because the test is
            // this broad, the link's position among the others decides which steps it captures.
            if (data.Task.RouteStep.Contains("Mani"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }

    /// <summary>
    /// 小转盘电机移动流程
    /// </summary>
    public class MotorTMoveFlow : TaskFlowImp
    {
        public override void OperateHandle(DataEventArgs data)
        {
            // Substring match on "T_Move". The X, Y and Z links below use the same substring rule
            // with their own axis letter.
            if (data.Task.RouteStep.Contains("T_Move"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }

    /// <summary>
    /// X电机移动流程
    /// </summary>
    public class MotorXMoveFlow : TaskFlowImp
    {
        public override void OperateHandle(DataEventArgs data)
        {
            if (data.Task.RouteStep.Contains("X_Move"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }

    /// <summary>
    /// Y电机移动流程
    /// </summary>
    public class MotorYMoveFlow : TaskFlowImp
    {
        public override void OperateHandle(DataEventArgs data)
        {
            if (data.Task.RouteStep.Contains("Y_Move"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }

    /// <summary>
    /// Z电机移动流程
    /// </summary>
    public class MotorZMoveFlow : TaskFlowImp
    {
        public override void OperateHandle(DataEventArgs data)
        {
            if (data.Task.RouteStep.Contains("Z_Move"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }

    /// <summary>
    /// 滴定加液任务阀
    /// </summary>
    public class TitrationAL1Flow : TaskFlowImp
    {
        public override void OperateHandle(DataEventArgs data)
        {
            // Exact match on "Titration_AL1". The AL2 link below uses the same test with its own
            // name, so each valve step can have its own proxy.
            if (data.Task.RouteStep.Equals("Titration_AL1"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }

    /// <summary>
    /// 滴定加液任务阀
    /// </summary>
    public class TitrationAL2Flow : TaskFlowImp
    {
        public override void OperateHandle(DataEventArgs data)
        {
            if (data.Task.RouteStep.Equals("Titration_AL2"))
            {
                data.Proxy.InvokeProxyMethod(ProxyName, data);
            }
            else
            {
                NextFlow?.OperateHandle(data);
            }
        }
    }
}
