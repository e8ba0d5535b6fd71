/*
 * Describes one default web service call: the directory to read input files from, the service URL,
 * protocol, service and method names, and the parameters to pass. Each parameter has a name plus a
 * static value and a dynamic value; the dynamic value is drawn from the document content or an
 * XPath element. The constructor creates the directory and parameter containers and sets
 * RestackFiles to true, leaving the other two flags false.
 */
#region Using

using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.MapControl.Interface.Model.Connector.Directory;
using WebService.Dynamic.Helper;

#endregion

namespace ObvoNo.MapControl.Interface.Model.Connector.WebService.Child
{
    public class DefaultWsCallVO
    {
        [XmlElement("DirectoryData")]
        public DirectoryDataVO DirectoryData;

        [XmlElement("WebServiceUrl")]
        public string WebServiceUrl;

        [XmlElement("WebServiceProtocolType")]
        public WebServiceProtocolTypeEnum WebServiceProtocolType;

        [XmlElement("WebServiceName")]
        public string WebServiceName;

        [XmlElement("MethodName")]
        public string MethodName;

        [XmlElement("Parameters")]
        public DefaultParameterVO DefaultParameters;

        [XmlElement("IsToIgnoreResponse")]
        public bool IsToIgnoreResponse;

        [XmlElement("RestackFiles")]
        public bool RestackFiles;

        [XmlElement("ConvertResponseInXml")]
        public bool ConvertResponseInXml;

        public DefaultWsCallVO()
        {
            DirectoryData = new DirectoryDataVO();
            DefaultParameters = new DefaultParameterVO();
            IsToIgnoreResponse = false;
            RestackFiles = true;
            ConvertResponseInXml = false;
        }
    }

    public class DefaultParameterVO
    {
        /// <summary>
        /// XmlElement on the list writes each entry as a repeated Parameter element directly inside
        /// Parameters, with no extra wrapper.
        /// </summary>
        [XmlElement("Parameter")]
        public List<ParameterValueVO> Parameters;

        public DefaultParameterVO()
        {
            Parameters = new List<ParameterValueVO>();
        }
    }

    public class ParameterValueVO
    {
        [XmlElement("Name")]
        public string Name;

        [XmlElement("ValueStatic")]
        public string ValueStatic;

        [XmlElement("ValueDynamic")]
        public DynamicParameterValueVO DynamicParameterValue;
    }

    public class DynamicParameterValueVO
    {
        [XmlElement("UseDocContent")]
        public bool UseDocContent;

        [XmlElement("XPathElement")]
        public string XPathElement;
    }
}
