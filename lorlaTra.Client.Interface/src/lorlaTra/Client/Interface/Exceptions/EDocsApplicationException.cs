/*
 * Application exception that carries an ExceptionDetailsVO. The constructor passes the details'
 * Message and Description to the base exception, and the details stay readable afterwards through
 * ExceptionDetails.
 */
using lorlaTra.Client.Interface.Model.Exceptions;
using System;

namespace lorlaTra.Client.Interface.Exceptions
{
    public class EDocsApplicationException : ApplicationException
    {
        public ExceptionDetailsVO ExceptionDetails { get; set; }

        /// <summary>
        /// A null exceptionDetails throws NullReferenceException while the base arguments are read,
        /// before the property is set.
        /// </summary>
        public EDocsApplicationException(ExceptionDetailsVO exceptionDetails) : base(exceptionDetails.Message, exceptionDetails.Description)
        {
            ExceptionDetails = exceptionDetails;
        }
    }
}
