/*
 * Plain holder for an element name and a flag for whether to add it with an occurrence.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public class ElementToAddInXPathVO
    {
        public string Name;
        public bool WithOccurrence;
    }
}
