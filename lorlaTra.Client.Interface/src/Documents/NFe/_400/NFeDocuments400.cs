/*
 * Models the infNFe block of an NFe 4.00 document as a tree of public fields for
 * System.Xml.Serialization, with NFeInfNFe400VO as the root and one child object per section plus
 * repeated det items. Every value is a string, so callers do all number and date formatting before
 * assigning. A field without attributes maps to an element named after the field, and a null
 * reference field writes no element, so an optional section is left out by not assigning it.
 * Repeated elements are ArrayList fields tagged with an element name and item type, written as
 * siblings with no wrapper.
 */
using System.Xml.Serialization;
using lorlaTra.Client.Interface.Model.Documents.NFe._310;
using System;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._400
{
	#region Classes

    public class NFeInfNFe400VO : XmlDataBaseClass
    {
        /// <summary>
        /// versao and Id are written as attributes of infNFe rather than as child elements.
        /// </summary>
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

        /// <summary>
        /// The element name differs from the field name: this object is written and read as boleto,
        /// so XML lookups must use that name, not boletoStage.
        /// </summary>
        [XmlElement(ElementName = "boleto")]
        public NFeBoletoStage400VO boletoStage;

        [XmlElement(ElementName = "exporta")]
        public NFeExporta400VO exporta;

        [XmlElement(ElementName = "compra")]
        public NFeCompra400VO compra;

        [XmlElement(ElementName = "cana")]
        public NFeCana400VO cana;

        [XmlElement(ElementName = "dadosAdic")]
        public DadosAdic dadosAdic;

        /// <summary>
        /// Each NFeAutXML400VO in the list becomes its own autXML element directly under infNFe,
        /// and an empty list writes none. Items of any type other than the one declared here are
        /// unknown to the serializer, so adding one makes serialization fail.
        /// </summary>
        [XmlElement(ElementName = "autXML", Type = typeof(NFeAutXML400VO))]
        public System.Collections.ArrayList autXML = new System.Collections.ArrayList();

        /// <summary>
        /// One det element per NFeDet400VO, in list order. The list starts empty rather than null,
        /// so items can be added without a null check.
        /// </summary>
        [XmlElement(ElementName = "det", Type = typeof(NFeDet400VO))]
        public System.Collections.ArrayList det = new System.Collections.ArrayList();
    }

    /// <summary>
    /// One line of the document: nItem identifies it, prod and imposto carry its data, and
    /// impostoDevol and infAdProd are optional.
    /// </summary>
    public class NFeDet400VO : XmlDataBaseClass
    {
        /// <summary>
        /// Held as a string and written as an attribute of det, so nothing here checks that item
        /// numbers are numeric or unique across the det list.
        /// </summary>
        [XmlAttribute(AttributeName = "nItem")]
        public string nItem;

        public NFeImpostoDevol400VO impostoDevol;

        public string infAdProd;

        /// <summary>
        /// prod and imposto are created up front, so a new item can be filled field by field, and
        /// both are written even if left empty. impostoDevol stays null until it is assigned, and
        /// is omitted while null.
        /// </summary>
        public NFeProduct400VO prod = new NFeProduct400VO();
        public NFeImposto400VO imposto = new NFeImposto400VO();
    }

    /// <summary>
    /// Paired members such as dhEmi and dEmi, or dhSaiEnt, dSaiEnt and hSaiEnt, sit side by side.
    /// Only the ones assigned are written, because a null string produces no element.
    /// </summary>
    public class NFeIDE400VO : XmlDataBaseClass
    {
        public string cUF;
        public string cNF;
        public string natOp;
        public string mod;
        public string serie;
        public string nNF;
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
        /// Each NFRef400VO becomes a separate NFref element inside ide. An empty list writes none.
        /// </summary>
        [XmlElement(ElementName = "NFref", Type = typeof(NFRef400VO))]
        public System.Collections.ArrayList NFref = new System.Collections.ArrayList();
    }

    /// <summary>
    /// Each reference form is its own member. Nothing here stops more than one from being set, so
    /// the caller assigns only the one that applies.
    /// </summary>
    public class NFRef400VO : XmlDataBaseClass
    {
        public string refNFe;
        public RefNF400VO refNF;
        public RefNFP400VO refNFP;
        public string refCTe;
        public RefECF400VO refECF;
    }

    public class RefNF400VO : XmlDataBaseClass
    {
        public string cUF;
        public string AAMM;
        public string CNPJ;
        public string mod;
        public string serie;
        public string nNF;
    }

    public class RefNFP400VO : XmlDataBaseClass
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

    public class RefECF400VO : XmlDataBaseClass
    {
        public string mod;
        public string nECF;
        public string nCOO;
    }

    /// <summary>
    /// The address is a nested NFeEndereco400VO written as enderEmit. If it is left null, no
    /// address element is produced.
    /// </summary>
    public class NFeEmit400VO : XmlDataBaseClass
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

    public class NFeAvulsa400VO : XmlDataBaseClass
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

    /// <summary>
    /// Has the same layout as the emitter, but idEstrangeiro sits beside CNPJ and CPF, and
    /// indIEDest sits before IE.
    /// </summary>
    public class NFeDest400VO : XmlDataBaseClass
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
    /// Adds no members. It writes the NFeTLocal400VO fields under the element name chosen by the
    /// owning field, here retirada, and NFeEntrega400VO does the same under entrega.
    /// </summary>
    public class NFeRetirada400VO : NFeTLocal400VO
    {
    }

    public class NFeEntrega400VO : NFeTLocal400VO
    {
    }

    public class NFeAutXML400VO : XmlDataBaseClass
    {
        public string CNPJ;
        public string CPF;
    }

    /// <summary>
    /// Each of the three total groups is optional. A group left null writes no element.
    /// </summary>
    public class NFeTotal400VO : XmlDataBaseClass
    {
        public NFeICMSTotal400VO ICMSTot;

        public NFeISSQNTotal400VO ISSQNtot;

        public NFeRetTribTotal400VO retTrib;
    }

    /// <summary>
    /// All amounts are strings, so no total here is computed from the det items. The caller must
    /// supply values that agree with the item lines.
    /// </summary>
    public class NFeICMSTotal400VO : XmlDataBaseClass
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

    public class NFeISSQNTotal400VO : XmlDataBaseClass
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

    public class NFeRetTribTotal400VO : XmlDataBaseClass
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
    /// Scalar fields come before the nested objects and lists, and XmlSerializer writes elements in
    /// that declaration order.
    /// </summary>
    public class NFeTransp400VO : XmlDataBaseClass
    {
        public string modFrete;

        public NFeTransporta400VO transporta;

        public NFeRetTransp400VO retTransp;

        public NFeVeicTransp400VO veicTransp;

        public string vagao;
        public string balsa;

        /// <summary>
        /// Each NFeReboque400VO becomes a reboque element.
        /// </summary>
        [XmlElement(ElementName = "reboque", Type = typeof(NFeReboque400VO))]
        public System.Collections.ArrayList reboque = new System.Collections.ArrayList();

        /// <summary>
        /// One vol element per NFeVolume400VO.
        /// </summary>
        [XmlElement(ElementName = "vol", Type = typeof(NFeVolume400VO))]
        public System.Collections.ArrayList vol = new System.Collections.ArrayList();
    }

    public class NFeTransporta400VO : XmlDataBaseClass
    {
        public string CNPJ;
        public string CPF;
        public string xNome;
        public string IE;
        public string xEnder;
        public string xMun;
        public string UF;
    }

    public class NFeRetTransp400VO : XmlDataBaseClass
    {
        public string vServ;
        public string vBCRet;
        public string pICMSRet;
        public string vICMSRet;
        public string CFOP;
        public string cMunFG;
    }

    public class NFeTVeiculo400VO : XmlDataBaseClass
    {
        public string placa;
        public string UF;
        public string RNTC;
    }

    /// <summary>
    /// Shares placa, UF and RNTC with NFeReboque400VO through NFeTVeiculo400VO. The subclass only
    /// sets which element it fills.
    /// </summary>
    public class NFeVeicTransp400VO : NFeTVeiculo400VO
    {
    }

    public class NFeReboque400VO : NFeTVeiculo400VO
    {
    }

    public class NFeVolume400VO : XmlDataBaseClass
    {
        public string qVol;
        public string esp;
        public string marca;
        public string nVol;
        public string pesoL;
        public string pesoB;

        /// <summary>
        /// The element name is lacres for every single seal. Each NFeLacre400VO is written as its
        /// own lacres element holding one nLacre.
        /// </summary>
        [XmlElement(ElementName = "lacres", Type = typeof(NFeLacre400VO))]
        public System.Collections.ArrayList lacres = new System.Collections.ArrayList();
    }

    public class NFeLacre400VO : XmlDataBaseClass
    {
        public string nLacre;
    }

    /// <summary>
    /// fat is optional and null by default. dup repeats as one dup element per NFeDuplicata400VO.
    /// </summary>
    public class NFeCobranca400VO : XmlDataBaseClass
    {
        public NFeFaturamento400VO fat;

        [XmlElement(ElementName = "dup", Type = typeof(NFeDuplicata400VO))]
        public System.Collections.ArrayList dup = new System.Collections.ArrayList();
    }

    public class NFeFaturamento400VO : XmlDataBaseClass
    {
        public string nFat;
        public string vOrig;
        public string vDesc;
        public string vLiq;
    }

    public class NFeDuplicata400VO : XmlDataBaseClass
    {
        public string nDup;
        public string dVenc;
        public string vDup;
        /// <summary>
        /// The field name is capitalized as TPPag, and with no attribute that spelling is also the
        /// element name.
        /// </summary>
        public string TPPag;
    }

    public class NFePag400VO : XmlDataBaseClass
    {
		/// <summary>
		/// vTroco is declared first, so it is written before the detPag elements.
		/// </summary>
		public string vTroco;
        [XmlElement(ElementName = "detPag", Type = typeof(NFePagamento400VO))]
        public System.Collections.ArrayList detPag = new System.Collections.ArrayList();
    }

    public class NFePagamento400VO : XmlDataBaseClass
    {
        public string indPag;
        public string tPag;
        public string vPag;

        /// <summary>
        /// card stays null unless a card payment is described, and is then omitted.
        /// </summary>
        public NFeCard400VO card;
    }

    public class NFeCard400VO : XmlDataBaseClass
    {
        public string tpIntegra;
        public string CNPJ;
        public string tBand;
        public string cAut;
    }

    /// <summary>
    /// Each field has an explicit element name that differs from or matches its member name. The
    /// mix of lowercase formulario and uppercase names is what appears in the XML.
    /// </summary>
    public class NFeBoletoStage400VO : XmlDataBaseClass
    {
        [XmlElement(ElementName = "formulario")]
        public string Formulario;
        [XmlElement(ElementName = "NFAT")]
        public string NFAT;
        [XmlElement(ElementName = "SEQ_PARCELA")]
        public string SEQ_PARCELA;
        [XmlElement(ElementName = "VORIG")]
        public string VORIG;
        [XmlElement(ElementName = "VDUP")]
        public string VDUP;
        [XmlElement(ElementName = "VDESC")]
        public string VDESC;
        [XmlElement(ElementName = "DVENC")]
        public string DVENC;
        [XmlElement(ElementName = "COD_BARRA")]
        public string COD_BARRA;
        [XmlElement(ElementName = "LINHA_DIGITAVEL")]
        public string LINHA_DIGITAVEL;
        [XmlElement(ElementName = "DESC_BOLETO")]
        public string DESC_BOLETO;
    }

    #endregion
}
