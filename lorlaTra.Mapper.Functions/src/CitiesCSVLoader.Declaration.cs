using System.Xml.Serialization;

namespace lorlaTra.Mapper.Functions
{
    /// <summary>
    /// Part of the class with no members of its own; the city table is loaded in CitiesCSVLoader.cs.
    /// </summary>
    public static partial class CitiesCSVLoader
    {
    }
}
