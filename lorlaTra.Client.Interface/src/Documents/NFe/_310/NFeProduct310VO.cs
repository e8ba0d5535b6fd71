/*
 * Product data for an invoice item, with nested types for its DI, detExport, veicProd, med, arma
 * and comb parts. All values are strings written as given, and null members are omitted. List
 * fields marked with XmlElement write one element per item without a wrapper. Every type here
 * derives from XmlDataBaseClass, so Clone copies a product together with its nested objects and
 * list items as separate instances.
 */
using System.Xml.Serialization;
using System.Collections;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeProduct310VO : XmlDataBaseClass
    {
        public string cProd;
        public string cEAN;
        public string xProd;
        public string NCM;
        public string CEST;
        public string EXTIPI;
        public string CFOP;
        public string uCom;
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
        public NFeVeicProd310VO veicProd;
        public NFeComb310VO comb;
        public string nRECOPI;
        /// <summary>
        /// This field has no initializer, unlike the other lists, so it stays null until a caller
        /// assigns it, and a null value is not written.
        /// </summary>
        public ArrayList dynamicField;

        /// <summary>
        /// XmlSerializer calls ShouldSerializevFrete before writing vFrete. Returning false for
        /// null or empty means an empty string produces no element rather than an empty vFrete
        /// element. The next three methods do the same for vSeg, vDesc and vOutro.
        /// </summary>
        public bool ShouldSerializevFrete()
        {
            return !string.IsNullOrEmpty(vFrete);
        }
        
        public bool ShouldSerializevSeg()
        {
            return !string.IsNullOrEmpty(vSeg);
        }
        
        public bool ShouldSerializevDesc()
        {
            return !string.IsNullOrEmpty(vDesc);
        }
        
        public bool ShouldSerializevOutro()
        {
            return !string.IsNullOrEmpty(vOutro);
        }
        
        /// <summary>
        /// NVE holds plain strings, one NVE element each; the other four lists take their named
        /// item types, and all five start empty.
        /// </summary>
        [XmlElement(ElementName = "NVE", Type = typeof(string))]
        public ArrayList NVE = new ArrayList();
        [XmlElement(ElementName = "DI", Type = typeof(NFeDI310VO))]
        public ArrayList DI = new ArrayList();
        [XmlElement(ElementName = "detExport", Type = typeof(NFeDetExport310VO))]
        public ArrayList detExport = new ArrayList();
        [XmlElement(ElementName = "med", Type = typeof(NFeMed310VO))]
        public ArrayList med = new ArrayList();
        [XmlElement(ElementName = "arma", Type = typeof(NFeArma310VO))]
        public ArrayList arma = new ArrayList();
    }

    public class NFeDI310VO : XmlDataBaseClass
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
        /// adi items nest inside each DI entry, one adi element per item.
        /// </summary>
        [XmlElement(ElementName="adi", Type=typeof(NFeAdi310VO))]
        public System.Collections.ArrayList adi = new System.Collections.ArrayList();
    }

    public class NFeAdi310VO : XmlDataBaseClass
    {
        public string nAdicao;
        public string nSeqAdic;
        public string cFabricante;
        public string vDescDI;
        public string nDraw;
    }

    public class NFeDetExport310VO : XmlDataBaseClass
    {
        public string nDraw;
        /// <summary>
        /// A single optional exportInd child; a null value omits it.
        /// </summary>
        public NFeExportInd310VO exportInd;
    }

    public class NFeExportInd310VO : XmlDataBaseClass
    {
        public string nRE;
        public string chNFe;
        public string qExport;
    }

    /// <summary>
    /// A flat set of strings for veicProd; no field carries an attribute, so each becomes a child
    /// element.
    /// </summary>
    public class NFeVeicProd310VO : XmlDataBaseClass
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

    public class NFeMed310VO : XmlDataBaseClass
    {
        public string nLote;
        public string qLote;
        public string dFab;
        public string dVal;
        public string vPMC;
    }

    public class NFeArma310VO : XmlDataBaseClass
    {
        public string tpArma;
        public string nSerie;
        public string nCano;
        public string descr;
    }
    
    /// <summary>
    /// The comb block; CIDE and encerrante nest as child objects and are omitted when null.
    /// </summary>
    public class NFeComb310VO : XmlDataBaseClass
    {
        public string cProdANP;
        public string pMixGN;
        public string CODIF;
        public string qTemp;
        public string UFCons;
        public NFeCide310VO CIDE;
        public NFeEncerrante310VO encerrante;
    }

    public class NFeCide310VO : XmlDataBaseClass
    {
        public string qBCProd;
        public string vAliqProd;
        public string vCIDE;
    }

    public class NFeEncerrante310VO : XmlDataBaseClass
    {
        public string nBico;
        public string nBomba;
        public string nTanque;
        public string vEncIni;
        public string vEncFin;
    }

    /// <summary>
    /// A name and value pair of strings.
    /// </summary>
    public class NFeDynamicField310VO : XmlDataBaseClass
    {
        public string name;
        public string value;
    }
}
