// Stands in for Oracle's client (Oracle.ManagedDataAccess): the value an output parameter of type Clob returns.
using System;

namespace Oracle.ManagedDataAccess.Types
{
    public class OracleClob
    {
        private readonly object _value;

        internal OracleClob(object value)
        {
            _value = value;
        }

        public bool IsNull
        {
            get { return _value == null || _value is DBNull; }
        }

        public string Value
        {
            get { return IsNull ? null : Convert.ToString(_value); }
        }
    }
}
