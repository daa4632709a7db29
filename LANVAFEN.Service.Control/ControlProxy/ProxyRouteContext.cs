/*
 * Builds one proxy per configured responsibility and calls it by name, then runs follow-up steps
 * after each call. Each proxy is created with this object as its interceptor, so `Invoke` calls
 * the real method by reflection and passes the result to `AfterInvoke`. Only a true result from
 * `Operate` triggers the follow-up steps, which run in a fixed order: equipment point state, page
 * element message, motor point reset, route update, then end-of-task messages. The config given to
 * the constructor is kept in a static field and handed to every `Operate` call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LANVAFEN.Service.Common;
using LANVAFEN.Service.Common.Interface;
using LANVAFEN.Service.Common.Logging;
using LANVAFEN.Service.Common.Proxy;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Common.UserDelegate;
using LANVAFEN.Service.Control.Interface;
using LANVAFEN.Service.Control.Modules;
using LANVAFEN.Service.Model.Dao;
using Microsoft.Extensions.Logging;
using LANVAFEN.Service.Dao;
using Messager = LANVAFEN.Service.Common.UserDelegate.Messager;

namespace LANVAFEN.Service.Control.ControlProxy
{
    public class ProxyRouteContext : InterceptorImp
    {
        private static readonly ILogger logger = LogFactory.BuildLogger(typeof(ProxyRouteContext));
        /// <summary>
        /// Static, so it is shared by all instances; each config-taking constructor overwrites it,
        /// and the parameterless constructor leaves it as it was.
        /// </summary>
        private static ReadConfigUtil _config;
        /// <summary>
        /// Maps a responsibility name to its proxied controller; `Add` throws if the config repeats
        /// a name.
        /// </summary>
        private readonly Dictionary<string, FlowControlOperateImp> _responsibilities =
            new Dictionary<string, FlowControlOperateImp>();

        public ProxyRouteContext() { }

        public ProxyRouteContext(ReadConfigUtil config)
        {
            var list = config.GetResponsibility;
            _config = config;
            foreach (var info in list)
            {
                // `info.Proxy` is a type name looked up only in the executing assembly; the
                // created object is wrapped by `SetProxy`.
                var controller = SetProxy(Assembly.GetExecutingAssembly().CreateInstance(info.Proxy));
                _responsibilities.Add(info.Name, controller);
            }
        }

        public void InvokeProxyMethod(string proxyName, DataEventArgs data)
        {
            // The indexer throws `KeyNotFoundException` for an unknown name; `?.` only skips a
            // stored null value.
            _responsibilities[proxyName]?.Operate(_config, data);
        }

        /// <summary>
        /// `T` only supplies `GetType()`, so the proxied type is the object's runtime type,
        /// whatever `T` is.
        /// </summary>
        private FlowControlOperateImp SetProxy<T>(T type) where T : class => (FlowControlOperateImp)Proxy.
            NewProxyInstance(type.GetType(), this);

        public object Invoke(object @object, string method, object[] parameters)
        {
            var type = @object.GetType();
            // The method is found by name alone: no public method of that name gives a null
            // result, and overloads of that name make `GetMethod` throw.
            var retObj = type.GetMethod(method)?.Invoke(@object, parameters);
            return AfterInvoke(method, parameters, retObj);
        }

        /// <summary>
        /// 下发后的动作
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="retObj"></param>
        /// <returns></returns>
        private static object AfterInvoke(string method, object[] parameters, object retObj)
        {
            // The data is expected as the second argument, matching `Operate(_config, data)`; any
            // call without a `DataEventArgs` there returns its result unchanged.
            var input = parameters[1] as DataEventArgs;
            if (input == null)
                return retObj;
            try
            {
                if (!method.Equals("Operate")) return retObj;
                // `Convert.ToBoolean(null)` is false, so a null result from a missing method also
                // stops here.
                if (!Convert.ToBoolean(retObj)) return retObj;

                if (Convert.ToBoolean(retObj))
                {
                    //任务下发成功
                    logger.LogInformation("任务Local:{0} -> RouteID:{1},RouteStepID:{2},RouteStep:{3},下发成功!", 
                        input.Task.OriginLocalName, input.Task.RouteId, input.Task.RouteStepId,input.Task.RouteStep);
                    // Steps run in this order inside one try; if one throws, the later ones are
                    // skipped and the exception is only logged.
                    UpdateStateInEquipment(input);
                    ChangeMainElement(input);
                    MakeMotorChangeZero(input);
                    UpdateRoute(input);
                    NotExistTask(input);
                }

                return retObj;
            }
            catch (Exception ex)
            {
                // The original result is still returned, so a failing follow-up step does not
                // change what the caller sees.
                logger.LogError(ex.ToString());
                return retObj;
            }
        }

        /// <summary>
        /// 更新Route表或Route步骤表
        /// </summary>
        /// <param name="data"></param>
        private static void UpdateRoute(DataEventArgs data)
        {
            // The match is case-sensitive and exact; any other value, including null, updates
            // nothing.
            switch (data.Task.RouteUpdateType)
            {
                case "Single":
                    DataCentre.UpdateRouteStep(data.Task);
                    break;
                case "ALL":
                    DataCentre.UpdateStepToTask(data.Task);
                    break;
            }
        }

        /// <summary>
        /// 发布页面需要变化的描述 
        /// </summary>
        /// <param name="data"></param>
        private static void ChangeMainElement(DataEventArgs data)
        {
            // `Replace` removes every "A" from the name, e.g. "A12" becomes "12". The switch below
            // picks the element type from route type, route id, step id and task type, and the
            // first matching arm wins. For example, ("SY", 7, 8, "补杯") gives "TtS", while ("SY",
            // 7, 8, "水样") gives "IS".
            var warnToAnyTaskSend = new Dictionary<string, string>()
            {
                { "localName",data.Task.OriginLocalName.Replace("A",string.Empty)},
                { "to",data.Task.To },
                { "from",data.Task.From },
                { "level",data.Task.SampleConcentration },
            };

            (string, string) type = (data.Task.RouteType, data.Task.RouteId, data.Task.RouteStepId, data.Task.TaskType) switch
            {
                ("SY", 2, 8, "水样" or "空白" or "补杯") => ("type", "IC"),
                ("SY", 7, 6, "水样" or "空白" or "补杯") => ("type", "OC"),
                ("SY", 7, 8, "水样" or "空白") => ("type", "IS"),
                ("SY", 7, 8, "补杯") => ("type", "TtS"),
                ("SY", 8, 8, "水样" or "空白") => ("type", "OS"),
                ("SY", 10, 8, "水样" or "空白" or "补杯") => ("type", "IT"),
                ("SY", 11, 6, "水样" or "空白" or "补杯") => ("type", "OT"),
                ("SY", 11, 8, "水样" or "空白" or "补杯") => ("type", "TtS"),
                ("BD", 2, 8, "标定") => ("type", "IC"),
                ("BD", 5, 6, "标定") => ("type", "OC"),
                ("BD", 5, 8, "标定") => ("type", "IS"),
                ("BD", 6, 8, "标定") => ("type", "OS"),
                ("BD", 8, 8, "标定") => ("type", "IT"),
                ("BD", 9, 6, "标定") => ("type", "OT"),
                ("BD", 9, 8, "标定") => ("type", "TtS"),
                ("Wash", 1, 8, "润洗" or "清洗") => ("type", "IC"),
                ("Wash", 4, 6, "润洗" or "清洗") => ("type", "OC"),
                ("Wash", 4, 8, "润洗" or "清洗") => ("type", "IT"),
                ("Wash", 5, 6, "润洗" or "清洗") => ("type", "OT"),
                _ => (null, null)
            };
            var (key, value) = type;

            // Only a matched combination adds "type", so the page message is sent only for listed
            // steps.
            if (key != null) warnToAnyTaskSend.Add(key, value);

            if (warnToAnyTaskSend.ContainsKey("type"))
                Messager.Send("changeElement", warnToAnyTaskSend);
        }

        /// <summary>
        /// 启动设备程序后的点位变化
        /// </summary>
        /// <param name="data"></param>
        private static void UpdateStateInEquipment(DataEventArgs data)
        {
            // A tuple such as ("SY", 8, 8) matches, but ("SY", 8, 6) does not. A match marks the
            // task's `From` area point.
            switch (new ValueTuple<string, int, int>(data.Task.RouteType, data.Task.RouteId, data.Task.RouteStepId))
            {
                case ("SY", 7 or 8 or 11, 8):
                case ("BD", 5 or 6 or 9, 8):
                case ("Wash", 5, 8):
                case ("Wash", 4, 19):
                    DataCentre.UpdateAreaPointState(data.Task.From);
                    break;
            }
        }

        /// <summary>
        /// 任务取消或暂停后 - 继续进行的操作
        /// </summary>
        /// <param name="data"></param>
        private static void NotExistTask(DataEventArgs data)
        {
            // These are the last steps of the SY, BD and Wash routes.
            switch (new ValueTuple<string, int, int>(data.Task.RouteType, data.Task.RouteId, data.Task.RouteStepId))
            {
                case ("SY", 11, 8):
                case ("BD", 9, 8):
                case ("Wash", 5, 8):
                    // With no task doing or new left, the run is over. Screenshot and result
                    // export follow only for non-Wash routes.
                    if (!data.DataManager.GetTaskIsDoingOrNew())
                    {
                        Messager.Send("TaskOver");

                        if (data.Task.RouteType != "Wash")
                        {
                            Messager.Send("ScreenShot");
                            Messager.Send("ExportResultWord", data.Task.WaveKey);
                        }
                    }
                    // This check runs whether or not other tasks remain. It sends "BD" with the
                    // wave key when `GetEquipmentTasksBD` returns false.
                    if (data.Task.RouteType == "BD")
                        if (!data.DataManager.GetEquipmentTasksBD(data.Task.WaveKey))
                            Messager.Send("BD", data.Task.WaveKey);
                    break;
            }
        }


        /// <summary>
        /// 步骤点下发设备程序后将相关点位下发都置为0
        /// </summary>
        /// <param name="data"></param>
        private static void MakeMotorChangeZero(DataEventArgs data)
        {
            try
            {
                // The motor is chosen by step id only, whatever the route type. Steps 6 and 8
                // reset MotorZ, steps 10 and 29 reset MotorT, and other steps change nothing.
                var motorName = data.Task.RouteStepId switch
                {
                    6 or 8 => "MotorZ",
                    10 or 29 => "MotorT",
                    _ => null
                };

                if (!string.IsNullOrWhiteSpace(motorName))
                {
                    DataCentre.UpdateMotorPoint(motorName);
                }
            }
            catch (Exception e)
            {
                // Only the message is carried into the new exception, which `AfterInvoke` catches
                // and logs.
                throw new Exception(e.Message);
            }
        }
    }
}
