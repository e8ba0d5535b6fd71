/*
 * A child-holding element tagged ElementTypeEnum.GroupWithoutOrder that adds nothing to its base.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global
{
	public sealed class GroupWithoutOrderElementVO : WithChildrenElementVO
	{
		public GroupWithoutOrderElementVO()
			: base(ElementTypeEnum.GroupWithoutOrder)
		{
		}
	}
}
