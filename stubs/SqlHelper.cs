// Stand-in for Microsoft's Data Access Application Block (Microsoft.ApplicationBlocks.Data.SqlHelper), which no
// registry serves: only the overloads the service calls. Each runs CALL spName(@p0, ...) with the values as
// parameters, in order, on MariaDB through MySqlConnector, using the SqlConnection's connection string.
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using MySqlConnector;

namespace Microsoft.ApplicationBlocks.Data
{
	public sealed class SqlHelper
	{
		private static MySqlCommand Command(SqlConnection connection, string spName, object[] values)
		{
			MySqlCommand command = new MySqlCommand();
			command.Connection = new MySqlConnection(connection.ConnectionString);
			string[] names = new string[values.Length];
			for(int i = 0; i < values.Length; i++)
			{
				names[i] = "@p" + i;
				command.Parameters.AddWithValue(names[i], values[i]);
			}
			command.CommandText = "CALL " + spName + "(" + string.Join(",", names) + ")";
			command.Connection.Open();
			return command;
		}

		// Runs the command. MariaDB's duplicate-key error (1062) is raised as the real block raises SQL Server's
		// unique-key violation: a SqlException numbered 2627 (its types are internal, so they are made by reflection).
		private static T Run<T>(SqlConnection connection, string spName, object[] values, System.Func<MySqlCommand, T> run)
		{
			using(MySqlCommand command = Command(connection, spName, values))
			using(command.Connection)
				try
				{
					return run(command);
				}
				catch(MySqlException e) when(e.ErrorCode == MySqlErrorCode.DuplicateKeyEntry)
				{
					BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
					SqlErrorCollection errors = (SqlErrorCollection)System.Activator.CreateInstance(typeof(SqlErrorCollection), true);
					typeof(SqlErrorCollection).GetMethod("Add", flags).Invoke(errors, new object[] { System.Activator.CreateInstance(typeof(SqlError), flags, null,
						new object[] { 2627, (byte)1, (byte)14, connection.DataSource, e.Message, spName, 0, e }, null) });
					throw (SqlException)typeof(SqlException).GetMethod("CreateException", BindingFlags.NonPublic | BindingFlags.Static, null,
						new System.Type[] { typeof(SqlErrorCollection), typeof(string) }, null).Invoke(null, new object[] { errors, "" });
				}
		}

		public static int ExecuteNonQuery(SqlConnection connection, string spName, params object[] parameterValues)
		{
			return Run(connection, spName, parameterValues, command => command.ExecuteNonQuery());
		}

		public static object ExecuteScalar(SqlConnection connection, string spName, params object[] parameterValues)
		{
			return Run(connection, spName, parameterValues, command => command.ExecuteScalar());
		}

		public static DataSet ExecuteDataset(SqlConnection connection, string spName, params object[] parameterValues)
		{
			return Run(connection, spName, parameterValues, command =>
			{
				DataSet ds = new DataSet();
				new MySqlDataAdapter(command).Fill(ds);
				return ds;
			});
		}
	}
}
