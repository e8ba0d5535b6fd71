/*
 * Record pairing a line identifier and name with an XPath and an integer count.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.API
{
    public class LineCountVO
    {
        public string LineIdentifier;
        public string LineName;
        public string FullXPath;
        public int NumberOfLength;
    }
}
