/*
 * Minimum and maximum occurrence bounds for an element that can repeat.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global
{
    public interface IRepetionElement
    {
        int MinimalOccurrence { get; set; }

        int MaximumOccurrence { get; set; }
    }
}
