/*
 * An ApplicationException that carries an ExceptionInformationVO, passing its Message and
 * Description to the base constructor and keeping the whole object in a public field.
 */
using System;
using ObvoNo.MapControl.Interface.Model.General.Exceptions;

namespace ObvoNo.MapControl.Interface.Exceptions
{
    public class MapControlApplicationException : ApplicationException
    {
        public ExceptionInformationVO ExceptionInformation;

        /// <summary>
        /// A null argument throws NullReferenceException in the base call, before the field is set.
        /// </summary>
        public MapControlApplicationException(ExceptionInformationVO exceptionInformation)
            : base(exceptionInformation.Message, exceptionInformation.Description)
        {
            ExceptionInformation = exceptionInformation;
        }
    }
}
