/*
 * Calls the MainController, ManualController, SettingController, TemplateController and
 * TitrationOperate jobs directly, as the screens would. It checks their return values, the rows
 * they leave in the test database and the writes recorded on the devices in OptClient.Devices.
 * Each test starts from Runs.Start, so the database, the devices and the camera end points are
 * reset first. States that the jobs would otherwise reach only over time, such as a running heater
 * or a cage in another state, are set by SQL through TestDatabase.Execute.
 */
using LANVAFEN.Service.Common.UserDelegate;
using LANVAFEN.Service.Control;
using LANVAFEN.Service.Control.Route.RouteController;
using LANVAFEN.Service.Control.ServiceController;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.Model.Dao;
using LANVAFEN.Service.ServerClient;
using NPOI.XWPF.UserModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace LANVAFEN.Tests
{
    /// <summary>
    /// The controller jobs, called as the screens call them, against the test database and the
    /// device stand-ins.
    /// </summary>
    public class ControllerJobTests
    {
        /// <summary>
        /// Gets or creates the named device and resets it. Written is emptied so assertions see
        /// only this test's writes, and Fail is cleared so writes succeed until a test sets it
        /// again.
        /// </summary>
        private static PortDevice Device(string name)
        {
            var device = OptClient.Devices.GetOrAdd(name, key => new PortDevice(key));
            device.Written.Clear();
            device.Fail = false;
            return device;
        }

        // The cups keep their default type, the ordinary sample.
        private static List<SampleDetail> Cups(params string[] nodes) =>
            nodes.Select(node => new SampleDetail { NodeName = node, SampleVolume = 10, Multiple = 1, Concentration = node == "A2" ? "高" : "低" }).ToList();

        [Fact]
        public void WaveKey_NumbersTheDaysBatchesAndReusesUnfinishedOnes()
        {
            var config = Runs.Start();
            // This batch row is dated the day before with value 7. Today's numbering must still
            // begin at 001.
            TestDatabase.Execute("INSERT INTO batch (CurrentValue, Createtime) VALUES (7, NOW() - INTERVAL 1 DAY)");
            var main = new MainController(config);
            var today = DateTime.Now.ToString("yyyyMMdd");

            // With no unfinished tasks, each call opens a new batch: 001, then 002.
            Assert.Equal(today + "001", main.GetWavekey());
            Assert.Equal(today + "002", main.GetWavekey());
            main.SendSampleToControl(Cups("A1"), today + "002");
            // Once 002 holds a queued cup, the next call hands back 002 rather than 003.
            Assert.Equal(today + "002", main.GetWavekey());
            // GetWavekeys lists the keys newest first.
            Assert.Equal(new[] { today + "002", today + "001" }, new SettingController(config).GetWavekeys().Select(item => item.WaveKey));
        }

        [Fact]
        public void Tasks_AreSentOncePerCupThenQueriedUpdatedAndDeleted()
        {
            var config = Runs.Start();
            var main = new MainController(config);
            // Both cups go in a single call, and one response with Code 200 covers them.
            Assert.Equal(200, main.SendSampleToControl(Cups("A1", "A2"), "W1").Single().Code);
            // A1 already has an unfinished task in W1, so sending it again is refused with Code
            // 404 and a message naming the cup.
            var refused = main.SendSampleToControl(Cups("A1"), "W1").Single();
            Assert.Equal((404, "A1 地址有在执行的任务，请勿重复下发任务！"), (refused.Code, refused.Message));

            Assert.True(main.CheckExistTask());
            // Cups with no type set are queued as "水样" on route type SY with priority 200.
            Assert.Equal(new[] { ("水样", "SY", 200), ("水样", "SY", 200) }, main.GetResidueTask().Select(task => (task.TaskType, task.RouteType, task.Priority)));
            // With "High", GetUpdateValue returns only the cup queued at the "高" level, which is
            // A2.
            Assert.Equal("A2", main.GetUpdateValue("W1", "High").Single().OriginLocalName);
            // Only OriginLocalName is set to pick the task. Result is then read back while the
            // task is still New.
            Assert.True(main.UpdateTaskState(new EquipmentTask { OriginLocalName = "A1", Result = 12.5, Amount = 3.3 }));
            Assert.Equal(12.5, main.GetTaskByUUID("W1", TaskState.New).First(task => task.OriginLocalName == "A1").Result);

            var tasks = main.GetResidueTask();
            tasks.ForEach(task => task.Status = TaskState.Finished);
            // After the tasks are saved as Finished, they stop counting as residue, but
            // CheckExistTaskBD still returns both for W1.
            Assert.True(main.UpdateResidueTaskState(tasks));
            Assert.Equal(2, main.CheckExistTaskBD("W1").Count);
            Assert.Empty(main.GetResidueTask());
            Assert.True(main.DeleteResidueTask(main.GetTaskByUUID("W1", TaskState.Finished)));

            Assert.True(main.SendWashTask("清洗", "W1"));
            Assert.Single(main.GetResidueWashTasks());
            // deleteTask("L1") leaves the wash task in place; only QuerydeledeEmptyCupTask("L1")
            // removes it.
            main.deleteTask("L1");
            Assert.Single(main.GetResidueWashTasks());
            main.QuerydeledeEmptyCupTask("L1");
            Assert.Empty(main.GetResidueWashTasks());
            Assert.Empty(main.QueryArea());
            // The reset data holds no area rows for QueryArea and holds five motors.
            Assert.Equal(5, main.GetEquipmentMotors().Count);
        }

        [Fact]
        public void Export_WritesWordOrOnlyExcelByTheSettings()
        {
            var config = Runs.Start();
            // A finished sample task is inserted directly, so the export needs no run.
            var task = new EquipmentTask { WaveKey = "W9", OriginLocalName = "A4", TaskType = "水样", SampleConcentration = "Low", Amount = 8.1, Udf1 = "21.3", Status = TaskState.Finished };
            DataCentre._dataManager.Insert(task);
            var result = Path.Combine(TestDatabase.Work, "Result");
            // The Result folder is removed first so the files found afterwards are this test's
            // own.
            if (Directory.Exists(result)) Directory.Delete(result, true);

            // .Result blocks until the async export has finished.
            Assert.True(new MainController(config).ConvertWordAsync("W9").Result);
            using (var word = new XWPFDocument(File.OpenRead(Path.Combine(result, "W9.docx"))))
            {
                // The Word file carries the maximum titration volume of 25 ml. The first data
                // row's sixth cell carries the task's Udf1.
                Assert.Contains("最大滴定体积：25 ml", word.Paragraphs.Select(item => item.Text));
                Assert.Equal("21.3", word.Tables[0].GetRow(1).GetCell(5).GetText());
            }

            // This config has its setting text replaced so Word export is off and Excel export is
            // on. The export then has to produce the .xlsx file.
            var excel = TestDatabase.Config(("<ExportTypeByWord>true", "<ExportTypeByWord>false"), ("<ExportTypeByExcel>false", "<ExportTypeByExcel>true"));
            Assert.True(new MainController(excel).ConvertWordAsync("W9").Result);
            Assert.True(File.Exists(Path.Combine(result, "W9.xlsx")));
        }

        [Fact]
        public void Heating_PreheatsStopsAndReportsTheHeater()
        {
            var config = Runs.Start();
            var heat = Device("Heat");
            var main = new MainController(config);
            var temperatures = new List<object>();
            Messager.Register("ChangeTemperature", temperatures.Add);

            main.WritePreheatTemperature();
            // Preheating writes 100 and then -100 to Heat. The first write carries the PID row
            // named Preheat in Reserve.
            Assert.Equal(new long[] { 100, -100 }, heat.Written.Select(args => args.Distance));
            Assert.Equal("Preheat", ((PID)heat.Written[0].Reserve).TypeName);

            // HeatRod is untouched, so heating does not count as running. The stop call here comes
            // before the state is set by SQL.
            Assert.False(main.CheckHeatingIsRunning());
            main.StopHeatingTemperature();
            TestDatabase.Execute("UPDATE statemachine SET EquipmentState=4 WHERE EquipmentName='HeatRod'");
            // EquipmentState 4, set by SQL, makes heating count as running. The next stop call
            // puts HeatRod back to Waiting.
            Assert.True(main.CheckHeatingIsRunning());
            main.StopHeatingTemperature();
            Assert.Equal(EquipmentEnum.Waiting, "HeatRod".GetEquipmentState().EquipmentState);
            Assert.True(main.UpdateHeatingIsRunning());
            // UpdateHeatingIsRunning moves HeatRod on from Waiting to Stop.
            Assert.Equal(EquipmentEnum.Stop, "HeatRod".GetEquipmentState().EquipmentState);
            // After the two preheat writes, the calls that follow write exactly -99 and then -100.
            Assert.Equal(new long[] { -99, -100 }, heat.Written.Skip(2).Select(args => args.Distance));

            Assert.True(new ManualController(config).SetHeating(150));
            Assert.True(new SettingController(config).SettingTemperature(160));
            // The temperature timer's handler is run once by hand so ChangeTemperature is sent.
            // Its sv is 160, the last value set through SettingTemperature, not the 150 from
            // SetHeating.
            DataCentre.GetTimer.ReadTemperatureProcessor_OnTimer();
            Assert.Equal(160, ((Dictionary<string, double>)temperatures.Last())["sv"]);
            Assert.Empty(main.GetHeatAtPresent());
        }

        [Fact]
        public void Motion_MovesHomesAndStopsTheAxes()
        {
            var config = Runs.Start();
            var manual = new ManualController(config);
            var x = Device("MotorX");
            Assert.True(manual.ManualMove("MotorX", 2.5).Result);
            // A manual move of 2.5 becomes a relative write of 250, at 100 steps a unit, and the
            // stored FinalPoint stays 0.
            Assert.Equal((WriteWay.RelativeMove, 250L), (x.Written.Single().WriteWay, x.Written.Single().Distance));
            Assert.Equal(0, DataCentre.GetMotor.Single(motor => motor.EquipmentName == "MotorX").FinalPoint);
            Assert.True(manual.MotorGoBackAsync("MotorX").Result);
            // An unknown motor name fails both homing and moving.
            Assert.False(manual.MotorGoBackAsync("MotorQ").Result);
            Assert.False(manual.ManualMove("MotorQ", 1).Result);
            Assert.True(manual.MotorStop("MotorY").Result);
            Assert.True(manual.CageManualOperate(WriteWay._1自动).Result);
            Assert.True(manual.ManiManual(WriteWay._0手动).Result);
            // DripNozzleManual accepts "Arrive" and refuses "Up".
            Assert.Equal((true, false), (manual.DripNozzleManual("Arrive"), manual.DripNozzleManual("Up")));

            var main = new MainController(config);
            // The cage is set to state 1 and X is put off its origin. The full homing must bring X
            // back and leave the cage in the "手动" state.
            TestDatabase.Execute("UPDATE statemachine SET EquipmentState=1 WHERE EquipmentName='Cage'");
            x.AtOrigin = false;
            Assert.True(main.StartEquipmentGoBackAsync().Result);
            Assert.True(x.AtOrigin);
            Assert.Equal(EquipmentEnum.手动, "Cage".GetEquipmentState().EquipmentState);
            Assert.True(main.zBackToPoint());
            // A refused homing write makes the whole homing fail.
            var t = Device("MotorT");
            (t.AtOrigin, t.Fail) = (false, true);
            Assert.False(main.StartEquipmentGoBackAsync().Result);
            // A refused Z keeps X where it is, and the homing fails.
            (t.AtOrigin, t.Fail) = (true, false);
            var z = Device("MotorZ");
            (z.AtOrigin, z.Fail, x.AtOrigin) = (false, true, false);
            // The failing Z also blocks homing X on its own.
            Assert.False(manual.MotorGoBackAsync("MotorX").Result);
            Assert.False(main.StartEquipmentGoBackAsync().Result);
            Assert.False(x.AtOrigin);

            var area = manual.GetAreaInfo().First();
            // An edited area is saved and read back as the first item of the list.
            area.LocationX = 41;
            Assert.True(manual.UpdateAreaInfo(area));
            Assert.Equal(41, manual.GetAreaInfo().First().LocationX);
        }

        [Fact]
        public void Speeds_AreWrittenInOrderUntilOneFails()
        {
            var config = Runs.Start();
            var y = Device("MotorY");
            var speed = new MotorSpeed { NodeName = "MotorY", Speed = 20, AcSpeed = 10, DeSpeed = 8 };
            Assert.True(new MainController(config).SetSpeed(speed));
            Assert.True(new SettingController(config).SetSpeed(speed));
            // MainController writes speed, acceleration and deceleration; SettingController then
            // writes the Setting variants. Each write's Distance is the matching MotorSpeed value.
            Assert.Equal(new[] { (WriteWay.Speed, 20L), (WriteWay.AcSpeed, 10L), (WriteWay.DeSpeed, 8L), (WriteWay.SettingSpeed, 20L), (WriteWay.SettingAcSpeed, 10L), (WriteWay.SettingDeSpeed, 8L) },
                y.Written.Select(args => (args.WriteWay, args.Distance)));
            // With the device set to fail, SetSpeed returns false.
            y.Fail = true;
            Assert.False(new MainController(config).SetSpeed(speed));
        }

        [Fact]
        public void Liquids_FollowThePumpSignRulesAndOutlets()
        {
            var config = Runs.Start();
            var manual = new ManualController(config);
            var low = Device("PotassiumDichromate_Low");
            var silver = Device("SilverSulfate");
            var pipe = Device("SilverSulfatePipe");
            var water = Device("Water");

            Assert.True(manual.ManualPumpInLiquidAsync("PotassiumDichromate_Low", 5).Result);
            Assert.True(manual.ManualPumpOutLiquidAsync("PotassiumDichromate_Low", -5).Result);
            // The written distance is the negated argument: pumping in 5 writes -5, and pumping
            // out -5 writes 5.
            Assert.Equal(new long[] { -5, 5 }, low.Written.Select(args => args.Distance));
            Assert.True(manual.ManualPumpInLiquidAsync("SilverSulfate", -5).Result);
            Assert.True(manual.ManualPumpOutLiquidAsync("SilverSulfate_13", 5).Result);
            // SilverSulfate negates as well. The out call named SilverSulfate_13 drives the
            // SilverSulfate pump.
            Assert.Equal(new long[] { 5, -5 }, silver.Written.Select(args => args.Distance));
            // The in call sends "In" to the pipe twice, and the SilverSulfate_13 out call sends
            // "3" twice.
            Assert.Equal(new object[] { "In", "In", "3", "3" }, pipe.Written.Select(args => args.Reserve));

            Assert.True(manual.ManualStorageOutLiquidAsync("Water", 1, "R3").Result);
            // Storage out of Water to R3 makes two writes, each with R3 in Reserve.
            Assert.Equal(new object[] { "R3", "R3" }, water.Written.Select(args => args.Reserve));
            Assert.True(manual.ManualFanStrat("样品") && manual.ManualFanStop("消解") && manual.ManualStirStrat("滴定") && manual.ManualStirStop("消解"));
            // ManualStirStrat with "搅拌" throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => manual.ManualStirStrat("搅拌"));
        }

        [Fact]
        public void Settings_ReadAndWriteTablesAndGiveBlankAndCalibration()
        {
            var config = Runs.Start();
            var setting = new SettingController(config);
            var totals = setting.GetData<LiquidTotal>();
            totals[0].Total = 1234;
            // Changes to a fetched list are saved through UpdateValues and read back from the
            // table.
            Assert.True(setting.UpdateValues(totals));
            Assert.Equal(1234, setting.GetData<LiquidTotal>()[0].Total);
            // The PID table holds two rows, Dissolve and Preheat, in that order.
            Assert.Equal(new[] { "Dissolve", "Preheat" }, setting.GetData<PID>().Select(pid => pid.TypeName));

            foreach (var (type, level, amount) in new[] { ("空白", "Low", 9.8), ("空白", "Low", 10.0), ("标定", "Low", 10.2), ("标定", "Low", 10.4), ("空白", "High", 20.0), ("标定", "High", 5.0) })
                DataCentre._dataManager.Insert(new EquipmentTask { WaveKey = "W2", TaskType = type, SampleConcentration = level, Amount = amount, Status = TaskState.Finished });
            // W2's Low blanks 9.8 and 10.0 average to 9.9. Its High rows and the calibrations do
            // not enter.
            Assert.Equal(9.9, setting.GetBlankCalibrationValue("W2", "Low", "空白"));
            // W3 has none of its own: it takes W2's of its level only.
            Assert.Equal((9.9, 10.3), (setting.GetBlankCalibrationValue("W3", "Low", "空白"), setting.GetBlankCalibrationValue("W3", "Low", "标定")));
            // Over the maximum volume 25 and spread over 0.8: the high ones go, then 8.8.
            foreach (var amount in new[] { 8.8, 9.8, 10.0, 25.02, 25.04, 25.06, 25.08 })
                DataCentre._dataManager.Insert(new EquipmentTask { WaveKey = "W4", TaskType = "空白", SampleConcentration = "Low", Amount = amount, Status = TaskState.Finished });
            // The four volumes over 25 go, then 8.8 goes as well. That leaves (9.8 + 10.0) / 2 =
            // 9.9.
            Assert.Equal(9.9, setting.GetBlankCalibrationValue("W4", "Low", "空白"));
        }

        [Fact]
        public void Template_SavesTheSampleListAndReadsItBack()
        {
            var config = Runs.Start();
            var template = new TemplateController(config);
            var cups = Cups("A1", "A2");
            // The second cup sets QuickTitration and HgSO4 so the round trip also covers
            // non-default values.
            cups[1].QuickTitration = true;
            cups[1].HgSO4 = 0.4;

            template.SaveTemplate(cups);
            var read = template.GetSampleDetailsByTemplate();

            // The cups read back must match the saved ones in order, on every listed field.
            Assert.Equal(cups.Select(cup => (cup.NodeName, cup.Detail, cup.SampleVolume, cup.Multiple, cup.HgSO4, cup.SampleType, cup.Concentration, cup.QuickTitration)),
                read.Select(cup => (cup.NodeName, cup.Detail, cup.SampleVolume, cup.Multiple, cup.HgSO4, cup.SampleType, cup.Concentration, cup.QuickTitration)));
        }

        [Fact]
        public void ManualTitration_DropsToTheEndPointAndReports()
        {
            // The single manual titration ends at 12 drops.
            Runs.Start(12);
            var messages = new List<string>();
            foreach (var key in new[] { "DropValue", "SampleResult", "DropEnd", "DropEndWindows" }) Messager.Register(key, value => messages.Add(key));
            // Among other values, the screen sets DropAmountValue to 0.1, FastDidingValue to 0.5
            // with IfFastDiding true, MaxTiJiValue to 25 and zero wait times.
            var screen = new Dictionary<string, string>
            {
                { "IfFastDiding", "true" }, { "YuZhiValue", "20" }, { "MaxTiJiValue", "25" }, { "CheckTimeValue", "0" },
                { "FastDidingValue", "0.5" }, { "NongDuValue", "高" }, { "DropAmountValue", "0.1" }, { "DengDaiTimeValue", "0" }
            };

            Assert.True(new TitrationOperate().ManualSampleDropLiquid(screen));

            // 0.5 ml at once counts as 5 drops; 7 more reach the end point at 12.
            Assert.Equal(7, messages.Count(key => key == "DropValue") - 1);
            // After the drops, the messages come once each and in this order.
            Assert.Equal(new[] { "SampleResult", "DropEnd", "DropEndWindows" }, messages.Where(key => key != "DropValue"));
            // The high level's titrant is FAS2.
            var totals = DataCentre._dataManager.Query<LiquidTotal>().ToDictionary(total => total.LiquidName, total => total.Total);
            // FAS stays at 2000. FAS2 loses the 1.2 titrated: 12 drops of 0.1.
            Assert.Equal((2000, 2000 - 1.2), (totals["FAS"], Math.Round(totals["FAS2"], 6)));
        }
    }
}
