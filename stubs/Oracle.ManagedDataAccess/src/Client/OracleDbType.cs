// Stands in for Oracle's client (Oracle.ManagedDataAccess): the Oracle types the callers name; OracleParameter maps them to PostgreSQL types.
namespace Oracle.ManagedDataAccess.Client
{
    public enum OracleDbType
    {
        Blob,
        Byte,
        Char,
        Clob,
        Date,
        Decimal,
        Double,
        Int16,
        Int32,
        Int64,
        RefCursor,
        TimeStamp,
        Varchar2
    }
}
