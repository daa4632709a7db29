/*
 * Task states numbered from 1, with English and Chinese aliases that reuse those values, so
 * Pendding, Ready, 等待 and 状态12已解析 all equal New. No member is 0, so an unset TaskState has no
 * name.
 */
using System.ComponentModel;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 任务状态
    /// </summary>
    public enum TaskState
    {
        [Description("新建")]
        New = 1,

        [Description("等待")]
        Waiting = 2,

        [Description("进行")]
        Doing = 3,

        [Description("完成")]
        Finished = 4,

        [Description("击中")]
        Hit = 5,

        [Description("加液")]
        AddLiquid = 6,

        [Description("消解")]
        Dissolve = 7,

        [Description("滴定")]
        Titration = 8,

        [Description("执行")]
        Execute = 9,

        [Description("取消")]
        Cancel = 10,

        [Description("滴定2")]
        Titration2 = 11,

        /// <summary>
        /// 等待进入流路 (1)
        /// </summary>
        Pendding = New,
        /// <summary>
        /// Aliases carry no Description and share a value, so ToString on 1 may print any of its
        /// names rather than a fixed one.
        /// </summary>
        Ready = New,
        等待 = New,
        状态12已解析 = New,

        /// <summary>
        /// 在流路中执行 (3)
        /// </summary>
        Processing = Doing,
        就绪 = Doing,

        /// <summary>
        /// 流程结束 (4)
        /// </summary>
        Finish = Finished,
        Used = Finished,
        外排 = Finished,
        状态13完成 = Finished,
        已完成 = Finished,
    }
}
