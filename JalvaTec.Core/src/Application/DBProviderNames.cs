/*
 * Defines the database provider kinds, several of them under two or more alias names that share
 * one value. It also holds the Spring.NET provider names, which are looked up by a kind's numeric
 * value.
 */
using System;

namespace JalvaTec.Core.Application
{
    public enum DBProviderEnum : int
    {
        Firebird = 0,
        SqlServer = 1,
        OracleMS = 2,
        Oracle = 3,
        DB2 = 4,
        Informix = 5,
        Oracle11 = 6,
        Postgresq2 = 7,
        MySql = 8,
        Sqlite = 9,
        OracleManaged = 10,
        WebServiceDAO = 998,
        None = 999,
        // The same values under the names the lorlaTra client (062, 006) uses.
        dprFirebird = Firebird,
        dprSQLServer = SqlServer,
        dprOracleMS = OracleMS,
        dprOracleInstantClient = Oracle,
        dprDB2 = DB2,
        dprInformix = Informix,
        INFORMIX = Informix,
        dprOracle11 = Oracle11,
        dprPostgreSQL = Postgresq2,
        dprMYSQL = MySql,
        dprSQLite = Sqlite,
        dprOracleManaged = OracleManaged,
        NON_SQL = None
    }
    public class DBProviderNames
    {
        public DBProviderNames(){}

        /// <summary>
        /// Entries follow the enum values 0 to 10 in order, so OracleManaged (10) maps to
        /// "OracleODP-Managed-12-4.0". WebServiceDAO and None have no entry here.
        /// </summary>
        public static String[] DBName = new String[]{
            "Firebird", 
            "SqlServer-2.0", 
            "OracleClient-2.0", 
            "OracleODP-2.0",
            "DB2-9.1.0.2",
            "IfxDRDA-9.0.0.2",
            "OracleODP-11-2.0",
            "Npgsql-2.0",
            "MySql-6.2.2",
            "SQLITE",
            "OracleODP-Managed-12-4.0"
        };

    }
}
