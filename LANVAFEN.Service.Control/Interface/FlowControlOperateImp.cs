/*
 * Declares a single Operate step that takes the read configuration and event data and returns
 * whether the flow should continue.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Modules;

namespace LANVAFEN.Service.Control.Interface;

public interface FlowControlOperateImp
{
    /// <returns>返回TRUE，继续操作；FALSE，流程中断</returns>
    /// <summary>
    ///     操作
    /// </summary>
    bool Operate(ReadConfigUtil config, DataEventArgs data);
}
