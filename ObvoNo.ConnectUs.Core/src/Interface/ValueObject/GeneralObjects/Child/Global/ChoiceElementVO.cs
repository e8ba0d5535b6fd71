/*
 * A choice element keeps its children in two zones: group-without-order and field children come
 * first, and every other kind comes after them. InsertChild moves the requested index into the
 * zone that matches the new element, then calls the element's own Insert and returns the index it
 * used.
 */
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Helper;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global
{
    public class ChoiceElementVO : WithChildrenElementVO
    {
        public ChoiceElementVO() : base(ElementTypeEnum.Choice)
        {
        }

        public override int InsertChild(ElementVO element, int index)
        {
            int cnt = Elements.Count(x => x.Type==ElementTypeEnum.GroupWithoutOrder ||  x.Type == ElementTypeEnum.Field);                        

            if (element.Type == ElementTypeEnum.GroupWithoutOrder ||  element.Type == ElementTypeEnum.Field)
            {
                // For example, with three such children, asking for index 5 for a field gives 3.
                index = index>cnt ? cnt : index;
                
            }
            else
            {
                index = index < cnt ? cnt: index;
            }

            element.Insert(index, this);

            return index;
        }
    }
}
