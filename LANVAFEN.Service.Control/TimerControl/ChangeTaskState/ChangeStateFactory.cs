/*
 * Hands out one ChangeTaskStateImp per operation key, creating it with the shared config on first
 * request. It caches each instance in a ConcurrentDictionary so later calls return the same
 * object. Only "Sample", "Calibration" and "Wash" are recognised.
 */
using System;
using System.Collections.Concurrent;
using LANVAFEN.Service.Common.Logging;
using LANVAFEN.Service.Common.ReadXML;
using Microsoft.Extensions.Logging;
using LANVAFEN.Service.Control.Interface;


namespace LANVAFEN.Service.Control.TimerControl.ChangeTaskState
{
    public class ChangeStateFactory
    {
        private static readonly ILogger logger = LogFactory.BuildLogger(typeof(ChangeStateFactory));
        private readonly ReadConfigUtil _config;
        private readonly ConcurrentDictionary<string, ChangeTaskStateImp> _writeTasks = new ConcurrentDictionary<string, ChangeTaskStateImp>();

        public ChangeStateFactory(ReadConfigUtil config)
        {
            _config = config;
        }
        public ChangeTaskStateImp Get(string opKey)
        {
            try
            {
                if (_writeTasks.TryGetValue(opKey, out var ps))
                    return ps;
                ChangeTaskStateImp newTask;
                switch (opKey)
                {
                    case "Sample":
                        newTask =  new SampleChangeState(_config);
                        break;
                    case "Calibration":
                        newTask = new CalibrationChangeState(_config);
                        break;
                    case "Wash":
                        newTask = new WashChangeState(_config);
                        break;
                    default:
                        // An unknown key throws here; like a null key, which TryGetValue rejects,
                        // it is caught below, logged and turned into a null result, so callers
                        // must handle null.
                        throw new ArgumentNullException();
                }
                // If another thread added the key first, TryAdd keeps that entry while this call
                // still returns its own new instance.
                _writeTasks.TryAdd(opKey, newTask);
                return newTask;

            }
            catch (Exception e)
            {
                logger.LogError(e.ToString());
                return null;
            }
        }
    }
}
