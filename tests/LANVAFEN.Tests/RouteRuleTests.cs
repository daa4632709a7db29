/*
 * Tests the rules under the automatic runs one at a time, outside Runs.Drive. These cover
 * reserving and freeing area positions by route, moving a task's route and step when a route ends,
 * and failing steps while an axis cannot home. They also cover holding sample admission behind an
 * unfinished calibration, and the blank and calibration averages in SampleCalculate. Tasks are
 * inserted straight into the database at the route and step under test, then the rule is called
 * and the stored rows or results are checked.
 */
using LANVAFEN.Service.Common.Calculate;
using LANVAFEN.Service.Control;
using LANVAFEN.Service.Control.Route.RouteController;
using LANVAFEN.Service.Control.ServiceController;
using LANVAFEN.Service.Control.TimerControl.ChangeTaskState;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.Model.Dao;
using LANVAFEN.Service.ServerClient;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace LANVAFEN.Tests
{
    /// <summary>
    /// The rules the automatic runs rest on: positions, route ends and the result calculation.
    /// </summary>
    public class RouteRuleTests
    {
        [Fact]
        public void Positions_AreReservedInTheTargetAreaAndFreedByName()
        {
            Runs.Start();
            // Route 2 takes the next free place in the target area for SY at Low. That gives R1
            // first, then R2, because R1 is already held.
            Assert.True(DataCentre.GetEquipmentAreaPoint(2, out var first, "SY", "Low"));
            Assert.True(DataCentre.GetEquipmentAreaPoint(2, out var second, "SY", "Low"));
            Assert.Equal(("R1", "R2"), (first, second));
            // Routes that stay in their area or go back to the tray take no position.
            Assert.True(DataCentre.GetEquipmentAreaPoint(4, out var stay, "SY", "Low"));
            Assert.True(DataCentre.GetEquipmentAreaPoint(11, out var back, "SY", "Low"));
            Assert.Null(stay ?? back);
            // The stirrer has one place.
            Assert.True(DataCentre.GetEquipmentAreaPoint(7, out var stir, "SY", "Low"));
            // A second request for route 7 fails while S1 is taken.
            Assert.False(DataCentre.GetEquipmentAreaPoint(7, out _, "SY", "Low"));

            // Freeing by the returned name makes S1 free again, while R1, reserved earlier, stays
            // held.
            stir.UpdateAreaPointState();
            Assert.True(DataCentre.GetAreas.Single(area => area.PointName == "S1").Status);
            Assert.False(DataCentre.GetAreas.Single(area => area.PointName == "R1").Status);
        }

        /// <summary>
        /// Inserts a Doing "水样" task for cup A3 at the given route and step. It returns the last
        /// row queried, which on a fresh database is the one just inserted.
        /// </summary>
        private static EquipmentTask Insert(int route, int step, string from, string to)
        {
            var task = new EquipmentTask { WaveKey = "W", OriginLocalName = "A3", From = from, To = to, RouteType = "SY", RouteId = route, RouteStepId = step, TaskType = "水样", Status = TaskState.Doing };
            DataCentre._dataManager.Insert(task);
            return DataCentre._dataManager.Query<EquipmentTask>().Last();
        }

        [Fact]
        public void RouteEnd_SetsTheNextRoutesFromAndTo()
        {
            Runs.Start();
            // Mid-route: only the step moves on.
            var task = Insert(2, 1, "A3", "R5");
            task.UpdateRouteStep();
            Assert.Equal((2, 2, TaskState.Doing), (task.RouteId, task.RouteStepId, task.Status));

            // Into the cage, then staying there: From becomes where the cup is.
            task = Insert(2, 8, "A3", "R5");
            task.UpdateRouteStep();
            // Step 8 ends route 2. The task goes to route 3, step 12 (T_Move_L), as New, with From
            // and To both R5.
            Assert.Equal((3, 12, "T_Move_L", "R5", "R5", TaskState.New), (task.RouteId, task.RouteStepId, task.RouteStep, task.From, task.To, task.Status));

            // Out of the stirrer back to the tray: the cup goes home to its origin.
            task = Insert(7, 15, "R5", "S1");
            task.UpdateRouteStep();
            // Route 7 ends into route 8, with From S1 and To A3, the task's OriginLocalName.
            Assert.Equal((8, "S1", "A3"), (task.RouteId, task.From, task.To));

            // The last route ends the task.
            task = Insert(11, 8, "T1", "A3");
            task.UpdateRouteStep();
            // Route 11 is the last route, so the task is Finished and stays on route 11.
            Assert.Equal((11, TaskState.Finished), (task.RouteId, task.Status));

            // A whole-batch step moves every task on it together.
            var batch = new[] { Insert(4, 27, "R1", "R1"), Insert(4, 27, "R2", "R2") };
            // Called on one of the two route 4, step 27 tasks, it moves both. They are read fresh
            // through a new OperateDataManager and must be on route 5, step 16, CA_Rise.
            batch[0].UpdateStepToTask();
            Assert.All(new OperateDataManager(DataCentre.GetConfig).Query<EquipmentTask>().Where(item => new[] { "R1", "R2" }.Contains(item.From)),
                item => Assert.Equal((5, 16, "CA_Rise"), (item.RouteId, item.RouteStepId, item.RouteStep)));
        }

        [Fact]
        public void Steps_FailWhileAnAxisCannotHome()
        {
            var config = Runs.Start();
            var z = OptClient.Devices.GetOrAdd("MotorZ", name => new PortDevice(name));
            var dissolve = OptClient.Devices.GetOrAdd("Dissolve", name => new PortDevice(name));
            (z.AtOrigin, z.Fail) = (false, true);
            var data = new EquipmentTask { RouteType = "SY", RouteStep = "Clear_In" }.GetDataArgs();
            var cooling = new SampleCoolingOperate();

            // The second call runs only if the first returned false, so both tries must fail.
            Assert.False(cooling.Operate(config, data) || cooling.Operate(config, data));
            Assert.False(new DissolveMoveOperate().Operate(config, data));
            // The dissolve move failed before anything was written to Dissolve. Once Z writes
            // again, the same move succeeds.
            Assert.Empty(dissolve.Written);
            z.Fail = false;
            Assert.True(new DissolveMoveOperate().Operate(config, data));
        }

        [Fact]
        public void SampleAdmission_WaitsOnlyForAnUnfinishedCalibrationInCooling()
        {
            var config = Runs.Start();
            // A calibration task still Doing on route 6, step 8 must hold back the sample.
            var calibration = new EquipmentTask { WaveKey = "W0", RouteType = "BD", RouteId = 6, RouteStepId = 8, TaskType = "标定", Status = TaskState.Doing };
            DataCentre._dataManager.Insert(calibration);
            new MainController(config).SendSampleToControl(new List<SampleDetail> { new SampleDetail { NodeName = "A1", SampleVolume = 10, Multiple = 1, Concentration = "低" } }, "W1");
            var admit = new ChangeStateFactory(config).Get("Sample");

            admit.ChangeEquipmentTaskStateEvent();
            // The newly queued sample stays New while that calibration is unfinished.
            Assert.Equal(TaskState.New, Runs.Tasks(config).Last().Status);
            // Stopped by the user, it no longer holds the samples.
            TestDatabase.Execute("UPDATE equipment_task SET Status=4 WHERE RouteType='BD'");
            admit.ChangeEquipmentTaskStateEvent();
            // With the calibration row at Status 4, the next admission moves the sample on to
            // Doing.
            Assert.Equal(TaskState.Doing, Runs.Tasks(config).Last().Status);
        }

        /// <summary>
        /// Tasks that carry only an Amount, which is all the calculations read.
        /// </summary>
        private static List<EquipmentTask> Volumes(params double[] amounts) => amounts.Select(amount => new EquipmentTask { Amount = amount }).ToList();

        [Fact]
        public void Blank_DropsVolumesAtTheMaximumAndAnOutlyingLowOne()
        {
            // SampleCalculate.tempCount is a static field, so it is reset before every call and
            // each case starts from 0.
            SampleCalculate.tempCount = 0;
            SampleCalculate.GeBlankTaskResult(Volumes(10.0, 10.2, 25), 25, out var withoutMax);
            SampleCalculate.tempCount = 0;
            SampleCalculate.GeBlankTaskResult(Volumes(8.0, 10.0, 10.2), 25, out var withoutLow);
            SampleCalculate.tempCount = 0;
            SampleCalculate.GeBlankTaskResult(Volumes(25), 25, out var single);
            SampleCalculate.tempCount = 0;
            SampleCalculate.GeBlankTaskResult(null, 25, out var none);
            // 10.0 and 10.2 give 10.1 both when 25, at the maximum, is dropped and when the low
            // 8.0 is dropped. A lone 25 and null both give 0.
            Assert.Equal((10.1, 10.1, 0, 0), (withoutMax, withoutLow, single, none));
            SampleCalculate.tempCount = 0;
            SampleCalculate.GeBlankTaskResult(Volumes(8.8, 9.8, 10.0, 25.02, 25.04, 25.06, 25.08), 25, out var many);
            // The four volumes over 25 go, then 8.8: (9.8 + 10.0) / 2 = 9.9.
            Assert.Equal(9.9, many);
        }

        [Fact]
        public void Calibration_GivesTheTitrantConcentrationByLevel()
        {
            SampleCalculate.GetBDTaskResult(Volumes(9.9, 10.1, 30), 25, "Low", out var low);
            SampleCalculate.GetBDTaskResult(Volumes(10.0), 25, "High", out var high);
            SampleCalculate.GetBDTaskResult(Volumes(30), 25, "Low", out var allOver);
            SampleCalculate.GetBDTaskResult(null, 25, "Low", out var none);
            // Low drops 30 as over 25, and 9.9 and 10.1 average 10, so 0.125 / 10 = 0.0125. High
            // gives 1.25 / 10 = 0.125. With every volume over 25 the result is 0.005, which is
            // 0.125 / 25. Null gives 0.
            Assert.Equal((0.0125, 0.125, 0.005, 0.0), (low, high, allOver, none));
        }
    }
}
