/*
 * Carries an element name and a WithOccurrence flag, with no behaviour of its own.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context
{
    public class ElementToAddInXPathVO
    {
        public string Name;
        public bool WithOccurrence;
    }
}
