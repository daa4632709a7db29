namespace LANVAFEN.Service.Model.WorkFlowModules
{
    /// <summary>
    /// Maps a named step to the position point it refers to.
    /// </summary>
    public class WorkFlowStepArg
    {
        /// <summary>
        /// 指定位置名称
        /// </summary>
        public string StepName { get; set; }

        /// <summary>
        /// 位置点
        /// </summary>
        public string Point { get; set; }
    }
}
