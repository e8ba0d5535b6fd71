/*
 * Maps the nfeProc XML document to plain classes for System.Xml.Serialization. The root holds the
 * NFe and its protNFe, whose infProt carries the receipt fields. The product classes describe one
 * item with its import declarations, export details, batch tracking, vehicle, medicine, weapon and
 * fuel data. Each class derives from CustomClonable and exposes public fields, which XmlSerializer
 * reads and writes as child elements named after the field unless an attribute renames it or maps
 * it to an XML attribute. All leaf values are strings, so numbers and dates pass through as the
 * text found in the XML, with no parsing or formatting.
 */
using torrelio.MicroFlow.Model.Util;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.CustomUtil.Model.NFe._400
{
    /// <summary>
    /// The root element name is nfeProc, so XML whose root is named anything else will not
    /// deserialize into this class.
    /// </summary>
    [XmlRoot(ElementName = "nfeProc")]
    public class NFeProcNFe400VO : CustomClonable
    {
        /// <summary>
        /// Read from and written to the versao attribute of nfeProc, not a child element.
        /// </summary>
        [XmlAttribute(AttributeName = "versao")]
        public string versao;

        [XmlElement(ElementName = "NFe")]
        public NFeNFe400VO NFe;

        /// <summary>
        /// A null protNFe is left out when serializing, as XmlSerializer omits null reference
        /// fields; the same holds for every null string and child object in these classes.
        /// </summary>
        [XmlElement(ElementName = "protNFe")]
        public NFeProtNFe400VO protNFe;
    }

    public class NFeNFe400VO : CustomClonable
    {
        [XmlElement(ElementName = "infNFe")]
        public NFeInfNFe400VO infNFe;
    }

    public class NFeProtNFe400VO : CustomClonable
    {
        [XmlAttribute(AttributeName = "versao")]
        public string versao;

        [XmlElement(ElementName = "infProt")]
        public NFeInfProt400VO infProt;
    }

    public class NFeInfProt400VO : CustomClonable
    {
        /// <summary>
        /// Id maps to an attribute of infProt, while the unmarked fields below become child
        /// elements named exactly as the fields.
        /// </summary>
        [XmlAttribute(AttributeName = "Id")]
        public string Id;
        public string tpAmb;
        public string verAplic;
        public string chNFe;
        public string dhRecbto;
        public string nProt;
        public string digVal;
        public string cStat;
        public string xMotivo;
        public string tpEmis;
        public DadosAdic dadosAdic;
    }

    public class NFeProduct400VO : CustomClonable
    {
        public string cProd;
        public string cEAN;
        public string xProd;
        public string NCM;
        public string CEST;
        public string indEscala;
        public string CNPJFab;
        public string cBenef;
        /// <summary>
        /// XmlElement with a Type on an ArrayList writes each item as a repeated NVE sibling with
        /// no wrapper element, and on reading adds each NVE element to the list as a string. The
        /// list starts empty, so an item with no NVE writes none.
        /// </summary>
        [XmlElement(ElementName = "NVE", Type = typeof(string))]
        public System.Collections.ArrayList NVE = new System.Collections.ArrayList();
        /// <summary>
        /// Each DI element read becomes one NFeDI400VO in this list, in document order.
        /// </summary>
        [XmlElement(ElementName = "DI", Type = typeof(NFeDI400VO))]
        public System.Collections.ArrayList DI = new System.Collections.ArrayList();
        public string EXTIPI;
        public string CFOP;
        public string uCom;
        /// <summary>
        /// Quantities and values stay as text, so any arithmetic on qCom, vUnCom or vProd needs
        /// explicit parsing by the caller.
        /// </summary>
        public string qCom;
        public string vUnCom;
        public string vProd;
        public string cEANTrib;
        public string uTrib;
        public string qTrib;
        public string vUnTrib;
        public string vFrete;
        public string vSeg;
        public string vDesc;
        public string vOutro;
        public string indTot;
        public string xPed;
        public string nItemPed;
        public string nFCI;
        [XmlElement(ElementName = "detExport", Type = typeof(NFeDetExport400VO))]
        public System.Collections.ArrayList detExport = new System.Collections.ArrayList();
        [XmlElement(ElementName = "rastro", Type = typeof(NFeRastro400VO))]
        public System.Collections.ArrayList rastro = new System.Collections.ArrayList();
        /// <summary>
        /// veicProd, med and comb each hold at most one child object, while arma is a list of
        /// repeated elements.
        /// </summary>
        public NFeVeicProd400VO veicProd;
        public NFeMed400VO med;
        [XmlElement(ElementName = "arma", Type = typeof(NFeArma400VO))]
        public System.Collections.ArrayList arma = new System.Collections.ArrayList();
        public NFeComb400VO comb;
        public string nRECOPI;
        /// <summary>
        /// Starts null, unlike the lists above, and has no XmlElement mapping, so code that adds
        /// entries must create the list first.
        /// </summary>
        public System.Collections.ArrayList dynamicField = null;
    }

    public class NFeDI400VO : CustomClonable
    {
        public string nDI;
        public string dDI;
        public string xLocDesemb;
        public string UFDesemb;
        public string dDesemb;
        public string tpViaTransp;
        public string vAFRMM;
        public string tpIntermedio;
        public string CNPJ;
        public string UFTerceiro;
        public string cExportador;
        /// <summary>
        /// Repeated adi elements nest inside each DI, giving each import declaration its own list
        /// of additions.
        /// </summary>
        [XmlElement(ElementName = "adi", Type = typeof(NFeAdi400VO))]
        public System.Collections.ArrayList adi = new System.Collections.ArrayList();
    }


    public class NFeAdi400VO : CustomClonable
    {
        public string nAdicao;
        public string nSeqAdic;
        public string cFabricante;
        public string vDescDI;
        public string nDraw;
    }

    public class NFeDetExport400VO : CustomClonable
    {
        public string nDraw;
        /// <summary>
        /// A single exportInd child, unlike the detExport list that holds these objects.
        /// </summary>
        public NFeExportInd400VO exportInd;
    }

    public class NFeExportInd400VO : CustomClonable
    {
        public string nRE;
        public string chNFe;
        public string qExport;
    }

    public class NFeRastro400VO : CustomClonable
    {
        public string nLote;
        public string qLote;
        public string dFab;
        public string dVal;
        public string cAgreg;
    }

    public class NFeVeicProd400VO : CustomClonable
    {
        public string tpOp;
        public string chassi;
        public string cCor;
        public string xCor;
        public string pot;
        public string cilin;
        public string pesoL;
        public string pesoB;
        public string nSerie;
        public string tpComb;
        public string nMotor;
        public string CMT;
        public string dist;
        public string anoMod;
        public string anoFab;
        public string tpPint;
        public string tpVeic;
        public string espVeic;
        public string VIN;
        public string condVeic;
        public string cMod;
        public string cCorDENATRAN;
        public string lota;
        public string tpRest;
    }

    public class NFeMed400VO : CustomClonable
    {
        public string cProdANVISA;
        public string vPMC;
    }

    public class NFeArma400VO : CustomClonable
    {
        public string tpArma;
        public string nSerie;
        public string nCano;
        public string descr;
    }

    public class NFeComb400VO : CustomClonable
    {
        public string cProdANP;
        public string descANP;
        public string pGLP;
        public string pGNn;
        public string pGNi;
        public string vPart;
        public string CODIF;
        public string qTemp;
        public string UFCons;
        /// <summary>
        /// CIDE and encerrante are nested child elements of comb, each omitted when null.
        /// </summary>
        public NFeCide400VO CIDE;
        public NFeEncerrante400VO encerrante;
    }

    public class NFeCide400VO : CustomClonable
    {
        public string qBCProd;
        public string vAliqProd;
        public string vCIDE;
    }

    public class NFeEncerrante400VO : CustomClonable
    {
        public string nBico;
        public string nBomba;
        public string nTanque;
        public string vEncIni;
        public string vEncFin;
    }

    public class NFeDynamicField400VO : CustomClonable
    {
        /// <summary>
        /// Written as two child elements, name and value.
        /// </summary>
        public string name;
        public string value;
    }
}
