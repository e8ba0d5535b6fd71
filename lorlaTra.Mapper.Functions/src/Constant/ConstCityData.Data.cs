/*
 * Builds the city list as XML from the city table that Resources parses out of the embedded CSV.
 */
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace lorlaTra.Mapper.Functions.Constant
{
    public partial class ConstCityData
    {
        /// <summary>
        /// The city table as CityDataList/City (Code, Name, State) XML.
        /// </summary>
        public static string Xml
        {
            get
            {
                // Each read parses the whole resource again. CodeSiafi is left out of the XML.
                return new XElement("CityDataList", Resources.CitiesCodeNameStateTable.AsEnumerable().Select(row =>
                    new XElement("City", new XElement("Code", row["CodeIBGE"]), new XElement("Name", row["CityName"]), new XElement("State", row["UF"])))).ToString();
            }
        }
    }
}
