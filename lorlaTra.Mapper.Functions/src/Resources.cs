/*
 * Reads the embedded Cities.csv as UTF-8 text and splits it into a DataTable of four string
 * columns, which CityDetail takes one row at a time.
 */
using System;
using System.Data;
using System.IO;
using System.Text;

namespace lorlaTra.Mapper.Functions
{
    /// <summary>
    /// The city table shipped in the assembly (Data/Cities.csv, one municipality a line: name;UF;IBGE
    /// code;SIAFI code).
    /// </summary>
    public static class Resources
    {
        public static string CitiesCsv
        {
            get
            {
                // The resource is read again on every get. A missing resource name gives a null
                // stream, which StreamReader rejects.
                using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("Cities.csv"))
                using (var reader = new StreamReader(stream, Encoding.UTF8))
                    return reader.ReadToEnd();
            }
        }

        /// <summary>Columns CityName, UF, CodeIBGE, CodeSiafi.</summary>
        public static DataTable CitiesCodeNameStateTable
        {
            get
            {
                var table = new DataTable("Cities");
                foreach (var column in new[] { "CityName", "UF", "CodeIBGE", "CodeSiafi" })
                    table.Columns.Add(column);

                // Blank lines are dropped, including the empty pieces left by \r\n pairs. A line
                // with more than four fields makes Rows.Add throw. Fewer fields leave the last
                // columns DBNull, which CityDetail reads as null.
                foreach (var line in CitiesCsv.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    table.Rows.Add(line.Split(';'));

                return table;
            }
        }
    }

    public partial class CityDetail
    {
        public CityDetail(DataRow row)
        {
            CityName = row.Field<string>("CityName");
            UF = row.Field<string>("UF");
            CodeIBGE = row.Field<string>("CodeIBGE");
            CodeSiafi = row.Field<string>("CodeSiafi");
        }
    }
}
