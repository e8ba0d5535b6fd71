/*
 * Holds detail lines as a list; XmlArray takes the property name, so the lines sit in an
 * OBJ_FM_NFE_DOCDTL_REC wrapper, and each line has that same name.
 */
using torrelio.MicroFlow.Transformation.OracleRetail.Enum;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
    [XmlRoot("NFE_DETAIL_TBL")]
    public class NFE_DETAIL_TBL
    {
        [XmlArray]
        [XmlArrayItem("OBJ_FM_NFE_DOCDTL_REC", typeof(OBJ_FM_NFE_DOCDTL_REC))]
        public List<OBJ_FM_NFE_DOCDTL_REC> OBJ_FM_NFE_DOCDTL_REC { get; set; }
    }
}
