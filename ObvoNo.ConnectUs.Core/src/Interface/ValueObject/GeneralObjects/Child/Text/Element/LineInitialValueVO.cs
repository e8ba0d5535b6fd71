/*
 * Holds a line name together with its initial value as strings.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Element
{
    public class LineInitialValueVO
    {
        public string LineName;
        public string InitialValue;
    }
}
