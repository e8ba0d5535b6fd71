/*
 * Describes one HTTP call for the OAuth2 connector as XML under an OAuth2Data root: target URI,
 * method, accept and content types, timeout, keep-alive flag, headers and parameters. Further
 * fields cover the response: flags to ignore it, convert JSON to XML and route it, a mapper name
 * for transforming it, two lists of XPath validations, and process executions for success and
 * failure. The method is held as a plain string, and OAuth2MethodTypeEnum supplies string
 * constants for it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.General.ChildOfParents;
using ObvoNo.MapControl.Interface.Model.General.Others;

namespace ObvoNo.MapControl.Interface.Model.Connector.OAuth2
{
    [XmlRoot("OAuth2Data")]
    public class OAuth2DataVO
    {
        [XmlElement("RequestUri")]
        public string RequestUri;

        [XmlElement("KeepAliveConnection")]
        public bool KeepAliveConnection;

        [XmlElement("TimeoutCall")]
        public int TimeoutCall;

        [XmlElement("MethodType")]
        public string MethodType;

        [XmlElement("RequestAccept")]
        public string RequestAccept;

        [XmlElement("ContentType")]
        public string ContentType;

        [XmlArray("Headers")]
        [XmlArrayItem("Header")]
        public List<OAuth2HeaderVO> Headers;

        [XmlArray("Parameters")]
        [XmlArrayItem("Parameter")]
        public List<OAuth2ParameterVO> Parameters;

        [XmlElement("GetParameterValue")]
        public string GetParameterValue;

        [XmlElement("IsToIgnoreResponse")]
        public bool IsToIgnoreResponse;

        [XmlElement("CallReturnType")]
        public OAuth2CallReturnTypeEnum CallReturnType;

        [XmlElement("IsToConvertJsonResponseToXml")]
        public bool IsToConvertJsonResponseToXml;

        [XmlElement("MapperToTransformResponse")]
        public string MapperToTransformResponse;

        [XmlArray("PreXPathValidations")]
        [XmlArrayItem("XPathValidation")]
        public List<XPathValidationVO> PreXPathValidations;

        /// <summary>
        /// Its items are read and written as XPath elements, while the pre list uses
        /// XPathValidation.
        /// </summary>
        [XmlArray("PosXPathValidations")]
        [XmlArrayItem("XPath")]
        public List<XPathValidationVO> PosXPathValidations;

        [XmlElement("IsToRouteResponse")]
        public bool IsToRouteResponse;

        [XmlElement("SuccessProcessExecution")]
        public ProcessExecutionVO SuccessProcessExecution;

        [XmlElement("FailureProcessExecution")]
        public ProcessExecutionVO FailureProcessExecution;


        /// <summary>
        /// Every list starts empty and connections are kept alive by default, with TimeoutCall at
        /// 0; these values remain whenever the XML omits the matching elements.
        /// </summary>
        public OAuth2DataVO()
        {
            TimeoutCall = 0;
            KeepAliveConnection = true;
            Headers = new List<OAuth2HeaderVO>();
            Parameters = new List<OAuth2ParameterVO>();
            IsToConvertJsonResponseToXml = false;
            PreXPathValidations = new List<XPathValidationVO>();
            PosXPathValidations = new List<XPathValidationVO>();
        }
    }

    /// <summary>
    /// Not an enum type but a set of string constants that fit the string MethodType field.
    /// </summary>
    public class OAuth2MethodTypeEnum
    {
        public const string Get = "GET";
        public const string Head = "HEAD";
        public const string MkCol = "MKCOL";
        public const string Post = "POST";
        public const string Put = "PUT";
    }

    public class OAuth2HeaderVO
    {
        [XmlElement("Name")]
        public string Name;

        [XmlElement("Value")]
        public string Value;
    }

    public class OAuth2ParameterVO
    {
        [XmlElement("Name")]
        public string Name;

        [XmlElement("Value")]
        public string Value;
    }
}
