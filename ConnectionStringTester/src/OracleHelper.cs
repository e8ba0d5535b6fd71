/*
 * Opens an Oracle connection from a connection string when the helper is built, so a successful
 * construction proves the string can connect, and any failure reaches the caller as an exception.
 * CloseConnection releases the connection, but only when it is open.
 */
using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace ConnectionStringTester
{
    public class OracleHelper
    {
        private readonly OracleConnection _connection = new OracleConnection();

        public OracleHelper(string connectionString)
        {
            try
            {
                OpenConnection(connectionString);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void OpenConnection(string connectionString)
        {
            // The string is applied only while the connection is closed; an already open
            // connection is kept and the new string is ignored.
            if (_connection.State == ConnectionState.Closed)
            {
                try
                {
                    _connection.ConnectionString = connectionString;
                    _connection.Open();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        public void CloseConnection()
        {
            if (_connection.State == ConnectionState.Open)
            {
                _connection.Dispose();
                _connection.Close();
            }
        }
    }
}
