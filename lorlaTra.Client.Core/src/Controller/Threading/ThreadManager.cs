/*
 * Owns one ActionManagerProcess and one FailureProcess for a single action manager and runs each
 * on its own named thread. Start must be called once with the action manager. The timestamp
 * getters expose each process's LastExecution, and Stop only clears both IsExecuting flags without
 * waiting for the threads to end.
 */
using lorlaTra.Client.Core.Controller.Logger;
using lorlaTra.Client.Core.Controller.Threading.Processes;
using lorlaTra.Client.Core.Util;
using lorlaTra.Client.Interface.Exceptions;
using lorlaTra.Client.Interface.Interfaces;
using lorlaTra.Client.Interface.Interfaces.Processes;
using lorlaTra.Client.Interface.Model.XmlConfiguration;
using lorlaTra.Client.ProcessInterface;
using torrelio.Heartbeat;
using System;
using System.Threading;

namespace lorlaTra.Client.Core.Controller.Threading
{
    public class ThreadManager
    {
        public ActionManager CurrentActionManager
        {
            get; set;
        }

        public ActionManagerProcess _actionManagerProcess;
        public FailureProcess _failureProcess;

        public Thread _threadActionManager;
        public Thread _threadFailures;


        public ThreadManager()
        {
            _actionManagerProcess = new ActionManagerProcess();
            _failureProcess = new FailureProcess();
        }

        public void Start(ActionManager actionManager)
        {
            CurrentActionManager = actionManager;

            CreateThreadMainProcess(actionManager);
            CreateThreadFailureProcess(actionManager);
        }

        private void CreateThreadMainProcess(ActionManager actionManager)
        {
            _threadActionManager = new Thread(_actionManagerProcess.Process);
            _threadActionManager.Name = actionManager.Name;
            // The action manager is wrapped in an object array because both Process methods read
            // it as element 0 of an object[]; the thread is named after the action manager.
            _threadActionManager.Start(new object[] { actionManager });
        }

        private void CreateThreadFailureProcess(ActionManager actionManager)
        {
            _threadFailures = new Thread(_failureProcess.Process);
            // The FAI - prefix tells the recovery thread apart from the main thread of the same
            // action manager.
            _threadFailures.Name = "FAI - " + actionManager.Name;
            _threadFailures.Start(new object[] { actionManager });
        }

        public DateTime GetProcessLastExecution()
        {
            return _actionManagerProcess.LastExecution;
        }

        public DateTime GetFailureProcessLastExecution()
        {
            return _failureProcess.LastExecution;
        }

        public void Stop()
        {
            _actionManagerProcess.IsExecuting = false;
            _failureProcess.IsExecuting = false;
        }
    }
}
