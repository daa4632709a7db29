/*
 * Sets the X and Y motors to speed 6, homes Z, X and Y in that order, writes the configured X and
 * Y speeds back, and then runs the "SampleCooling" calculation only if every axis homed. Homing
 * runs synchronously, one axis at a time, through an async helper whose result is waited on.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Model.Control;


namespace LANVAFEN.Service.Control.Route.RouteController
{
    public class SampleCoolingOperate : FlowControlOperateImp
    {
        public virtual bool Operate(ReadConfigUtil config, DataEventArgs data)
        {

            // GetSpeed[0] and GetSpeed[1] are treated as the X and Y speed entries. The results of
            // the speed writes are not checked.
            var speedX = config.GetSpeed[0];
            speedX.Speed = 6;
            SetSpeed(speedX);

            var speedY = config.GetSpeed[1];
            speedY.Speed = 6;
            SetSpeed(speedY);

            //XYZ原点复位
            List<string> listMotorNode = new List<string>
            {
                "MotorZ", "MotorX","MotorY"
            };

            // Z, X, Y home in turn; once one fails the later ones are not moved, and an exception
            // fails the step.
            var homed = true;
            listMotorNode.ForEach(item =>
            {
                // GetAwaiter().GetResult() blocks until the axis finishes homing, which keeps the
                // Z, X, Y order strict.
                homed = homed && XYZGoBack(item).GetAwaiter().GetResult();

            });

            // The speeds are written again from config.GetSpeed after homing, whether or not
            // homing succeeded.
            SetSpeed(config.GetSpeed[0]);

            SetSpeed(config.GetSpeed[1]);

            // Because && short-circuits, CoolingTimeCalculate is skipped when any axis failed to
            // home.
            return homed && CoolingCommon.CoolingTimeCalculate(EquipmentName, data.DataManager);
        }

        /// <summary>
        /// XYZ归零
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private async Task<bool> XYZGoBack(string name)
        {
            var portArgs = new PortArgs
            {
                ReadWay = "OriginalPosition",
                TypeName = name,
                WriteWay = WriteWay.SevenCoil
            };

            // An "OriginalPosition" read that returns true skips the SevenCoil write. Otherwise
            // the write's result decides. The read result is cast to bool, so any other type
            // throws.
            var res = (bool)DataCentre.GetClient.Factory(name).Read(portArgs) ||
                      DataCentre.GetClient.Factory(name).Write(portArgs);
            // The stored motor point is refreshed whether or not homing succeeded.
            DataCentre.UpdateMotorPoint(name);
            return res;
        }



        /// <summary>
        /// 速度参数
        /// </summary>
        /// <param name="speed"></param>
        public bool SetSpeed(MotorSpeed speed)
        {
            var portArgs = new PortArgs
            {
                TypeName = speed.NodeName,
                Distance = speed.Speed,
                WriteWay = WriteWay.Speed
            };

            // The speed is sent as Distance with WriteWay.Speed to the node named in the
            // MotorSpeed entry, and the write result is returned.
            var res = DataCentre.GetClient.Factory(speed.NodeName).Write(portArgs);
            return res;
        }

        private const string EquipmentName = "SampleCooling";
    }

}
