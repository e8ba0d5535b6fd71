/*
 * A group without order keeps the same two-zone child layout as a choice: group-without-order and
 * field children come first and all other kinds come after them. InsertChild clamps the requested
 * index into the matching zone before the element inserts itself. It also answers false to
 * ShowPath.
 */
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Helper;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global
{
    public class GroupWithoutOrderElementVO : WithChildrenElementVO
    {
        public GroupWithoutOrderElementVO() : base(ElementTypeEnum.GroupWithoutOrder)
        {
        }
        public override bool ShowPath()
        {
            return false;
        }
        public override int InsertChild(ElementVO element, int index)
        {
            int cnt = Elements.Count(x => x.Type == ElementTypeEnum.GroupWithoutOrder || x.Type == ElementTypeEnum.Field);

            if (element.Type == ElementTypeEnum.GroupWithoutOrder || element.Type == ElementTypeEnum.Field)
            {
                // For example, with two such children present, index 4 for a field is lowered to
                // 2.
                index = index > cnt ? cnt : index;
            }
            else
            {
                // Other kinds can't land inside the first zone: with two such children, index 0
                // becomes 2.
                index = index < cnt ? cnt : index;
            }

            element.Insert(index, this);

            return index;
        }
    }
}
