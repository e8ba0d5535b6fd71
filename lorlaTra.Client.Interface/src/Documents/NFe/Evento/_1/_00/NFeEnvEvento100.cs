/*
 * Describes an XML event batch for XmlSerializer: envEvento holds one evento, which holds
 * infEvento with the access key, event type, sequence number and a detEvento body, plus a
 * dadosAdic block. The version attributes and the batch id keep their fixed defaults unless the
 * caller overwrites them. InfEvento100 builds its Id attribute from three of its own fields, so
 * those fields must be set before serializing.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe.Evento._1._00
{
    [XmlRoot("envEvento")]
    public class NFeEnvEvento100
    {
        [XmlAttribute("versao")]
        public string Versao = "1.00";

        [XmlElement("idLote")]
        public string IdLote = "000000000000001";

        [XmlElement("evento")]
        public Evento100 Evento;
    }

    public class Evento100
    {
        [XmlAttribute("versao")]
        public string Versao = "1.00";

        [XmlElement("infEvento")]
        public InfEvento100 InfEvento;

        [XmlElement(ElementName = "dadosAdic")]
        public Documents.NFe._310.DadosAdic dadosAdic;
    }

    public class InfEvento100
    {
        [XmlElement("cOrgao")]
        public string COrgao;

        [XmlElement("tpAmb")]
        public string TpAmb;

        [XmlElement("CNPJ")]
        public string Cnpj;

        [XmlElement("chNFe")]
        public string ChNFe;

        [XmlElement("dhEvento")]
        public string DhEvento;

        [XmlElement("tpEvento")]
        public string TpEvento;

        [XmlElement("nSeqEvento")]
        public int NSeqEvento;

        /// <summary>
        /// Id is built on every read as "ID" + TpEvento + ChNFe + NSeqEvento padded to two digits.
        /// With TpEvento "T", ChNFe "K" and NSeqEvento 3 it yields "IDTK03"; a sequence of 123
        /// stays "123", because PadLeft never truncates.
        /// </summary>
        [XmlAttribute("Id")]
        public string Id 
        {
            get { return GetEventId(); }
            // XmlSerializer writes only read/write properties, so this empty setter lets Id be
            // emitted; any value read back from XML is dropped and Id is recomputed.
            set { }
        }
        private string GetEventId()
        {
            return "ID" + TpEvento + ChNFe + NSeqEvento.ToString().PadLeft(2, '0');
        }

        [XmlElement("verEvento")]
        public string VerEvento = "1.00";

        [XmlElement("detEvento")]
        public DetEvento100 DetEvento;
    }

    public class DetEvento100
    {
        [XmlAttribute("versao")]
        public string Versao = "1.00";

        /// <summary>
        /// Unset strings stay null, and XmlSerializer omits null elements, so only the fields a
        /// caller fills appear inside detEvento.
        /// </summary>
        [XmlElement("descEvento")]
        public string DescEvento;

        [XmlElement("xCorrecao")]
        public string XCorrecao;

        [XmlElement("xCondUso")]
        public string XCondUso;

        [XmlElement("nProt")]
        public string NProt;

        [XmlElement("xJust")]
        public string XJust;
    }
}
