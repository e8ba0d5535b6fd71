/*
 * A ProjectVO with two added integers, Layouts and Mappers.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public class CounterProjectVO : ProjectVO
    {
        public int Layouts;

        public int Mappers;
    }
}
