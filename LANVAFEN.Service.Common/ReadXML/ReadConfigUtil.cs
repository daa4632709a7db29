/*
 * Loads an XML configuration document once and exposes its settings as properties that re-read the
 * tree on every access. Plain values go through Text, Number and Flag, and lists map child
 * elements' attributes into new model objects. Nothing is cached, so each list property returns
 * fresh objects and repeats the traversal.
 */
using LANVAFEN.Service.Model.Control;
using LANVAFEN.Service.Model.XmlModules;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace LANVAFEN.Service.Common.ReadXML
{
    /// <summary>
    /// 读取XML配置文件
    /// </summary>
    public class ReadConfigUtil
    {
        private readonly XElement _root;

        public ReadConfigUtil(string path)
        {
            _root = XDocument.Load(path).Root;
        }

        #region 数据库及流程
        public string ConnStr => Text("ConnStr");

        /// <summary>
        /// A missing Responsibilities element throws NullReferenceException; a missing attribute
        /// gives a null string.
        /// </summary>
        public List<FlowControlProxyArg> GetResponsibility => _root.Element("Responsibilities").Elements()
            .Select(item => new FlowControlProxyArg { Name = (string)item.Attribute("Name"), Flow = (string)item.Attribute("Flow"), Proxy = (string)item.Attribute("Proxy") }).ToList();
        #endregion

        #region 电机及液体
        /// <summary>
        /// 每次调用返回新的对象
        /// </summary>
        public List<MotorSpeed> GetSpeed => _root.Element("Speeds").Elements()
            .Select(item => new MotorSpeed
            {
                NodeId = (string)item.Attribute("NodeId"),
                NodeName = (string)item.Attribute("NodeName"),
                Speed = (int)item.Attribute("Speed"),
                AcSpeed = (int)item.Attribute("AcSpeed"),
                DeSpeed = (int)item.Attribute("DeSpeed"),
                Description = (string)item.Attribute("Description"),
            }).ToList();

        /// <summary>
        /// The (double) and (int) attribute casts parse invariant XML number text and, unlike the
        /// (string) casts, throw when the attribute is missing.
        /// </summary>
        public List<DropAmount> DropOnceAmounts => _root.Element("DropOnceAmounts").Elements()
            .Select(item => new DropAmount
            {
                Name = (string)item.Attribute("Name"),
                Description = (string)item.Attribute("Description"),
                LowValue = (double)item.Attribute("LowValue"),
                HighValue = (double)item.Attribute("HighValue"),
            }).ToList();

        /// <summary>
        /// First throws InvalidOperationException when no element has that Name, and a missing
        /// Distance attribute throws on the long cast.
        /// </summary>
        public long GetPositionDistance(string name) => (long)_root.Element("PositionDistances").Elements().First(item => (string)item.Attribute("Name") == name).Attribute("Distance");
        #endregion

        #region 其他设置
        public string LogiCamera1 => Text("LogiCamera1");
        public string LogiCamera2 => Text("LogiCamera2");
        public double CoolingPipeWatingTime => Number("CoolingPipeWatingTime");
        public double AddWaterTemperature => Number("AddWaterTemperature");
        public double PreheatTemperature => Number("PreheatTemperature");
        public bool ManiGrabFeedBack => Flag("ManiGrabFeedBack");
        public bool SpeedWrite => Flag("SpeedWrite");
        public bool ExportTypeByWord => Flag("ExportTypeByWord");
        public bool ExportTypeByExcel => Flag("ExportTypeByExcel");
        public bool TaskRunning => Flag("TaskRunning");
        public string ResultWordFilePath => Text("ResultWordFilePath");
        public string TemplateFilePath => Text("TemplateFilePath");
        #endregion

        /// <summary>
        /// A missing element gives null, and Number and Flag then throw; Trim allows whitespace
        /// around values.
        /// </summary>
        private string Text(string name) => _root.Element(name)?.Value.Trim();
        /// <summary>
        /// With the invariant culture, a dot is always the decimal separator, as in "0.5", whatever
        /// the machine's locale.
        /// </summary>
        private double Number(string name) => double.Parse(Text(name), CultureInfo.InvariantCulture);
        /// <summary>
        /// bool.Parse accepts true or false in any letter case and nothing else.
        /// </summary>
        private bool Flag(string name) => bool.Parse(Text(name));
    }
}
