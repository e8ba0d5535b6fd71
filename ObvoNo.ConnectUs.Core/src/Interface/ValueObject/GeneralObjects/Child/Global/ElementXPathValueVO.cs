/*
 * Pairs an element's XPath with its value or values and a list of instance sequence numbers.
 */
using System.Collections.Generic;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global
{
    public class ElementXPathValueVO
    {
        public string FullXPath;        
        public string XPath;
        public object Value;
        public object[] Values;
        public bool IsInstanceForThis;

        public List<int> SequenceInstanceNumber;

        /// <summary>
        /// Values and the sequence list start empty rather than null.
        /// </summary>
        public ElementXPathValueVO()
        {
            Values = new object[0];
            IsInstanceForThis = false;
            SequenceInstanceNumber =new List<int> ();
        }
    }
}
