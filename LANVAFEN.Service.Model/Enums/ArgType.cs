/*
 * Operations a command can carry, from moves and register open/close to reads, speed, temperature
 * and PID settings. Values are implicit from 0, so reordering members renumbers them. Speed to
 * DeSpeed and Ratio to IntegralDeafult share names with MotorSpeed and PID columns.
 */
using System.ComponentModel;

namespace LANVAFEN.Service.Model.Enums
{
    public enum ArgType
    {
        [Description("返回原点")]
        GoBack,
        [Description("移动")]
        Move,
        [Description("打开寄存器")]
        Open,
        [Description("关闭寄存器")]
        Close,
        [Description("停止")]
        Stop,
        [Description("读取")]
        Read,
        [Description("加热读取")]
        HeatRead,
        [Description("速度")]
        Speed,
        [Description("加速度")]
        AcSpeed,
        [Description("减速度")]
        DeSpeed,
        [Description("反转")]
        Inversion,
        [Description("温度")]
        Temp,
        [Description("温湿度")]
        Humiture,
        [Description("PID")]
        Pid,
        [Description("比例")]
        Ratio,
        [Description("积分")]
        Integral,
        [Description("微分")]
        Differential,
        [Description("积分默认值")]
        IntegralDeafult,
    }
}
