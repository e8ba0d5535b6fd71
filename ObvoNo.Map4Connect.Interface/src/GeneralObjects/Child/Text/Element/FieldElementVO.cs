/*
 * A valued element of type ElementTypeEnum.Field with no settings of its own, exposing its runtime
 * type through a static Type field.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element
{
	public sealed class FieldElementVO : ValuedElementVO
	{
		public static readonly Type Type = typeof(FieldElementVO);


		public FieldElementVO()
			: base(ElementTypeEnum.Field)
		{
		}
	}
}
