/*
 * Workflow component that restarts the application's endpoint threads on execution. Execute reads
 * the bag's component data as XML into the empty model, then calls the static ApplicationManager
 * restart. It then logs at debug level and sets a new output process whose document holds a
 * confirmation text. Any exception along the way is stored on the bag instead of propagating.
 */
using torrelio.MicroFlow.Core.Manager;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using System;
using System.Diagnostics.CodeAnalysis;
using torrelio.MicroFlow.Util;
using torrelio.MicroFlow.Component.RestartEndpointsThreads.Model;

namespace torrelio.MicroFlow.Component.RestartEndpointsThreads
{
    public class Process: IComponent
    {
        [ExcludeFromCodeCoverage]
        public string GetComponentName()
        {
            return "RESTARTENDPOINTSTHREADS";
        }

        [ExcludeFromCodeCoverage]
        public string GetComponentSample()
        {
            return "<RestartEndpointsThreadsVO></RestartEndpointsThreadsVO>";
        }

		public void Execute(ComponentBag bag)
		{
			try
            {
                XmlHelper.XmlDeserialize<RestartEndpointsThreadsVO>(bag.ComponentConfig.ComponentData.ToString());

                ApplicationManager.RestartEndpointsThreads();

                bag.LogHelper.Debug("{0} Threads dos Endpoinsts reiniciadas com sucesso.", bag.DefaultLogMessage);

                bag.OutputProcess = new MicroFlowProcess();
                bag.OutputProcess.Document = "Threads dos Endpoinsts reiniciadas com sucesso";
            }
            catch (Exception ex)
            {
                // Errors reach the caller only through the bag, so callers must check HasErrors
                // rather than catching.
                bag.HasErrors = true;
                bag.Exception = ex;
            }
		}
    }
}
