/*
 * Runs the dissolve cooling step by passing the "DissolveCooling" equipment name and the data
 * manager to CoolingCommon.CoolingTimeCalculate and returning its result.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;



namespace LANVAFEN.Service.Control.Route.RouteController
{
    public class DissolveCoolingOperate : FlowControlOperateImp
    {
        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {

            return CoolingCommon.CoolingTimeCalculate(EquipmentName, data.DataManager);
        }

        private const string EquipmentName = "DissolveCooling";
    }
}
