/*
 * Read is 0 and Write is 1; Read is the default.
 */
namespace LANVAFEN.Service.Model.Enums
{
    public enum WriteWay
    {
        Read, //读
        Write,//写
    }
}
