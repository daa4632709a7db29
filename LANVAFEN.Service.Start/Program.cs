/*
 * Runs the service as a console host. It loads the XML configuration, initializes shared data and
 * opens the device connection. It then registers console printers for interface messages plus an
 * export handler, starts the timer and parks the main thread.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Common.UserDelegate;
using LANVAFEN.Service.Control;
using LANVAFEN.Service.Control.ServiceController;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;

namespace LANVAFEN.Service.Start
{
    /// <summary>
    /// 启动服务：读取配置，初始化数据，打开设备，启动定时器，并打印发给界面的消息
    /// </summary>
    public static class Program
    {
        private static readonly string[] MessageKeys =
        {
            "changeElement", "SampleResult", "TaskOver", "ScreenShot", "ExportResultWord", "BD", "getCupError",
            "clearCycleProcess", "ringRadius", "DropValue", "DropEnd", "DropEndWindows", "ChangeTemperature"
        };

        public static void Main(string[] args)
        {
            // A first argument replaces the default LANVAFEN.config.xml beside the executable.
            var config = new ReadConfigUtil(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LANVAFEN.config.xml"));
            DataCentre.InitBaseData(config, out int cameraNum);
            Console.WriteLine($"相机数量：{cameraNum}");
            var mainController = new MainController(config);
            // Result blocks until the connection attempt finishes; a false outcome is printed and
            // startup continues.
            var (name, success) = mainController.ClientOpen().Result;
            Console.WriteLine($"设备 {name} 连接：{success}");

            foreach (var key in MessageKeys)
                Messager.Register(key, value => Console.WriteLine($"[{key}] {Describe(value)}"));
            // ExportResultWord now has two receivers: the printer registered above runs first,
            // then this export.
            Messager.Register("ExportResultWord", value =>
            {
                try
                {
                    Console.WriteLine($"[ExportResultWord] 导出：{mainController.ConvertWordAsync((string)value).Result}");
                }
                catch (Exception ex)
                {
                    // Result wraps failures in AggregateException, so GetBaseException reaches the
                    // cause. Catching here keeps the failure out of Messager.Send.
                    Console.WriteLine($"[ExportResultWord] 导出失败：{ex.GetBaseException().Message}");
                }
            });

            DataCentre.GetTimer.Start();
            // The main thread sleeps forever so that the process stays alive.
            Thread.Sleep(Timeout.Infinite);
        }

        private static string Describe(object value)
        {
            switch (value)
            {
                case null: return string.Empty;
                case string text: return text;
                // string is matched before IEnumerable, and IDictionary before IEnumerable, since
                // both are also enumerable. A dictionary a→1, b→[2,3] prints "a=1, b=2 3".
                case IDictionary dictionary: return string.Join(", ", dictionary.Keys.Cast<object>().Select(key => $"{key}={Describe(dictionary[key])}"));
                case IEnumerable list: return string.Join(" ", list.Cast<object>().Select(Describe));
                default: return value.ToString();
            }
        }
    }
}
