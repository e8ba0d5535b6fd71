/*
 * One review entry: an identifier, a name and the identifier of its project.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.WebService.Header
{
    public class ReviewItemVO
    {
        public string Identifier;
        public string Name;
        public string ProjectIdentifier;
    }
}
