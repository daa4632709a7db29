/*
 * Maps rows of table execute_time, each a named time value edited in a grid.
 */
using Panuon.UI.Silver.Core;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.CRUDModules
{
    /// <summary>
    /// 执行时间表
    /// </summary>
    [Table("execute_time")]
    public class ExecuteTime
    {
        /// <summary>
        /// 自增索引
        /// </summary>
        [Key, IgnoreColumn]
        public int SerialKey { get; set; }

        /// <summary>
        /// 类型名
        /// </summary>
        [IgnoreColumn]
        public string TypeName { get; set; }

        /// <summary>
        /// Shown to the user but read-only; TypeName, hidden from the grid, is the field that
        /// identifies the row.
        /// </summary>
        [ColumnWidth("1*"), DisplayName("类型名称"), ReadOnlyColumn]
        public string Description { get; set; }

        /// <summary>
        /// The only field the grid lets the user edit.
        /// </summary>
        [ColumnWidth("1*"), DisplayName("时间值")]
        public double Value { get; set; }
    }
}
