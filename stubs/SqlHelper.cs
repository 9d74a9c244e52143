// Stand-in for Microsoft's Data Access Application Block (Microsoft.ApplicationBlocks.Data.SqlHelper), which no
// registry serves: only the overloads the service calls. Each runs CALL spName(@p0, ...) with the values as
// parameters, in order, on MariaDB through MySqlConnector, using the SqlConnection's connection string.
using System.Data;
using System.Data.SqlClient;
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

		public static int ExecuteNonQuery(SqlConnection connection, string spName, params object[] parameterValues)
		{
			using(MySqlCommand command = Command(connection, spName, parameterValues))
			using(command.Connection)
				return command.ExecuteNonQuery();
		}

		public static object ExecuteScalar(SqlConnection connection, string spName, params object[] parameterValues)
		{
			using(MySqlCommand command = Command(connection, spName, parameterValues))
			using(command.Connection)
				return command.ExecuteScalar();
		}

		public static DataSet ExecuteDataset(SqlConnection connection, string spName, params object[] parameterValues)
		{
			using(MySqlCommand command = Command(connection, spName, parameterValues))
			using(command.Connection)
			{
				DataSet ds = new DataSet();
				new MySqlDataAdapter(command).Fill(ds);
				return ds;
			}
		}
	}
}
