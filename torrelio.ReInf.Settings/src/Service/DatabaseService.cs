/*
 * Picks a SQL Server or Oracle IDatabase once, from the provider given to the constructor. It then
 * forwards owner upserts, owner cleanup and user reads to that backend. Any exception from the
 * backend is rethrown to the caller.
 */
using torrelio.MicroFlow.Model.Config;
using torrelio.ReInf.Settings.Model;
using torrelio.ReInf.Settings.Utility;
using System;
using System.Collections.Generic;

namespace torrelio.ReInf.Settings.Service
{
	public class DatabaseService
	{
		private string _connectionString;
		private DatabaseType _provider;
		private IDatabase _dataBase;

		public DatabaseService(string connectionString, DatabaseType provider)
		{
			_connectionString = connectionString;
			_provider = provider;

			// A provider matching neither case leaves _dataBase null, so each later call throws
			// NullReferenceException.
			switch (provider)
			{
				case DatabaseType.SqlServer:
					{
						_dataBase = new SqlServerDatabase(connectionString);
						break;
					}
				case DatabaseType.Oracle:
					{
						_dataBase = new OracleDatabase(connectionString);
						break;
					}
			}
		}

		public void InsertOwner(Owner owner)
		{
			try
			{
				_dataBase.InsertOwner(owner);
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// owners is the set to keep; the backend deletes every TBOWNERS row whose NAME is not in
		/// it.
		/// </summary>
		public void DeleteUnusedOwners(List<Owner> owners)
		{
			try
			{
				_dataBase.DeleteUnusedOwners(owners);
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		public List<ReinfUserVO> GetUsers() 
		{
			try
			{
				return _dataBase.GetUsers();
			}
			catch (Exception e)
			{

				throw e;
			}
		}
	}
}
