using System;
using System.Data;
using Mono.Data.Sqlite;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Database.Connection;
using GarsaviaSharedCode.Models.DataStorage.Local.Database.Connection;

namespace GarsaviaSharedCode.Concrete.DataStorage.Local.Database.Connection
{
	/// <summary>
	/// A connection to a SQLite database file, through Mono's SQLite provider over the system's libsqlite3.
	/// A transaction made here takes in every command run until it ends.
	/// </summary>
	public class SqliteDbConnectionContext : IDbConnectionContext
	{
		private readonly SqliteConnection connection;
		private SqliteTransaction transaction;

		/// <summary>
		/// The file is created when it does not exist, unless the connection is read-only.
		/// </summary>
		public SqliteDbConnectionContext(string filename, bool readOnly)
		{
			connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = filename, ReadOnly = readOnly, Version = 3 }.ToString());
		}

		public void Open() => connection.Open();

		public void Close() => connection.Close();

		public IDbTransaction CreateTransaction(IsolationLevel isolationLevel)
		{
			transaction = connection.BeginTransaction(isolationLevel == IsolationLevel.ReadCommitted ? IsolationLevel.ReadCommitted : IsolationLevel.Serializable);
			return transaction;
		}

		public int ExecuteNonQuery(string sql) => ExecuteNonQuery(sql, null);

		public int ExecuteNonQuery(string sql, DbParameterDataList parameters)
		{
			using (var command = CreateCommand(sql, parameters))
			{
				return command.ExecuteNonQuery();
			}
		}

		public T ExecuteScalar<T>(string sql) => ExecuteScalar<T>(sql, null);

		/// <summary>
		/// The first column of the first row, converted to T; default(T) when there is no row or it is NULL.
		/// </summary>
		public T ExecuteScalar<T>(string sql, DbParameterDataList parameters)
		{
			using (var command = CreateCommand(sql, parameters))
			{
				object value = command.ExecuteScalar();
				if (value == null || value is DBNull)
				{
					return default(T);
				}
				var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
				return (T)Convert.ChangeType(value, type);
			}
		}

		public void ExecuteQuery(string sql, Action<DataTable> readAction) => ExecuteQuery(sql, null, readAction);

		/// <summary>
		/// The columns of the table are untyped (object), as SQLite gives each value its own type.
		/// </summary>
		public void ExecuteQuery(string sql, DbParameterDataList parameters, Action<DataTable> readAction)
		{
			using (var command = CreateCommand(sql, parameters))
			using (var reader = command.ExecuteReader())
			using (var table = new DataTable())
			{
				for (int i = 0; i < reader.FieldCount; i++)
				{
					table.Columns.Add(reader.GetName(i), typeof(object));
				}
				var values = new object[reader.FieldCount];
				while (reader.Read())
				{
					reader.GetValues(values);
					table.Rows.Add(values);
				}
				readAction(table);
			}
		}

		public void Dispose()
		{
			connection.Dispose();
		}

		private SqliteCommand CreateCommand(string sql, DbParameterDataList parameters)
		{
			var command = connection.CreateCommand();
			command.CommandText = sql;
			if (transaction?.Connection != null)
			{
				command.Transaction = transaction;
			}
			foreach (var parameter in parameters ?? new DbParameterDataList())
			{
				command.Parameters.Add(new SqliteParameter(":" + parameter.Name, ToDbValue(parameter.Value)));
			}
			return command;
		}

		/// <summary>
		/// Booleans go in as 1 or 0, enums as their numbers and nulls as NULL.
		/// </summary>
		private static object ToDbValue(object value)
		{
			switch (value)
			{
				case null:
					return DBNull.Value;
				case bool flag:
					return flag ? 1 : 0;
				case Enum e:
					return Convert.ToInt64(e);
				default:
					return value;
			}
		}
	}
}
