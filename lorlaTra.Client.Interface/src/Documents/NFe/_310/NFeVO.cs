namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    /// <summary>
    /// EnviNFe - 310
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "enviNFe")]
    public class EnviNFe : XmlDataBaseClass
    {
        /// <summary>
        /// Atributo versao
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "versao")]
        public string versao = "3.10";
        /// <summary>
        /// idLote
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "idLote")]
        public string IdLote = "0000000000001";
        /// <summary>
        /// indSinc
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "indSinc")]
        public string IndSinc = "0";
        /// <summary>
        /// NFe
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "NFe")]
        public NFeNFe310VO NFe;
    }
    /// <summary>
    /// NFeBoletoStage - 310
    /// </summary>
    public class NFeBoletoStage310VO : XmlDataBaseClass
    {
        /// <summary>
        /// formulario
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "formulario")]
        public string Formulario;
        /// <summary>
        /// NFAT
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "NFAT")]
        public string NFAT;
        /// <summary>
        /// SEQ_PARCELA
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "SEQ_PARCELA")]
        public string SEQ_PARCELA;
        /// <summary>
        /// VORIG
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "VORIG")]
        public string VORIG;
        /// <summary>
        /// VDUP
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "VDUP")]
        public string VDUP;
        /// <summary>
        /// VDESC
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "VDESC")]
        public string VDESC;
        /// <summary>
        /// DVENC
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "DVENC")]
        public string DVENC;
        /// <summary>
        /// COD_BARRA
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "COD_BARRA")]
        public string COD_BARRA;
        /// <summary>
        /// LINHA_DIGITAVEL
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "LINHA_DIGITAVEL")]
        public string LINHA_DIGITAVEL;
        /// <summary>
        /// DESC_BOLETO
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "DESC_BOLETO")]
        public string DESC_BOLETO;
    }
    /// <summary>
    /// NFeDet - 310
    /// </summary>
    public class NFeDet310VO : XmlDataBaseClass
    {
        /// <summary>
        /// Atributo nItem - Número sequencial, para cada item deve ser incrementado de uma unidade
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "nItem")]
        public string nItem;
        /// <summary>
        /// prod
        /// </summary>
        public NFeProduct310VO prod = new NFeProduct310VO();
        /// <summary>
        /// imposto
        /// </summary>
        public NFeImposto310VO imposto = new NFeImposto310VO();
        /// <summary>
        /// impostoDevol
        /// </summary>
        public NFeImpostoDevol310VO impostoDevol;
        /// <summary>
        /// infAdProd
        /// </summary>
        public string infAdProd;
    }
    /// <summary>
    /// NFeDocument - 310
    /// </summary>
    public class NFeDocument310VO
    {
        /// <summary>
        /// NFeDocument Formulary
        /// </summary>
        public string Formulary;
        /// <summary>
        /// NFeDocument BarCode List
        /// </summary>
        public System.Collections.Generic.List<NFeDocumentoBarCode310VO> BarCodes = new System.Collections.Generic.List<NFeDocumentoBarCode310VO>();
    }
    /// <summary>
    /// NFeDocumentoBarCode - 310
    /// </summary>
    public class NFeDocumentoBarCode310VO
    {
        /// <summary>
        /// NFeDocumentoBarCode Field
        /// </summary>
        public string Field;
        /// <summary>
        /// NFeDocumentoBarCode BarCode
        /// </summary>
        public string BarCode;
        /// <summary>
        /// NFeDocumentoBarCode Kind
        /// </summary>
        public string Kind;
    }
    /// <summary>
    /// NFeFullItem - 310
    /// </summary>
    public class NFeFullItem310VO : XmlDataBaseClass
    {
        /// <summary>
        /// NFeDet
        /// </summary>
        public NFeDet310VO Item = new NFeDet310VO();
        /// <summary>
        /// NFeAdditional
        /// </summary>
        public System.Collections.ArrayList Additionals = new System.Collections.ArrayList();
    }
    /// <summary>
    /// NFeImposto - 310
    /// </summary>
    public class NFeImposto310VO : XmlDataBaseClass
    {
        /// <summary>
        /// vTotTrib
        /// </summary>
        public string vTotTrib;
        /// <summary>
        /// ICMS
        /// </summary>
        public NFeICMS310VO ICMS;
        /// <summary>
        /// IPI
        /// </summary>
        public NFeIPI310VO IPI;
        /// <summary>
        /// II
        /// </summary>
        public NFeII310VO II;
        /// <summary>
        /// ISSQN
        /// </summary>
        public NFeISSQN310VO ISSQN;
        /// <summary>
        /// PIS
        /// </summary>
        public NFePis310VO PIS;
        /// <summary>
        /// PISST
        /// </summary>
        public NFePISST310VO PISST;
        /// <summary>
        /// COFINS
        /// </summary>
        public NFeCofins310VO COFINS;
        /// <summary>
        /// COFINSST
        /// </summary>
        public NFeCofinsST310VO COFINSST;
        /// <summary>
        /// ICMSUFDest
        /// </summary>
        public ICMSUFDest310VO ICMSUFDest;
    }
    /// <summary>
    /// NFeICMS - 310
    /// </summary>
    public class NFeICMS310VO : XmlDataBaseClass
    {
        /// <summary>
        /// ICMS00
        /// </summary>
        public NFeICMS00310VO ICMS00;
        /// <summary>
        /// ICMS10
        /// </summary>
        public NFeICMS10310VO ICMS10;
        /// <summary>
        /// ICMS20
        /// </summary>
        public NFeICMS20310VO ICMS20;
        /// <summary>
        /// ICMS30
        /// </summary>
        public NFeICMS30310VO ICMS30;
        /// <summary>
        /// ICMS40
        /// </summary>
        public NFeICMS40310VO ICMS40;
        /// <summary>
        /// ICMS51
        /// </summary>
        public NFeICMS51310VO ICMS51;
        /// <summary>
        /// ICMS60
        /// </summary>
        public NFeICMS60310VO ICMS60;
        /// <summary>
        /// ICMS70
        /// </summary>
        public NFeICMS70310VO ICMS70;
        /// <summary>
        /// ICMS90
        /// </summary>
        public NFeICMS90310VO ICMS90;
        /// <summary>
        /// ICMSPart
        /// </summary>
        public NFeICMSPart310VO ICMSPart;
        /// <summary>
        /// ICMSST
        /// </summary>
        public NFeICMSST310VO ICMSST;
        /// <summary>
        /// ICMSSN101
        /// </summary>
        public NFeICMSSN101310VO ICMSSN101;
        /// <summary>
        /// ICMSSN102
        /// </summary>
        public NFeICMSSN102310VO ICMSSN102;
        /// <summary>
        /// ICMSSN201
        /// </summary>
        public NFeICMSSN201310VO ICMSSN201;
        /// <summary>
        /// ICMSSN202
        /// </summary>
        public NFeICMSSN202310VO ICMSSN202;
        /// <summary>
        /// ICMSSN500
        /// </summary>
        public NFeICMSSN500310VO ICMSSN500;  
        /// <summary>
        /// ICMSSN900
        /// </summary>
        public NFeICMSSN900310VO ICMSSN900;
    }
    /// <summary>
    /// NFeICMS00 - 310
    /// </summary>
    public class NFeICMS00310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// modBC
        /// </summary>
        public string modBC;
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// pICMS
        /// </summary>
        public string pICMS;
        /// <summary>
        /// vICMS
        /// </summary>
        public string vICMS;
    }
    /// <summary>
    /// NFeICMS10 - 310
    /// </summary>
    public class NFeICMS10310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// modBC
        /// </summary>
        public string modBC;
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// pICMS
        /// </summary>
        public string pICMS;
        /// <summary>
        /// vICMS
        /// </summary>
        public string vICMS;
        /// <summary>
        /// modBCST
        /// </summary>
        public string modBCST;
        /// <summary>
        /// pMVAST
        /// </summary>
        public string pMVAST;
        /// <summary>
        /// pRedBCST
        /// </summary>
        public string pRedBCST;
        /// <summary>
        /// vBCST
        /// </summary>
        public string vBCST;
        /// <summary>
        /// pICMSST
        /// </summary>
        public string pICMSST;
        /// <summary>
        /// vICMSST
        /// </summary>
        public string vICMSST;
    }
    /// <summary>
    /// NFeICMS20 - 310
    /// </summary>
    public class NFeICMS20310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// modBC
        /// </summary>
        public string modBC;
        /// <summary>
        /// pRedBC
        /// </summary>
        public string pRedBC;
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// pICMS
        /// </summary>
        public string pICMS;
        /// <summary>
        /// vICMS
        /// </summary>
        public string vICMS;
        /// <summary>
        /// vICMSDeson
        /// </summary>
        public string vICMSDeson;
        /// <summary>
        /// motDesICMS
        /// </summary>
        public string motDesICMS;
    }
    /// <summary>
    /// NFeICMS30 - 310
    /// </summary>
    public class NFeICMS30310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// modBCST
        /// </summary>
        public string modBCST;
        /// <summary>
        /// pMVAST
        /// </summary>
        public string pMVAST;
        /// <summary>
        /// pRedBCST
        /// </summary>
        public string pRedBCST;
        /// <summary>
        /// vBCST
        /// </summary>
        public string vBCST;
        /// <summary>
        /// pICMSST
        /// </summary>
        public string pICMSST;
        /// <summary>
        /// vICMSST
        /// </summary>
        public string vICMSST;
        /// <summary>
        /// vICMSDeson
        /// </summary>
        public string vICMSDeson;
        /// <summary>
        /// motDesICMS
        /// </summary>
        public string motDesICMS;
    }
    /// <summary>
    /// NFeICMS40 - 310
    /// </summary>
    public class NFeICMS40310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// vICMSDeson
        /// </summary>
        public string vICMSDeson;
        /// <summary>
        /// motDesICMS
        /// </summary>
        public string motDesICMS;
    }
    /// <summary>
    /// NFeICMS51 - 310
    /// </summary>
    public class NFeICMS51310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// modBC
        /// </summary>
        public string modBC;
        /// <summary>
        /// pRedBC
        /// </summary>
        public string pRedBC;
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// pICMS
        /// </summary>
        public string pICMS;
        /// <summary>
        /// vICMSOp
        /// </summary>
        public string vICMSOp;
        /// <summary>
        /// pDif
        /// </summary>
        public string pDif;
        /// <summary>
        /// vICMSDif
        /// </summary>
        public string vICMSDif;
        /// <summary>
        /// vICMS
        /// </summary>
        public string vICMS;
    }
    /// <summary>
    /// NFeICMS60 - 310
    /// </summary>
    public class NFeICMS60310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// vBCSTRet
        /// </summary>
        public string vBCSTRet;
        /// <summary>
        /// vICMSSTRet
        /// </summary>
        public string vICMSSTRet;
    }
    /// <summary>
    /// NFeICMS70 - 310
    /// </summary>
    public class NFeICMS70310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// modBC
        /// </summary>
        public string modBC;
        /// <summary>
        /// pRedBC
        /// </summary>
        public string pRedBC;
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// pICMS
        /// </summary>
        public string pICMS;
        /// <summary>
        /// vICMS
        /// </summary>
        public string vICMS;
        /// <summary>
        /// modBCST
        /// </summary>
        public string modBCST;
        /// <summary>
        /// pMVAST
        /// </summary>
        public string pMVAST;
        /// <summary>
        /// pRedBCST
        /// </summary>
        public string pRedBCST;
        /// <summary>
        /// vBCST
        /// </summary>
        public string vBCST;
        /// <summary>
        /// pICMSST
        /// </summary>
        public string pICMSST;
        /// <summary>
        /// vICMSST
        /// </summary>
        public string vICMSST;
        /// <summary>
        /// vICMSDeson
        /// </summary>
        public string vICMSDeson;
        /// <summary>
        /// motDesICMS
        /// </summary>
        public string motDesICMS;
    }
    /// <summary>
    /// NFeICMS90 - 310
    /// </summary>
    public class NFeICMS90310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// modBC
        /// </summary>
        public string modBC;
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// pRedBC
        /// </summary>
        public string pRedBC;
        /// <summary>
        /// pICMS
        /// </summary>
        public string pICMS;
        /// <summary>
        /// vICMS
        /// </summary>
        public string vICMS;
        /// <summary>
        /// modBCST
        /// </summary>
        public string modBCST;
        /// <summary>
        /// pMVAST
        /// </summary>
        public string pMVAST;
        /// <summary>
        /// pRedBCST
        /// </summary>
        public string pRedBCST;
        /// <summary>
        /// vBCST
        /// </summary>
        public string vBCST;
        /// <summary>
        /// pICMSST
        /// </summary>
        public string pICMSST;
        /// <summary>
        /// vICMSST
        /// </summary>
        public string vICMSST;
        /// <summary>
        /// vICMSDeson
        /// </summary>
        public string vICMSDeson;
        /// <summary>
        /// motDesICMS
        /// </summary>
        public string motDesICMS;
    }
    /// <summary>
    /// NFeICMSPart - 310
    /// </summary>
    public class NFeICMSPart310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// modBC
        /// </summary>
        public string modBC;
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// pRedBC
        /// </summary>
        public string pRedBC;
        /// <summary>
        /// pICMS
        /// </summary>
        public string pICMS;
        /// <summary>
        /// vICMS
        /// </summary>
        public string vICMS;
        /// <summary>
        /// modBCST
        /// </summary>
        public string modBCST;
        /// <summary>
        /// pMVAST
        /// </summary>
        public string pMVAST;
        /// <summary>
        /// pRedBCST
        /// </summary>
        public string pRedBCST;
        /// <summary>
        /// vBCST
        /// </summary>
        public string vBCST;
        /// <summary>
        /// pICMSST
        /// </summary>
        public string pICMSST;
        /// <summary>
        /// vICMSST
        /// </summary>
        public string vICMSST;
        /// <summary>
        /// pBCOp
        /// </summary>
        public string pBCOp;
        /// <summary>
        /// UFST
        /// </summary>
        public string UFST;
    }
    /// <summary>
    /// NFeICMSST - 310
    /// </summary>
    public class NFeICMSST310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// vBCSTRet
        /// </summary>
        public string vBCSTRet;
        /// <summary>
        /// vICMSSTRet
        /// </summary>
        public string vICMSSTRet;
        /// <summary>
        /// vBCSTDest
        /// </summary>
        public string vBCSTDest;
        /// <summary>
        /// vICMSSTDest
        /// </summary>
        public string vICMSSTDest;
    }
    /// <summary>
    /// NFeICMSSN101 - 310
    /// </summary>
    public class NFeICMSSN101310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CSOSN
        /// </summary>
        public string CSOSN;
        /// <summary>
        /// pCredSN
        /// </summary>
        public string pCredSN;
        /// <summary>
        /// vCredICMSSN
        /// </summary>
        public string vCredICMSSN;
    }
    /// <summary>
    /// NFeICMSSN102 - 310
    /// </summary>
    public class NFeICMSSN102310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CSOSN
        /// </summary>
        public string CSOSN;
    }
    /// <summary>
    /// NFeICMSSN201 - 310
    /// </summary>
    public class NFeICMSSN201310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CSOSN
        /// </summary>
        public string CSOSN;
        /// <summary>
        /// modBCST
        /// </summary>
        public string modBCST;
        /// <summary>
        /// pMVAST
        /// </summary>
        public string pMVAST;
        /// <summary>
        /// pRedBCST
        /// </summary>
        public string pRedBCST;
        /// <summary>
        /// vBCST
        /// </summary>
        public string vBCST;
        /// <summary>
        /// pICMSST
        /// </summary>
        public string pICMSST;
        /// <summary>
        /// vICMSST
        /// </summary>
        public string vICMSST;
        /// <summary>
        /// pCredSN
        /// </summary>
        public string pCredSN;
        /// <summary>
        /// vCredICMSSN
        /// </summary>
        public string vCredICMSSN;
    }
    /// <summary>
    /// NFeICMSSN202 - 310
    /// </summary>
    public class NFeICMSSN202310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CSOSN
        /// </summary>
        public string CSOSN;
        /// <summary>
        /// modBCST
        /// </summary>
        public string modBCST;
        /// <summary>
        /// pMVAST
        /// </summary>
        public string pMVAST;
        /// <summary>
        /// pRedBCST
        /// </summary>
        public string pRedBCST;
        /// <summary>
        /// vBCST
        /// </summary>
        public string vBCST;
        /// <summary>
        /// pICMSST
        /// </summary>
        public string pICMSST;
        /// <summary>
        /// vICMSST
        /// </summary>
        public string vICMSST;
    }
    /// <summary>
    /// NFeICMSSN500 - 310
    /// </summary>
    public class NFeICMSSN500310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CSOSN
        /// </summary>
        public string CSOSN;
        /// <summary>
        /// vBCSTRet
        /// </summary>
        public string vBCSTRet;
        /// <summary>
        /// vICMSSTRet
        /// </summary>
        public string vICMSSTRet;
    }
    /// <summary>
    /// NFeICMSSN900 - 310
    /// </summary>
    public class NFeICMSSN900310VO : XmlDataBaseClass
    {
        /// <summary>
        /// orig
        /// </summary>
        public string orig;
        /// <summary>
        /// CSOSN
        /// </summary>
        public string CSOSN;
        /// <summary>
        /// modBC
        /// </summary>
        public string modBC;
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// pRedBC
        /// </summary>
        public string pRedBC;
        /// <summary>
        /// pICMS
        /// </summary>
        public string pICMS;
        /// <summary>
        /// vICMS
        /// </summary>
        public string vICMS;
        /// <summary>
        /// modBCST
        /// </summary>
        public string modBCST;
        /// <summary>
        /// pMVAST
        /// </summary>
        public string pMVAST;
        /// <summary>
        /// pRedBCST
        /// </summary>
        public string pRedBCST;
        /// <summary>
        /// vBCST
        /// </summary>
        public string vBCST;
        /// <summary>
        /// pICMSST
        /// </summary>
        public string pICMSST;
        /// <summary>
        /// vICMSST
        /// </summary>
        public string vICMSST;
        /// <summary>
        /// pCredSN
        /// </summary>
        public string pCredSN;
        /// <summary>
        /// vCredICMSSN
        /// </summary>
        public string vCredICMSSN;
    }
    /// <summary>
    /// NFeIPI - 310
    /// </summary>
    public class NFeIPI310VO : XmlDataBaseClass
    {
        /// <summary>
        /// clEnq
        /// </summary>
        public string clEnq;
        /// <summary>
        /// CNPJProd
        /// </summary>
        public string CNPJProd;
        /// <summary>
        /// cSelo
        /// </summary>
        public string cSelo;
        /// <summary>
        /// qSelo
        /// </summary>
        public string qSelo;
        /// <summary>
        /// cEnq
        /// </summary>
        public string cEnq;
        /// <summary>
        /// IPITrib
        /// </summary>
        public NFeIPITrib310VO IPITrib;
        /// <summary>
        /// IPINT
        /// </summary>
        public NFeIPINT310VO IPINT;
    }
    /// <summary>
    /// NFeIPITrib - 310
    /// </summary>
    public class NFeIPITrib310VO : XmlDataBaseClass
    {
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// pIPI
        /// </summary>
        public string pIPI;
        /// <summary>
        /// qUnid
        /// </summary>
        public string qUnid;
        /// <summary>
        /// vUnid
        /// </summary>
        public string vUnid;
        /// <summary>
        /// vIPI
        /// </summary>
        public string vIPI;
    }
    /// <summary>
    /// NFeIPINT - 310
    /// </summary>
    public class NFeIPINT310VO : XmlDataBaseClass
    {
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
    }
    /// <summary>
    /// NFeII - 310
    /// </summary>
    public class NFeII310VO : XmlDataBaseClass
    {
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// vDespAdu
        /// </summary>
        public string vDespAdu;
        /// <summary>
        /// vII
        /// </summary>
        public string vII;
        /// <summary>
        /// vIOF
        /// </summary>
        public string vIOF;
    }
    /// <summary>
    /// NFeISSQN - 310
    /// </summary>
    public class NFeISSQN310VO : XmlDataBaseClass
    {
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// vAliq
        /// </summary>
        public string vAliq;
        /// <summary>
        /// vISSQN
        /// </summary>
        public string vISSQN;
        /// <summary>
        /// cMunFG
        /// </summary>
        public string cMunFG;
        /// <summary>
        /// cListServ
        /// </summary>
        public string cListServ;
        /// <summary>
        /// vDeducao
        /// </summary>
        public string vDeducao;
        /// <summary>
        /// vOutro
        /// </summary>
        public string vOutro;
        /// <summary>
        /// vDescIncond
        /// </summary>
        public string vDescIncond;
        /// <summary>
        /// vDescCond
        /// </summary>
        public string vDescCond;
        /// <summary>
        /// vISSRet
        /// </summary>
        public string vISSRet;
        /// <summary>
        /// indISS
        /// </summary>
        public string indISS;
        /// <summary>
        /// cServico
        /// </summary>
        public string cServico;
        /// <summary>
        /// cMun
        /// </summary>
        public string cMun;
        /// <summary>
        /// cPais
        /// </summary>
        public string cPais;
        /// <summary>
        /// nProcesso
        /// </summary>
        public string nProcesso;
        /// <summary>
        /// indIncentivo
        /// </summary>
        public string indIncentivo;
    }
    /// <summary>
    /// NFePis - 310
    /// </summary>
    public class NFePis310VO : XmlDataBaseClass
    {
        /// <summary>
        /// PISAliq
        /// </summary>
        public NFePisAliq310VO PISAliq;
        /// <summary>
        /// PISQtde
        /// </summary>
        public NFePisQtde310VO PISQtde;
        /// <summary>
        /// PISNT
        /// </summary>
        public NFePisNT310VO PISNT;
        /// <summary>
        /// PISOutr
        /// </summary>
        public NFePisOutr310VO PISOutr;
    }
    /// <summary>
    /// NFePisAliq - 310
    /// </summary>
    public class NFePisAliq310VO : XmlDataBaseClass
    {
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// pPIS
        /// </summary>
        public string pPIS;
        /// <summary>
        /// vPIS
        /// </summary>
        public string vPIS;
    }
    /// <summary>
    /// NFePisQtde - 310
    /// </summary>
    public class NFePisQtde310VO : XmlDataBaseClass
    {
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// qBCProd
        /// </summary>
        public string qBCProd;
        /// <summary>
        /// vAliqProd
        /// </summary>
        public string vAliqProd;
        /// <summary>
        /// vPIS
        /// </summary>
        public string vPIS;
    }
    /// <summary>
    /// NFePisNT - 310
    /// </summary>
    public class NFePisNT310VO : XmlDataBaseClass
    {
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
    }
    /// <summary>
    /// NFePisOutr - 310
    /// </summary>
    public class NFePisOutr310VO : XmlDataBaseClass
    {
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// pPIS
        /// </summary>
        public string pPIS;
        /// <summary>
        /// qBCProd
        /// </summary>	
        public string qBCProd;
        /// <summary>
        /// vAliqProd
        /// </summary>
        public string vAliqProd;
        /// <summary>
        /// vPIS
        /// </summary>
        public string vPIS;
    }
    /// <summary>
    /// NFePISST - 310
    /// </summary>
    public class NFePISST310VO : XmlDataBaseClass
    {
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// pPIS
        /// </summary>
        public string pPIS;
        /// <summary>
        /// qBCProd
        /// </summary>
        public string qBCProd;
        /// <summary>
        /// vAliqProd
        /// </summary>
        public string vAliqProd;
        /// <summary>
        /// vPIS
        /// </summary>
        public string vPIS;
    }
    /// <summary>
    /// NFeCofins - 310
    /// </summary>
    public class NFeCofins310VO : XmlDataBaseClass
    {
        /// <summary>
        /// COFINSAliq
        /// </summary>
        public NFeCofinsAliq310VO COFINSAliq;
        /// <summary>
        /// COFINSQtde
        /// </summary>
        public NFeCofinsQtde310VO COFINSQtde;
        /// <summary>
        /// COFINSNT
        /// </summary>
        public NFeCofinsNT310VO COFINSNT;
        /// <summary>
        /// COFINSOutr
        /// </summary>
        public NFeCofinsOutr310VO COFINSOutr;
    }
    /// <summary>
    /// NFeCofinsAliq - 310
    /// </summary>
    public class NFeCofinsAliq310VO : XmlDataBaseClass
    {
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// pCOFINS
        /// </summary>
        public string pCOFINS;
        /// <summary>
        /// vCOFINS
        /// </summary>
        public string vCOFINS;
    }
    /// <summary>
    /// NFeCofinsQtde - 310
    /// </summary>
    public class NFeCofinsQtde310VO : XmlDataBaseClass
    {
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// qBCProd
        /// </summary>
        public string qBCProd;
        /// <summary>
        /// vAliqProd
        /// </summary>
        public string vAliqProd;
        /// <summary>
        /// vCOFINS
        /// </summary>
        public string vCOFINS;
    }
    /// <summary>
    /// NFeCofinsNT - 310
    /// </summary>
    public class NFeCofinsNT310VO : XmlDataBaseClass
    {
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
    }
    /// <summary>
    /// NFeCofinsOutr - 310
    /// </summary>
    public class NFeCofinsOutr310VO : XmlDataBaseClass
    {
        /// <summary>
        /// CST
        /// </summary>
        public string CST;
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// pCOFINS
        /// </summary>
        public string pCOFINS;
        /// <summary>
        /// qBCProd
        /// </summary>
        public string qBCProd;
        /// <summary>
        /// vAliqProd
        /// </summary>
        public string vAliqProd;
        /// <summary>
        /// vCOFINS
        /// </summary>
        public string vCOFINS;
    }
    /// <summary>
    /// NFeCofinsST - 310
    /// </summary>
    public class NFeCofinsST310VO : XmlDataBaseClass
    {
        /// <summary>
        /// vBC
        /// </summary>
        public string vBC;
        /// <summary>
        /// pCOFINS
        /// </summary>
        public string pCOFINS;
        /// <summary>
        /// qBCProd
        /// </summary>
        public string qBCProd;
        /// <summary>
        /// vAliqProd
        /// </summary>
        public string vAliqProd;	
        /// <summary>
        /// vCOFINS
        /// </summary>
        public string vCOFINS;
    }
    /// <summary>
    /// ICMSUFDest - 310
    /// </summary>
    public class ICMSUFDest310VO : XmlDataBaseClass
    {
        /// <summary>
        /// vBCUFDest
        /// </summary>
        public string vBCUFDest;
        /// <summary>
        /// pFCPUFDest
        /// </summary>
        public string pFCPUFDest;
        /// <summary>
        /// pICMSUFDest
        /// </summary>
        public string pICMSUFDest;
        /// <summary>
        /// pICMSInter
        /// </summary>
        public string pICMSInter;
        /// <summary>
        /// pICMSInterPart
        /// </summary>
        public string pICMSInterPart;
        /// <summary>
        /// vFCPUFDest
        /// </summary>
        public string vFCPUFDest;
        /// <summary>
        /// vICMSUFDest
        /// </summary>
        public string vICMSUFDest;
        /// <summary>
        /// vICMSUFRemet
        /// </summary>
        public string vICMSUFRemet;
    }
    /// <summary>
    /// NFeImpostoDevol - 310
    /// </summary>
    public class NFeImpostoDevol310VO : XmlDataBaseClass
    {
        /// <summary>
        /// pDevol
        /// </summary>
        public string pDevol;
        /// <summary>
        /// IPI
        /// </summary>
        public NFeImpostoDevolIPI310VO IPI;
    }
    /// <summary>
    /// NFeImpostoDevolIPI - 310
    /// </summary>
    public class NFeImpostoDevolIPI310VO : XmlDataBaseClass
    {
        /// <summary>
        /// vIPIDevol
        /// </summary>
        public string vIPIDevol;
    }
}
