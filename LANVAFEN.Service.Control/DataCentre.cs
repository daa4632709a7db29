/*
 * Keeps the control service's shared objects and lookup tables in one static class: configuration,
 * data manager, proxy context, client, camera grabbers, drop arguments, pump and storage content,
 * and the timer controller. InitBaseData must run before anything else, because every other member
 * reads the fields it fills. Routes, route steps and steps are loaded once into memory, while
 * motors, areas, statuses and heating settings are queried again from the data manager on each
 * access. Extension methods on strings, ints and EquipmentTask use these tables to turn area
 * locations into motor moves, reserve and free areas, and move tasks from step to step and from
 * route to route, writing each change back through the data manager.
 */
using Microsoft.Extensions.Logging;
using LANVAFEN.Service.Common.Camera;
using LANVAFEN.Service.Common.Extend;
using LANVAFEN.Service.Common.Logging;
using LANVAFEN.Service.Common.Model;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Control.ControlProxy;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Control.PortOperate.Content;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model.Dao;
using LANVAFEN.Service.ServerClient;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANVAFEN.Service.Control
{
    public static class DataCentre
    {
        /// <summary>
        /// Grabber for the first configured camera; _graber2 can end up as this same instance when
        /// both cameras share one configuration.
        /// </summary>
        private static CreatGraber _graber;
        private static CreatGraber _graber2;
        private static OptClient _optClient;
        private static ReadConfigUtil _config;
        private static LiquidDropArgs _dropArgs;
        private static LiquidDropArgs _dropArgs2;
        public static OperateDataManager _dataManager;
        private static ProxyRouteContext _proxyContent;
        private static TimerController _timerController;
        private static PumpContent _pumpContent;
        private static StorageContent _storageContent;
        /// <summary>
        /// In-memory snapshots taken by InitBasementData; later changes in the store are not seen
        /// until InitBaseData runs again.
        /// </summary>
        private static List<Routes> _routes;
        private static List<Step> _steps;
        private static List<RouteStep> _routeSteps;
        private static readonly ILogger logger = LogFactory.BuildLogger(typeof(DataCentre));

        /// <summary>
        /// Builds the shared objects in dependency order and reports how many cameras were found
        /// through cameraNum. If any step throws, the message is logged, cameraNum is 0, and any
        /// field not yet assigned keeps its earlier value, which is null on a first call.
        /// </summary>
        public static void InitBaseData(ReadConfigUtil config, out int cameraNum)
        {
            try
            {
                _config = config;
                _dataManager = new OperateDataManager(_config);
                _proxyContent = new ProxyRouteContext(_config);
                _optClient = new OptClient(_config);
                // Each CreatGraber reports its own camera count through out, and the two counts
                // are summed on the next lines.
                _graber = new CreatGraber(_config.LogiCamera1, out int counter1);
                _graber2 = new CreatGraber(_config.LogiCamera2, out int counter2);
                _dropArgs = new LiquidDropArgs(_graber.WebCam, _graber.Graber);
                _dropArgs2 = new LiquidDropArgs(_graber2.WebCam, _graber2.Graber);
                cameraNum = counter1 + counter2;

                // When both logical cameras are the same and both grabbers counted one, they count
                // as one camera and share the first grabber and drop arguments. For example,
                // counters 1 and 1 with equal config values give cameraNum 1, and GetCamera2
                // returns the same WebCam as GetCamera.
                if (_config.LogiCamera1 == _config.LogiCamera2 && cameraNum == 2)
                {
                    cameraNum = 1;
                    _graber2 = _graber;
                    _dropArgs2 = _dropArgs;
                }
                // Pump and storage content are both built on _optClient, so they have to come
                // after it.
                _pumpContent = new PumpContent(_optClient);
                _storageContent = new StorageContent(_optClient);
                InitBasementData(_dataManager);
                _timerController = new TimerController(_config);
            }
            catch (Exception e)
            {
                logger.LogError(e.Message);
                cameraNum = 0;
            }
        }

        /// <summary>
        /// Makes reading a free area and marking it taken in GetEquipmentAreaPoint one step, so two
        /// callers cannot reserve the same area.
        /// </summary>
        private static readonly object obj_area_lock = new object();

        private static void InitBasementData(OperateDataManager dataManager)
        {
            _routes = dataManager.Query<Routes>().ToList();
            _routeSteps = dataManager.Query<RouteStep>().ToList();
            _steps = dataManager.Query<Step>().ToList();
        }

        public static int getDigestionPositionCount()
        {
            // Counts DigestionPosition areas whose Status is true, which UpdateAreaPointState
            // treats as available.
            int count = _dataManager.Query<EquipmentArea>().Count(item => item.AreaName.Equals("DigestionPosition") && item.Status);
            return count;
        }

        public static ReadConfigUtil GetConfig => _config;
        public static OptClient GetClient => _optClient;
        public static TimerController GetTimer => _timerController;
        public static PumpContent GetPumpContent => _pumpContent;
        public static StorageContent GetStorageContent => _storageContent;
        /// <summary>
        /// Each of these getters runs a new query on every access and returns a new list.
        /// GetBalanceValue uses First, so it throws when there is no TitrationValue row.
        /// </summary>
        public static List<EquipmentMotor> GetMotor => _dataManager.Query<EquipmentMotor>().ToList();
        public static List<EquipmentArea> GetAreas => _dataManager.Query<EquipmentArea>().ToList();
        public static List<EquipmentStatus> GetEquipmentStatuses => _dataManager.Query<EquipmentStatus>().ToList();
        public static List<HeatingSetting> GetLiquidHeatings => _dataManager.Query<HeatingSetting>().ToList();
        public static TitrationValue GetBalanceValue => _dataManager.Query<TitrationValue>().First();
        public static List<RouteStep> GetRouteSteps => _routeSteps;
        public static List<Routes> GetRoutes => _routes;
        public static List<Step> GetSteps => _steps;

        public static WebCamera GetCamera => _graber.WebCam;
        public static WebCamera GetCamera2 => _graber2.WebCam;

        public static CoolingSetting GetCoolingSetting(this string value)
        {
            // Returns null when no cooling setting has this TypeName.
            return _dataManager.Query<CoolingSetting>().FirstOrDefault(item => item.TypeName.Equals(value));
        }

        /// <summary>
        /// Finds the route step that matches the task's op key, route and step id, and returns its
        /// NextStep. It throws when there is no match, and UpdateStepToTask relies on that lookup.
        /// </summary>
        private static int NextStepByTask(this EquipmentTask task)
        {
            RouteStep routeStep = _routeSteps.FirstOrDefault(item => item.RouteOpKey.Equals(task.RouteType) && item.RouteId.Equals(task.RouteId) && item.RouteStepId.Equals(task.RouteStepId));
            if (routeStep != null) return routeStep.NextStep;
            throw new Exception();
        }

        public static HeatingSetting GetHeatingTime(this string heatStep)
        {
            return GetLiquidHeatings.FirstOrDefault(item => item.CurrentStep.Equals(heatStep));
        }
        /// <summary>
        /// Adds up HeatingTime over every heating setting, not only those for one step.
        /// </summary>
        public static int GetHeatingTimeSum() => GetLiquidHeatings.Sum(item => item.HeatingTime);

        /// <summary>
        /// Converts the motor's stored position to a step count: FinalPoint times ConvertRatio,
        /// rounded with Math.Round's default to-even midpoint rule, then made positive. For
        /// example, FinalPoint -12.5 with ratio 100 gives 1250. An unknown motor name fails when
        /// motor is dereferenced.
        /// </summary>
        public static int MotorFinal(this string motorName)
        {
            EquipmentMotor motor = GetMotor.FirstOrDefault(item => item.EquipmentName.Equals(motorName));
            return Math.Abs(Convert.ToInt32(Math.Round(motor.FinalPoint * motor.ConvertRatio)));
        }

        /// <summary>
        /// Returns the signed step count that moves the named axis to the area's location and adds
        /// the move to the motor's FinalPoint. For X, Y and T the move is relative: with LocationX
        /// 30, FinalPoint 10 and ratio 200, convertPoint is 20, FinalPoint becomes 30 and the
        /// result is -4000. For Z the whole LocationZ is used as the move.
        /// </summary>
        public static int CalculateAreaPoint(this string location, string pointName)
        {
            EquipmentMotor motor = GetMotor.First(item => item.EquipmentName.Equals(pointName));
            EquipmentArea area = GetAreas.FirstOrDefault(item => item.PointName.Equals(location));
            if (motor == null) throw new ArgumentNullException(pointName);
            double convertPoint = 0;
            // An unknown location returns 0 before the motor is changed.
            if (area == null) return 0;
            switch (pointName)
            {
                case "MotorX":
                {
                    convertPoint = area.LocationX - motor.FinalPoint;
                    break;
                }

                case "MotorY":
                {
                    convertPoint = area.LocationY - motor.FinalPoint;
                    break;
                }

                case "MotorZ":
                {
                    convertPoint = area.LocationZ;
                    break;
                }

                case "MotorT":
                {
                    convertPoint = area.LocationT - motor.FinalPoint;
                    break;
                }

                default:
                    // Any axis name other than the four above throws, using the name as the
                    // parameter name.
                    throw new ArgumentNullException(pointName);
            }
            motor.FinalPoint += convertPoint;
            // For MotorY, FinalPoint changes only on the queried object, because the method
            // returns before Update. The other axes are saved.
            if (pointName == "MotorY") return Convert.ToInt32(Math.Round(-convertPoint * motor.ConvertRatio));
            _dataManager.Update(motor);
            return Convert.ToInt32(Math.Round(-convertPoint * motor.ConvertRatio));
        }

        public static EquipmentStatus GetEquipmentState(this string equipmentName)
        {
            EquipmentStatus state = GetEquipmentStatuses.FirstOrDefault(item => item.EquipmentName.Equals(equipmentName));
            return state;
        }

        private static Step GetStepName(this int routeStepId)
        {
            Step step = _steps.FirstOrDefault(step => step.RouteStepId.Equals(routeStepId));
            return step;
        }

        /// <summary>
        /// Bundles the shared objects for one task. It always uses the first camera's drop
        /// arguments and a fresh motor list.
        /// </summary>
        public static DataEventArgs GetDataArgs(this EquipmentTask task)
        {
            return new DataEventArgs
            {
                Proxy = _proxyContent,
                DataManager = _dataManager,
                Client = _optClient,
                LiquidDrop = _dropArgs,
                Task = task,
                Motor = GetMotor,
            };
        }

        /// <summary>
        /// Releases an area by setting Status to true, the opposite of the reservation in
        /// GetEquipmentAreaPoint. An unknown point name does nothing.
        /// </summary>
        public static void UpdateAreaPointState(this string fromPoint)
        {
            EquipmentArea area = GetAreas.FirstOrDefault(item => item.PointName.Equals(fromPoint));
            if (area == null) return;
            area.Status = true;
            _dataManager.Update(area);
            logger.LogInformation($"将点位{fromPoint}置为可用");
        }

        /// <summary>
        /// Sets the named motor's stored position back to zero. An unknown name does nothing.
        /// </summary>
        public static void UpdateMotorPoint(this string equipmentName)
        {
            EquipmentMotor motor = GetMotor.FirstOrDefault(item => item.EquipmentName.Equals(equipmentName));
            if (motor == null) return;
            motor.FinalPoint = 0;
            _dataManager.Update(motor);
        }

        /// <summary>
        /// Reserves a free area for the route's destination. It returns true with outArea null when
        /// the route starts and ends at the same place, or ends at SamplePosition or
        /// LiquidWastePosition, because those need no reservation. Otherwise it takes the first
        /// area named route.To with Status true, sets it to false, saves it and returns its
        /// PointName. It returns false when none is free or the route is unknown.
        /// </summary>
        public static bool GetEquipmentAreaPoint(this int routeId, out string outArea, string opKey, string HighOrLow)
        {
            lock(obj_area_lock)
            {
                outArea = null;
                Routes route = _routes.FirstOrDefault(item => item.RouteId.Equals(routeId) && item.OpKey.Equals(opKey));
                if (route != null && route.From.Equals(route.To)) return true;
                if (route != null && route.To.In("SamplePosition", "LiquidWastePosition")) return true;
                EquipmentArea area = GetAreas.Where(item => route != null && item.AreaName.Equals(route.To)).FirstOrDefault(item => item.Status.Equals(true));
                if (area == null) return false;
                area.Status = false;
                _dataManager.Update(area);
                outArea = area.PointName;
                return true;
            }
        }


        /// <summary>
        /// Moves every task that GetIsHaveEquipment returns for this task, using the first one as
        /// the reference for route and step. A step whose NextStep is its own id ends its route. A
        /// route whose NextRoute is its own id ends the whole task, which then completes; otherwise
        /// the tasks move on to the next route's first step.
        /// </summary>
        public static void UpdateStepToTask(this EquipmentTask task)
        {
            try
            {
                List<EquipmentTask> equipmentTasks = _dataManager.GetIsHaveEquipment(task);
                var firstTask = equipmentTasks?.FirstOrDefault();
                if (firstTask == null) return;

                int nextstep = NextStepByTask(firstTask);
                // The reference step points to itself, so this route is finished.
                if (firstTask.RouteStepId.Equals(nextstep))
                {
                    Routes nextRoute = GetRoutes.FirstOrDefault(item => item.OpKey.Equals(firstTask.RouteType) && item.RouteId.Equals(firstTask.RouteId));
                    if (nextRoute != null)
                    {
                        if (nextRoute.NextRoute.Equals(nextRoute.RouteId))
                        {
                            // The route also points to itself as its next route, so all grouped
                            // tasks are marked complete and saved together.
                            equipmentTasks.ForEach(item => { item.Status = TaskState.状态13完成; });
                            _dataManager.Update(equipmentTasks);
                            return;
                        }
                        Routes nextRouteInitStep = GetRoutes.FirstOrDefault(item => item.RouteId.Equals(nextRoute.NextRoute) && item.OpKey.Equals(firstTask.RouteType));
                        if (nextRouteInitStep == null) return;
                        Step nextRouteInitStepName = GetStepName(nextRouteInitStep.InitStep);
                        equipmentTasks.ForEach(item =>
                        {
                            // When the next route starts and ends in different places, positions
                            // are rewritten. Going to waste or sample moves the task from its
                            // current target back toward OriginLocalName, and coming from one of
                            // them starts it at OriginLocalName.
                            if (nextRouteInitStep.From != nextRouteInitStep.To)
                            {
                                if (nextRouteInitStep.To.In("LiquidWastePosition", "SamplePosition"))
                                {
                                    item.From = item.To;
                                    item.To = item.OriginLocalName;
                                }

                                if (nextRouteInitStep.From.In("LiquidWastePosition", "SamplePosition")) item.From = item.OriginLocalName;
                                
                            }
                            // A route that stays in one place starts where the task last went.
                            if (nextRouteInitStep.From.Equals(nextRouteInitStep.To)) item.From = item.To;
                            item.Status = TaskState.状态12已解析;
                            item.RouteId = nextRoute.NextRoute;
                            item.RouteStepId = nextRouteInitStep.InitStep;
                            item.RouteStep = nextRouteInitStepName?.RouteStepName;
                            item.RouteUpdateType = nextRouteInitStepName?.UpdateRange;

                        });
                        // Looked up from the finished route's last step. After Clear_Cooling,
                        // tasks of type 补杯 are sent to route 6 at the step with id 29 for this
                        // route type.
                        var step = GetStepName(nextstep);
                        if (step.RouteStepName == "Clear_Cooling")
                        {
                            var routeStepBB = GetRouteSteps.FirstOrDefault(item => item.RouteStepId.Equals(29) && item.RouteOpKey.Equals(task.RouteType));
                            var nextStepBB = GetSteps.FirstOrDefault(item => item.RouteStepId.Equals(routeStepBB.RouteStepId));
                            equipmentTasks.ForEach(item =>
                            {
                                if (item.TaskType == "补杯")
                                {
                                    item.Status = TaskState.状态12已解析;
                                    item.RouteStepId = routeStepBB.RouteStepId;
                                    item.RouteStep = nextStepBB?.RouteStepName;
                                    item.RouteUpdateType = nextStepBB?.UpdateRange;
                                    item.RouteId = 6;
                                }
                            });
                        }
                        _dataManager.Update(equipmentTasks);
                        return;
                    }
                }
                // A step in mid-route: every grouped task moves to nextstep and is set to the
                // parsed state.
                Step initStep = GetStepName(nextstep);
                equipmentTasks.ForEach(item =>
                {
                    item.Status = TaskState.状态12已解析;
                    item.RouteStepId = nextstep;
                    item.RouteStep = initStep?.RouteStepName;
                    item.RouteUpdateType = initStep?.UpdateRange;

                });
                // After CA_Down, 补杯 tasks are sent to route 4 at the step with id 10 instead of
                // following the shared step.
                if(initStep.RouteStepName == "CA_Down")
                {
                    var routeStepBB = GetRouteSteps.FirstOrDefault(item => item.RouteStepId.Equals(10) && item.RouteOpKey.Equals(task.RouteType));
                    var nextStep = GetSteps.FirstOrDefault(item => item.RouteStepId.Equals(routeStepBB.RouteStepId));
                    equipmentTasks.ForEach(item =>
                    {
                        if (item.TaskType == "补杯")
                        {
                            item.Status = TaskState.状态12已解析;
                            item.RouteStepId = routeStepBB.RouteStepId;
                            item.RouteStep = nextStep?.RouteStepName;
                            item.RouteUpdateType = nextStep?.UpdateRange;
                            item.RouteId = 4;
                        }
                    });
                }
                // All changed tasks are written in one call.
                _dataManager.Update(equipmentTasks);
            }
            catch (Exception ex)
            {
                // Writes the exception to the console and rethrows it, so the caller still sees
                // the failure.
                Console.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Single-task counterpart of UpdateStepToTask. It uses the task's own route, step and op
        /// key, and has fixed rules for 补杯 tasks on routes 1 and 7.
        /// </summary>
        public static void UpdateRouteStep(this EquipmentTask task)
        {
            try
            {
                RouteStep routeStep = GetRouteSteps.FirstOrDefault(item => item.RouteId.Equals(task.RouteId) && item.RouteStepId.Equals(task.RouteStepId) && item.RouteOpKey.Equals(task.RouteType));
                // A task whose step is not in the table is left unchanged.
                if (routeStep == null) return;
                if (task.TaskType == "补杯" && task.RouteId == 1 && task.RouteStepId == 1)
                {
                    var routeStepBB = GetRouteSteps.FirstOrDefault(item => item.RouteStepId.Equals(1) && item.RouteOpKey.Equals(task.RouteType));
                    var nextStepBB = GetSteps.FirstOrDefault(item => item.RouteStepId.Equals(routeStepBB.RouteStepId));
                    //补杯且当前路由1且为第一步时直接进入第二路由
                    task.RouteStepId = routeStepBB.RouteStepId;
                    task.RouteStep = nextStepBB?.RouteStepName;
                    task.RouteUpdateType = nextStepBB?.UpdateRange;
                    task.Status = TaskState.状态12已解析;
                    task.RouteId = 2;
                    _dataManager.Update(task);
                    return;
                }
                if (task.TaskType == "补杯" && task.RouteId == 7 && task.RouteStepId == 1)
                {//清B杯到来源点位
                    task.To = task.OriginLocalName;
                }
                // The route ends when its step points to itself. A 补杯 task on route 7 at step 8 is
                // also treated as the end of the route.
                if (routeStep.RouteStepId.Equals(routeStep.NextStep) || (task.TaskType == "补杯" && task.RouteId == 7 && task.RouteStepId==8))
                {
                    Routes route = GetRoutes.FirstOrDefault(item => item.RouteId.Equals(routeStep.RouteId) && item.OpKey.Equals(task.RouteType));
                    if ((route != null && route.RouteId.Equals(route.NextRoute)) || (task.TaskType == "补杯" && task.RouteId == 7 && task.RouteStepId == 8))
                    {
                        if(task.TaskType == "补杯" && task.RouteId == 7 && task.RouteStepId == 8)
                        {
                            // That 补杯 end case deletes the task instead of marking it complete.
                            _dataManager.Delete(task);
                        }
                        else
                        {
                            task.Status = TaskState.状态13完成;
                            _dataManager.Update(task);
                        }
                    }
                    else
                    {
                        // If route is null, initRoute is also null, and the task is only set to
                        // the parsed state and saved with its route and step unchanged.
                        var initRoute = GetRoutes.FirstOrDefault(item => route != null && item.OpKey.Equals(task.RouteType) && item.RouteId.Equals(route.NextRoute));
                        if (initRoute != null&& initRoute.From!=initRoute.To)
                        {
                            if(initRoute.To.In("LiquidWastePosition", "SamplePosition"))
                            {
                                task.From = task.To;
                                task.To = task.OriginLocalName;
                            }
                            // For TitrationPosition2 the task starts from its previous target and
                            // keeps the same target.
                            if (initRoute.To.In("TitrationPosition2"))
                            {
                                task.From = task.To;
                            }
                            if (initRoute.From.In("LiquidWastePosition", "SamplePosition")) 
                                task.From = task.OriginLocalName;
                        }
                        if (initRoute != null && initRoute.From.Equals(initRoute.To)) task.From = task.To;
                        task.Status = TaskState.状态12已解析;
                        if (initRoute != null)
                        {
                            var initRouteStep = GetSteps.FirstOrDefault(item => item.RouteStepId.Equals(initRoute.InitStep));
                            task.RouteId = initRoute.RouteId;
                            task.RouteStepId = initRoute.InitStep;
                            task.RouteStep = initRouteStep?.RouteStepName;
                            task.RouteUpdateType = initRouteStep?.UpdateRange;
                        }
                        _dataManager.Update(task);
                    }
                }
                else
                {
                    // Mid-route advance: only the step fields change. Status is left as it is,
                    // unlike route changes, which set the parsed state.
                    Step nextStep = GetSteps.FirstOrDefault(item => item.RouteStepId.Equals(routeStep.NextStep));
                    task.RouteStepId = routeStep.NextStep;
                    task.RouteStep = nextStep?.RouteStepName;
                    task.RouteUpdateType = nextStep?.UpdateRange;
                    _dataManager.Update(task);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

    }
}
