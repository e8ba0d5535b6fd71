/*
 * Root content of an invoice, written as infNFe inside NFe. versao and Id are attributes, and
 * every other member is a child element named by its attribute. The three lists start empty and
 * write one element per item, so an empty list adds nothing. Single child objects left null are
 * omitted.
 */
using System.Xml.Serialization;
using System.Collections;


namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeInfNFe310VO : XmlDataBaseClass
    {
        [XmlAttribute(AttributeName="versao")]
        public string versao;
        [XmlAttribute(AttributeName="Id")]
        public string Id;
        [XmlElement(ElementName="ide")]
        public NFeIDE310VO ide;
        [XmlElement(ElementName="emit")]
        public NFeEmit310VO emit;
        [XmlElement(ElementName="avulsa")]
        public NFeAvulsa310VO avulsa;
        [XmlElement(ElementName="dest")]
        public NFeDest310VO dest;
        [XmlElement(ElementName="retirada")]
        public NFeRetirada310VO retirada;
        [XmlElement(ElementName="entrega")]
        public NFeEntrega310VO entrega;
        [XmlElement(ElementName="total")]
        public NFeTotal310VO total;
        [XmlElement(ElementName="transp")]
        public NFeTransp310VO transp;
        [XmlElement(ElementName="cobr")]
        public NFeCobranca310VO cobr;
        [XmlElement(ElementName="infAdic")]
        public NFeInfAdic310VO infAdic;
        /// <summary>
        /// The field name and the element name differ; in the XML this child is boleto.
        /// </summary>
        [XmlElement(ElementName="boleto")]
        public NFeBoletoStage310VO boletoStage;
        [XmlElement(ElementName="exporta")]
        public NFeExporta310VO exporta;
        [XmlElement(ElementName="compra")]
        public NFeCompra310VO compra;
        [XmlElement(ElementName="cana")]
        public NFeCana310VO cana;
        [XmlElement(ElementName="dadosAdic")]
        public DadosAdic dadosAdic;
        [XmlElement(ElementName="autXML", Type=typeof(NFeAutXML310VO))]
        public ArrayList autXML = new ArrayList();
        /// <summary>
        /// Items must be NFeDet310VO objects; XmlSerializer rejects an item of another type when
        /// writing.
        /// </summary>
        [XmlElement(ElementName="det", Type=typeof(NFeDet310VO))]
        public ArrayList det = new ArrayList();
        [XmlElement(ElementName = "pag", Type = typeof(NFePagamento310VO))]
        public ArrayList pag = new ArrayList();
    }
}
