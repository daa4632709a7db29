/*
 * Runs a fan-based cooling step that the caller polls until it reports done. CoolingTimeCalculate
 * reads the equipment's cooling setting from DataCentre and acts on its state. In any state other
 * than "Start" it switches the fan on and returns false. In "Start" it keeps returning false until
 * the elapsed minutes reach CoolingTime, then switches the fan off and returns true. GetOpName
 * picks the fan output for both branches.
 */
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model;
using LANVAFEN.Service.Model.Dao;
using System;
using System.Security.Cryptography;

namespace LANVAFEN.Service.Control.Route.RouteController
{
	public static class CoolingCommon
	{

        /// <summary>
        /// 冷却时间
        /// </summary>
        /// <param name="equipmentName"></param>
        /// <param name="dataManager"></param>
        /// <returns></returns>
        public static bool CoolingTimeCalculate(this string equipmentName, OperateDataManager dataManager)
        {
            var coolingSetting = DataCentre.GetCoolingSetting(equipmentName);
            if (coolingSetting.CoolingState.Equals("Start"))
            {
                var intervalTime = DateTime.Now - coolingSetting.LastTryTime;
                // Minutes are built from days, hours, minutes and seconds. For example, 1 h 30 min
                // 30 s gives 90.5.
                double time = (intervalTime.Days * 24 * 60) + (intervalTime.Hours * 60) + intervalTime.Minutes + (intervalTime.Seconds) / 60.0;
                // Example: with CoolingTime 5 and 4.5 minutes elapsed, the call returns false and
                // the fan keeps running.
                if (time < coolingSetting.CoolingTime) return false;
                DataCentre.GetStorageContent.Factory(GetOpName(equipmentName)).Stop(null);
                coolingSetting.CoolingState = "Stop";
                // The "Stop" state is saved so that the next call starts a new cycle instead of
                // measuring again.
                dataManager.Update(coolingSetting);
                return true;
            }
            else
            {
                // Any state other than "Start", "Stop" included, starts a cycle: the fan is
                // started, LastTryTime is stamped and the setting is saved, so the next poll
                // measures from this moment.
                DataCentre.GetStorageContent.Factory(GetOpName(equipmentName)).Start(null);
                coolingSetting.CoolingState = "Start";
                coolingSetting.LastTryTime = DateTime.Now;
                dataManager.Update(coolingSetting);
                return false;
            }
        }
        public static string GetOpName(string Name)
        {
            // Names other than the three listed throw, so the whole call fails before any fan is
            // switched.
            string OpName = Name switch
            {
                "CalibrationCooling" or "SampleCooling" => "SampleFan",
                "DissolveCooling" => "DissolveFan",
                _ => throw new ArgumentNullException(Name),
            };
            return OpName;
        }



    }

}
