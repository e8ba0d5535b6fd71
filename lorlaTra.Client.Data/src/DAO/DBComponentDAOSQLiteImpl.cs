using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Threading;
using lorlaTra.Client.Data.Model;

namespace lorlaTra.Client.Data.DAO
{
	/// <summary>
	/// Classe implementada para execução de comando na base do containerService
	/// Trocado de Spring por SQLiteConnection pois, gerava muita lentidão
	/// </summary>
	public static class DBComponentDAOSQLiteImpl
	{
		private static List<SQLiteConnection> _sqLiteConnections;
		private static readonly object Lock = new object();


		/// <summary>
		/// Connections are cached per full connection string, so each SQLite file reuses one
		/// connection object; the list is created and searched under the lock.
		/// </summary>
		public static void CheckConnection(string connectionString, out SQLiteConnection sqlConnection)
		{
			connectionString = string.Format("Data Source={0};Version=3;", connectionString);

			// Callers wait here until the shared connection is closed by its current user; every
			// caller closes it in a finally block, so a failing command does not block the next one.
			lock (Lock)
			{
				if (_sqLiteConnections == null)
					_sqLiteConnections = new List<SQLiteConnection>();

				if (!_sqLiteConnections.Exists(c => c.ConnectionString == connectionString))
					_sqLiteConnections.Add(new SQLiteConnection(connectionString));

				sqlConnection = _sqLiteConnections.Find(c => c.ConnectionString == connectionString);

				while (sqlConnection.State != ConnectionState.Closed)
				{
					Thread.Sleep(1);
				}

				sqlConnection.Open();
			}
		}

		public static object ExecuteScalarQuery(string query, DBParamsVO parameters, string connectionstring)
		{
			SQLiteConnection sqlConnection;
			CheckConnection(connectionstring, out sqlConnection);

			var instance = sqlConnection.CreateCommand();
			try
			{
				// parameters must be non-null here, unlike ExecuteQuery.
				foreach (var param in parameters.DBParams)
					instance.Parameters.Add(new SQLiteParameter(param.Name, param.Value));

				instance.CommandText = query;

				var resp = instance.ExecuteScalar();

				return resp;
			}
			finally
			{
				// Closed even when the command throws, so later callers in CheckConnection get it.
				instance.Dispose();
				sqlConnection.Close();
			}
		}


		public static void ExecuteNonQuery(string query, DBParamsVO parameters, string connectionstring)
		{
			SQLiteConnection sqlConnection;

			CheckConnection(connectionstring, out sqlConnection);

			var instance = sqlConnection.CreateCommand();
			try
			{
				foreach (var param in parameters.DBParams)
					instance.Parameters.Add(new SQLiteParameter(param.Name, param.Value));

				instance.CommandText = query;

				instance.ExecuteNonQuery();
			}
			finally
			{
				instance.Dispose();
				sqlConnection.Close();
			}
		}

		public static DataSet ExecuteQuery(string query, DBParamsVO parameters, string connectionstring)
		{
			SQLiteConnection sqlConnection;

			CheckConnection(connectionstring, out sqlConnection);

			var instance = sqlConnection.CreateCommand();
			SQLiteDataReader dtReader = null;
			try
			{
				if (parameters != null)
				{
					foreach (var param in parameters.DBParams)
						instance.Parameters.Add(new SQLiteParameter(param.Name, param.Value));
				}

				instance.CommandText = query;

				dtReader = instance.ExecuteReader();

				var rows = new List<string[]>();
				List<string> columnsNames = null;
				// Every value is turned into text, so the DataTable has only string columns.
				while (dtReader.Read())
				{
					var values = new string[dtReader.FieldCount];
					if (columnsNames == null)
					{
						columnsNames = new List<string>();

						for (var i = 0; i < dtReader.FieldCount; i++)
							columnsNames.Add(Convert.ToString(dtReader.GetName(i)));
					}

					for (var i = 0; i < dtReader.FieldCount; i++)
						values[i] = Convert.ToString(dtReader.GetValue(i));

					rows.Add(values);
				}
				// With no rows columnsNames stays null, and the resulting table has no columns.
				var dt = ConvertListToDataTable(rows, columnsNames);

				var ds = new DataSet();
				ds.Tables.Add(dt);

				return ds;
			}
			finally
			{
				if (dtReader != null)
					dtReader.Dispose();
				instance.Dispose();
				sqlConnection.Close();
			}
		}


		private static DataTable ConvertListToDataTable(List<string[]> list, List<string> names)
		{
			var table = new DataTable();
			var columns = 0;
			foreach (var array in list)
				if (array.Length > columns)
					columns = array.Length;
			// Column count is the widest row; all rows from one reader have the same width.
			for (var i = 0; i < columns; i++)
				table.Columns.Add(names[i]);
			foreach (var array in list)
				table.Rows.Add(array);

			return table;
		}
	}
}
