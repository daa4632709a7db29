/*
 * A storage operation that only sets OpName to Indicator and inherits all other behavior from
 * StorageOperateImp.
 */
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate
{
    /// <summary>
    /// 指示剂
    /// </summary>
    public class IndicatorOperate : StorageOperateImp
    {
        public IndicatorOperate(OptClient client) : base(client)
        {
            OpName = "Indicator";
        }
    }
}
