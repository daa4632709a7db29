/*
 * Run state; Init is 0, so an unset field reads as Init.
 */
using System.ComponentModel;

namespace LANVAFEN.Service.Model.Enums
{
    /// <summary>
    /// 运行状态
    /// </summary>
    public enum CurrentStatus
    {
        [Description("初始化")]
        Init,
        [Description("等待")]
        Waiting,
        [Description("执行中")]
        Doing,
    }
}
