/*
 * Contract for a named worker that can be started, stopped and executed, and that reports its
 * ThreadState.
 */
using System.Threading;

namespace lorlaTra.Client.Interface.Model.Thread
{
    public interface IThreadProcess
    {
        string GetName();
        void Start();
        void Stop();
        ThreadState CheckState();
        void Execute();
    }
}
