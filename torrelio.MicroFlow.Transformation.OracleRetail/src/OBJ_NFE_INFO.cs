using System;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
    /// <summary>
    /// Invoice document received from the fiscal module (data[0] of OracleRetailSendNFe): its
    /// fiscal document id and status, and the invoice header.
    /// </summary>
    [XmlRoot("OBJ_NFE_INFO")]
    public class OBJ_NFE_INFO
    {
        [XmlElement("FiscalDocId")]
        public FiscalDocIdType FiscalDocId { get; set; }
        [XmlElement("OBJ_FM_NFE_DOCHDR_REC")]
        public OBJ_FM_NFE_DOCHDR_REC OBJ_FM_NFE_DOCHDR_REC { get; set; }
    }

    /// <summary>
    /// Fiscal document id; Status NFE_P_CO marks a document issued in contingency.
    /// </summary>
    public class FiscalDocIdType
    {
        [XmlElement("Id")]
        public int Id { get; set; }
        [XmlElement("Status")]
        public String Status { get; set; }
    }
}
