/*
 * Valued element whose constructor marks it as ElementTypeEnum.Attribute; it also exposes
 * typeof(AttributeElementVO) as a static field.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element
{
    public sealed class AttributeElementVO : ValuedElementVO
    {
        public AttributeElementVO()
            : base(ElementTypeEnum.Attribute)
        {
        }

        public static readonly Type Type = typeof(AttributeElementVO);
    }
}
