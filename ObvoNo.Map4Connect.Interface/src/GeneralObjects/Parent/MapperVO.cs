using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    /// <summary>
    /// Defines a mapper: the guids of its input and target layouts, its link mappings, rules, XPath
    /// link mappings, static value mappings and the IsXPathMapper flag, all serialized. The layouts
    /// and element lists marked XmlIgnore are filled at runtime and are absent after
    /// deserialization. The constructor allocates every persisted collection and starts
    /// IsXPathMapper at false. DataCopy yields a copy whose collections can be changed
    /// independently, and Dispose tears everything down.
    /// </summary>
    public class MapperVO : IDisposable
    {
        [XmlElement("MapperGuid")]
        public string MapperGuid;

        [XmlElement("Name")]
        public string Name;

        [XmlElement("Description")]
        public string Description;

        [XmlElement("InputLayoutGuid")]
        public string InputLayoutGuid;

        [XmlElement("TargetLayoutGuid")]
        public string TargetLayoutGuid;

        [XmlElement("LinkMappings")]
        public LinkMappingVO LinkMappings;

        [XmlArray("Rules")]
        [XmlArrayItem("Rule")]
        public List<RuleVO> Rules;

        [XmlArray("XPathLinkMappings")]
        [XmlArrayItem("XPathLinkMapping")]
        public List<XPathLinkMappingVO> XPathLinkMappings;

        [XmlArray("StaticValueMappings")]
        [XmlArrayItem("StaticValueMapping")]
        public List<StaticValueMappingVO> StaticValueMappings;

        [XmlElement("IsXPathMapper")]
        public bool IsXPathMapper;

        #region Usado somente no MapConnect

        [XmlIgnore]
        public LayoutVO InputLayout;

        [XmlIgnore]
        public LayoutVO TargetLayout;

        [XmlIgnore]
        public List<ElementVO> InputElements;

        [XmlIgnore]
        public List<ElementVO> TargetElements;

        /// <summary>
        /// Unlike the other members in this region, this flag carries XmlElement and is persisted.
        /// </summary>
        [XmlElement("IsNotExecuteTargetParser")]
        public bool IsNotExecuteTargetParser;

        #endregion

        #region Métodos Públicos
        public MapperVO()
        {
            LinkMappings = new LinkMappingVO();
            Rules = new List<RuleVO>();
            XPathLinkMappings = new List<XPathLinkMappingVO>();
            StaticValueMappings = new List<StaticValueMappingVO>();

            IsXPathMapper = false;
        }


        /// <summary>
        /// Starts from a memberwise copy, then replaces each collection with a new list of per-item
        /// DataCopy results. LinkMappings and both layouts are replaced through their own DataCopy,
        /// and any member that is null stays null. For example, adding a rule to the copy leaves
        /// the source's Rules count unchanged.
        /// </summary>
        public MapperVO DataCopy()
        {
            MapperVO retorno = (MapperVO)MemberwiseClone();
            retorno.LinkMappings = retorno.LinkMappings?.DataCopy();
            retorno.InputLayout = retorno.InputLayout?.DataCopy();
            retorno.TargetLayout = retorno.TargetLayout?.DataCopy();
            retorno.Rules = retorno.Rules?.Select(x => (RuleVO)x.DataCopy()).ToList();
            // These casts hold because XPathLinkMappingVO and StaticValueMappingVO inherit
            // ElementVO.DataCopy, and MemberwiseClone keeps the runtime type.
            retorno.XPathLinkMappings = retorno.XPathLinkMappings?.Select(x => (XPathLinkMappingVO)x.DataCopy()).ToList();
            retorno.StaticValueMappings = retorno.StaticValueMappings?.Select(x => (StaticValueMappingVO)x.DataCopy()).ToList();
            retorno.InputElements = retorno.InputElements?.Select(x => x.DataCopy()).ToList();
            retorno.TargetElements = retorno.TargetElements?.Select(x => x.DataCopy()).ToList();
            return retorno;
        }

        #endregion

        /// <summary>
        /// Lists are emptied before they are released, so any other holder of the same list sees it
        /// empty; the elements in them are not disposed. The layouts and LinkMappings are disposed,
        /// but this object keeps its references to them.
        /// </summary>
        public void Dispose()
        {
            InputElements?.Clear();
            InputElements = null;

            TargetElements?.Clear();
            TargetElements = null;

            StaticValueMappings?.Clear();
            StaticValueMappings = null;

            XPathLinkMappings?.Clear();
            XPathLinkMappings = null;

            Rules?.Clear();
            Rules = null;

            InputLayout?.Dispose();
            TargetLayout?.Dispose();
            LinkMappings?.Dispose();
        }
    }
}
