/*
 * A link in a handler chain. `SetNextFlow` returns the handler it links, so calls can be chained,
 * and `OperateHandle` receives each task's data.
 */
using LANVAFEN.Service.Control.Modules;

namespace LANVAFEN.Service.Control.Interface
{
    public abstract class TaskFlowImp
    {
        public string ProxyName { get; set; }
        public TaskFlowImp NextFlow;

        public TaskFlowImp SetNextFlow(TaskFlowImp flow)
        {
            NextFlow = flow;
            return NextFlow;
        }

        public abstract void OperateHandle(DataEventArgs data);
    }
}
