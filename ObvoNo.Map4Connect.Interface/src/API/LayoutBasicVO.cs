/*
 * Lightweight description of a layout with its identifier, name, description, type and element
 * list; the constructor creates the element list empty.
 */
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.API
{
    public class LayoutBasicVO
    {
        public string IdentifierGuid;
        public string Name;
        public string Description;
        public LayoutTypeEnum LayoutType;
        public List<ElementVO> Elements;

        public LayoutBasicVO()
        {
            Elements = new List<ElementVO>();
        }
    }
}
