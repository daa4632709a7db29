/*
 * Device states and route numbers; the State members reuse earlier values rather than adding new
 * ones.
 */
namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 设备状态
    /// </summary>
    public enum EquipmentEnum
    {
        手动 = 0,
        自动 = 1,
        Stop = 2,
        Waiting = 3,
        Start = 4,

        /// <summary>
        /// Because values are shared, ToString on 0 may return either name.
        /// </summary>
        StateProgressbar = 手动,
        StateStop = Stop,
        StateOperating = Waiting,
        StateStart = Start,
    }

    /// <summary>
    /// 流路编号
    /// </summary>
    public enum RouteID
    {
        One = 1,
        Two = 2,
        Five = 5,
        Seven = 7,
        Eight = 8,
        Ten = 10,
    }
}
