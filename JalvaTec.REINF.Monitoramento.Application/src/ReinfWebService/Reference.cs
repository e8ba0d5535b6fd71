/*
 * SOAP proxy built on SoapHttpClientProtocol: each public method sends a document/literal, wrapped
 * request through Invoke and reads the single string the service returns. The completed-event
 * argument classes carry the results of asynchronous calls. Reading their Result first rethrows
 * the call's error or cancellation, and only then returns the first result as a string.
 */
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace JalvaTec.REINF.Monitoramento.Application.ReinfWebService
{
    /// <summary>
    /// SOAP client of the MicroFlow web service (048 Service.asmx, namespace http://tempuri.org/), with the methods the
    /// application calls; Url is set by the caller.
    /// </summary>
    [WebServiceBinding(Name = "ServiceSoap", Namespace = "http://tempuri.org/")]
    public partial class Service : SoapHttpClientProtocol
    {
        /// <summary>
        /// The action URI and the namespaces must match the service description exactly; the
        /// wrapped style places message inside a Send element.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/Send", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string Send(string message)
        {
            // Invoke returns the response values with the return value at index 0; a SOAP fault or
            // transport failure surfaces here as an exception.
            return (string)Invoke("Send", new object[] { message })[0];
        }

        /// <summary>
        /// Follows the same pattern as Send, with protocol as the only parameter.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UpdateIntegration", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string UpdateIntegration(string protocol)
        {
            return (string)Invoke("UpdateIntegration", new object[] { protocol })[0];
        }
    }

    public class GetConfigCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        /// <summary>
        /// The raw result array is kept and left unread until Result is accessed.
        /// </summary>
        internal GetConfigCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// RaiseExceptionIfNecessary throws a TargetInvocationException wrapping the error, or an
        /// InvalidOperationException when the call was cancelled, before results[0] is touched.
        /// </summary>
        public string Result { get { RaiseExceptionIfNecessary(); return (string)results[0]; } }
    }

    public class ReturnCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal ReturnCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { RaiseExceptionIfNecessary(); return (string)results[0]; } }
    }

    public class SendCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal SendCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { RaiseExceptionIfNecessary(); return (string)results[0]; } }
    }

    public class UpdateIntegrationCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal UpdateIntegrationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { RaiseExceptionIfNecessary(); return (string)results[0]; } }
    }
}
