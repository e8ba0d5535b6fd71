/*
 * Holds one payment entry as three raw text elements, with no XmlRoot of its own.
 */
using System;

using System.Xml.Serialization;

namespace torrelio.MicroFlow.Transformation.OracleRetail.Model
{
    public class OBJ_FM_NFE_DOCPAYMENT_REC
    {
        [XmlElement("PAYMENT_METHOD")]
        public String PAYMENT_METHOD { get; set; }

        /// <summary>
        /// The element name contains a hyphen, which a C# property name cannot hold.
        /// </summary>
        [XmlElement("PAYMENT-AMOUNT")]
        public String PAYMENT_AMOUNT { get; set; }

        [XmlElement("VLR_TROCO")]
        public String VLR_TROCO { get; set; }
    }
}
