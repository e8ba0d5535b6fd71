/*
 * Defines a Sequence child-holding element whose insert places attribute children before the other
 * children, and which reports that its path is not shown.
 */
using System;
using System.Linq;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Element
{
    public class SequenceElementVO : WithChildrenElementVO
    {
        public SequenceElementVO()
            : base(ElementTypeEnum.Sequence)
        {
            
        }

        public override int InsertChild(ElementVO element, int index)
        {
            var countAttributes = Elements.Count(x => x.Type == ElementTypeEnum.Attribute);
            // With two attributes present, an attribute requested at index 5 becomes 2, and a
            // non-attribute requested at 0 also becomes 2.
            if (element.Type == ElementTypeEnum.Attribute)
                index = index > countAttributes ? countAttributes : index;
            else
                index = index < countAttributes ? countAttributes : index;

            element.Insert(index, this);

            return index;
        }
        public override bool ShowPath()
        {
            return false;
        }
    }
}
