/*
 * Supplies the write-task object for an operation key, creating it on first request and returning
 * the same instance on later requests. Every writer it builds shares the configuration and flow
 * controller passed to its constructor. Any failure is logged and reported as null rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using LANVAFEN.Service.Common.Logging;
using LANVAFEN.Service.Common.ReadXML;
using Microsoft.Extensions.Logging;
using LANVAFEN.Service.Control.ControlProxy;
using LANVAFEN.Service.Control.Interface;

namespace LANVAFEN.Service.Control.TimerControl.WriteTaskToEquipment
{
    public class WriteTaskFactory
    {
        private static readonly ILogger logger = LogFactory.BuildLogger(typeof(WriteTaskFactory));

        private readonly ReadConfigUtil _config;
        private readonly FlowContent _operateController;
        private readonly Dictionary<string, WriteTaskToEquipmentImp> _writeTasks;

        public WriteTaskFactory(ReadConfigUtil configUtil,FlowContent operateController)
        {
            _config = configUtil;
            _operateController = operateController;
            _writeTasks = new Dictionary<string, WriteTaskToEquipmentImp>();
        }

        /// <summary>
        /// Each key builds its writer once and reuses it afterwards; the cache is a plain
        /// Dictionary with no locking.
        /// </summary>
        public WriteTaskToEquipmentImp Get(string opKey)
        {
            try
            {
                // A null key makes TryGetValue throw, and the catch below turns that into a null
                // result as well.
                if (_writeTasks.TryGetValue(opKey, out var input)) return input;

                // An unrecognised key throws, and the catch below turns it into a logged error and
                // a null result. Nothing is cached, so the same key fails again on every call.
                WriteTaskToEquipmentImp writeTask = opKey switch
                {
                    "Sample" => new SampleWriteTask(_config, _operateController),
                    "Calibration" => new CalibrationWriteTask(_config, _operateController),
                    "Wash" => new WashWriteTask(_config, _operateController),
                    "SinglePoint" => new SinglePointWriteTask(_config,_operateController),
                    _ => throw new ArgumentNullException(opKey)
                };

                _writeTasks.Add(opKey, writeTask);
                return writeTask;
            }
            catch (Exception ex)
            {
                logger.LogError(ex.ToString());
                // Callers must check for null before using the returned writer.
                return null;
            }
        }
    }
}
