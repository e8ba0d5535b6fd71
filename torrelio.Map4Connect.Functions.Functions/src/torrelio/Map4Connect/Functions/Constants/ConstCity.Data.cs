using System;
using lorlaTra.Mapper.Functions.Constant;

namespace torrelio.Map4Connect.Functions.Constants
{
    public partial class ConstCityCSV
    {
        /// <summary>The city table, one municipality a line: name;UF;IBGE code;SIAFI code.</summary>
        public static string Csv
        {
            get { return lorlaTra.Mapper.Functions.Resources.CitiesCsv.Replace("\r\n", "\n").Replace("\n", Environment.NewLine); }
        }
    }

    public partial class ConstCityXML
    {
        /// <summary>The city table as CityDataList/City (Code, Name, State) XML.</summary>
        public static string Xml
        {
            get { return ConstCityData.Xml; }
        }
    }
}
