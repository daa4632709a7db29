/*
 * An internal port operation that only sets OpName to PotassiumDichromate_Low and inherits all
 * liquid handling from PortOperateImp.
 */
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate
{
    /// <summary>
    /// 低浓度重铬酸钾管
    /// </summary>
    class PotassiumDichromateLowOperate : PortOperateImp
    {
        public PotassiumDichromateLowOperate(OptClient optClient) : base(optClient)
        {
            OpName = "PotassiumDichromate_Low";
        }
    }
}
