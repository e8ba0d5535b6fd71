// Stands in for Oracle's client (Oracle.ManagedDataAccess): an anonymous PL/SQL block (DECLARE/BEGIN ... END;) is
// run on PostgreSQL as a temporary PL/pgSQL function whose arguments are the command's bind parameters, so the values
// stay parameters. NUMBER becomes numeric and SQL%ROWCOUNT the row count of the block's last DML statement.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    internal static class PlSqlBlock
    {
        internal static bool IsBlock(string text)
        {
            return Regex.IsMatch(text ?? string.Empty, @"^\s*(DECLARE|BEGIN)\b", RegexOptions.IgnoreCase);
        }

        internal static string ToPostgreSql(string text, IList<NpgsqlParameter> parameters)
        {
            var names = parameters.Select(p => p.ParameterName.TrimStart(':')).ToList();
            var body = Regex.Replace(text.Trim(), @"(?<!:):(\w+)", m => "bind_" + m.Groups[1].Value);
            body = Regex.Replace(body, @"\bnumber\b", "numeric", RegexOptions.IgnoreCase);
            body = Regex.Replace(body, @"\bsql%rowcount\b", "sql_rowcount", RegexOptions.IgnoreCase);
            body = Regex.Replace(body, @"\b(UPDATE|INSERT|DELETE)\b[^;]*;", m => m.Value + " GET DIAGNOSTICS sql_rowcount = ROW_COUNT;", RegexOptions.IgnoreCase);
            body = Regex.IsMatch(body, @"^DECLARE\b", RegexOptions.IgnoreCase)
                ? "DECLARE sql_rowcount bigint;" + body.Substring("DECLARE".Length)
                : "DECLARE sql_rowcount bigint; " + body;

            var arguments = string.Join(", ", names.Select((n, i) => "bind_" + n + " " + TypeOf(parameters[i].Value)));
            var call = string.Join(", ", names.Select(n => "@" + n));
            return "CREATE OR REPLACE FUNCTION pg_temp.plsql_block(" + arguments + ") RETURNS void LANGUAGE plpgsql AS $plsql$ "
                + body + " $plsql$; SELECT pg_temp.plsql_block(" + call + ");";
        }

        private static string TypeOf(object value)
        {
            if (value is int) return "integer";
            if (value is long) return "bigint";
            if (value is short) return "smallint";
            if (value is decimal) return "numeric";
            if (value is double) return "double precision";
            if (value is float) return "real";
            if (value is bool) return "boolean";
            if (value is DateTime) return "timestamp";
            if (value is byte[]) return "bytea";
            return "text";
        }
    }
}
