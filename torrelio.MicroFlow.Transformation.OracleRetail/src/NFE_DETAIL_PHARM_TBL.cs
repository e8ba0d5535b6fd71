/*
 * Wraps a single NB_OBJ_FM_NFE_DOCDTL_PHARM_REC child rather than a list; if that child is absent
 * when reading, the property is null.
 */
using torrelio.MicroFlow.Transformation.OracleRetail.Enum;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
    [XmlRoot("NFE_DETAIL_PHARM_TBL")]
    public class NFE_DETAIL_PHARM_TBL
    {
        [XmlElement("NB_OBJ_FM_NFE_DOCDTL_PHARM_REC")]
        public NB_OBJ_FM_NFE_DOCDTL_PHARM_REC NB_OBJ_FM_NFE_DOCDTL_PHARM_REC { get; set; }
    }
}
