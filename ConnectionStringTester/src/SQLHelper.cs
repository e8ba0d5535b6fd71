/*
 * Opens a SQL Server connection from a connection string when the helper is built, so a successful
 * construction proves the string can connect, and any failure reaches the caller as an exception.
 * CloseConnection closes and disposes the connection, but only when it is open.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace ConnectionStringTester
{
    public class SQLHelper
    {
        private readonly SqlConnection _connection = new SqlConnection();


        public SQLHelper(string connectionString)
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
            // The string is applied only while the connection is closed; an already open helper
            // keeps its current connection.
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
                _connection.Close();
                _connection.Dispose();
            }
        }
    }
}
