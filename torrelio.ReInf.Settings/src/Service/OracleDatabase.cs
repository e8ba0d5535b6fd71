/*
 * Implements IDatabase on Oracle through OracleHelper, which holds the connection between calls.
 * Reading users selects all of TBUSERS and then runs one owners query per user, joining through
 * TBOWNERPERMISSIONS by owner name. Writing owners upserts one row keyed on NAME. Cleanup deletes
 * every owner whose name is not in a given list. Each public method opens the connection with the
 * stored connection string before its main statement.
 */
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Data.Oracle;
using torrelio.ReInf.Settings.Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace torrelio.ReInf.Settings.Service
{
	public class OracleDatabase : IDatabase
	{
		private string _connectionString;
		private OracleHelper _daoOracle;

		public OracleDatabase(string connectionString)
		{
			_connectionString = connectionString;
			_daoOracle = new OracleHelper();
		}

		public List<ReinfUserVO> GetUsers()
		{
			var query = $@"SELECT * FROM TBUSERS";

			_daoOracle.OpenConnection(_connectionString);
			var result = _daoOracle.SelectRegisters(query);
			_daoOracle.CloseConnection();

			return GetUserFromDataSetSqlServer(result);
		}

		/// <summary>
		/// Columns are read by position, not name: 0 to 3 must be id, name, email and password. A
		/// null id makes Convert.ToInt32 throw, and null text columns become empty strings. Each
		/// row triggers one more query for that user's owners.
		/// </summary>
		private List<ReinfUserVO> GetUserFromDataSetSqlServer(DataSet result)
		{
			List<ReinfUserVO> users = new List<ReinfUserVO>();
			// A result with no table yields an empty list rather than an error.
			if (result.Tables.Count > 0)
			{
				foreach (DataRow dr in result.Tables[0].Rows)
				{
					var user = new ReinfUserVO() ;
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
			// OWNERCNPJ in TBOWNERPERMISSIONS holds an owner's NAME. An owner granted twice to the
			// same user comes back twice.
			var query = $@"SELECT O.OWNERID, O.NAME, DESCRIPTION FROM TBOWNERS O
	                        INNER JOIN TBOWNERPERMISSIONS OP ON OP.OWNERCNPJ = O.NAME
	                        INNER JOIN TBUSERS U ON U.Id = OP.UserId WHERE U.Id = :USERID";

			var parameters = new List<OracleParameter>()
			{
				new OracleParameter("USERID", userId),
			};

			var result = _daoOracle.SelectRegisters(query, parameters);
			return GetOwners(result);
		}

		/// <summary>
		/// Expects columns in the order OWNERID, NAME, DESCRIPTION, matching the select in
		/// GetUserOwners.
		/// </summary>
		private List<Owner> GetOwners(DataSet result)
		{
			List<Owner> owners = new List<Owner>();
			if (result.Tables.Count > 0)
			{
				foreach (DataRow dr in result.Tables[0].Rows)
				{
					Owner owner = new Owner();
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
			_daoOracle.OpenConnection(_connectionString);

			// Updates the row with this NAME. The INSERT runs only if sql%rowcount shows no row
			// changed, so NAME acts as the key. For example, saving owner "X" twice leaves one row
			// holding the second call's id and description.
			var query = @"DECLARE ROWCOUNT number;
                         BEGIN
                           UPDATE TBOWNERS SET OWNERID = :vOWNERID, DESCRIPTION = :vDESCRIPTION WHERE NAME = :vNAME;
                   
                           IF sql%rowcount = 0 THEN
                              INSERT INTO TBOWNERS (OWNERID, DESCRIPTION, NAME) VALUES (:vOWNERID, :vDESCRIPTION, :vNAME);
                           END IF;
                         END;";

            try
			{
				var parameters = new List<OracleParameter>()
				{
					new OracleParameter("vOWNERID", owner.Id),
					new OracleParameter("vDESCRIPTION", owner.Description),
					new OracleParameter("vNAME", owner.Name)
				};

                _daoOracle.ExecuteNonQuery(query, parameters);
                _daoOracle.CloseConnection();
			}
			catch (Exception e)
			{

				throw e;
			}
		}

		public void DeleteUnusedOwners(List<Owner> owners)
		{
			_daoOracle.OpenConnection(_connectionString);

			// One bind variable per owner, named by list index, and a null name is sent as an
			// empty string.
			var parameters = owners.Select((o, i) => new OracleParameter($"vNAME{i}", (object)(o.Name ?? string.Empty))).ToList();

			// For owners A and B this gives ":vNAME0,:vNAME1", so the query becomes DELETE FROM
			// TBOWNERS WHERE NAME NOT IN (:vNAME0,:vNAME1).
			var ownersSearch = String.Join(",", parameters.Select(p => ":" + p.ParameterName));

			// With no owners left every row goes; "NOT IN ()" would not parse.
			var query = owners.Count == 0 ? "DELETE FROM TBOWNERS" : string.Format(@"DELETE FROM TBOWNERS WHERE NAME NOT IN ({0})", ownersSearch);

			_daoOracle.ExecuteNonQuery(query, parameters);
			_daoOracle.CloseConnection();
		}
	}
}
