namespace lorlaTra.Client.Interface.Model.Documents.NFe._400
{
    /// <summary>
    /// NFeInfAdic - 400
    /// </summary>
    public class NFeInfAdic400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// infAdFisco
        /// </summary>
        public string infAdFisco;
        /// <summary>
        /// infCpl
        /// </summary>
        public string infCpl;
        /// <summary>
        /// obsCont - obsCont (Added in API 11.38.1)
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "obsCont", Type = typeof(NFeObsCont400VO))]
        public System.Collections.ArrayList obsCont = new System.Collections.ArrayList();
        /// <summary>
        /// obsFisco
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "obsFisco", Type = typeof(NFeObsFisco400VO))]
        public System.Collections.ArrayList obsFisco = new System.Collections.ArrayList();
        /// <summary>
        /// procRef - procRef (Added in API 11.38.1)
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "procRef", Type = typeof(NFeProcRef400VO))]
        public System.Collections.ArrayList procRef = new System.Collections.ArrayList();
    }
    /// <summary>
    /// NFeProcRef - 400
    /// </summary>
    public class NFeProcRef400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// nProc
        /// </summary>
        public string nProc;
        /// <summary>
        /// indProc
        /// </summary>
        public string indProc;
    }
    /// <summary>
    /// NFeObsCont - 400
    /// </summary>
    public class NFeObsCont400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// xCampo
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "xCampo")]
        public string xCampo;
        /// <summary>
        /// xTexto
        /// </summary>
        public string xTexto;
    }
    /// <summary>
    /// NFeObsFisco - 400
    /// </summary>
    public class NFeObsFisco400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// xCampo
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "xCampo")]
        public string xCampo;
        /// <summary>
        /// xTexto
        /// </summary>
        public string xTexto;
    }
    /// <summary>
    /// NFeExporta - 400
    /// </summary>
    public class NFeExporta400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// UFSaidaPais
        /// </summary>
        public string UFSaidaPais;
        /// <summary>
        /// xLocExporta
        /// </summary>
        public string xLocExporta;
        /// <summary>
        /// xLocDespacho - Added in API 11.41.1
        /// </summary>
        public string xLocDespacho;
    }
    /// <summary>
    /// NFeCompra - 400
    /// </summary>
    public class NFeCompra400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// xNEmp
        /// </summary>
        public string xNEmp;
        /// <summary>
        /// xPed
        /// </summary>
        public string xPed;
        /// <summary>
        /// xCont
        /// </summary>
        public string xCont;
    }
    /// <summary>
    /// NFeCana - 400
    /// </summary>
    public class NFeCana400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// safra
        /// </summary>
        public string safra;
        /// <summary>
        /// ref
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "ref")]
        public string REF;
        /// <summary>
        /// forDia - forDia (Added in API 11.38.1)
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "forDia", Type = typeof(NFeCanaForDia400VO))]
        public System.Collections.ArrayList forDia = new System.Collections.ArrayList();
        /// <summary>
        /// qTotMes
        /// </summary>
        public string qTotMes;
        /// <summary>
        /// qTotAnt
        /// </summary>
        public string qTotAnt;
        /// <summary>
        /// qTotGer
        /// </summary>
        public string qTotGer;
        /// <summary>
        /// deduc - deduc (Added in API 11.38.1)
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "deduc", Type = typeof(NFeCanaDeduc400VO))]
        public System.Collections.ArrayList deduc = new System.Collections.ArrayList();
        /// <summary>
        /// vFor
        /// </summary>
        public string vFor;
        /// <summary>
        /// vTotDed
        /// </summary>
        public string vTotDed;
        /// <summary>
        /// vLiqFor
        /// </summary>
        public string vLiqFor;
    }
    /// <summary>
    /// NFeCanaForDia - 400
    /// </summary>
    public class NFeCanaForDia400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// dia
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "dia")]
        public string dia;
        /// <summary>
        /// qtde
        /// </summary>
        public string qtde;
    }
    /// <summary>
    /// NFeCanaDeduc - 400
    /// </summary>
    public class NFeCanaDeduc400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// xDed
        /// </summary>
        public string xDed;
        /// <summary>
        /// vDed
        /// </summary>
        public string vDed;
    }
    /// <summary>
    /// DadosAdic - 400
    /// </summary>
    public class DadosAdic : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// List of B2B
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "B2B", Type = typeof(string))]
        public System.Collections.ArrayList B2B = new System.Collections.ArrayList();
        /// <summary>
        /// ERP Control + Tag <Arquivo></Arquivo> Connector NFe
        /// </summary>
        public string ERPControl;
        /// <summary>
        /// PrinterKey
        /// </summary>
        public string PrinterKey;
        /// <summary>
        /// Cont_PrinterKey
        /// </summary>
        public string Cont_PrinterKey;
        /// <summary>
        /// Secure key to Indentify Danfe or danfc - No for print
        /// </summary>
        public string NaoImprimirDocumento;
        /// <summary>
        /// Unique to print
        /// </summary>
        public string CodNFe;
        /// <summary>
        /// SisOrig
        /// </summary>
        public string SisOrig;
        /// <summary>
        /// Org_ID
        /// </summary>
        public string Org_ID;
        /// <summary>
        /// Order_Release_ID
        /// </summary>
        public string ORDER_RELEASE;
        /// <summary>
        /// App Control
        /// </summary>
        public string DOMINIO;
        /// <summary>
        /// Additional Information version
        /// </summary>
        public string Versao;
        /// <summary>
        /// Payment term
        /// </summary>
        public string CONDPAGTO;
        /// <summary>
        /// Fiscal Doc Reference
        /// </summary>
        public string FiscalDocId;
        /// <summary>
        /// Jobkey
        /// </summary>
        public string Jobkey;
        /// <summary>
        /// Secure key to Indentify contingency Danfe or danfc - No for print
        /// </summary>
        public string ContingencyPrinterKey;
    }
    /// <summary>
    /// NFeInut - 400
    /// </summary>
    [System.Xml.Serialization.XmlRoot("inutNFe")]
    public class NFeInut400VO
    {
        /// <summary>
        /// Inf Inut
        /// </summary>
        [System.Xml.Serialization.XmlElement("infInut", Order = 0)]
        public InfInut InfInut { get; set; }

        /// <summary>
        /// Additional Data
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "dadosAdic", Order = 1)]
        public DadosAdic dadosAdic;

        /// <summary>
        /// Version
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("versao")]
        public string Versao = "4.00";
    }
     /// <summary>
    /// Inut 400 
    /// </summary>
    public class InfInut
    {
        /// <summary>
        /// Event ID
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Id")]
        public string Id { get { return GetEventId(); } set { } }

        /// <summary>
        /// Environment Type
        /// </summary>
        [System.Xml.Serialization.XmlElement("tpAmb")]
        public string TpAmb { get; set; }

        /// <summary>
        /// Service Type
        /// </summary>
        [System.Xml.Serialization.XmlElement("xServ")]
        public string XServ { get; set; }

        /// <summary>
        /// UF Code 
        /// </summary>
        [System.Xml.Serialization.XmlElement("cUF")]
        public string CUF { get; set; }

        /// <summary>
        /// NFe Year 
        /// </summary>
        [System.Xml.Serialization.XmlElement("ano")]
        public string Ano { get; set; }

        /// <summary>
        /// CNPJ 
        /// </summary>
        [System.Xml.Serialization.XmlElement("CNPJ")]
        public string Cnpj { get; set; }

        /// <summary>
        /// Type 
        /// </summary>
        [System.Xml.Serialization.XmlElement("mod")]
        public string Mod { get; set; }

        /// <summary>
        /// NFe Serie 
        /// </summary>
        [System.Xml.Serialization.XmlElement("serie")]
        public string Serie { get; set; }

        /// <summary>
        /// Initial Number 
        /// </summary>
        [System.Xml.Serialization.XmlElement("nNFIni")]
        public string NNFIni { get; set; }

        /// <summary>
        /// End Number 
        /// </summary>
        [System.Xml.Serialization.XmlElement("nNFFin")]
        public string NNFFin { get; set; }

        /// <summary>
        /// Justification  
        /// </summary>
        [System.Xml.Serialization.XmlElement("xJust")]
        public string XJust { get; set; }

        /// <summary>
        /// Builds the value of the Id attribute on every read, so Id always reflects the current
        /// field values and never goes stale after a later change. The Id setter is empty so that
        /// XmlSerializer still writes the read/write property; any Id read from incoming XML is
        /// discarded and rebuilt from the other fields. Serie, NNFIni and NNFFin must not be null,
        /// because PadLeft is called on them and a null there throws NullReferenceException while
        /// serializing. CUF, Ano, Cnpj and Mod are concatenated as they stand; a null one adds
        /// nothing and the Id comes out shorter.
        /// </summary>
        private string GetEventId()
        {
            // Builds the parts in this fixed order: "ID", CUF, Ano, Cnpj, Mod, then Serie padded
            // to 3 digits, then NNFIni and NNFFin each padded to 9. Only those last three are
            // padded, so the first four must already have their final width or every later part
            // shifts position. PadLeft only adds leading zeros and never cuts, so a Serie longer
            // than 3 characters or a number longer than 9 goes in whole and makes the Id longer.
            // An empty Serie becomes "000". For example, Serie "1", NNFIni "45" and NNFFin "50"
            // add "001", "000000045" and "000000050", so those three parts always take 21
            // characters when the inputs are within range.
            return "ID" + CUF + Ano + Cnpj + Mod + Serie.PadLeft(3, '0') + NNFIni.PadLeft(9, '0') + NNFFin.PadLeft(9, '0');
        }
    }
    /// <summary>
    /// NFeCancelamento - 400
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "procCancNFe400")]
    public class NFeProcCancNFe400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Atributo versao
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "versao")]
        public string versao;
        /// <summary>
        /// cancNFe
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "cancNFe")]
        public NFeCancNFe400VO cancNFe;
        /// <summary>
        /// retCancNFe
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "retCancNFe")]
        public NFeRetCancNFe400VO retCancNFe;
    }
    /// <summary>
    /// NFeCancNFe - 400
    /// </summary>
    public class NFeCancNFe400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Atributo versao
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "versao")]
        public string versao;
        /// <summary>
        /// infCanc
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "infCanc")]
        public NFeInfCanc400VO infCanc;
    }
    /// <summary>
    /// NFeInfCanc - 400
    /// </summary>
    public class NFeInfCanc400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Id
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "Id")]
        public string Id;
        /// <summary>
        /// Tipo de ambiente em que a NF-e foi emitida: 1 - Produção ou 2 - Homologação	
        /// </summary>
        public string tpAmb;
        /// <summary>
        /// Service Type
        /// </summary>
        public string xServ;
        /// <summary>
        /// Chave de acesso da NF-e a ser cancelada	
        /// </summary>
        public string chNFe;
        /// <summary>
        /// Número do Protocolo de Autorização da NF-e a ser cancelada
        /// </summary>
        public string nProt;
        /// <summary>
        /// Justificativa do cancelamento (obrigatória)
        /// </summary>
        public string xJust;
    }
    /// <summary>
    /// NFeRetCancNFe - 400
    /// </summary>
    public class NFeRetCancNFe400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Atributo versao
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "versao")]
        public string versao;
        /// <summary>
        /// infCanc
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "infCanc")]
        public NFeInfRetCanc400VO infCanc;
    }
    /// <summary>
    /// NFeInfRetCanc - 400
    /// </summary>
    public class NFeInfRetCanc400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Id
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "Id")]
        public string Id;
        /// <summary>
        /// tpAmb
        /// </summary>
        public string tpAmb;
        /// <summary>
        /// verAplic
        /// </summary>
        public string verAplic;
        /// <summary>
        /// cStatus
        /// </summary>
        public string cStat;
        /// <summary>
        /// Motivo da resposta (opcional)
        /// </summary>
        public string xMotivo;
        /// <summary>
        /// cUF
        /// </summary>
        public string cUF;
        /// <summary>
        /// chNFe
        /// </summary>
        public string chNFe;
        /// <summary>
        /// dhRecbto
        /// </summary>
        public string dhRecbto;
        /// <summary>
        /// nProt
        /// </summary>
        public string nProt;
    }
    /// <summary>
    /// NFeProcNFe - 400
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "nfeProc")]
    public class NFeProcNFe400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Atributo versao
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "versao")]
        public string versao;
        /// <summary>
        /// NFe
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "NFe")]
        public NFeNFe400VO NFe;
        /// <summary>
        /// protNFe
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "protNFe")]
        public NFeProtNFe400VO protNFe;
    }
    /// <summary>
    /// NFeNFe - 400
    /// </summary>
    public class NFeNFe400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// infNFe
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "infNFe")]
        public NFeInfNFe400VO infNFe;
    }
    /// <summary>
    /// NFeProtNFe - 400
    /// </summary>
    public class NFeProtNFe400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Atributo versao
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "versao")]
        public string versao;
        /// <summary>
        /// infProt
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "infProt")]
        public NFeInfProt400VO infProt;
    }
    /// <summary>
    /// NFeInfProt - 400
    /// </summary>
    public class NFeInfProt400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Id
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "Id")]
        public string Id;
        /// <summary>
        /// tpAmb
        /// </summary>
        public string tpAmb;
        /// <summary>
        /// verAplic
        /// </summary>
        public string verAplic;
        /// <summary>
        /// chNFe
        /// </summary>
        public string chNFe;
        /// <summary>
        /// dhRecbto
        /// </summary>
        public string dhRecbto;
        /// <summary>
        /// nProt
        /// </summary>
        public string nProt;
        /// <summary>
        /// digVal
        /// </summary>
        public string digVal;
        /// <summary>
        /// cStatus
        /// </summary>
        public string cStat;
        /// <summary>
        /// xMotivo
        /// </summary>
        public string xMotivo;
        /// <summary>
        /// tpEmis
        /// </summary>
        public string tpEmis; // Campo retornado apenas para contingência EPEC
        /// <summary>
        /// dadosAdic
        /// </summary>
        public DadosAdic dadosAdic;
    }
    /// <summary>
    /// NFeProduct - 400
    /// </summary>
    public class NFeProduct400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// cProd
        /// </summary>
        public string cProd;
        /// <summary>
        /// cEAN
        /// </summary>
        public string cEAN;
        /// <summary>
        /// xProd
        /// </summary>
        public string xProd;
        /// <summary>
        /// NCM
        /// </summary>
        public string NCM;
        /// <summary>
        /// CEST
        /// </summary>
        public string CEST;
        /// <summary>
        ///Indicador de Escala Relevante
        /// </summary>
        public string indEscala;
        /// <summary>
        ///CNPJ do Fabricante da Mercadoria
        /// </summary>
        public string CNPJFab;
        /// <summary>
        ///Código de Benefício Fiscal na UF aplicado ao item
        /// </summary>
        public string cBenef;
        /// <summary>
        /// NVE - NVE (Added in API 11.38.1)
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "NVE", Type = typeof(string))]
        public System.Collections.ArrayList NVE = new System.Collections.ArrayList();
        /// <summary>
        /// EXTIPI
        /// </summary>
        public string EXTIPI;
        /// <summary>
        /// CFOP
        /// </summary>
        public string CFOP;
        /// <summary>
        /// uCom
        /// </summary>
        public string uCom;
        /// <summary>
        /// qCom
        /// </summary>
        public string qCom;
        /// <summary>
        /// vUnCom
        /// </summary>
        public string vUnCom;
        /// <summary>
        /// vProd
        /// </summary>
        public string vProd;
        /// <summary>
        /// cEANTrib
        /// </summary>
        public string cEANTrib;
        /// <summary>
        /// uTrib
        /// </summary>
        public string uTrib;
        /// <summary>
        /// qTrib
        /// </summary>
        public string qTrib;
        /// <summary>
        /// vUnTrib
        /// </summary>
        public string vUnTrib;
        /// <summary>
        /// vFrete
        /// </summary>
        public string vFrete;
        /// <summary>
        /// vSeg
        /// </summary>
        public string vSeg;
        /// <summary>
        /// vDesc
        /// </summary>
        public string vDesc;
        /// <summary>
        /// vOutro
        /// </summary>
        public string vOutro;
        /// <summary>
        /// indTot
        /// </summary>
        public string indTot;
        /// <summary>
        /// xPed
        /// </summary>
        public string xPed;
        /// <summary>
        /// nItemPed
        /// </summary>
        public string nItemPed;
        /// <summary>
        /// DI - DI (Added in API 11.38.1)
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "DI", Type = typeof(NFeDI400VO))]
        public System.Collections.ArrayList DI = new System.Collections.ArrayList();
        /// <summary>
        /// detExport - detExport (Added in API 11.38.1)
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "detExport", Type = typeof(NFeDetExport400VO))]
        public System.Collections.ArrayList detExport = new System.Collections.ArrayList();
        /// <summary>
        /// nFCI
        /// </summary>
        public string nFCI;
        /// <summary>
        /// rastro
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "rastro", Type = typeof(NFeRastro400VO))]
        public System.Collections.ArrayList rastro = new System.Collections.ArrayList();
        /// <summary>
        /// veicProd
        /// </summary>
        public NFeVeicProd400VO veicProd;
        /// <summary>
        /// med - med (Added in API 11.38.1)
        /// </summary>
        public NFeMed400VO med;
        /// <summary>
        /// arma - arma (Added in API 11.38.1)
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "arma", Type = typeof(NFeArma400VO))]
        public System.Collections.ArrayList arma = new System.Collections.ArrayList();
        /// <summary>
        /// comb
        /// </summary>
        public NFeComb400VO comb;
        /// <summary>
        /// nRECOPI
        /// </summary>
        public string nRECOPI;
        /// <summary>
        /// dynamicField
        /// </summary>
        public System.Collections.ArrayList dynamicField;
    }
    /// <summary>
    /// NFeDI - 400
    /// </summary>
    public class NFeDI400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// nDI
        /// </summary>
        public string nDI;
        /// <summary>
        /// dDI
        /// </summary>
        public string dDI;
        /// <summary>
        /// xLocDesemb
        /// </summary>
        public string xLocDesemb;
        /// <summary>
        /// UFDesemb
        /// </summary>
        public string UFDesemb;
        /// <summary>
        /// dDesemb
        /// </summary>
        public string dDesemb;
        /// <summary>
        /// tpViaTransp
        /// </summary>
        public string tpViaTransp;
        /// <summary>
        /// vAFRMM
        /// </summary>
        public string vAFRMM;
        /// <summary>
        /// tpIntermedio
        /// </summary>
        public string tpIntermedio;
        /// <summary>
        /// CNPJ
        /// </summary>
        public string CNPJ;
        /// <summary>
        /// UFTerceiro - Added on API 11.39.1
        /// </summary>
        public string UFTerceiro;
        /// <summary>
        /// cExportador
        /// </summary>
        public string cExportador;
        /// <summary>
        /// adi - adi (Added in API 11.38.1)
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "adi", Type = typeof(NFeAdi400VO))]
        public System.Collections.ArrayList adi = new System.Collections.ArrayList();
    }
    /// <summary>
    /// NFeAdi - 400
    /// </summary>
    public class NFeAdi400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// nAdicao
        /// </summary>
        public string nAdicao;
        /// <summary>
        /// nSeqAdic
        /// </summary>
        public string nSeqAdic;
        /// <summary>
        /// cFabricante
        /// </summary>
        public string cFabricante;
        /// <summary>
        /// vDescDI
        /// </summary>
        public string vDescDI;
        /// <summary>
        /// nDraw
        /// </summary>
        public string nDraw;
    }
    /// <summary>
    /// NFeDetExport - 400
    /// </summary>
    public class NFeDetExport400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// nDraw
        /// </summary>
        public string nDraw;
        /// <summary>
        /// exportInd
        /// </summary>
        public NFeExportInd400VO exportInd;
    }
    /// <summary>
    /// NFeExportInd - 400
    /// </summary>
    public class NFeExportInd400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// nRE
        /// </summary>
        public string nRE;
        /// <summary>
        /// chNFe
        /// </summary>
        public string chNFe;
        /// <summary>
        /// qExport
        /// </summary>
        public string qExport;
    }
    /// <summary>
    /// NFeRastro - 400
    /// </summary>
    public class NFeRastro400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// nLote
        /// </summary>
        public string nLote;
        /// <summary>
        /// qLote
        /// </summary>
        public string qLote;
        /// <summary>
        /// dFab
        /// </summary>
        public string dFab;
        /// <summary>
        /// dVal
        /// </summary>
        public string dVal;
        /// <summary>
        /// cAgreg
        /// </summary>
        public string cAgreg;
    }
    /// <summary>
    /// NFeVeicProd - 400
    /// </summary>
    public class NFeVeicProd400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// tpOp
        /// </summary>
        public string tpOp;
        /// <summary>
        /// chassi
        /// </summary>
        public string chassi;
        /// <summary>
        /// cCor
        /// </summary>
        public string cCor;
        /// <summary>
        /// xCor
        /// </summary>
        public string xCor;
        /// <summary>
        /// pot
        /// </summary>
        public string pot;
        /// <summary>
        /// cilin
        /// </summary>
        public string cilin;
        /// <summary>
        /// pesoL
        /// </summary>
        public string pesoL;
        /// <summary>
        /// pesoB
        /// </summary>
        public string pesoB;
        /// <summary>
        /// nSerie
        /// </summary>
        public string nSerie;
        /// <summary>
        /// tpComb
        /// </summary>
        public string tpComb;
        /// <summary>
        /// nMotor
        /// </summary>
        public string nMotor;
        /// <summary>
        /// CMT
        /// </summary>
        public string CMT;
        /// <summary>
        /// dist
        /// </summary>
        public string dist;
        /// <summary>
        /// anoMod
        /// </summary>
        public string anoMod;
        /// <summary>
        /// anoFab
        /// </summary>
        public string anoFab;
        /// <summary>
        /// tpPint
        /// </summary>
        public string tpPint;
        /// <summary>
        /// tpVeic
        /// </summary>
        public string tpVeic;
        /// <summary>
        /// espVeic
        /// </summary>
        public string espVeic;
        /// <summary>
        /// VIN
        /// </summary>
        public string VIN;
        /// <summary>
        /// condVeic
        /// </summary>
        public string condVeic;
        /// <summary>
        /// cMod
        /// </summary>
        public string cMod;
        /// <summary>
        /// cCorDENATRAN
        /// </summary>
        public string cCorDENATRAN;
        /// <summary>
        /// lota
        /// </summary>
        public string lota;
        /// <summary>
        /// tpRest
        /// </summary>
        public string tpRest;
    }
    /// <summary>
    /// NFeMed - 400 (Added in API 11.38.1)
    /// </summary>
    public class NFeMed400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// cProdANVISA
        /// </summary>
        public string cProdANVISA;
        /// <summary>
        /// vPMC
        /// </summary>
        public string vPMC;
    }
    /// <summary>
    /// NFeArma - 400 (Added in API 11.38.1)
    /// </summary>
    public class NFeArma400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// tpArma
        /// </summary>
        public string tpArma;
        /// <summary>
        /// nSerie
        /// </summary>
        public string nSerie;
        /// <summary>
        /// nCano
        /// </summary>
        public string nCano;
        /// <summary>
        /// descr
        /// </summary>
        public string descr;
    }
    /// <summary>
    /// NFeComb - 400
    /// </summary>
    public class NFeComb400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// cProdANP
        /// </summary>
        public string cProdANP;
        /// <summary>
        /// descANP
        /// </summary>
        public string descANP;
        /// <summary>
        /// pGLP
        /// </summary>
        public string pGLP;
        /// <summary>
        /// pGNn
        /// </summary>
        public string pGNn;
        /// <summary>
        /// pGNi
        /// </summary>
        public string pGNi;
        /// <summary>
        /// vPart
        /// </summary>
        public string vPart;
        /// <summary>
        /// CODIF
        /// </summary>
        public string CODIF;
        /// <summary>
        /// qTemp
        /// </summary>
        public string qTemp;
        /// <summary>
        /// UFCons
        /// </summary>
        public string UFCons;
        /// <summary>
        /// CIDE
        /// </summary>
        public NFeCide400VO CIDE;
        /// <summary>
        /// encerrante
        /// </summary>
        public NFeEncerrante400VO encerrante;
    }
    /// <summary>
    /// NFeCide - 400
    /// </summary>
    public class NFeCide400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// qBCProd
        /// </summary>
        public string qBCProd;
        /// <summary>
        /// vAliqProd
        /// </summary>
        public string vAliqProd;
        /// <summary>
        /// vCIDE
        /// </summary>
        public string vCIDE;
    }
    /// <summary>
    /// NFeEncerrante - 400 (Added in API 11.39.1)
    /// </summary>
    public class NFeEncerrante400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// nBico
        /// </summary>
        public string nBico;
        /// <summary>
        /// nBomba
        /// </summary>
        public string nBomba;
        /// <summary>
        /// nTanque
        /// </summary>
        public string nTanque;
        /// <summary>
        /// vEncIni
        /// </summary>
        public string vEncIni;
        /// <summary>
        /// vEncFin
        /// </summary>
        public string vEncFin;
    }
    /// <summary>
    /// NFeDynamicField - 400
    /// </summary>
    public class NFeDynamicField400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Field Name
        /// </summary>
        public string name;
        /// <summary>
        /// Field Value
        /// </summary>
        public string value;
    }
}
