/*
 * Recovery contract that receives an AutoResetEvent, the failure's ExceptionDetailsVO and an
 * untyped data object.
 */
using lorlaTra.Client.Interface.Model.Exceptions;
using System.Threading;

namespace lorlaTra.Client.Interface.Interfaces.Failures
{
    public interface IFailure
    {
        void ProcessRecovery(AutoResetEvent autoResetEvent, ExceptionDetailsVO exceptionDetails, object data);
    }
}
