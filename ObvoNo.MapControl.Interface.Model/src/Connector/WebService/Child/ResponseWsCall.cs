/*
 * Describes how a web service response is handled: a list of named parameters, each with XPath
 * validations, a process execution, a flag marking it as the default execution, and a flag to
 * ignore the response.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.General.ChildOfParents;
using ObvoNo.MapControl.Interface.Model.General.Others;

namespace ObvoNo.MapControl.Interface.Model.Connector.WebService.Child
{
    public class ResponseWsCall
    {
        /// <summary>
        /// No constructor creates this list, so it is null on a new instance.
        /// </summary>
        [XmlArray("Parameters")]
        [XmlArrayItem("Parameter")]
        public List<ResponseParameterVO> Parameters;
    }

    public class ResponseParameterVO
    {
        [XmlElement("Name")]
        public string Name;

        [XmlArray("XPathValidations")]
        [XmlArrayItem("XPathValidation")]
        public List<XPathValidationVO> XPathValidations;

        [XmlElement("IsDefaultProcessExecution")]
        public bool IsDefaultProcessExecution;

        [XmlElement("ProcessExecution")]
        public ProcessExecutionVO ProcessExecution;

        [XmlElement("IsToIgnoreResponse")]
        public bool IsToIgnoreResponse;

        /// <summary>
        /// Validations start as an empty list, so a parameter read without them still has a list to
        /// loop over.
        /// </summary>
        public ResponseParameterVO()
        {
            XPathValidations = new List<XPathValidationVO>();
            IsToIgnoreResponse = false;
        }
    }
}
