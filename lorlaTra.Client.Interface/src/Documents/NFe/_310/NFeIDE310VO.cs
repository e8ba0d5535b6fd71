/*
 * Identification block written as the ide element of infNFe. All values are strings, and the
 * serializer writes them as given, without formatting or validation. Fields left null are omitted,
 * so a caller can fill dEmi or dhEmi and only the one that is set appears.
 */
using System.Xml.Serialization;
using System.Collections;

namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeIDE310VO : XmlDataBaseClass
    {
        public string cUF;
        public string cNF;
        public string natOp;
        public string indPag;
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
        public string nProt;
        public string nProtCold;
        public string nRegDPEC;
        public string nRegEPEC;
        public string descDocOriginal;
        public string msgRePrint;
        public string detCount;
        /// <summary>
        /// Referenced documents are written as repeated NFref elements with no wrapper; the list
        /// starts empty, so none are written by default.
        /// </summary>
        [XmlElement(ElementName = "NFref", Type = typeof(NFRef310VO))]
        public ArrayList NFref = new ArrayList();
    }
}
