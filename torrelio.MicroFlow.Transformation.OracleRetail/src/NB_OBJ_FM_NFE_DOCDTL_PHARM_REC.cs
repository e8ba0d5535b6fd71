/*
 * Holds one nested record of six text elements for XmlSerializer; each value stays a string, so an
 * empty element reads as "" and an absent one leaves null.
 */
using System;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
    [XmlRoot("NB_OBJ_FM_NFE_DOCDTL_PHARM_REC")]
    public class NB_OBJ_FM_NFE_DOCDTL_PHARM_REC
    {
        [XmlElement("NLOTE")]
        public String NLOTE { get; set; }
        [XmlElement("QLOTE")]
        public String QLOTE { get; set; }
        [XmlElement("DFAB")]
        public String DFAB { get; set; }
        [XmlElement("DVAL")]
        public String DVAL { get; set; }
        [XmlElement("NANVISA")]
        public String NANVISA { get; set; }
        [XmlElement("VPMC")]
        public String VPMC { get; set; }
    }
}
