/*
 * Direction of a liquid switch action; In is 0 and so the default.
 */
using System.ComponentModel;

namespace LANVAFEN.Service.Model.Enums
{
    /// <summary>
    /// 开关动作-Control
    /// </summary>
    public enum LiquidSwitchPattern
    {
        [Description("吸液")]
        In,
        [Description("泵液")]
        Out,
    }
}
