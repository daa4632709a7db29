/*
 * Init is 0 and the default, yet SampleDetail's constructor sets TaskStatus to New, so a new
 * SampleDetail starts at New, not Init.
 */
using System.ComponentModel;


namespace LANVAFEN.Service.Model.Enums
{
    /// <summary>
    /// 样品详情节点状态
    /// </summary>
    public enum DetailState
    {
        [Description("初始化")]
        Init,

        [Description("新建")]
        New,

        [Description("正在执行")]
        Doing,

        [Description("完成")]
        Finish,

        [Description("取消")]
        Cancel,
    }

}
