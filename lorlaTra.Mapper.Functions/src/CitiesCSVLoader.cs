/*
 * Looks up city details by IBGE code in a dictionary that is built once, on first lookup, from a
 * resource table's rows keyed by their CodeIBGE column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace lorlaTra.Mapper.Functions
{
    public static partial class CitiesCSVLoader
    {
        /// <summary>
        /// The default Lazy mode builds the dictionary once, even with concurrent first calls; a
        /// repeated code makes ToDictionary throw, and that failure is cached.
        /// </summary>
        private static readonly Lazy<Dictionary<int, CityDetail>> LazyCitiesStore =
            new Lazy<Dictionary<int, CityDetail>>(() => Resources.CitiesCodeNameStateTable.AsEnumerable().ToDictionary(key => Convert.ToInt32(key["CodeIBGE"]), value => new CityDetail(value)));

        public static CityDetail GetCityByIBGE(int ibgeCode)
        {
            // An unknown code throws KeyNotFoundException rather than returning null.
            return LazyCitiesStore.Value[ibgeCode];
        }
    }
}
