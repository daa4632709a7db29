/*
 * Runs the equipment task loop on timers and builds new equipment tasks. Start creates one
 * state-change timer (every 1000 ms) for each of Sample, Wash and Calibration, one task-write
 * timer (every 1000 ms) for each of those plus SinglePoint, and a 2000 ms timer that reads the
 * heater temperature and broadcasts it through Messager. Start relies on the factories that the
 * constructor builds. The CreateTask extensions turn sample details, wash names or point names
 * into EquipmentTask objects. Each starts at the initial step of the route in DataCentre that has
 * RouteId 1 and IsInit "Y".
 */
using LANVAFEN.Service.Common.Logging;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Common.UserDelegate;
using LANVAFEN.Service.Common.UserTimer;
using LANVAFEN.Service.Control.TimerControl.ChangeTaskState;
using LANVAFEN.Service.Control.TimerControl.WriteTaskToEquipment;
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.Model.Dao;
using LANVAFEN.Service.ServerClient;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;

namespace LANVAFEN.Service.Control
{
    /// <summary>
    /// 定时器控制器 
    /// </summary>
    public sealed class TimerController
    {
        /// <summary>
        /// Kept so the OptClient can be created lazily with the same configuration on the first
        /// temperature read.
        /// </summary>
        private readonly ReadConfigUtil _config;

        /// <summary>
        /// Hands out the write handler for a task kind, looked up by the keys "Sample", "Wash",
        /// "Calibration" and "SinglePoint" in Start.
        /// </summary>
        private readonly WriteTaskFactory _writeTaskFactory;

        /// <summary>
        /// 修改设备状态工厂
        /// </summary>
        private readonly ChangeStateFactory _changeStateFactory;

        /// <summary>
        /// These processors are static, so they are shared by all TimerController instances. Each
        /// call to Start assigns new processors to them.
        /// </summary>
        private static TimerProcessor _changeTaskStateProcessor;//填装状态定时处理器
        private static TimerProcessor _writeTaskProcessor;//填装任务写入定时处理器
        private static TimerProcessor _changeWashTaskStateProcessor;//清洗状态定时处理器
        private static TimerProcessor _writeWashTaskProcessor;//清洗任务写入定时处理器
        private static TimerProcessor _changeBdTaskStateProcessor;//标定状态定时处理器
        private static TimerProcessor _writeBdTaskProcessor;//标定任务写入定时处理器
        private static TimerProcessor _writeSpTaskProcessor;//单点任务写入定时处理器        
        private static TimerProcessor _readTemperatureProcessor;//读取温度定时处理器


        /// <summary>
        /// Both factories are built from the same config, and the write factory also gets a shared
        /// FlowContent. If any step throws, the error is only logged and the later fields stay
        /// null, so Start then fails on its first factory Get and logs that instead.
        /// </summary>
        public TimerController(ReadConfigUtil config)
        {
            try
            {
                _config = config;
                FlowContent flowContent = new FlowContent(config);
                _writeTaskFactory = new WriteTaskFactory(config, flowContent);
                _changeStateFactory = new ChangeStateFactory(config);
            }
            catch (Exception ex)
            {
                logger.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 开启
        /// </summary>
        public void Start()
        {
            // Each handler is attached before its processor is started, so the first tick already
            // has a handler. An exception stops the remaining setup, but processors started before
            // it keep running.
            try
            {
                //1.底层发送填装任务定时处理器       
                _changeTaskStateProcessor = new TimerProcessor("Change_TaskState", 1000);//修改任务状态定时处理器
                // The state-change handler and the write handler for one kind run as two separate
                // 1000 ms timers. The write handler sends the next instruction based on the task
                // state that the state handler keeps up to date.
                _changeTaskStateProcessor.OnTimer += _changeStateFactory.Get("Sample").ChangeEquipmentTaskStateEvent;
                _changeTaskStateProcessor.Start();
                //依据任务完成的状态，发送对应的任务指令
                _writeTaskProcessor = new TimerProcessor("WriteTask", 1000);
                _writeTaskProcessor.OnTimer += _writeTaskFactory.Get("Sample").WriteTaskToEquipmentEvent;
                _writeTaskProcessor.Start();

                //2.清洗修改数据库定时器
                _changeWashTaskStateProcessor = new TimerProcessor("ChangeWashTaskState", 1000);
                _changeWashTaskStateProcessor.OnTimer += _changeStateFactory.Get("Wash").ChangeEquipmentTaskStateEvent;
                _changeWashTaskStateProcessor.Start();
                //依据任务完成的状态，发送对应的任务指令
                _writeWashTaskProcessor = new TimerProcessor("WriteWashTask", 1000);
                _writeWashTaskProcessor.OnTimer += _writeTaskFactory.Get("Wash").WriteTaskToEquipmentEvent;
                _writeWashTaskProcessor.Start();

                //3.标定修改数据库定时器
                _changeBdTaskStateProcessor = new TimerProcessor("ChangeBDTaskState", 1000);
                _changeBdTaskStateProcessor.OnTimer += _changeStateFactory.Get("Calibration").ChangeEquipmentTaskStateEvent;
                _changeBdTaskStateProcessor.Start();
                //依据任务完成的状态，发送对应的任务指令
                _writeBdTaskProcessor = new TimerProcessor("WriteBDTask", 1000);
                _writeBdTaskProcessor.OnTimer += _writeTaskFactory.Get("Calibration").WriteTaskToEquipmentEvent;
                _writeBdTaskProcessor.Start();

                //4.单点任务设备自检
                //依据任务完成的状态，发送对应的任务指令
                _writeSpTaskProcessor = new TimerProcessor("WriteSPTask", 1000);
                _writeSpTaskProcessor.OnTimer += _writeTaskFactory.Get("SinglePoint").WriteTaskToEquipmentEvent;
                _writeSpTaskProcessor.Start();

                //5.读取热解室温度
                _readTemperatureProcessor = new TimerProcessor("ReadTemperature", 2000);
                _readTemperatureProcessor.OnTimer += ReadTemperatureProcessor_OnTimer;
                _readTemperatureProcessor.Start();

            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Created on first access through Client and then reused for every later temperature read.
        /// </summary>
        private OptClient _client;
        private OptClient Client
        {
            get
            {
                if (_client == null) { _client = new OptClient(_config); }
                return _client;
            }
        }

        /// <summary>
        /// Reads through the "Heat" port of the client, using PortArgs with TypeName "Heat". The
        /// value is sent as a "ChangeTemperature" message unchanged, as an untyped object. Any
        /// exception propagates to whatever raised the timer event.
        /// </summary>
        public void ReadTemperatureProcessor_OnTimer()
        {

            try
            {
                PortArgs portArgs = new PortArgs
                {
                    TypeName = "Heat"
                };
                object temperature = Client.Factory("Heat").Read(portArgs);
                Messager.Send("ChangeTemperature", temperature);


            }
            catch (Exception)
            {

                // A bare throw keeps the original stack trace.
                throw;
            }

        }




        /// <summary>
        /// Built from the logger factory with this type, and shared by the constructor and Start
        /// for their error logs.
        /// </summary>
        private static readonly Microsoft.Extensions.Logging.ILogger logger = LogFactory.BuildLogger(typeof(TimerController));
    }


    public static class CreateTask
    {
        /// <summary>
        /// Maps the sample type to an operation key and a priority. For example "补杯" gives ("SY",
        /// 100) and "标定" gives ("BD", 400). Any other type throws ArgumentNullException with the
        /// type text as the parameter name.
        /// </summary>
        public static EquipmentTask NewSampleTask(this Model.Control.SampleDetail args, string waveKey)
        {
            var (operateType, priority) = args.SampleType switch
            {
                "水样" => ("SY", 200),
                "补杯" => ("SY", 100),
                "空白" => ("SY", 300),
                "标定" => ("BD", 400),
                _ => throw new ArgumentNullException(args.SampleType)
            };


            // The initializer below reads initRoute.RouteId and initRoute.InitStep directly. So an
            // init route with RouteId 1 must exist for the chosen operation key.
            var initRoute = DataCentre.GetRoutes.FirstOrDefault(item => item.OpKey.Equals(operateType) && item.RouteId.Equals(1) && item.IsInit.Equals("Y"));
            // The lambda checks initRoute itself, so when no route is found initStep stays null.
            var initStep = DataCentre.GetSteps.FirstOrDefault(item => initRoute != null && item.RouteStepId.Equals(initRoute.InitStep));

            // Concentration "低" becomes "Low" and every other value becomes "High". Concentration
            // must not be null, because Equals is called on it.
            EquipmentTask newTask = new EquipmentTask
            {
                Priority = priority,
                WaveKey = waveKey,
                OriginLocalName = args.NodeName,
                From = args.NodeName,
                To = args.NodeName,

                RouteId = initRoute.RouteId,
                RouteStepId = initRoute.InitStep,
                RouteStep = initStep?.RouteStepName,
                RouteType = initRoute?.OpKey,
                RouteUpdateType = initStep?.UpdateRange,
                TaskDetailName = args.Detail,
                GetSampleVolume = args.SampleVolume,
                GetSampleMultiple = args.Multiple,
                TaskType = args.SampleType,
                SampleConcentration = args.Concentration.Equals("低") ? "Low" : "High",
                HgSO4Volume = args.HgSO4,
                QuickTitration = args.QuickTitration
            };
            return newTask;


        }

        /// <summary>
        /// Returns null when no Wash init route exists. Otherwise From uses the PointName of the
        /// area named by the route's From. To uses the first area named by the route's To whose
        /// Status is true, and is null if there is none.
        /// </summary>
        public static EquipmentTask NewWashTask(this string detailName)
        {
            var initRoute = DataCentre.GetRoutes.FirstOrDefault(item => item.OpKey.Equals("Wash") && item.RouteId.Equals(1) && item.IsInit.Equals("Y"));
            if (initRoute == null) return null;

            var initStep = DataCentre.GetSteps.FirstOrDefault(item => item.RouteStepId.Equals(initRoute.InitStep));
            var area = DataCentre.GetAreas;
            var node = area.FirstOrDefault(item => item.AreaName.Equals(initRoute.From))?.PointName;
            var tankName = area.FirstOrDefault(item => item.AreaName.Equals(initRoute.To) && item.Status.Equals(true))?.PointName;
            EquipmentTask newTask = new EquipmentTask
            {
                TaskType = detailName,
                Priority = 500,
                Status = TaskState.Ready,
                OriginLocalName = node,
                From = node,
                To = tankName,

                RouteId = initRoute.RouteId,
                RouteStepId = initRoute.InitStep,
                RouteStep = initStep?.RouteStepName,
                RouteType = initRoute.OpKey,
                RouteUpdateType = initStep?.UpdateRange
            };
            return newTask;

        }

        /// <summary>
        /// RouteId is set to the literal 1, which matches the lookup filter. No priority is set,
        /// and initRoute must exist because InitStep and OpKey are read from it directly.
        /// </summary>
        public static EquipmentTask NewSinglePointTask(this string pointName)
        {
            var initRoute = DataCentre.GetRoutes.FirstOrDefault(item => item.OpKey.Equals("SP") && item.RouteId.Equals(1) && item.IsInit.Equals("Y"));
            var initStep = DataCentre.GetSteps.FirstOrDefault(item => initRoute != null && item.RouteStepId.Equals(initRoute.InitStep));

            EquipmentTask newTask = new EquipmentTask
            {
                Status = TaskState.Ready,
                OriginLocalName = pointName,
                From = pointName,
                To = pointName,
                RouteId = 1,
                RouteStepId = initRoute.InitStep,
                RouteType = initRoute.OpKey,
                RouteStep = initStep?.RouteStepName,
                RouteUpdateType = initStep?.UpdateRange
            };
            return newTask;

        }
    }
}
