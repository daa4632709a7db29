/*
 * Holds one named dosing amount with low- and high-concentration values, shown as a grid row.
 */
using Panuon.UI.Silver.Core;
using System.ComponentModel;

namespace LANVAFEN.Service.Model.XmlModules
{
    /// <summary>
    /// 加液量
    /// </summary>
    public class DropAmount
    {
        /// <summary>
        /// Hidden from the grid, so the user identifies the row by Description.
        /// </summary>
        [ColumnWidth("1*"), DisplayName("名称"), IgnoreColumn]
        public string Name { get; set; }

        [ColumnWidth("1*"), DisplayName("描述"), ReadOnlyColumn]
        public string Description { get; set; }

        /// <summary>
        /// Only the two concentration values are editable.
        /// </summary>
        [ColumnWidth("1*"), DisplayName("低浓度")]
        public double LowValue { get; set; }

        [ColumnWidth("1*"), DisplayName("高浓度")]
        public double HighValue { get; set; }
    }
}
