using System;
using System.Data;
using GarsaviaSharedCode.Models.DataStorage.Local.Database.Connection;

namespace GarsaviaSharedCode.Abstract.DataStorage.Local.Database.Connection
{
	/// <summary>
	/// A connection to a local database file. Parameters are named in the SQL as :Name.
	/// </summary>
	public interface IDbConnectionContext : IDisposable
	{
		void Open();

		void Close();

		IDbTransaction CreateTransaction(IsolationLevel isolationLevel);

		int ExecuteNonQuery(string sql);

		int ExecuteNonQuery(string sql, DbParameterDataList parameters);

		T ExecuteScalar<T>(string sql);

		T ExecuteScalar<T>(string sql, DbParameterDataList parameters);

		/// <summary>
		/// Runs the query and hands its rows to the action as one table.
		/// </summary>
		void ExecuteQuery(string sql, Action<DataTable> readAction);

		void ExecuteQuery(string sql, DbParameterDataList parameters, Action<DataTable> readAction);
	}
}
