/*
 * Names a working position together with the list of custom move steps to run for it.
 */
using System.Collections.Generic;

namespace LANVAFEN.Service.Model.WorkFlowModules
{
    public class WorkFlowEventArgs
    {
        /// <summary>
        /// 工作位置
        /// </summary>
        public string Position { get; set; }

        /// <summary>
        /// 自定义移动步骤
        /// </summary>
        public List<CustomMoveStep> MoveSteps { get; set; }

        /// <summary>
        /// Keeps the passed list itself rather than a copy, so later changes to that list show
        /// through here.
        /// </summary>
        public WorkFlowEventArgs(string position, List<CustomMoveStep> steps)
        {
            Position = position;
            MoveSteps = steps;
        }
    }
}
