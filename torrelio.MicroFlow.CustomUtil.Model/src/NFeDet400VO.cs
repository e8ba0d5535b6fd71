/*
 * Models one invoice item and its taxes as plain classes that XmlSerializer turns into nested
 * elements. NFeDet400VO holds the item, and its NFeImposto400VO holds one field per tax group.
 * Several groups are selector classes, such as NFeICMS400VO, NFePis400VO and NFeCofins400VO, whose
 * fields each hold one variant class made only of string fields. No class here declares methods,
 * so there is no shared state or required call order: the caller builds the object tree, and the
 * serializer writes each non-null field as an element named after the field, in declaration order.
 * Every class derives from CustomClonable.
 */
using torrelio.MicroFlow.Model.Util;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.CustomUtil.Model.NFe._400
{
    /// <summary>
    /// One invoice item. prod and imposto are created up front so callers can fill them without
    /// null checks; impostoDevol stays null and is omitted from the XML until set.
    /// </summary>
    public class NFeDet400VO : CustomClonable
    {
        /// <summary>
        /// Serialized as the nItem attribute of det, not as a child element.
        /// </summary>
        [XmlAttribute(AttributeName = "nItem")]
        public string nItem;

        /// <summary>
        /// Because prod is created at construction, a prod element is written even when none of its
        /// contents have been filled; assign null to leave it out.
        /// </summary>
        public NFeProduct400VO prod = new NFeProduct400VO();

        /// <summary>
        /// imposto is declared after prod, so the tax block is written after the product element
        /// and before impostoDevol and infAdProd.
        /// </summary>
        public NFeImposto400VO imposto = new NFeImposto400VO();

        public NFeImpostoDevol400VO impostoDevol;

        /// <summary>
        /// infAdProd is a plain string element written last in det. A null value omits it, while an
        /// empty string still writes an empty element.
        /// </summary>
        public string infAdProd;

    }
    /// <summary>
    /// Tax block of one item. Each group stays out of the XML while its field is null, so only the
    /// groups that apply to the item should be set.
    /// </summary>
    public class NFeImposto400VO : CustomClonable
    {
        /// <summary>
        /// vTotTrib is declared before every tax group, so it is written first inside imposto.
        /// </summary>
        public string vTotTrib;
        /// <summary>
        /// The groups are written in this field order: ICMS, IPI, II, ISSQN, PIS, PISST, COFINS,
        /// COFINSST, ICMSUFDest. Nothing here stops callers from setting groups that should not
        /// appear together.
        /// </summary>
        public NFeICMS400VO ICMS;
        public NFeIPI400VO IPI;
        public NFeII400VO II;
        public NFeISSQN400VO ISSQN;
        public NFePis400VO PIS;
        public NFePISST400VO PISST;
        public NFeCofins400VO COFINS;
        public NFeCofinsST400VO COFINSST;
        /// <summary>
        /// The element is named ICMSUFDest after the field, even though its type name lacks the NFe
        /// prefix used by the other types.
        /// </summary>
        public ICMSUFDest400VO ICMSUFDest;

    }
    /// <summary>
    /// Holds one member per ICMS situation. XmlSerializer writes every non-null member, so setting
    /// more than one makes several ICMS groups appear side by side.
    /// </summary>
    public class NFeICMS400VO : CustomClonable
    {
        /// <summary>
        /// Each ICMSxx member serializes under its field name, so renaming a field changes the XML
        /// element name.
        /// </summary>
        public NFeICMS00400VO ICMS00;
        /// <summary>
        /// ICMS10 repeats the ICMS00 fields, adds vBCFCP, and then adds the modBCST-to-vFCPST
        /// block.
        /// </summary>
        public NFeICMS10400VO ICMS10;
        public NFeICMS20400VO ICMS20;
        public NFeICMS30400VO ICMS30;
        public NFeICMS40400VO ICMS40;
        public NFeICMS51400VO ICMS51;
        public NFeICMS60400VO ICMS60;
        public NFeICMS70400VO ICMS70;
        public NFeICMS90400VO ICMS90;
        /// <summary>
        /// ICMSPart ends with pBCOp and UFST, which no other ICMS variant carries.
        /// </summary>
        public NFeICMSPart400VO ICMSPart;
        /// <summary>
        /// ICMSST has no modBC or vBC; it carries only the vBCSTRet, vICMSSTRet, vBCSTDest and
        /// vICMSSTDest values after orig and CST.
        /// </summary>
        public NFeICMSST400VO ICMSST;
        /// <summary>
        /// The ICMSSN groups carry CSOSN where the others carry CST.
        /// </summary>
        public NFeICMSSN101400VO ICMSSN101;
        /// <summary>
        /// ICMSSN102 carries only orig and CSOSN, so setting it writes a group with just those two
        /// elements.
        /// </summary>
        public NFeICMSSN102400VO ICMSSN102;
        public NFeICMSSN201400VO ICMSSN201;
        public NFeICMSSN202400VO ICMSSN202;
        /// <summary>
        /// ICMSSN500 has the same fields, in the same order, as ICMS60, apart from CSOSN in place
        /// of CST.
        /// </summary>
        public NFeICMSSN500400VO ICMSSN500;
        public NFeICMSSN900400VO ICMSSN900;
    }
    /// <summary>
    /// All values here are strings, so number formatting, such as decimal separator and scale, is
    /// the caller's job; nothing here checks or converts it.
    /// </summary>
    public class NFeICMS00400VO : CustomClonable
    {
        /// <summary>
        /// Every ICMS variant class opens with orig, followed by CST or CSOSN, so those two
        /// elements always lead the group.
        /// </summary>
        public string orig;
        public string CST;
        public string modBC;
        public string vBC;
        public string pICMS;
        public string vICMS;
        public string pFCP;
        public string vFCP;
    }
    /// <summary>
    /// Field order inside each variant class sets the child element order for that group only, so
    /// moving a field in one class changes that group's XML and no other.
    /// </summary>
    public class NFeICMS10400VO : CustomClonable
    {
        public string orig;
        public string CST;
        public string modBC;
        public string vBC;
        public string pICMS;
        public string vICMS;
        public string vBCFCP;
        public string pFCP;
        public string vFCP;
        public string modBCST;
        public string pMVAST;
        public string pRedBCST;
        public string vBCST;
        public string pICMSST;
        public string vICMSST;
        public string vBCFCPST;
        public string pFCPST;
        public string vFCPST;
    }
    public class NFeICMS20400VO : CustomClonable
    {
        public string orig;
        public string CST;
        public string modBC;
        /// <summary>
        /// Here pRedBC precedes vBC, as in ICMS51 and ICMS70, while ICMS90, ICMSPart and ICMSSN900
        /// declare vBC first. Each class keeps its own order.
        /// </summary>
        public string pRedBC;
        public string vBC;
        public string pICMS;
        public string vICMS;
        public string vBCFCP;
        public string pFCP;
        public string vFCP;
        /// <summary>
        /// vICMSDeson and motDesICMS close the ICMS20, ICMS30, ICMS40, ICMS70 and ICMS90 classes,
        /// so they are written after all other fields of those groups.
        /// </summary>
        public string vICMSDeson;
        public string motDesICMS;

    }
    public class NFeICMS30400VO : CustomClonable
    {
        public string orig;
        public string CST;
        public string modBCST;
        public string pMVAST;
        public string pRedBCST;
        public string vBCST;
        public string pICMSST;
        public string vICMSST;
        public string vBCFCPST;
        public string pFCPST;
        public string vFCPST;
        public string vICMSDeson;
        public string motDesICMS;

    }
    public class NFeICMS40400VO : CustomClonable
    {
        public string orig;
        public string CST;
        public string vICMSDeson;
        public string motDesICMS;
    }
    public class NFeICMS51400VO : CustomClonable
    {
        public string orig;
        public string CST;
        public string modBC;
        public string pRedBC;
        public string vBC;
        public string pICMS;
        /// <summary>
        /// vICMSOp, pDif and vICMSDif sit between pICMS and vICMS, so vICMS is written after them
        /// rather than straight after pICMS.
        /// </summary>
        public string vICMSOp;
        public string pDif;
        public string vICMSDif;
        public string vICMS;
        public string vBCFCP;
        public string pFCP;
        public string vFCP;
    }
    /// <summary>
    /// ICMS60 has no modBC or vBC; after orig and CST it lists the vBCSTRet-to-vFCPSTRet block and
    /// then the pRedBCEfet-to-vICMSEfet block.
    /// </summary>
    public class NFeICMS60400VO : CustomClonable
    {
        public string orig;
        public string CST;
        public string vBCSTRet;
        public string pST;
        public string vICMSSTRet;
        public string vBCFCPSTRet;
        public string pFCPSTRet;
        public string vFCPSTRet;
        public string pRedBCEfet;
        public string vBCEfet;
        public string pICMSEfet;
        public string vICMSEfet;
    }
    /// <summary>
    /// ICMS70 holds ICMS20's field set up to vFCP, then ICMS10's modBCST-to-vFCPST block, and ends
    /// with the vICMSDeson pair.
    /// </summary>
    public class NFeICMS70400VO : CustomClonable
    {
        public string orig;
        public string CST;
        public string modBC;
        public string pRedBC;
        public string vBC;
        public string pICMS;
        public string vICMS;
        public string vBCFCP;
        public string pFCP;
        public string vFCP;
        public string modBCST;
        public string pMVAST;
        public string pRedBCST;
        public string vBCST;
        public string pICMSST;
        public string vICMSST;
        public string vBCFCPST;
        public string pFCPST;
        public string vFCPST;
        public string vICMSDeson;
        public string motDesICMS;
    }
    public class NFeICMS90400VO : CustomClonable
    {
        public string orig;
        public string CST;
        public string modBC;
        public string vBC;
        public string pRedBC;
        public string pICMS;
        public string vICMS;
        public string vBCFCP;
        public string pFCP;
        public string vFCP;
        public string modBCST;
        public string pMVAST;
        public string pRedBCST;
        public string vBCST;
        public string pICMSST;
        public string vICMSST;
        public string vBCFCPST;
        public string pFCPST;
        public string vFCPST;
        public string vICMSDeson;
        public string motDesICMS;
    }
    public class NFeICMSPart400VO : CustomClonable
    {
        public string orig;
        public string CST;
        public string modBC;
        public string vBC;
        public string pRedBC;
        public string pICMS;
        public string vICMS;
        public string modBCST;
        public string pMVAST;
        public string pRedBCST;
        public string vBCST;
        public string pICMSST;
        public string vICMSST;
        public string pBCOp;
        public string UFST;
    }
    public class NFeICMSST400VO : CustomClonable
    {
        public string orig;
        public string CST;
        public string vBCSTRet;
        public string vICMSSTRet;
        public string vBCSTDest;
        public string vICMSSTDest;
    }
    /// <summary>
    /// pCredSN and vCredICMSSN close ICMSSN101, ICMSSN201 and ICMSSN900. ICMSSN202 has the same ST
    /// fields as ICMSSN201 but without these two.
    /// </summary>
    public class NFeICMSSN101400VO : CustomClonable
    {
        public string orig;
        public string CSOSN;
        public string pCredSN;
        public string vCredICMSSN;
    }
    public class NFeICMSSN102400VO : CustomClonable
    {
        public string orig;
        public string CSOSN;
    }
    public class NFeICMSSN201400VO : CustomClonable
    {
        public string orig;
        public string CSOSN;
        public string modBCST;
        public string pMVAST;
        public string pRedBCST;
        public string vBCST;
        public string pICMSST;
        public string vICMSST;
        public string vBCFCPST;
        public string pFCPST;
        public string vFCPST;
        public string pCredSN;
        public string vCredICMSSN;
    }
    public class NFeICMSSN202400VO : CustomClonable
    {
        public string orig;
        public string CSOSN;
        public string modBCST;
        public string pMVAST;
        public string pRedBCST;
        public string vBCST;
        public string pICMSST;
        public string vICMSST;
        public string vBCFCPST;
        public string pFCPST;
        public string vFCPST;
    }
    public class NFeICMSSN500400VO : CustomClonable
    {
        public string orig;
        public string CSOSN;
        public string vBCSTRet;
        public string pST;
        public string vICMSSTRet;
        public string vBCFCPSTRet;
        public string pFCPSTRet;
        public string vFCPSTRet;
        public string pRedBCEfet;
        public string vBCEfet;
        public string pICMSEfet;
        public string vICMSEfet;
    }
    public class NFeICMSSN900400VO : CustomClonable
    {
        public string orig;
        public string CSOSN;
        public string modBC;
        public string vBC;
        public string pRedBC;
        public string pICMS;
        public string vICMS;
        public string modBCST;
        public string pMVAST;
        public string pRedBCST;
        public string vBCST;
        public string pICMSST;
        public string vICMSST;
        public string vBCFCPST;
        public string pFCPST;
        public string vFCPST;
        public string pCredSN;
        public string vCredICMSSN;
    }
    /// <summary>
    /// IPITrib and IPINT both serialize when both are set; only one should be filled per item.
    /// </summary>
    public class NFeIPI400VO : CustomClonable
    {
        /// <summary>
        /// These IPI fields are declared before IPITrib and IPINT, so they are written ahead of
        /// either subgroup.
        /// </summary>
        public string clEnq;
        public string CNPJProd;
        public string cSelo;
        public string qSelo;
        public string cEnq;
        public NFeIPITrib400VO IPITrib;
        public NFeIPINT400VO IPINT;
    }
    /// <summary>
    /// IPITrib has both the vBC/pIPI pair and the qUnid/vUnid pair. Every non-null one is written,
    /// so only the pair in use should be set.
    /// </summary>
    public class NFeIPITrib400VO : CustomClonable
    {
        public string CST;
        public string vBC;
        public string pIPI;
        public string qUnid;
        public string vUnid;
        public string vIPI;
    }
    public class NFeIPINT400VO : CustomClonable
    {
        public string CST;
    }
    /// <summary>
    /// II holds four string fields and no nested group.
    /// </summary>
    public class NFeII400VO : CustomClonable
    {
        public string vBC;
        public string vDespAdu;
        public string vII;
        public string vIOF;
    }
    /// <summary>
    /// ISSQN has sixteen flat string fields and no nested variants, so every non-null one is
    /// written in the order shown.
    /// </summary>
    public class NFeISSQN400VO : CustomClonable
    {
        public string vBC;
        public string vAliq;
        public string vISSQN;
        public string cMunFG;
        public string cListServ;
        public string vDeducao;
        public string vOutro;
        public string vDescIncond;
        public string vDescCond;
        public string vISSRet;
        public string indISS;
        public string cServico;
        public string cMun;
        public string cPais;
        public string nProcesso;
        public string indIncentivo;
    }
    /// <summary>
    /// Same pattern as ICMS: fill exactly one of PISAliq, PISQtde, PISNT or PISOutr, since every
    /// non-null one is written.
    /// </summary>
    public class NFePis400VO : CustomClonable
    {
        public NFePisAliq400VO PISAliq;
        public NFePisQtde400VO PISQtde;
        public NFePisNT400VO PISNT;
        public NFePisOutr400VO PISOutr;

    }
    public class NFePisAliq400VO : CustomClonable
    {
        public string CST;
        public string vBC;
        public string pPIS;
        public string vPIS;
    }
    public class NFePisQtde400VO : CustomClonable
    {
        public string CST;
        public string qBCProd;
        public string vAliqProd;
        public string vPIS;
    }
    public class NFePisNT400VO : CustomClonable
    {
        public string CST;
    }
    /// <summary>
    /// PISOutr has both the vBC/pPIS and the qBCProd/vAliqProd pairs. Any non-null one is written,
    /// so leave the unused pair null.
    /// </summary>
    public class NFePisOutr400VO : CustomClonable
    {
        public string CST;
        public string vBC;
        public string pPIS;
        public string qBCProd;
        public string vAliqProd;
        public string vPIS;
    }
    /// <summary>
    /// PISST has no CST field, unlike the PIS variants, and it sits directly in NFeImposto400VO
    /// rather than inside the PIS selector.
    /// </summary>
    public class NFePISST400VO : CustomClonable
    {
        public string vBC;
        public string pPIS;
        public string qBCProd;
        public string vAliqProd;
        public string vPIS;

    }
    /// <summary>
    /// Mirrors the PIS layout; fill exactly one COFINS variant.
    /// </summary>
    public class NFeCofins400VO : CustomClonable
    {
        public NFeCofinsAliq400VO COFINSAliq;
        public NFeCofinsQtde400VO COFINSQtde;
        public NFeCofinsNT400VO COFINSNT;
        public NFeCofinsOutr400VO COFINSOutr;

    }
    public class NFeCofinsAliq400VO : CustomClonable
    {
        public string CST;
        public string vBC;
        public string pCOFINS;
        public string vCOFINS;
    }
    public class NFeCofinsQtde400VO : CustomClonable
    {
        public string CST;
        public string qBCProd;
        public string vAliqProd;
        public string vCOFINS;
    }
    public class NFeCofinsNT400VO : CustomClonable
    {
        public string CST;
    }
    /// <summary>
    /// COFINSOutr, like PISOutr, holds both the rate pair and the quantity pair, each written
    /// whenever it is non-null.
    /// </summary>
    public class NFeCofinsOutr400VO : CustomClonable
    {
        public string CST;
        public string vBC;
        public string pCOFINS;
        public string qBCProd;
        public string vAliqProd;
        public string vCOFINS;
    }
    /// <summary>
    /// COFINSST, like PISST, has no CST and is set directly on NFeImposto400VO.
    /// </summary>
    public class NFeCofinsST400VO : CustomClonable
    {
        public string vBC;
        public string pCOFINS;
        public string qBCProd;
        public string vAliqProd;
        public string vCOFINS;

    }
    /// <summary>
    /// ICMSUFDest is a flat set of nine string fields, written in the order declared.
    /// </summary>
    public class ICMSUFDest400VO : CustomClonable
    {
        public string vBCUFDest;
        public string vBCFCPUFDest;
        public string pFCPUFDest;
        public string pICMSUFDest;
        public string pICMSInter;
        public string pICMSInterPart;
        public string vFCPUFDest;
        public string vICMSUFDest;
        public string vICMSUFRemet;

    }
    /// <summary>
    /// Set only for items that carry returned IPI. Left null, the impostoDevol element is not
    /// written.
    /// </summary>
    public class NFeImpostoDevol400VO : CustomClonable
    {
        /// <summary>
        /// pDevol is declared before IPI, so it is written first inside impostoDevol.
        /// </summary>
        public string pDevol;
        /// <summary>
        /// This field is named IPI like NFeImposto400VO.IPI, so both write an IPI element, but here
        /// it holds only vIPIDevol.
        /// </summary>
        public NFeImpostoDevolIPI400VO IPI;
    }
    public class NFeImpostoDevolIPI400VO : CustomClonable
    {
        public string vIPIDevol;
    }
}
