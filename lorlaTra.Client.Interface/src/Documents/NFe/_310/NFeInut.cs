/*
 * Maps an "inutNFe" XML document with a versao attribute defaulting to "3.10", followed by infInut
 * and dadosAdic child elements.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    [XmlRootAttribute("inutNFe")]
    public class NFeInut
    {        
        [XmlAttribute("versao")]
        public string Versao = "3.10";

        [XmlElement("infInut", Order=0)]
        public InfInut InfInut
        {
            get;
            set;
        }

        /// <summary>
        /// Order=1 makes dadosAdic serialize after infInut.
        /// </summary>
        [XmlElement(ElementName="dadosAdic", Order=1)]
        public DadosAdic dadosAdic;
    }
}
