/*
 * Register control choice; Open is 0, so it is the default.
 */
namespace LANVAFEN.Service.Model.Enums
{
    /// <summary>
    /// 独立控制寄存器选择
    /// </summary>
    public enum RegisterExecuteType
    {
        Open,
        Close,
        Point,
    }
}
