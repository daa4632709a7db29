/*
 * A storage operation that only sets OpName to TitrationStir and inherits all other behavior from
 * StorageOperateImp.
 */
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate
{ /// <summary>
  /// 滴定搅拌操作器
  /// </summary>
    public class TitrationStirOperate : StorageOperateImp
    {
        public TitrationStirOperate(OptClient client) : base(client)
        {
            OpName = "TitrationStir";
        }
    }
}
