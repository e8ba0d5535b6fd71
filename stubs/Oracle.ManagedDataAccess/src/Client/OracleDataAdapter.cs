// Stands in for Oracle's client (Oracle.ManagedDataAccess): fills DataSets through OracleCommand.
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter()
        {
        }

        public OracleDataAdapter(OracleCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }
    }
}
