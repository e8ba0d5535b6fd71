/*
 * Base class for failure handlers. Subclasses supply ProcessRecovery, and the two shared methods
 * record a failure as one semicolon-separated line in a <Guid>.ERR file. WriteSignalConnector
 * writes into the transfer directory held by ConnectorApplicationManager. WriteSignalAgent writes
 * into a Transfer folder beside the folder holding the executing assembly. Both build the same
 * line and skip the same two exception types.
 */
namespace lorlaTra.Client.Core.Controller.Failures
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using lorlaTra.Client.Interface.Interfaces.Failures;
    using lorlaTra.Client.Interface.Model.Exceptions;

    public abstract class FailureManager : IFailure
    {
        /// <summary>
        /// Implementations receive the event to signal when recovery ends;
        /// ConfigurationFileFailureProcess, for one, does the work on its own thread and calls Set
        /// on success.
        /// </summary>
        public abstract void ProcessRecovery( System.Threading.AutoResetEvent autoResetEvent , ExceptionDetailsVO exceptionDetails , object data );

        /// <summary>
        /// Unknown and LorlaTra exceptions never produce a signal file.
        /// </summary>
        public void WriteSignalConnector(ExceptionDetailsVO exceptionDetails)
        {
            if (exceptionDetails.Type != ExceptionEnums.UnknowException && exceptionDetails.Type != ExceptionEnums.LorlaTraException)
            {
                var builder = new StringBuilder();

                // Fields in order are Guid, local time in the current culture's format, a literal
                // 0, Code, Message, then Description; with no Description the line ends on the
                // separator.
                builder.Append(exceptionDetails.Guid)
                    .Append(";")
                    .Append(DateTime.Now)
                    .Append(";")
                    .Append("0")
                    .Append(";")
                    .Append(exceptionDetails.Code)
                    .Append(";")
                    .Append(exceptionDetails.Message)
                    .Append(";");

                if (exceptionDetails.Description != null)
                {
                    builder.Append(exceptionDetails.Description.ToString());
                }

                // The file is named after the exception Guid, so a second signal for the same Guid
                // overwrites the first.
                var nameSufixer = string.Concat(exceptionDetails.Guid, ".ERR");

                File.WriteAllText(Path.Combine(ConnectorApplicationManager.Instance.TransferDirectoryAgent, nameSufixer), builder.ToString());
                File.Move(Path.Combine(ConnectorApplicationManager.Instance.TransferDirectoryAgent, nameSufixer), Path.Combine(ConnectorApplicationManager.Instance.TransferDirectoryAgent, nameSufixer));
            }
        }

        public void WriteSignalAgent(ExceptionDetailsVO exceptionDetails)
        {
            if (exceptionDetails.Type != ExceptionEnums.UnknowException && exceptionDetails.Type != ExceptionEnums.LorlaTraException)
            {
                var builder = new StringBuilder();

                builder.Append(exceptionDetails.Guid)
                    .Append(";")
                    .Append(DateTime.Now)
                    .Append(";")
                    .Append("0")
                    .Append(";")
                    .Append(exceptionDetails.Code)
                    .Append(";")
                    .Append(exceptionDetails.Message)
                    .Append(";");

                if (exceptionDetails.Description != null)
                {
                    builder.Append(exceptionDetails.Description.ToString());
                }

                var nameSufixer = string.Concat(exceptionDetails.Guid, ".ERR");

                // Two GetDirectoryName calls climb from the assembly file to its folder's parent.
                // For an assembly at C:\App\Bin\x.dll the file lands in C:\App\Transfer, which
                // must already exist for WriteAllText to succeed.
                var directory = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                var transferFolder = System.IO.Path.Combine(directory, "Transfer");
                File.WriteAllText(Path.Combine(transferFolder, nameSufixer), builder.ToString());
            }
        }
    }
}
