/*
 * Availability of a motor; Unable is 0, so it is the default.
 */
using System.ComponentModel;

namespace LANVAFEN.Service.Model.CRUDModules
{
    public enum MotorStatus
    {
        [Description("不能使用")]
        Unable,
        [Description("可以使用")]
        Enable,
    }
}
