/*
 * Plain field-only models for the infNFe element of a 4.00 NFe that XmlSerializer turns into XML
 * and back. Each class maps to one element, and each public field becomes a child element named
 * after the field, unless an attribute overrides the name or makes it an XML attribute. Nested
 * classes are reached through the field that holds them, so element names come from field names,
 * not class names. Null fields are left out of the output. ArrayList fields declare their item
 * type and are written as repeated sibling elements with no wrapper element.
 */
using System.Collections;
using System.Xml.Serialization;
using torrelio.MicroFlow.Model.Util;

namespace torrelio.MicroFlow.CustomUtil.Model.NFe._400
{
    /// <summary>
    /// Children are written in field declaration order, so moving a field changes where its element
    /// appears. Unlike EnviNFeVO, versao has no default here, so it is written only when a caller
    /// sets it.
    /// </summary>
    public class NFeInfNFe400VO : CustomClonable
    {
        [XmlAttribute(AttributeName = "versao")]
        public string versao;

        [XmlAttribute(AttributeName = "Id")]
        public string Id;

        [XmlElement(ElementName = "ide")]
        public NFeIDE400VO ide;

        [XmlElement(ElementName = "emit")]
        public NFeEmit400VO emit;

        [XmlElement(ElementName = "avulsa")]
        public NFeAvulsa400VO avulsa;

        [XmlElement(ElementName = "dest")]
        public NFeDest400VO dest;

        [XmlElement(ElementName = "retirada")]
        public NFeRetirada400VO retirada;

        [XmlElement(ElementName = "entrega")]
        public NFeEntrega400VO entrega;

        /// <summary>
        /// Each NFeAutXML400VO item becomes its own autXML element directly under infNFe. An empty
        /// list writes nothing, and an item of any other type makes serialization throw
        /// InvalidOperationException.
        /// </summary>
        [XmlElement(ElementName = "autXML", Type = typeof(NFeAutXML400VO))]
        public ArrayList autXML = new ArrayList();

        /// <summary>
        /// Works the same way as autXML. Each NFeDet400VO item becomes one det element, placed
        /// after entrega and before total because of the declaration order.
        /// </summary>
        [XmlElement(ElementName = "det", Type = typeof(NFeDet400VO))]
        public ArrayList det = new ArrayList();

        [XmlElement(ElementName = "total")]
        public NFeTotal400VO total;

        [XmlElement(ElementName = "transp")]
        public NFeTransp400VO transp;

        [XmlElement(ElementName = "cobr")]
        public NFeCobranca400VO cobr;

        [XmlElement(ElementName = "pag")]
        public NFePag400VO pag;

        [XmlElement(ElementName = "infAdic")]
        public NFeInfAdic400VO infAdic;

        [XmlElement(ElementName = "exporta")]
        public NFeExporta400VO exporta;

        [XmlElement(ElementName = "compra")]
        public NFeCompra400VO compra;

        [XmlElement(ElementName = "cana")]
        public NFeCana400VO cana;
        /// <summary>
        /// Declared last, so dadosAdic is written as the final child of infNFe, after cana.
        /// </summary>
        [XmlElement(ElementName = "dadosAdic")]
        public DadosAdic dadosAdic;
    }
    /// <summary>
    /// Used as enderEmit in NFeEmit400VO and as enderDest in NFeDest400VO. The element name comes
    /// from those fields, and null parts of the address are simply left out.
    /// </summary>
    public class NFeEndereco400VO : CustomClonable
    {
        public string xLgr;
        public string nro;
        public string xCpl;
        public string xBairro;
        public string cMun;
        public string xMun;
        public string UF;
        public string CEP;
        public string cPais;
        public string xPais;
        public string fone;

    }

    /// <summary>
    /// NFref is declared after xJust, so refs are written at the end of ide.
    /// </summary>
    public class NFeIDE400VO : CustomClonable
    {
        public string cUF;
        public string cNF;
        public string natOp;
        public string mod;
        public string serie;
        public string nNF;
        /// <summary>
        /// Both the dhEmi and dEmi forms are kept, and likewise for the exit date and time. A
        /// caller fills the ones it needs, and the null ones write nothing.
        /// </summary>
        public string dhEmi;
        public string dEmi;
        public string dhSaiEnt;
        public string dSaiEnt;
        public string hSaiEnt;

        public string tpNF;
        public string idDest;
        public string cMunFG;
        public string tpImp;
        public string tpEmis;
        public string cDV;
        public string tpAmb;
        public string finNFe;
        public string indFinal;
        public string indPres;
        public string procEmi;
        public string verProc;
        public string dhCont;
        public string xJust;

        /// <summary>
        /// On deserialization XmlSerializer adds each NFref element to this list, which is created
        /// up front so it is never null.
        /// </summary>
        [XmlElement(ElementName = "NFref", Type = typeof(NFRef400VO))]
        public ArrayList NFref = new ArrayList();
    }

    /// <summary>
    /// All five references are optional. Nothing here enforces that only one is set, so every
    /// non-null member is written in declaration order.
    /// </summary>
    public class NFRef400VO : CustomClonable
    {
        public string refNFe;
        public RefNF400VO refNF;
        public RefNFP400VO refNFP;
        public string refCTe;
        public RefECF400VO refECF;
    }
    public class RefNF400VO : CustomClonable
    {
        public string cUF;
        public string AAMM;
        public string CNPJ;
        public string mod;
        public string serie;
        public string nNF;
    }
    /// <summary>
    /// Same layout as RefNF400VO, plus CPF and IE, which are written between CNPJ and mod.
    /// </summary>
    public class RefNFP400VO : CustomClonable
    {
        public string cUF;
        public string AAMM;
        public string CNPJ;
        public string CPF;
        public string IE;
        public string mod;
        public string serie;
        public string nNF;
    }
    public class RefECF400VO : CustomClonable
    {
        public string mod;
        public string nECF;
        public string nCOO;
    }
    /// <summary>
    /// Declaration order places the enderEmit block between xFant and IE.
    /// </summary>
    public class NFeEmit400VO : CustomClonable
    {
        public string CNPJ;
        public string CPF;
        public string xNome;
        public string xFant;
        public NFeEndereco400VO enderEmit;
        public string IE;
        public string IEST;
        public string IM;
        public string CNAE;
        public string CRT;

    }
    public class NFeAvulsa400VO : CustomClonable
    {
        public string CNPJ;
        public string xOrgao;
        public string matr;
        public string xAgente;
        public string fone;
        public string UF;
        public string nDAR;
        public string dEmi;
        public string vDAR;
        public string repEmi;
        public string dPag;

    }
    public class NFeDest400VO : CustomClonable
    {
        public string CNPJ;
        public string CPF;
        public string idEstrangeiro;
        public string xNome;
        public NFeEndereco400VO enderDest;
        public string indIEDest;
        public string IE;
        public string ISUF;
        public string IM;
        public string email;

    }
    /// <summary>
    /// Shared shape for retirada and entrega. The subclasses add no fields and exist only as
    /// distinct field types in NFeInfNFe400VO.
    /// </summary>
    public class NFeTLocal400VO : CustomClonable
    {
        public string CNPJ;
        public string CPF;
        public string xLgr;
        public string nro;
        public string xCpl;
        public string xBairro;
        public string cMun;
        public string xMun;
        public string UF;
    }
    public class NFeRetirada400VO : NFeTLocal400VO
    {
    }
    public class NFeEntrega400VO : NFeTLocal400VO
    {
    }
    public class NFeAutXML400VO : CustomClonable
    {
        public string CNPJ;
        public string CPF;
    }
    /// <summary>
    /// Each of the three groups is optional and is written only when set.
    /// </summary>
    public class NFeTotal400VO : CustomClonable
    {
        public NFeICMSTotal400VO ICMSTot;
        public NFeISSQNTotal400VO ISSQNtot;
        public NFeRetTribTotal400VO retTrib;

    }
    /// <summary>
    /// Every amount is a string, so number format and precision depend on the caller. No parsing or
    /// checks happen here.
    /// </summary>
    public class NFeICMSTotal400VO : CustomClonable
    {
        public string vBC;
        public string vICMS;
        public string vICMSDeson;
        public string vFCPUFDest;
        public string vICMSUFDest;
        public string vICMSUFRemet;
        public string vFCP;
        public string vBCST;
        public string vST;
        public string vFCPST;
        public string vFCPSTRet;
        public string vProd;
        public string vFrete;
        public string vSeg;
        public string vDesc;
        public string vII;
        public string vIPI;
        public string vIPIDevol;
        public string vPIS;
        public string vCOFINS;
        public string vOutro;
        public string vNF;
        public string vTotTrib;
    }
    public class NFeISSQNTotal400VO : CustomClonable
    {
        public string vServ;
        public string vBC;
        public string vISS;
        public string vPIS;
        public string vCOFINS;
        public string dCompet;
        public string vDeducao;
        public string vOutro;
        public string vDescIncond;
        public string vDescCond;
        public string vISSRet;
        public string cRegTrib;
    }
    public class NFeRetTribTotal400VO : CustomClonable
    {
        public string vRetPIS;
        public string vRetCOFINS;
        public string vRetCSLL;
        public string vBCIRRF;
        public string vIRRF;
        public string vBCRetPrev;
        public string vRetPrev;
    }
    /// <summary>
    /// Written in this order: modFrete, transporta, retTransp, veicTransp, then one reboque element
    /// per trailer, then vagao, balsa, and one vol element per volume.
    /// </summary>
    public class NFeTransp400VO : CustomClonable
    {
        public string modFrete;
        public NFeTransporta400VO transporta;
        public NFeRetTransp400VO retTransp;
        public NFeVeicTransp400VO veicTransp;

        [XmlElement(ElementName = "reboque", Type = typeof(NFeReboque400VO))]
        public ArrayList reboque = new ArrayList();
        public string vagao;
        public string balsa;

        [XmlElement(ElementName = "vol", Type = typeof(NFeVolume400VO))]
        public ArrayList vol = new ArrayList();

    }
    public class NFeTransporta400VO : CustomClonable
    {
        public string CNPJ;
        public string CPF;
        public string xNome;
        public string IE;
        public string xEnder;
        public string xMun;
        public string UF;
    }
    public class NFeRetTransp400VO : CustomClonable
    {
        public string vServ;
        public string vBCRet;
        public string pICMSRet;
        public string vICMSRet;
        public string CFOP;
        public string cMunFG;
    }
    public class NFeTVeiculo400VO : CustomClonable
    {
        public string placa;
        public string UF;
        public string RNTC;
    }
    /// <summary>
    /// Same fields as reboque through NFeTVeiculo400VO. Only the field it fills in NFeTransp400VO
    /// tells the two apart.
    /// </summary>
    public class NFeVeicTransp400VO : NFeTVeiculo400VO
    {
    }
    public class NFeReboque400VO : NFeTVeiculo400VO
    {
    }
    public class NFeVolume400VO : CustomClonable
    {
        public string qVol;
        public string esp;
        public string marca;
        public string nVol;
        public string pesoL;
        public string pesoB;

        /// <summary>
        /// Each NFeLacre400VO item becomes its own element named lacres, and each holds one nLacre.
        /// </summary>
        [XmlElement(ElementName = "lacres", Type = typeof(NFeLacre400VO))]
        public ArrayList lacres = new ArrayList();

    }
    public class NFeLacre400VO : CustomClonable
    {
        public string nLacre;
    }
    /// <summary>
    /// Writes fat first when set, then one dup element per item. If both are empty, the result is
    /// an empty cobr element.
    /// </summary>
    public class NFeCobranca400VO : CustomClonable
    {
        public NFeFaturamento400VO fat;

        [XmlElement(ElementName = "dup", Type = typeof(NFeDuplicata400VO))]
        public ArrayList dup = new ArrayList();
    }
    public class NFeFaturamento400VO : CustomClonable
    {
        public string nFat;
        public string vOrig;
        public string vDesc;
        public string vLiq;
    }
    /// <summary>
    /// TPPag is written with that exact casing, because the field name is the element name.
    /// </summary>
    public class NFeDuplicata400VO : CustomClonable
    {
        public string nDup;
        public string dVenc;
        public string vDup;
        public string TPPag;
    }
    /// <summary>
    /// Each detPag item is written before vTroco, and vTroco is left out while it is null.
    /// </summary>
    public class NFePag400VO : CustomClonable
    {
        [XmlElement(ElementName = "detPag", Type = typeof(NFePagamento400VO))]
        public ArrayList detPag = new ArrayList();
        public string vTroco;
    }
    public class NFePagamento400VO : CustomClonable
    {
        public string indPag;
        public string tPag;
        public string vPag;

        /// <summary>
        /// card is written as a child of its detPag element only when set.
        /// </summary>
        public NFeCard400VO card;

    }
    public class NFeCard400VO : CustomClonable
    {
        public string tpIntegra;
        public string CNPJ;
        public string tBand;
        public string cAut;
    }
    /// <summary>
    /// Writes the two text fields first, then all obsCont, all obsFisco and all procRef items, each
    /// as a repeated element.
    /// </summary>
    public class NFeInfAdic400VO : CustomClonable
    {
        public string infAdFisco;
        public string infCpl;
        [XmlElement(ElementName = "obsCont", Type = typeof(NFeObsCont400VO))]
        public ArrayList obsCont = new ArrayList();

        [XmlElement(ElementName = "obsFisco", Type = typeof(NFeObsFisco400VO))]
        public ArrayList obsFisco = new ArrayList();

        [XmlElement(ElementName = "procRef", Type = typeof(NFeProcRef400VO))]
        public ArrayList procRef = new ArrayList();
    }
    public class NFeProcRef400VO : CustomClonable
    {
        public string nProc;
        public string indProc;
    }
    public class NFeObsCont400VO : CustomClonable
    {
        /// <summary>
        /// xCampo is written as an attribute on the obsCont element, and xTexto as a child element.
        /// </summary>
        [XmlAttribute(AttributeName = "xCampo")]
        public string xCampo;

        public string xTexto;


    }
    public class NFeObsFisco400VO : CustomClonable
    {
        /// <summary>
        /// Same layout as NFeObsCont400VO: xCampo as an attribute and xTexto as a child element.
        /// </summary>
        [XmlAttribute(AttributeName = "xCampo")]
        public string xCampo;
        public string xTexto;


    }
    public class NFeExporta400VO : CustomClonable
    {
        public string UFSaidaPais;
        public string xLocExporta;
        public string xLocDespacho;

    }
    public class NFeCompra400VO : CustomClonable
    {
        public string xNEmp;
        public string xPed;
        public string xCont;

    }
    public class NFeCana400VO : CustomClonable
    {
        public string safra;

        /// <summary>
        /// The field is named REF, but the XML element is named ref. Code that reads or writes this
        /// value must use the field name.
        /// </summary>
        [XmlElement(ElementName = "ref")]
        public string REF;

        /// <summary>
        /// Each forDia item is written between REF and qTotMes. Each deduc item is written between
        /// qTotGer and vFor.
        /// </summary>
        [XmlElement(ElementName = "forDia", Type = typeof(NFeCanaForDia400VO))]
        public ArrayList forDia = new ArrayList();
        public string qTotMes;
        public string qTotAnt;
        public string qTotGer;

        [XmlElement(ElementName = "deduc", Type = typeof(NFeCanaDeduc400VO))]
        public ArrayList deduc = new ArrayList();
        public string vFor;
        public string vTotDed;
        public string vLiqFor;

    }
    public class NFeCanaForDia400VO : CustomClonable
    {
        /// <summary>
        /// dia is an attribute of each forDia element, and qtde is its only child element.
        /// </summary>
        [XmlAttribute(AttributeName = "dia")]
        public string dia;
        public string qtde;


    }
    public class NFeCanaDeduc400VO : CustomClonable
    {
        public string xDed;
        public string vDed;
    }

    /// <summary>
    /// Holds extra free-form string fields that are written inside infNFe as the dadosAdic element.
    /// Each field is optional.
    /// </summary>
    public class DadosAdic : CustomClonable
    {

        public string ERPControl;
        public string PrinterKey;
        public string Cont_PrinterKey;
        public string NaoImprimirDocumento;
        public string CodNFe;
        public string SisOrig;
        public string Org_ID;
        public string ORDER_RELEASE;
        public string DOMINIO;
        public string Versao;
        public string CONDPAGTO;
        public string FiscalDocId;
        public string Jobkey;
        public string ContingencyPrinterKey;
        /// <summary>
        /// The item type is string, so each entry becomes its own B2B text element. Adding a
        /// non-string item makes serialization throw InvalidOperationException.
        /// </summary>
        [XmlElement(ElementName = "B2B", Type = typeof(string))]
        public ArrayList B2B = new ArrayList();
    }

}
