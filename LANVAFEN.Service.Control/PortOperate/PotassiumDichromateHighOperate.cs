/*
 * A port operation that only sets OpName to PotassiumDichromate_High and inherits all liquid
 * handling from PortOperateImp.
 */
using LANVAFEN.Service.Control.PortOperate.Interface;
using LANVAFEN.Service.ServerClient;

namespace LANVAFEN.Service.Control.PortOperate
{
    /// <summary>
    /// 高浓度重铬酸钾管
    /// </summary>
    public class PotassiumDichromateHighOperate : PortOperateImp
    {
        public PotassiumDichromateHighOperate(OptClient optClient) : base(optClient)
        {
            OpName = "PotassiumDichromate_High";
        }
    }
}
