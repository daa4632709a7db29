/*
 * Unknown is 0, so a RouteCache whose Status is never set reads as Unknown, not New.
 */
using System.ComponentModel;

namespace LANVAFEN.Service.Model.Enums
{
    public enum RouteCacheState
    {
        [Description("未知")]
        Unknown,
        [Description("初始化")]
        New,
        [Description("等待")]
        Waiting,
        [Description("执行中")]
        Doing,
    }
}
