/*
 * Request written as inutNFe: infInut comes before dadosAdic, and versao is an attribute
 * defaulting to "3.10". InfInut derives its own Id from its other fields.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    [XmlRoot("inutNFe")]
    public class NFeInut310VO
    {
        /// <summary>
        /// Once one element member uses Order, XmlSerializer requires Order on every element member
        /// of the class.
        /// </summary>
        [XmlElement("infInut", Order = 0)]
        public InfInut InfInut { get; set; }
        [XmlElement(ElementName = "dadosAdic", Order = 1)]
        public DadosAdic dadosAdic;
        [XmlAttribute("versao")]
        public string Versao = "3.10";
    }

    public class InfInut
    {
        [XmlAttribute("Id")]
        public string Id
        {
            get { return GetEventId(); }
            // The empty setter lets XmlSerializer treat Id as read-write; an Id read from XML is
            // discarded and recomputed.
            set { }
        }

        [XmlElement("tpAmb")]
        public string TpAmb { get; set; }

        [XmlElement("xServ")]
        public string XServ { get; set; }

        [XmlElement("cUF")]
        public string CUF { get; set; }

        [XmlElement("ano")]
        public string Ano { get; set; }

        [XmlElement("CNPJ")]
        public string Cnpj { get; set; }

        [XmlElement("mod")]
        public string Mod { get; set; }

        [XmlElement("serie")]
        public string Serie { get; set; }

        [XmlElement("nNFIni")]
        public string NNFIni { get; set; }

        [XmlElement("nNFFin")]
        public string NNFFin { get; set; }

        [XmlElement("xJust")]
        public string XJust { get; set; }

        /// <summary>
        /// Joins "ID", CUF, Ano, Cnpj and Mod as given, then left-pads Serie to 3 digits and NNFIni
        /// and NNFFin to 9 with zeros; PadLeft never truncates. For example, Serie "1", NNFIni "10"
        /// and NNFFin "12" append "001000000010000000012".
        /// </summary>
        private string GetEventId()
        {
            return "ID" + CUF + Ano + Cnpj + Mod + Serie.PadLeft(3, '0') + NNFIni.PadLeft(9, '0') + NNFFin.PadLeft(9, '0');
        }
    }
}
