/*
 * Builds one console logger factory for the process, writing single-line entries stamped with
 * hours, minutes and seconds. BuildLogger names each logger after the given type.
 */
using Microsoft.Extensions.Logging;
using System;

namespace LANVAFEN.Service.Common.Logging
{
    /// <summary>
    /// 日志工厂，输出到控制台
    /// </summary>
    public static class LogFactory
    {
        private static readonly ILoggerFactory Factory = LoggerFactory.Create(builder => builder.AddSimpleConsole(options =>
        {
            options.SingleLine = true;
            options.TimestampFormat = "HH:mm:ss ";
        }));

        public static Func<Type, ILogger> BuildLogger { get; } = type => Factory.CreateLogger(type);
    }
}
