using System.ComponentModel;

namespace LANVAFEN.Service.Model.Enums
{
    /// <summary>
    /// 滴定是否继续枚举接收类
    /// </summary>
    public enum TitrationEnum
    {
        /// <summary>
        /// Continue is zero and the default answer.
        /// </summary>
        [Description("继续")]
        Continue,//继续
        [Description("正常")]
        Normal,//正常
        [Description("结束")]
        End,//终点
    }
}
