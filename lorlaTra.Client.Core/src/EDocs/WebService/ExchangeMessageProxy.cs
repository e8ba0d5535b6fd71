/*
 * SOAP client for the ExchangeMessage service. Send invokes the remote Send operation
 * synchronously with its two strings and returns the service's text reply. The event-args classes
 * carry the result array of an asynchronous call. Their Result property rethrows the call's error,
 * or reports cancellation, before reading the first result.
 */
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace lorlaTra.Client.Core.EDocs.WebService
{
    /// <summary>
    /// SOAP client of the CrossTalk ExchangeMessage web service (document/literal, http://tempuri.org/).
    /// </summary>
    [WebServiceBinding(Name = "ExchangeMessageSoap", Namespace = "http://tempuri.org/")]
    [DesignerCategory("code")]
    public class ExchangeMessage : SoapHttpClientProtocol
    {
        /// <summary>
        /// Document/literal wrapped: both arguments travel as child elements of a Send element in
        /// the stated namespace.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/Send", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string Send(string message, string compressedMessage)
        {
            // The array order must match the parameter order of Send, and the reply is results[0].
            object[] results = Invoke("Send", new object[] { message, compressedMessage });
            return (string)results[0];
        }
    }

    public class SendCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] _results;

        internal SendCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            _results = results;
        }

        public string Result
        {
            // RaiseExceptionIfNecessary throws when the call was cancelled, or wraps and throws
            // its error, so Result is read only after a successful call.
            get { RaiseExceptionIfNecessary(); return (string)_results[0]; }
        }
    }

    /// <summary>
    /// These subclasses add nothing, so each exposes the same string Result.
    /// </summary>
    public class SendWithCompressedResponseCompletedEventArgs : SendCompletedEventArgs
    {
        internal SendWithCompressedResponseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public class CompressedSendCompletedEventArgs : SendCompletedEventArgs
    {
        internal CompressedSendCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public class CompressedSendWithCompressedResponseCompletedEventArgs : SendCompletedEventArgs
    {
        internal CompressedSendWithCompressedResponseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
}
