/*
 * Declares a class excluded from code coverage analysis, whose public parameterless constructor
 * does nothing.
 */
using System.Diagnostics.CodeAnalysis;


namespace torrelio.Map4Connect.Functions.Constants
{
    [ExcludeFromCodeCoverage]
    public partial class ConstCityCSV
    {
        public ConstCityCSV()
        {
            
        }
    }
}
