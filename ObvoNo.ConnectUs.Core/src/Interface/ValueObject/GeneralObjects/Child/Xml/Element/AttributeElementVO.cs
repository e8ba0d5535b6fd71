/*
 * Defines a valued element that only passes ElementTypeEnum.Attribute to the ValuedElementVO
 * constructor and adds no members of its own.
 */
using System;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Element
{
    public class AttributeElementVO : ValuedElementVO
    {
        public AttributeElementVO()
            : base(ElementTypeEnum.Attribute)
        {
        }
    }
}
