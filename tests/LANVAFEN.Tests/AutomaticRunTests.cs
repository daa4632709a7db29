/*
 * Runs whole automatic jobs from start to finish. Each test resets the database through Runs.Start
 * and queues cups, a wash or a point move through a controller. Runs.Drive then ticks the
 * state-change and write handlers until every EquipmentTask is Finished. Results are checked on
 * the task rows, on messages caught through Messager.Register, on the writes the devices in
 * OptClient.Devices recorded, and on Runs.Free, which must show every area position released at
 * the end.
 */
using LANVAFEN.Service.Common.UserDelegate;
using LANVAFEN.Service.Control;
using LANVAFEN.Service.Control.ServiceController;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.Model.Dao;
using LANVAFEN.Service.ServerClient;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace LANVAFEN.Tests
{
    /// <summary>
    /// The automatic runs, from the controller call that queues the tasks to every task finished.
    /// </summary>
    public class AutomaticRunTests
    {
        /// <summary>
        /// Builds a 10-volume cup at the "低" level. Multiple defaults to 1 and scales that cup's
        /// result; A4's 0.3 is the case where it differs.
        /// </summary>
        private static SampleDetail Cup(string node, string type, double multiple = 1) =>
            new SampleDetail { NodeName = node, SampleType = type, SampleVolume = 10, Multiple = multiple, Concentration = "低" };

        [Fact]
        public void SampleRun_CalibratesFirst_AndResultsFollowBlankAndCalibration()
        {
            // Drops to the end point, in titration order: calibration, blank, two samples.
            var config = Runs.Start(10, 8, 5, 7);
            // Each SampleResult message carries a dictionary, and its LocalName names the cup the
            // result belongs to.
            var results = new List<Dictionary<string, string>>();
            var over = new List<object>();
            Messager.Register("SampleResult", value => results.Add((Dictionary<string, string>)value));
            Messager.Register("TaskOver", value => over.Add(value));
            // A finished single-point task has no type; the result queries must pass over it.
            DataCentre._dataManager.Insert(new EquipmentTask { RouteType = "SP", Status = TaskState.Finished });
            var main = new MainController(config);
            var wave = main.GetWavekey();
            main.SendSampleToControl(new List<SampleDetail> { Cup("A1", "标定"), Cup("A2", "空白"), Cup("A3", "水样"), Cup("A4", "水样", 0.3) }, wave);

            // Calibration is driven together with Sample so the "标定" cup is carried through as
            // well. The loop stops only when no task is left unfinished.
            Runs.Drive(config, "Sample", "Calibration");

            Assert.Equal(new[] { "A1", "A2", "A3", "A4" }, results.Select(item => item["LocalName"]));
            var tasks = Runs.Tasks(config);
            // The leading 0.0 is the SP row; the rest follow the end points in titration order.
            Assert.Equal(new[] { 0.0, 1.0, 0.8, 0.5, 0.7 }, tasks.Select(task => task.Amount));
            // T = 0.125 / 1.0; A3: T * (0.8 - 0.5) * 8000 / 10 = 30; A4: 0.3 * T * 0.1 * 800 = 3, under 4 on the low level.
            Assert.Equal(new[] { null, "0", "0", "30", "ND" }, tasks.Select(task => task.Udf1));
            // TaskOver has to be raised at least once during the run.
            Assert.NotEmpty(over);
            // Every area position must be free again, so no route ended still holding a place.
            Assert.All(Runs.Free(config), Assert.True);
        }

        [Fact]
        public void CalibrationRun_TitratesEachCupAndReportsTheWave()
        {
            var config = Runs.Start(10, 12);
            var calibrated = new List<object>();
            Messager.Register("BD", value => calibrated.Add(value));
            var main = new MainController(config);
            var wave = main.GetWavekey();
            main.SendSampleToControl(new List<SampleDetail> { Cup("A5", "标定"), Cup("A6", "标定") }, wave);

            Runs.Drive(config, "Calibration");

            Assert.Equal(new[] { 1.0, 1.2 }, Runs.Tasks(config).Select(task => task.Amount));
            Assert.Contains(wave, calibrated);
            Assert.All(Runs.Free(config), Assert.True);
        }

        [Fact]
        public void WashRun_TakesTheWashCupThroughCageAndTitration()
        {
            var config = Runs.Start();
            var main = new MainController(config);
            // A second wash request is refused while the first one is still queued.
            Assert.True(main.SendWashTask("清洗", main.GetWavekey()));
            Assert.False(main.SendWashTask("清洗", main.GetWavekey()));

            Runs.Drive(config, "Wash");

            var task = Runs.Tasks(config).Single();
            // The only task ends on route 5 with its cup at L1.
            Assert.Equal((5, "L1"), (task.RouteId, task.To));
            Assert.Contains(OptClient.Devices["FAS"].Written, args => args.WriteWay == WriteWay.TitrationCmd);
            // Each line's stock gives one clean volume: FAS for the low line, FAS2 for the high.
            var totals = DataCentre._dataManager.Query<LiquidTotal>().ToDictionary(total => total.LiquidName, total => total.Total);
            // Each stock starts at 2000 and loses the 0.01 clear volume set by Runs.Start, leaving
            // 1999.99. The rounding removes floating-point error.
            Assert.Equal((1999.99, 1999.99), (System.Math.Round(totals["FAS"], 6), System.Math.Round(totals["FAS2"], 6)));
            Assert.All(Runs.Free(config), Assert.True);
        }

        [Fact]
        public void SinglePointRun_MovesTheArmOverThePoint()
        {
            var config = Runs.Start();
            // GetOrAdd creates the device if it is missing. Written is emptied so that Single sees
            // only this move.
            var x = OptClient.Devices.GetOrAdd("MotorX", name => new PortDevice(name));
            x.Written.Clear();

            new ManualController(config).SinglePointMove(new EquipmentArea { PointName = "A8" });
            Runs.Drive(config, "SinglePoint");

            // A8 is at X = 40 + 40 from a final point of 0, with 100 steps a unit.
            Assert.Equal(-8000, x.Written.Single().Distance);
            // The motor record keeps the arm's new X of 80 as its FinalPoint.
            Assert.Equal(80, DataCentre.GetMotor.Single(motor => motor.EquipmentName == "MotorX").FinalPoint);
        }
    }
}
