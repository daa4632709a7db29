/*
 * Single member Early, which is 0 and so also the default.
 */
using System.ComponentModel;

namespace LANVAFEN.Service.Model.Enums
{
    public enum CacheState
    {
        [Description("提前结束")]
        Early,
    }
}
