/*
 * A storage operation that only sets OpName to Timer and inherits the rest from StorageOperateImp.
 */
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate
{
    public class TimerOperate : StorageOperateImp
    {
        public TimerOperate(OptClient client) : base(client)
        {
            OpName = "Timer";
        }
    }
}
