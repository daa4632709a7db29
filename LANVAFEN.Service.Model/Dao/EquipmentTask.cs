/*
 * Describes one equipment task stored in table equipment_task: where it came from and is going,
 * its route and step, dosing and sample amounts, options and state. A new instance is stamped with
 * the local creation time and starts in the New state. ToString flattens most fields into one
 * comma-separated key:value line, with some keys spelled differently from the property names.
 */
using LANVAFEN.Service.Model.Enums;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 设备任务
    /// </summary>
    [Table("equipment_task")]
    public class EquipmentTask
    {
        /// <summary>
        /// 自增键
        /// </summary>
        [Key]
        public int SerialKey { get; set; }

        /// <summary>
        /// 装箱单号
        /// </summary>
        public string WaveKey { get; set; }

        /// <summary>
        /// 任务来源
        /// </summary>
        public string OriginLocalName { get; set; }

        /// <summary>
        /// 进站时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 任务状态
        /// </summary>
        public TaskState Status { get; set; }

        /// <summary>
        /// 起始位置
        /// </summary>
        public string From { get; set; }

        /// <summary>
        /// 目标位置
        /// </summary>
        public string To { get; set; }

        /// <summary>
        /// 替代属性
        /// </summary>
        public string Target { get; set; }

        /// <summary>
        /// 加液量
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 结果值 选项式任务使用此字段记录选项
        /// </summary>
        public double Result { get; set; }

        /// <summary>
        /// 是否检验
        /// </summary>
        public bool CalibrationEnable { get; set; }

        /// <summary>
        /// 流路ID
        /// </summary>
        public int RouteId { get; set; }

        /// <summary>
        /// 流路步骤ID
        /// </summary>
        public int RouteStepId { get; set; }

        /// <summary>
        /// 步骤更新范围 Single/ALL
        /// </summary>
        public string RouteUpdateType { get; set; }

        /// <summary>
        /// 优先级
        /// </summary>
        public int Priority { get; set; }

        /// <summary>
        /// 样品浓度 Low/High
        /// </summary>
        public string SampleConcentration { get; set; }

        /// <summary>
        /// 硫酸汞体积
        /// </summary>
        public double HgSO4Volume { get; set; }

        /// <summary>
        /// 流路步骤[手动系统使用此字段判断当前执行到第几步了]
        /// </summary>
        public string RouteStep { get; set; }

        /// <summary>
        /// 任务生命周期记录记录
        /// </summary>
        public string Record { get; set; }

        /// <summary>
        /// 流路类型。每个Route条目独占一个。NormalRoute,DiminishingRoute,NeutralizationOil,AnalysisOil
        /// </summary>
        public string RouteType { get; set; }

        /// <summary>
        /// 任务类型。NormalTask,DiminishingTask,NeutralizationOil,AnalysisOil
        /// </summary>
        public string TaskType { get; set; }

        /// <summary>
        /// 任务属性。酸,碱性
        /// </summary>
        public AcidBase AcidBaseProp { get; set; }

        /// <summary>
        /// 该条流路的值。RouteType是ByName的值，指明Amount的含义
        /// </summary>
        public string TaskDetailName { get; set; }

        /// <summary>
        /// 样品体积
        /// </summary>
        public double GetSampleVolume { get; set; }

        /// <summary>
        /// 样品倍数
        /// </summary>
        public double GetSampleMultiple { get; set; }

        /// <summary>
        /// 快速判断TAN
        /// </summary>
        public bool QuickTitration { get; set; }

        /// <summary>
        /// 预留字段
        /// </summary>
        public string Udf1 { get; set; }

        /// <summary>
        /// 预留字段
        /// </summary>
        public string Udf2 { get; set; }

        /// <summary>
        /// 预留字段
        /// </summary>
        public string Udf3 { get; set; }

        /// <summary>
        /// Defaults set here are overwritten by any object initializer or later assignment, since
        /// those run after the constructor.
        /// </summary>
        public EquipmentTask() 
        {
            // Local time, not UTC, taken when the object is built rather than when it is saved.
            CreateTime = DateTime.Now;
            // Every task starts as New unless a caller changes it.
            Status = TaskState.New;
        }

        /// <summary>
        /// Builds a line such as "SerialKey:5,WaveKey:W1,...,Udf3:x"; null strings come out empty,
        /// and RouteStepId, RouteUpdateType, Priority, SampleConcentration, HgSO4Volume and
        /// AcidBaseProp are not written.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append($"SerialKey:{SerialKey},");
            builder.Append($"WaveKey:{WaveKey},");
            builder.Append($"OriginLocalName:{OriginLocalName},");
            // Formatted with the current culture, so the text depends on the machine's settings.
            builder.Append($"CreateTime:{CreateTime},");
            // Cast to int, so the state appears as its number, for example 0 rather than its name.
            builder.Append($"Status:{(int)Status},");
            builder.Append($"From:{From},");
            builder.Append($"To:{To},");
            builder.Append($"Target:{Target},");
            builder.Append($"Amount:{Amount},");
            builder.Append($"Result:{Result},");
            builder.Append($"CalibrationEnable:{CalibrationEnable},");
            // Key is spelled RouteID here, unlike the property RouteId.
            builder.Append($"RouteID:{RouteId},");
            builder.Append($"RouteStep:{RouteStep},");
            builder.Append($"Record:{Record},");
            builder.Append($"RouteType:{RouteType},");
            builder.Append($"TaskType:{TaskType},");
            builder.Append($"TaskDetailName:{TaskDetailName},");
            // Key SampleQuality carries the value of GetSampleVolume.
            builder.Append($"SampleQuality:{GetSampleVolume},");
            builder.Append($"SampleMultiple:{GetSampleMultiple},");
            // Key QuicklyTitration carries the value of QuickTitration.
            builder.Append($"QuicklyTitration:{QuickTitration},");
            builder.Append($"Udf1:{Udf1},");
            builder.Append($"Udf2:{Udf2},");
            // The final pair has no trailing comma, so the line never ends with a separator.
            builder.Append($"Udf3:{Udf3}");
            return builder.ToString();
        }
    }
}
