// Stands in for Oracle's client (Oracle.ManagedDataAccess): a bind parameter kept in an NpgsqlParameter; its
// OracleDbType picks the PostgreSQL type, and a value of another type is converted to it as Oracle would.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Npgsql;
using NpgsqlTypes;
using Oracle.ManagedDataAccess.Types;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleParameter : DbParameter
    {
        private readonly NpgsqlParameter _inner = new NpgsqlParameter();
        private OracleDbType? _oracleDbType;

        public OracleParameter()
        {
        }

        public OracleParameter(string parameterName, OracleDbType type)
        {
            ParameterName = parameterName;
            OracleDbType = type;
        }

        public OracleParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public OracleDbType OracleDbType
        {
            // With no type set, this answers Varchar2 even when Value holds an int or a DateTime,
            // and ToNpgsql converts nothing; Oracle's client infers the type from the Value
            // instead.
            get { return _oracleDbType ?? OracleDbType.Varchar2; }
            set
            {
                _oracleDbType = value;
                _inner.NpgsqlDbType = Map(value).Item1;
            }
        }

        private static Tuple<NpgsqlDbType, Type> Map(OracleDbType type)
        {
            switch (type)
            {
                case OracleDbType.Blob: return Tuple.Create(NpgsqlDbType.Bytea, typeof(byte[]));
                case OracleDbType.Byte: return Tuple.Create(NpgsqlDbType.Smallint, typeof(short));
                case OracleDbType.Char: return Tuple.Create(NpgsqlDbType.Char, typeof(string));
                case OracleDbType.Clob: return Tuple.Create(NpgsqlDbType.Text, typeof(string));
                case OracleDbType.Date: return Tuple.Create(NpgsqlDbType.Timestamp, typeof(DateTime));
                case OracleDbType.Decimal: return Tuple.Create(NpgsqlDbType.Numeric, typeof(decimal));
                case OracleDbType.Double: return Tuple.Create(NpgsqlDbType.Double, typeof(double));
                case OracleDbType.Int16: return Tuple.Create(NpgsqlDbType.Smallint, typeof(short));
                case OracleDbType.Int32: return Tuple.Create(NpgsqlDbType.Integer, typeof(int));
                case OracleDbType.Int64: return Tuple.Create(NpgsqlDbType.Bigint, typeof(long));
                case OracleDbType.RefCursor: return Tuple.Create(NpgsqlDbType.Refcursor, typeof(string));
                case OracleDbType.TimeStamp: return Tuple.Create(NpgsqlDbType.Timestamp, typeof(DateTime));
                default: return Tuple.Create(NpgsqlDbType.Varchar, typeof(string));
            }
        }

        // The parameter as sent to PostgreSQL, a copy so one parameter can serve several commands.
        internal NpgsqlParameter ToNpgsql()
        {
            var p = _inner.Clone();
            var value = p.Value;
            if (_oracleDbType != null && value is IConvertible && !(value is DBNull))
            {
                var clrType = Map(_oracleDbType.Value).Item2;
                // Only non-string types turn an empty string into NULL, so a Varchar2, Char or
                // Clob parameter sends "" as an empty string, whereas Oracle stores a zero-length
                // string as NULL.
                if (value is string && ((string)value).Length == 0 && clrType != typeof(string))
                    p.Value = DBNull.Value;
                else if (clrType != typeof(byte[]) && value.GetType() != clrType)
                    p.Value = Convert.ChangeType(value, clrType, CultureInfo.CurrentCulture);
            }
            return p;
        }

        // Output values come back from the PostgreSQL command after it runs.
        internal void ReadBack(NpgsqlParameter sent)
        {
            if (Direction != ParameterDirection.Input)
                _inner.Value = sent.Value;
        }

        public override object Value
        {
            get
            {
                if (_oracleDbType == OracleDbType.Clob && Direction != ParameterDirection.Input)
                    return new OracleClob(_inner.Value);
                return _inner.Value;
            }
            set { _inner.Value = value; }
        }

        public override DbType DbType
        {
            get { return _inner.DbType; }
            // Setting DbType leaves OracleDbType and the conversion in ToNpgsql unchanged, unlike
            // Oracle's client, where the two properties follow each other.
            set { _inner.DbType = value; }
        }

        public override ParameterDirection Direction
        {
            get { return _inner.Direction; }
            set { _inner.Direction = value; }
        }

        public override bool IsNullable
        {
            get { return _inner.IsNullable; }
            set { _inner.IsNullable = value; }
        }

        public override string ParameterName
        {
            get { return _inner.ParameterName; }
            set { _inner.ParameterName = value; }
        }

        public override int Size
        {
            get { return _inner.Size; }
            set { _inner.Size = value; }
        }

        public override string SourceColumn
        {
            get { return _inner.SourceColumn; }
            set { _inner.SourceColumn = value; }
        }

        public override bool SourceColumnNullMapping
        {
            get { return _inner.SourceColumnNullMapping; }
            set { _inner.SourceColumnNullMapping = value; }
        }

        public override DataRowVersion SourceVersion
        {
            get { return _inner.SourceVersion; }
            set { _inner.SourceVersion = value; }
        }

        public override void ResetDbType()
        {
            _oracleDbType = null;
            _inner.ResetDbType();
        }
    }
}
