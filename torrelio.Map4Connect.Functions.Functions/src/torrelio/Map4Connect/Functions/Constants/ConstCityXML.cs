/*
 * Declares part of a partial class, excluded from coverage, whose public constructor does nothing.
 */
using System.Diagnostics.CodeAnalysis;

namespace torrelio.Map4Connect.Functions.Constants
{
    [ExcludeFromCodeCoverage]
    public partial class ConstCityXML
    {        
        public ConstCityXML()
        {
        }
    }
}
