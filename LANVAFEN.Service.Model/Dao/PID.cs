/*
 * Maps the pid table of PID parameters per type and sets how they show in a grid. TypeName is
 * hidden, Description is a read-only label, and the four gains are editable columns of equal
 * width.
 */
using Panuon.UI.Silver.Core;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// PID参数表
    /// </summary>
    [Table("pid")]
    public class PID
    {
        [Key]
        [IgnoreColumn]
        [ReadOnlyColumn]
        [ColumnWidth("1*")]
        [DisplayName("编号")]
        public int SerialKey { get; set; }

        [IgnoreColumn]
        public string TypeName { get; set; }

        [ReadOnlyColumn]
        [ColumnWidth("1*")]
        [DisplayName("类型")]
        public string Description { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("比例")]
        public double Ratio { get; set; }

        /// <summary>
        /// Integral and Differential are ints while Ratio and IntegralDeafult are doubles, so only
        /// the latter two can hold fractions.
        /// </summary>
        [ColumnWidth("1*")]
        [DisplayName("积分")]
        public int Integral { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("微分")]
        public int Differential { get; set; }

        [ColumnWidth("1*")]
        [DisplayName("积分默认值")]
        public double IntegralDeafult { get; set; }
    }
}
