/*
 * Container of ElementVO children that can list them, remove one, and insert one at an index,
 * returning an int.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global
{
    public interface IParent
    {
        ElementVO[] GetChildren();

        void RemoveChild(ElementVO child);

        int InsertChild(ElementVO element, int index);
    }
}
