/*
 * Links a named step to the step that follows it.
 */
namespace LANVAFEN.Service.Model.WorkFlowModules
{
    public class CustomMoveStep
    {
        public string CurrentStep { get; set; }

        public string NextStep { get; set; }

        /// <summary>
        /// NextStep stays null until a caller sets it.
        /// </summary>
        public CustomMoveStep(string stepName)
        {
            CurrentStep = stepName;
        }
    }
}
