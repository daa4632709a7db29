/*
 * Row of step keyed by RouteStepId, holding the step name and an UpdateRange string that its
 * comment limits to Single or ALL.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 步骤
    /// </summary>
    [Table("step")]
    public class Step
    {
        [Key]
        public int RouteStepId { get; set; }

        public string RouteStepName { get; set; }

        /// <summary>
        /// Single/ALL
        /// </summary>
        public string UpdateRange { get; set; }
    }
}
