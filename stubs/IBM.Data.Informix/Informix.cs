// Stand-in for the IBM Informix .NET provider (IBM.Data.Informix): the client types 006 calls. No Informix
// server can run here, so opening a connection reports that the server is not reachable.
using System;
using System.Collections.Generic;
using System.Data;

namespace IBM.Data.Informix
{
    /// <summary>
    /// Every command execution opens its connection, and Open always throws
    /// InvalidOperationException, so no query or update ever runs. The real provider talks to an
    /// Informix server instead.
    /// </summary>
    public enum IfxType
    {
        Byte,
        VarChar
    }

    public class IfxConnection : IDisposable
    {
        public string ConnectionString { get; set; }

        public ConnectionState State { get; private set; }

        public void Open()
        {
            throw new InvalidOperationException("No Informix server is available (stand-in provider). Connection: " + ConnectionString);
        }

        public void Close()
        {
            State = ConnectionState.Closed;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class IfxParameter
    {
        public IfxParameter(string parameterName, IfxType ifxType)
        {
            ParameterName = parameterName;
            IfxType = ifxType;
        }

        public string ParameterName { get; set; }
        public IfxType IfxType { get; set; }
        public object Value { get; set; }
    }

    public class IfxCommand
    {
        public IfxCommand(string commandText, IfxConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
            Parameters = new List<IfxParameter>();
        }

        public string CommandText { get; set; }
        public IfxConnection Connection { get; set; }
        public List<IfxParameter> Parameters { get; private set; }

        public IDataReader ExecuteReader()
        {
            Connection.Open();
            return null;
        }

        public int ExecuteNonQuery()
        {
            Connection.Open();
            return 0;
        }
    }
}
