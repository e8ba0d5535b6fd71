/*
 * Forwards queries and non-queries to a remote database web service through a WSDB.DAO proxy whose
 * URL is set at construction. The parameter set travels as an XML string produced by
 * SerializerHelper, and the provider is first translated into the proxy's own enum.
 */
using lorlaTra.Client.Core.Util;
using lorlaTra.Client.Data.Model;
using JalvaTec.Core.Application;
using System.Data;

namespace lorlaTra.Client.Data.DAO
{
    public class DBComponentDAOWebService
    {
        private WSDB.DAO _wsDAO = new WSDB.DAO();

        public DBComponentDAOWebService(string url)
        {
            _wsDAO.Url = url;
        }

        public DataSet ExecuteQuery(DBProviderEnum provider, string connectionString, string query, DBParamsVO parameters)
        {
            return _wsDAO.ExecuteQuery(ToProxy(provider), connectionString, query, SerializerHelper.XmlSerialize<DBParamsVO>(parameters, false, false));
        }

        public object ExecuteNonQuery(DBProviderEnum provider, string connectionString, string query, DBParamsVO parameters)
        {
            return _wsDAO.ExecuteNonQuery(ToProxy(provider), connectionString, query, SerializerHelper.XmlSerialize<DBParamsVO>(parameters, false, false));
        }

        /// <summary>
        /// The proxy's enum has the same names numbered in order, so WebServiceDAO and None differ in value.
        /// </summary>
        private static WSDB.DBProviderEnum ToProxy(DBProviderEnum provider)
        {
            if (provider == DBProviderEnum.WebServiceDAO) return WSDB.DBProviderEnum.WebServiceDAO;
            if (provider == DBProviderEnum.None) return WSDB.DBProviderEnum.None;
            // Any other provider is cast by its integer value, so it maps to the right member only
            // while both enums keep it at the same position.
            return (WSDB.DBProviderEnum)(int)provider;
        }
    }
}
