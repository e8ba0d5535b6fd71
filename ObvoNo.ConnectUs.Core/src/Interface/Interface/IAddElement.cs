/*
 * Contract for inserting an ElementVO-derived element at an index, which returns an int, and for
 * removing one.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.Interface
{
    public interface IAddElement
    {
        int AddElement<T>(T parameter, int index) where T : ElementVO;

        void RemoveElement<T>(T parameter) where T : ElementVO;
    }
}
