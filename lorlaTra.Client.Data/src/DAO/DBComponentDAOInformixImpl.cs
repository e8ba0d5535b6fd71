/*
 * Runs SQL against an Informix database through one IfxConnection held in a field and shared by
 * every call. Each Execute method first calls CheckConnection to set the connection string and
 * open the connection. It then builds an IfxCommand whose parameters are bound by name as byte or
 * varchar values after BOM stripping, runs it, and closes the connection in a finally block. Query
 * results are read row by row into string arrays and returned as one untyped DataTable inside a
 * DataSet.
 */
using lorlaTra.Client.Data.Model;
using IBM.Data.Informix;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace lorlaTra.Client.Data.DAO
{
    public class DBComponentDAOInformixImpl
    {
        /// <summary>
        /// Reused across calls and closed at the end of each Execute method, so one call's Close
        /// also ends the connection for any other call still using this instance.
        /// </summary>
        private IfxConnection _ifxConnection = new IfxConnection();

        public void CheckConnection(string connectionString)
        {
            _ifxConnection.ConnectionString = connectionString;
            if (_ifxConnection == null) _ifxConnection = new IfxConnection();
            if (_ifxConnection.State != ConnectionState.Open) _ifxConnection.Open();
        }

        public DataSet ExecuteQuery(string query, DBParamsVO parameters, string connectionstring, List<string> byteInformixParameters = null)
        {
            CheckConnection(connectionstring);

            var commanda = new IfxCommand(query, _ifxConnection);

            if (parameters != null)
            {
                foreach (var parameter in parameters.DBParams)
                {
                    // A parameter is sent as bytes only when its Name exactly matches an entry in
                    // byteInformixParameters; a null or empty list sends every parameter as
                    // VarChar.
                    bool exists = byteInformixParameters != null && byteInformixParameters.Count > 0 && byteInformixParameters.Any(byteInformixParameter => parameter.Name == byteInformixParameter);
                    if (exists)
                    {
                        var param = new IfxParameter(parameter.Name, IfxType.Byte);
                        commanda.Parameters.Add(param);
                        // The encoding passed is null, so the text is always encoded as UTF-8,
                        // e.g. "é" becomes two bytes.
                        param.Value = ConvertStringToByteArrayByEncoding(RemoveBOM(parameter.Value.ToString()), null);
                    }
                    else
                    {
                        var param = new IfxParameter(parameter.Name, IfxType.VarChar);
                        commanda.Parameters.Add(param);
                        param.Value = RemoveBOM(parameter.Value.ToString());
                    }
                }
            }

            try
            {
                using (var reader = commanda.ExecuteReader())
                {
                    var strings = new List<string[]>();
                    while (reader.Read())
                    {
                        var rowToInsert = new string[reader.FieldCount];

                        for (var i = 0; i < reader.FieldCount; i++)
                        {
                            // Every value, whatever its database type, is stored as its string
                            // form; a database NULL becomes a null entry.
                            rowToInsert[i] = reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i));
                        }
                        strings.Add(rowToInsert);
                    }

                    // All rows share reader.FieldCount, so the table gets that many columns; a
                    // result with no rows gives a table with no columns.
                    var tabela = ConvertListToDataTable(strings);

                    var dt = new DataSet();
                    dt.Tables.Add(tabela);

                    return dt;
                }
            }
            finally
            {
                // Runs after the reader is disposed, and also when reading throws.
                _ifxConnection.Close();
            }
        }

        public void ExecuteNonQuery(string query, DBParamsVO parameters, string connectionstring, List<string> byteInformixParameters = null, Encoding encoding = null)
        {
            CheckConnection(connectionstring);

            var commanda = new IfxCommand(query, _ifxConnection);

            foreach (var parameter in parameters.DBParams)
            {
                bool exists = byteInformixParameters != null && byteInformixParameters.Count > 0 && byteInformixParameters.Any(byteInformixParameter => parameter.Name == byteInformixParameter);
                if (exists)
                {
                    var param = new IfxParameter(parameter.Name, IfxType.Byte);
                    commanda.Parameters.Add(param);
                    // The caller's encoding is used here; null falls back to UTF-8.
                    param.Value = ConvertStringToByteArrayByEncoding(RemoveBOM(parameter.Value.ToString()), encoding);
                }
                else
                {
                    var param = new IfxParameter(parameter.Name, IfxType.VarChar);
                    commanda.Parameters.Add(param);
                    param.Value = RemoveBOM(parameter.Value.ToString());
                }
            }
            try
            {
                commanda.ExecuteNonQuery();
            }
            finally
            {
                _ifxConnection.Close();
            }
        }

        string RemoveBOM(string contents)
        {
            // Strips one leading U+FEFF, but only when more characters follow; a string made only
            // of the BOM is returned unchanged.
            if (contents.Length > 1 && contents.Substring(0, 1).ToCharArray()[0] == 65279) contents = contents.Substring(1);
            // Catches a UTF-8 BOM whose three bytes were read as single-byte characters; Replace
            // then removes every occurrence of that sequence, not only the leading one.
            if (contents.StartsWith("ï»¿"))
                contents = contents.Replace("ï»¿", "");
            return contents;
        }

        public static byte[] ConvertStringToByteArrayByEncoding(string data, Encoding encoding)
        {
            byte[] result;
            if (encoding != null)
                result = encoding.GetBytes(data);
            else
                result = Encoding.UTF8.GetBytes(data);

            return result;
        }

        public DataTable ConvertListToDataTable(List<string[]> list)
        {
            var tabela = new DataTable();

            //find out the max columns need to be added in the table
            var maxCols = 0;
            // maxCols becomes the length of the longest row, e.g. rows of 2 and 3 values give 3
            // columns.
            foreach (var stringse in list)
            {
                if (stringse.Length > maxCols)
                {
                    maxCols = stringse.Length;
                }
            }

            //add columns to the table
            for (var i = 0; i < maxCols; i++)
            {
                tabela.Columns.Add();
            }

            //add rows in the list to the table
            foreach (var stringse in list)
            {
                // A row shorter than maxCols leaves its trailing columns as DBNull.
                tabela.Rows.Add(stringse);
            }
            return tabela;
        }
    }
}
