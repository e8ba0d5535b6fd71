/*
 * A child-holding element tagged ElementTypeEnum.Choice. It adds no fields or behavior beyond its
 * base and exposes its own runtime type through a static Type field.
 */
using System;
using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global
{
	public sealed class ChoiceElementVO : WithChildrenElementVO
	{
		public static readonly Type Type = typeof(ChoiceElementVO);

		public ChoiceElementVO()
			: base(ElementTypeEnum.Choice)
		{
		}
	}
}
