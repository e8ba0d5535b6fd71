/*
 * Declares the data-access contract: queries returning a DataSet, non-queries taking parameters as
 * ParameterDBVO or object dictionaries or as a DBParamsVO with a provider and optional Informix
 * byte-parameter names, a scalar query, and Oracle-specific calls that take their own connection
 * string.
 */
using lorlaTra.Client.Data.Model;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
using System.Data;
using lorlaTra.Client.Data.Model.DBComplex;
using JalvaTec.Core.Application;

namespace lorlaTra.Client.Data.DAO
{
    public interface IDBComponentDAO
    {
        DataSet ExecuteQuery(string query);
        DataSet ExecuteQuery(string query, DBParamsVO parameters, bool useOracleDa = false);
        void ExecuteNonQuery(string query, Dictionary<string, ParameterDBVO> parameters);
        void ExecuteNonQuery(string query, Dictionary<string, object> parameters);
        void ExecuteNonQuery(string query, DBParamsVO paramms, DBProviderEnum dBProviderEnum, List<string> byteInformixParameters = null, bool useOracleDA = false, CommandType commandType = CommandType.Text);
        void ExecuteNonQueryOracle(string query, string connectionString, DBParamsVO paramms = null, CommandType commandType = CommandType.Text);
        object ExecuteScalar(string query, Dictionary<string, ParameterDBVO> parameters);
        string ReturnCurrentId(string commandText);
        string ReturnDBMSOutOracle(string query, string connectionString, List<OracleParameter> parameters = null);
        /// <summary>
        /// Returns whether a command text should run, given its special parameters and an optional
        /// DBMS output flag.
        /// </summary>
        bool VerifyIsToExecute(string commandText, IEnumerable<SpecialParameterVO> parameters, bool useDBMSOutput = false);
    }
}
