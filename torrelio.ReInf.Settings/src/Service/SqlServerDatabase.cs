/*
 * Implements IDatabase on SQL Server through SQLHelper, with the same tables and column order as
 * the Oracle version but @-prefixed parameters. User loading keeps the connection open until every
 * user's owners are fetched, then closes it. Owner upsert is a T-SQL batch keyed on NAME. Cleanup
 * deletes owners whose names are missing from a given list.
 */
using torrelio.MicroFlow.Data.SQLServer;
using torrelio.MicroFlow.Model.Config;
using torrelio.ReInf.Settings.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace torrelio.ReInf.Settings.Service
{
	public class SqlServerDatabase : IDatabase
	{
		private SQLHelper _daoSqlServer;
		private string _connectionString;

		public SqlServerDatabase(string connectionString)
		{
			_connectionString = connectionString;
			_daoSqlServer = new SQLHelper();
		}

		public void DeleteUnusedOwners(List<Owner> owners)
		{
			_daoSqlServer.OpenConnection(_connectionString);

			// Parameters are named NAME0, NAME1 and so on, by index. SQL Server accepts at most
			// 2100 parameters per request, so a larger list fails.
			var parameters = owners.Select((o, i) => new SqlParameter($"NAME{i}", (object)(o.Name ?? string.Empty))).ToList();

			// For owners A and B this yields "@NAME0,@NAME1" inside the NOT IN list.
			var ownersSearch = String.Join(",", parameters.Select(p => "@" + p.ParameterName));

			// With no owners left every row goes; "NOT IN ()" would not parse.
			var query = owners.Count == 0 ? "DELETE FROM TBOWNERS" : string.Format(@"DELETE FROM TBOWNERS WHERE NAME NOT IN ({0})", ownersSearch);

			_daoSqlServer.ExecuteNonQuery(query, parameters);
			_daoSqlServer.CloseConnection();
		}

		public List<ReinfUserVO> GetUsers()
		{
			var query = $@"SELECT * FROM TBUSERS";

			_daoSqlServer.OpenConnection(_connectionString);

			var result = _daoSqlServer.SelectRegisters(query);

			// Mapping runs before CloseConnection, so each per-user owner query executes on the
			// connection opened above.
			var users = GetUserFromDataSetSqlServer(result);

			_daoSqlServer.CloseConnection();

			return users;
		}

		/// <summary>
		/// Positional mapping: columns 0 to 3 of TBUSERS must be id, name, email and password. A
		/// null id makes Convert.ToInt32 throw.
		/// </summary>
		private List<ReinfUserVO> GetUserFromDataSetSqlServer(DataSet result)
		{
			List<ReinfUserVO> users = new List<ReinfUserVO>();
			if (result.Tables.Count > 0)
			{
				foreach (DataRow dr in result.Tables[0].Rows)
				{
					var user = new ReinfUserVO();
					user.UserId = Convert.ToInt32(dr.ItemArray[0]); 
					user.Name = dr.ItemArray[1].ToString(); 
					user.Email = dr.ItemArray[2].ToString();
					user.Password = dr.ItemArray[3].ToString();
					user.Owners = GetUserOwners(user.UserId);
					users.Add(user);
				}
			}

			return users;
		}

		private List<Owner> GetUserOwners(int userId)
		{
			// Joins owners to the user through permission rows whose OWNERCNPJ equals the owner
			// NAME.
			var query = $@"SELECT O.OWNERID, O.NAME, DESCRIPTION FROM TBOWNERS O
	                        INNER JOIN TBOWNERPERMISSIONS OP ON OP.OWNERCNPJ = O.NAME
	                        INNER JOIN TBUSERS U ON U.Id = OP.UserId WHERE U.Id = @USERID";

			var parameters = new List<SqlParameter>()
			{
				new SqlParameter("USERID", userId),
			};

			var result = _daoSqlServer.SelectRegisters(query, parameters);
			return GetOwners(result);
		}

		/// <summary>
		/// An empty or tableless result gives an empty list. Columns are read by position as
		/// OWNERID, NAME, DESCRIPTION.
		/// </summary>
		private List<Owner> GetOwners(DataSet result)
		{
			List<Owner> owners = new List<Owner>();
			if (result.Tables.Count > 0)
			{
				foreach (DataRow dr in result.Tables[0].Rows)
				{
					var owner = new Owner();
					owner.Id = Convert.ToInt32(dr.ItemArray[0]);
					owner.Name = dr.ItemArray[1].ToString();
					owner.Description = dr.ItemArray[2].ToString();
					owners.Add(owner);
				}
			}

			return owners;
		}

		public void InsertOwner(Owner owner)
		{
			_daoSqlServer.OpenConnection(_connectionString);


			// @@ROWCOUNT is read right after the UPDATE. If no row had this NAME, the INSERT runs.
			// Saving "X" twice leaves one row.
			var query = @"UPDATE TBOWNERS SET OWNERID = @OWNERID, DESCRIPTION = @DESCRIPTION WHERE  NAME = @NAME  
                            IF(@@ROWCOUNT = 0)  
                               INSERT INTO TBOWNERS (OWNERID, NAME, DESCRIPTION) VALUES (@OWNERID, @NAME, @DESCRIPTION)";

			var parameters = new List<SqlParameter>()
			{
				new SqlParameter("OwnerId", owner.Id),
				new SqlParameter("Name", owner.Name),
				new SqlParameter("Description", (object)owner.Description ?? DBNull.Value)
			};

			_daoSqlServer.ExecuteNonQuery(query, parameters);
			_daoSqlServer.CloseConnection();
		}
	}
}
