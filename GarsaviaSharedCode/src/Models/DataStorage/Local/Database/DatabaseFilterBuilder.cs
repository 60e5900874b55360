using System;
using System.Collections.Generic;
using GarsaviaSharedCode.Models.DataStorage.Local.Database.Connection;

namespace GarsaviaSharedCode.Models.DataStorage.Local.Database
{
	/// <summary>
	/// Builds the text of a WHERE clause (without the word WHERE); each value goes into the parameter list.
	/// </summary>
	public class DatabaseFilterBuilder
	{
		private readonly DbParameterDataList parameters;
		private readonly List<string> criteria = new List<string>();
		private DbFilterExpressionOperator expressionOperator = DbFilterExpressionOperator.And;

		public DatabaseFilterBuilder(DbParameterDataList parameters)
		{
			this.parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
		}

		/// <summary>
		/// Sets how all the criteria are joined (And by default).
		/// </summary>
		public DatabaseFilterBuilder UsingOperator(DbFilterExpressionOperator op)
		{
			expressionOperator = op;
			return this;
		}

		/// <summary>
		/// Adds column op value. The column name is put in the SQL as given, so it must come from code, never from the user.
		/// </summary>
		public DatabaseFilterBuilder AddCriterion(string column, DbFilterCriterionOperator op, object value)
		{
			var name = "filter" + parameters.Count;
			switch (op)
			{
				case DbFilterCriterionOperator.EqualTo:
				case DbFilterCriterionOperator.Equal:
					parameters.Add(name, value);
					criteria.Add($"{column} = :{name}");
					break;
				case DbFilterCriterionOperator.ContainsCaseInsensitive:
					parameters.Add(name, $"%{value}%".ToLowerInvariant());
					criteria.Add($"LOWER({column}) LIKE :{name}");
					break;
				case DbFilterCriterionOperator.Like_Any:
					parameters.Add(name, $"%{value}%");
					criteria.Add($"{column} LIKE :{name}");
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(op), op, null);
			}
			return this;
		}

		/// <summary>
		/// The criteria joined by the operator, each in brackets; empty when there are none.
		/// </summary>
		public string Build()
		{
			var join = " " + expressionOperator.ToString().ToUpperInvariant() + " ";
			return criteria.Count == 0 ? string.Empty : "(" + string.Join(")" + join + "(", criteria) + ")";
		}
	}
}
