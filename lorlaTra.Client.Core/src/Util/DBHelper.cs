/*
 * Maps a configured database provider name to a DBProviderEnum value, matching case-insensitively
 * against a fixed list of names.
 */
using System;

namespace lorlaTra.Client.Core.Util
{
	public static class DBHelper
	{
		#region // PUBLIC

		public static JalvaTec.Core.Application.DBProviderEnum GetDBProviderEnum(string providerName)
		{
			// Upper-casing makes the match case-insensitive, so "sqlite" and "SQLite" both give
			// dprSQLite; a null name throws NullReferenceException here.
			switch (providerName.ToUpper())
			{
				case "SQLSERVER":
					return JalvaTec.Core.Application.DBProviderEnum.dprSQLServer;
				case "ORACLEMS":
					return JalvaTec.Core.Application.DBProviderEnum.dprOracleMS;
				case "ORACLE":
					return JalvaTec.Core.Application.DBProviderEnum.dprOracleInstantClient;
				case "ORACLE11":
					return JalvaTec.Core.Application.DBProviderEnum.dprOracle11;
				case "DB2":
					return JalvaTec.Core.Application.DBProviderEnum.dprDB2;
				case "INFORMIX":
					return JalvaTec.Core.Application.DBProviderEnum.dprInformix;
				case "FIREBIRD":
					return JalvaTec.Core.Application.DBProviderEnum.dprFirebird;
				case "POSTGRESQ2":
					return JalvaTec.Core.Application.DBProviderEnum.dprPostgreSQL;
				case "SQLITE":
					return JalvaTec.Core.Application.DBProviderEnum.dprSQLite;
				case "ORACLEMANAGED":
					return JalvaTec.Core.Application.DBProviderEnum.dprOracleManaged;
				case "MYSQL":
					return JalvaTec.Core.Application.DBProviderEnum.dprMYSQL;
				// Any name not listed falls back to SQL Server, so an unrecognised provider never
				// raises an error here.
				default:
					return JalvaTec.Core.Application.DBProviderEnum.dprSQLServer;
			}
		}

		#endregion
	}
}
