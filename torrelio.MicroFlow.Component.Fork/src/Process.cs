/*
 * Implements a pass-through workflow component whose Execute gives the bag a new output process
 * carrying the input process's document unchanged.
 */
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;

namespace torrelio.MicroFlow.Component.Fork
{
    public class Process : IComponent
    {
        public string GetComponentName()
        {
            return ("FORK");
        }

        public string GetComponentSample()
        {
            return "Fork não necessita de configurações. É utilizado para dividir uma entrada em mais sáidas no workflow. O valor de entrada, será o mesmo de saída.";
        }

        public void Execute (ComponentBag bag)
        {
            // Creating a new process instead of reusing InputProcess means only Document carries
            // over; other output fields keep the new object's defaults.
            bag.OutputProcess = new MicroFlowProcess();
            bag.OutputProcess.Document = bag.InputProcess.Document;
        }
    }
}
