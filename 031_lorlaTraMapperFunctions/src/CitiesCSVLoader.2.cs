using System.Xml.Serialization;

namespace lorlaTra.Mapper.Functions
{
    /// <summary>
    /// Static holder with no members, so it loads nothing and has no callers to break.
    /// </summary>
    public static partial class CitiesCSVLoader
    {
    }
}
