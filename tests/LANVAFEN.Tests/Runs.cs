/*
 * Prepares each test on a reset database with zero heating, cooling and titration waits and 0.01
 * liquid volumes. It then drives the automatic handlers by calling each kind's ChangeStateFactory
 * and WriteTaskFactory handlers in turn until no task is unfinished. Test parallelization is off
 * for the whole assembly, because every test shares the one database, the static DataCentre and
 * OptClient.Devices.
 */
using LANVAFEN.Service.Common.Camera;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control;
using LANVAFEN.Service.Control.TimerControl.ChangeTaskState;
using LANVAFEN.Service.Control.TimerControl.WriteTaskToEquipment;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model.Dao;
using LANVAFEN.Service.ServerClient;
using System;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANVAFEN.Tests
{
    /// <summary>
    /// Sets the service up on a fresh test database with short times, and drives the timers' own
    /// handlers in a loop, as TimerController's processors would.
    /// </summary>
    public static class Runs
    {
        public static ReadConfigUtil Start(params int[] endPoints)
        {
            var config = TestDatabase.Reset();
            TestDatabase.Execute("UPDATE heating_setting SET HeatingTime=0; UPDATE cooling_setting SET CoolingTime=0;"
                                 + "UPDATE titration_value SET BeforeWaitTime=0, AfterWaitTime=0;"
                                 + "UPDATE liquid_volume SET SampleVolume=0.01, WashVolume=0.01, ClearVolume=0.01;");
            // The end points are the drop counts for the titrations in the order they happen. With
            // none given, every titration ends at 5.
            CameraSimulation.EndPoints = endPoints.Any() ? endPoints : new[] { 5 };
            // Clearing the devices drops earlier tests' recorded writes and Fail flags.
            // InitBaseData then loads DataCentre from the reset database.
            OptClient.Devices.Clear();
            DataCentre.InitBaseData(config, out _);
            return config;
        }

        public static void Drive(ReadConfigUtil config, params string[] kinds)
        {
            var flow = new FlowContent(config);
            // SinglePoint has a write handler but no state-change handler, so it is left out of
            // the changes.
            var changes = kinds.Where(kind => kind != "SinglePoint").Select(kind => new ChangeStateFactory(config).Get(kind)).ToList();
            var writes = kinds.Select(kind => new WriteTaskFactory(config, flow).Get(kind)).ToList();
            var data = new OperateDataManager(config);
            // Runs at most 2000 ticks, each calling every state change before every write. A run
            // still unfinished by then fails the assertion below.
            for (int tick = 0; tick < 2000 && data.Query<EquipmentTask>().Any(task => task.Status != TaskState.Finished); tick++)
            {
                changes.ForEach(change => change.ChangeEquipmentTaskStateEvent());
                writes.ForEach(write => write.WriteTaskToEquipmentEvent());
            }
            Assert.All(data.Query<EquipmentTask>(), task => Assert.Equal(TaskState.Finished, task.Status));
        }

        public static EquipmentTask[] Tasks(ReadConfigUtil config) => new OperateDataManager(config).Query<EquipmentTask>().OrderBy(task => task.SerialKey).ToArray();

        /// <summary>
        /// One flag per area position, true where the position is free.
        /// </summary>
        public static bool[] Free(ReadConfigUtil config) => DataCentre.GetAreas.Select(area => area.Status).ToArray();
    }
}
