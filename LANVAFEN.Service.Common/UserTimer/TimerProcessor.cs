/*
 * Runs every OnTimer handler in turn on a named background thread, then sleeps for the interval
 * and repeats. Passes never overlap, so a slow handler delays the next pass.
 */
using LANVAFEN.Service.Common.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;

namespace LANVAFEN.Service.Common.UserTimer
{
    /// <summary>
    /// 定时处理器：在自己的线程上逐次执行，一次执行完成后才开始下一次
    /// </summary>
    public class TimerProcessor
    {
        private static readonly ILogger logger = LogFactory.BuildLogger(typeof(TimerProcessor));
        private readonly string _name;
        private readonly int _interval;

        public event Action OnTimer;

        public TimerProcessor(string name, int interval)
        {
            _name = name;
            _interval = interval;
        }

        public void Start()
        {
            new Thread(Run) { IsBackground = true, Name = _name }.Start();
        }

        private void Run()
        {
            while (true)
            {
                // Handlers run one by one, so a failing one is logged and the rest still run.
                foreach (Action handler in OnTimer?.GetInvocationList() ?? new Delegate[0])
                {
                    try
                    {
                        handler();
                    }
                    catch (Exception ex)
                    {
                        logger.LogError($"{_name}: {ex}");
                    }
                }
                // The interval counts from the end of a pass: 300 ms of handlers with a 1000 ms
                // interval repeats every 1.3 s.
                Thread.Sleep(_interval);
            }
        }
    }
}
