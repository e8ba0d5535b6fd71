/*
 * Holds one invoice item's tax block as nested plain objects whose public string fields map to XML
 * elements, with no methods and no shared state. NFeImposto400VO is the root: it holds one
 * optional group per tax, and ICMS, PIS and COFINS go through wrapper objects that have one field
 * per variant. IPI instead carries common header fields plus the IPITrib or IPINT child.
 * NFeImpostoDevol400VO is a separate pair of classes for returned goods. All fields start null,
 * and a caller builds the tree by filling only the groups and variants that apply.
 */
using System.Xml.Serialization;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._400
{
	#region Classes

    /// <summary>
    /// Per-item tax groups. This file has no using for the _310 namespace, so the base class is
    /// named in full. Each null group is omitted.
    /// </summary>
    public class NFeImposto400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Declared first, so it is written ahead of every tax group. Moving it changes the element
        /// order.
        /// </summary>
        public string vTotTrib;

        /// <summary>
        /// Wrapper for the ICMS variants. The child element name is the name of whichever field is
        /// set.
        /// </summary>
        public NFeICMS400VO ICMS;

        /// <summary>
        /// The root has no rule tying groups together. For example, ICMS and ISSQN can both be set,
        /// and choosing the valid combination is left to the caller.
        /// </summary>
        public NFeIPI400VO IPI;

        public NFeII400VO II;

        public NFeISSQN400VO ISSQN;

        public NFePis400VO PIS;

        /// <summary>
        /// PISST is a sibling of PIS on the root, not a variant inside NFePis400VO. COFINSST below
        /// follows the same pattern.
        /// </summary>
        public NFePISST400VO PISST;

        public NFeCofins400VO COFINS;

        public NFeCofinsST400VO COFINSST;

        /// <summary>
        /// Declared last, so the interstate split is written after COFINSST.
        /// </summary>
        public ICMSUFDest400VO ICMSUFDest;
    }

    /// <summary>
    /// One field per ICMS variant, each written under its field name. The serializer writes every
    /// non-null field, so the caller decides how many are set.
    /// </summary>
    public class NFeICMS400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Each variant has its own class, so one variant cannot carry another's fields. Setting
        /// two of these produces two child elements under the wrapper.
        /// </summary>
        public NFeICMS00400VO ICMS00;

        public NFeICMS10400VO ICMS10;

        public NFeICMS20400VO ICMS20;

        public NFeICMS30400VO ICMS30;

        public NFeICMS40400VO ICMS40;

        public NFeICMS51400VO ICMS51;

        public NFeICMS60400VO ICMS60;

        public NFeICMS70400VO ICMS70;

        public NFeICMS90400VO ICMS90;

        /// <summary>
        /// ICMSPart and ICMSST still use CST, not CSOSN, and are declared between ICMS90 and the
        /// first SN variant.
        /// </summary>
        public NFeICMSPart400VO ICMSPart;

        public NFeICMSST400VO ICMSST;

        /// <summary>
        /// From here on, every variant keys on CSOSN in place of CST.
        /// </summary>
        public NFeICMSSN101400VO ICMSSN101;

        public NFeICMSSN102400VO ICMSSN102;

        public NFeICMSSN201400VO ICMSSN201;

        public NFeICMSSN202400VO ICMSSN202;

        public NFeICMSSN500400VO ICMSSN500;

        public NFeICMSSN900400VO ICMSSN900;
    }

    /// <summary>
    /// Each ICMS variant holds only the fields of its own element. Field order here is the order
    /// the elements are written, so keep it aligned with the layout.
    /// </summary>
    public class NFeICMS00400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Every CST-based variant starts with orig and then CST. The SN variants start with orig
        /// and then CSOSN.
        /// </summary>
        public string orig;
        public string CST;
        public string modBC;
        public string vBC;
        public string pICMS;
        public string vICMS;
        /// <summary>
        /// ICMS00 has only pFCP and vFCP, with no vBCFCP field. ICMS10, ICMS20, ICMS51, ICMS70 and
        /// ICMS90 all carry vBCFCP before pFCP.
        /// </summary>
        public string pFCP;
        public string vFCP;
    }

    /// <summary>
    /// Combines the own-operation fields with the substitution group. The order runs from base and
    /// rate, through the FCP triple, to the ST fields, and ends with the ST FCP triple.
    /// </summary>
    public class NFeICMS10400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string orig;
        public string CST;
        public string modBC;
        public string vBC;
        public string pICMS;
        public string vICMS;
        /// <summary>
        /// The FCP triple sits right after vICMS and before modBCST, so the own-operation block is
        /// complete before the ST block starts.
        /// </summary>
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

    /// <summary>
    /// Adds a base-reduction rate and the desonerated amount to the ICMS00 shape.
    /// </summary>
    public class NFeICMS20400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string orig;
        public string CST;
        public string modBC;
        /// <summary>
        /// pRedBC comes before vBC here, as in ICMS51 and ICMS70. ICMS90, ICMSPart and ICMSSN900
        /// place vBC before pRedBC, so copying fields between these classes does not keep the
        /// element order.
        /// </summary>
        public string pRedBC;
        public string vBC;
        public string pICMS;
        public string vICMS;
        public string vBCFCP;
        public string pFCP;
        public string vFCP;
        public string vICMSDeson;
        public string motDesICMS;
    }

    /// <summary>
    /// No own-operation base or rate fields are present. The ST group starts right after CST.
    /// </summary>
    public class NFeICMS30400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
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

    /// <summary>
    /// Only four fields. There are no base, rate or amount values apart from the desonerated amount
    /// and its motive.
    /// </summary>
    public class NFeICMS40400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string orig;
        public string CST;
        public string vICMSDeson;
        public string motDesICMS;
    }

    /// <summary>
    /// Own-operation fields with a deferral breakdown and no ST group.
    /// </summary>
    public class NFeICMS51400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string orig;
        public string CST;
        public string modBC;
        public string pRedBC;
        public string vBC;
        public string pICMS;
        /// <summary>
        /// vICMSOp, pDif and vICMSDif are declared before vICMS, so the deferral values are written
        /// ahead of the resulting amount.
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
    /// Variants with retained substitution values. The effective-base fields (pRedBCEfet through
    /// vICMSEfet) come last, after the FCP retention fields.
    /// </summary>
    public class NFeICMS60400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string orig;
        public string CST;
        public string vBCSTRet;
        public string pST;
        /// <summary>
        /// In this class, vICMSSubstituto sits between pST and vICMSSTRet.
        /// </summary>
        public string vICMSSubstituto;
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
    /// This is the widest CST variant here, at 21 fields. It is the ICMS10 layout plus the
    /// desonerated pair at the end.
    /// </summary>
    public class NFeICMS70400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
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
        /// <summary>
        /// The ST block repeats the same nine fields, in the same order, as in ICMS10, ICMS30 and
        /// ICMS90.
        /// </summary>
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

    /// <summary>
    /// Here vICMSDeson and motDesICMS come last, as in ICMS20, ICMS30 and ICMS70.
    /// </summary>
    public class NFeICMS90400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Has the same 21 fields as ICMS70 but swaps vBC and pRedBC.
        /// </summary>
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

    /// <summary>
    /// Unlike ICMS10 and ICMS70, this variant has no FCP fields in either the own-operation or ST
    /// block.
    /// </summary>
    public class NFeICMSPart400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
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
        /// <summary>
        /// pBCOp and UFST close the element after the ST block.
        /// </summary>
        public string pBCOp;
        public string UFST;
    }

    /// <summary>
    /// Same leading fields as ICMS60, with the destination-state fields vBCSTDest and vICMSSTDest
    /// inserted before the effective-base fields.
    /// </summary>
    public class NFeICMSST400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string orig;
        public string CST;
        public string vBCSTRet;
        public string pST;
        public string vICMSSubstituto;
        public string vICMSSTRet;
        public string vBCFCPSTRet;
        public string pFCPSTRet;
        public string vFCPSTRet;
        /// <summary>
        /// These two destination fields are absent from ICMS60 and ICMSSN500, which otherwise share
        /// this layout.
        /// </summary>
        public string vBCSTDest;
        public string vICMSSTDest;
        public string pRedBCEfet;
        public string vBCEfet;
        public string pICMSEfet;
        public string vICMSEfet;
    }

    /// <summary>
    /// Variants for issuers that use the CSOSN code instead of CST. Only the field name differs,
    /// but it changes the element name.
    /// </summary>
    public class NFeICMSSN101400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Apart from orig and CSOSN, the only values are the credit rate and amount.
        /// </summary>
        public string orig;
        public string CSOSN;
        public string pCredSN;
        public string vCredICMSSN;
    }

    /// <summary>
    /// Holds only orig and CSOSN, so the element carries no values.
    /// </summary>
    public class NFeICMSSN102400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string orig;
        public string CSOSN;
    }

    /// <summary>
    /// Has the same ST and ST FCP block as ICMSSN202, followed by the credit pair.
    /// </summary>
    public class NFeICMSSN201400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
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
        /// <summary>
        /// The credit fields come after the ST FCP triple. Swapping them with the ST block changes
        /// the output order.
        /// </summary>
        public string pCredSN;
        public string vCredICMSSN;
    }

    /// <summary>
    /// Identical to ICMSSN201 without the credit pair.
    /// </summary>
    public class NFeICMSSN202400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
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

    /// <summary>
    /// In this variant vICMSSTRet comes after pST and vICMSSubstituto, as in ICMS60 and ICMSST.
    /// </summary>
    public class NFeICMSSN500400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Has the same field order as ICMS60; only CST becomes CSOSN.
        /// </summary>
        public string orig;
        public string CSOSN;
        public string vBCSTRet;
        public string pST;
        public string vICMSSubstituto;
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
    /// Has the own-operation base fields without any FCP triple, then the ST block with its FCP
    /// triple, then the credit pair.
    /// </summary>
    public class NFeICMSSN900400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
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
    /// The enquadramento and seal fields are written before whichever of IPITrib or IPINT is set.
    /// Both are written if both are non-null.
    /// </summary>
    public class NFeIPI400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// These five header strings are declared before both child groups, so they are always
        /// written ahead of IPITrib or IPINT.
        /// </summary>
        public string clEnq;
        public string CNPJProd;
        public string cSelo;
        public string qSelo;
        public string cEnq;

        /// <summary>
        /// IPITrib and IPINT are separate fields, not a shared base type, so each keeps its own
        /// element name.
        /// </summary>
        public NFeIPITrib400VO IPITrib;

        public NFeIPINT400VO IPINT;
    }

    /// <summary>
    /// Holds both the percentage fields (vBC, pIPI) and the per-unit fields (qUnid, vUnid).
    /// Whichever are null are simply omitted.
    /// </summary>
    public class NFeIPITrib400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// CST is declared first and vIPI last. Both calculation styles sit between them in the
        /// order vBC, pIPI, qUnid, vUnid.
        /// </summary>
        public string CST;
        public string vBC;
        public string pIPI;
        public string qUnid;
        public string vUnid;
        public string vIPI;
    }

    /// <summary>
    /// Holds only the CST.
    /// </summary>
    public class NFeIPINT400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string CST;
    }

    /// <summary>
    /// A flat group with four amounts and no code field.
    /// </summary>
    public class NFeII400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string vBC;
        public string vDespAdu;
        public string vII;
        public string vIOF;
    }

    /// <summary>
    /// Sixteen flat fields with no nested groups. Codes and indicators such as cMunFG, indISS and
    /// indIncentivo are strings like the amounts.
    /// </summary>
    public class NFeISSQN400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// vAliq is the only rate field here and sits between vBC and vISSQN.
        /// </summary>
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
    /// Wrapper for the PIS variants. The set member's field name becomes the element name.
    /// </summary>
    public class NFePis400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Declared in the order Aliq, Qtde, NT, Outr, which is the order the children are written
        /// if several are set.
        /// </summary>
        public NFePisAliq400VO PISAliq;

        public NFePisQtde400VO PISQtde;

        public NFePisNT400VO PISNT;

        public NFePisOutr400VO PISOutr;
    }

    /// <summary>
    /// Rate-based variant: CST, then base, rate and amount.
    /// </summary>
    public class NFePisAliq400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string CST;
        public string vBC;
        public string pPIS;
        public string vPIS;
    }

    /// <summary>
    /// Quantity-based variant: the quantity and per-unit value replace vBC and pPIS.
    /// </summary>
    public class NFePisQtde400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string CST;
        public string qBCProd;
        public string vAliqProd;
        public string vPIS;
    }

    public class NFePisNT400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string CST;
    }

    /// <summary>
    /// Carries both the rate-based fields and the quantity-based fields. Null ones are omitted.
    /// </summary>
    public class NFePisOutr400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// CST leads, then vBC and pPIS, then qBCProd and vAliqProd, with vPIS last.
        /// </summary>
        public string CST;
        public string vBC;
        public string pPIS;
        public string qBCProd;
        public string vAliqProd;
        public string vPIS;
    }

    /// <summary>
    /// Unlike the PIS variants, this group has no CST field. It starts directly with vBC.
    /// </summary>
    public class NFePISST400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string vBC;
        public string pPIS;
        public string qBCProd;
        public string vAliqProd;
        public string vPIS;
    }

    /// <summary>
    /// Same shape as the PIS wrapper, applied to COFINS.
    /// </summary>
    public class NFeCofins400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// Uses the same variant order as NFePis400VO, so the PIS and COFINS elements line up.
        /// </summary>
        public NFeCofinsAliq400VO COFINSAliq;

        public NFeCofinsQtde400VO COFINSQtde;

        public NFeCofinsNT400VO COFINSNT;

        public NFeCofinsOutr400VO COFINSOutr;
    }

    /// <summary>
    /// Mirrors NFePisAliq400VO field for field, with pCOFINS and vCOFINS in place of the PIS names.
    /// </summary>
    public class NFeCofinsAliq400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string CST;
        public string vBC;
        public string pCOFINS;
        public string vCOFINS;
    }

    /// <summary>
    /// Mirrors NFePisQtde400VO.
    /// </summary>
    public class NFeCofinsQtde400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string CST;
        public string qBCProd;
        public string vAliqProd;
        public string vCOFINS;
    }

    /// <summary>
    /// Holds only the CST.
    /// </summary>
    public class NFeCofinsNT400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string CST;
    }

    /// <summary>
    /// Like NFePisOutr400VO, it carries both calculation styles with the amount last.
    /// </summary>
    public class NFeCofinsOutr400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string CST;
        public string vBC;
        public string pCOFINS;
        public string qBCProd;
        public string vAliqProd;
        public string vCOFINS;
    }

    /// <summary>
    /// Like PISST, this group has no CST, and the rate and quantity fields come before the amount.
    /// </summary>
    public class NFeCofinsST400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        public string vBC;
        public string pCOFINS;
        public string qBCProd;
        public string vAliqProd;
        public string vCOFINS;
    }

    /// <summary>
    /// Interstate destination split. All percentages and amounts are preformatted strings, and no
    /// arithmetic relation between them is enforced here.
    /// </summary>
    public class ICMSUFDest400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// The two base fields come first, then the four percentages, then the three amounts.
        /// </summary>
        public string vBCUFDest;
        public string vBCFCPUFDest;
        public string pFCPUFDest;
        public string pICMSUFDest;
        public string pICMSInter;
        public string pICMSInterPart;
        public string vFCPUFDest;
        public string vICMSUFDest;
        /// <summary>
        /// vICMSUFRemet is declared last, after the destination amount.
        /// </summary>
        public string vICMSUFRemet;
    }

    /// <summary>
    /// Returned-goods tax. It sits on NFeDet400VO rather than inside NFeImposto400VO.
    /// </summary>
    public class NFeImpostoDevol400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// pDevol is declared before the IPI child, so the percentage is written first.
        /// </summary>
        public string pDevol;

        /// <summary>
        /// This field shares its name with NFeImposto400VO.IPI but holds a different type with a
        /// single amount.
        /// </summary>
        public NFeImpostoDevolIPI400VO IPI;
    }

    public class NFeImpostoDevolIPI400VO : lorlaTra.Client.Interface.Model.Documents.NFe._310.XmlDataBaseClass
    {
        /// <summary>
        /// The single value is a string like every other amount in these classes, and no rounding
        /// or range check is done here.
        /// </summary>
        public string vIPIDevol;
    }
    #endregion
}
