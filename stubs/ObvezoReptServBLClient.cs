// Stand-in for the client of the report service, which runs the program's Oracle commands on the
// Intex database. Neither the service nor Oracle can be had here: this one runs each command, with
// its :NAME parameters, on a SQLite database (see intex.sql) through Mono.Data.Sqlite.
namespace ObvezoDB
{
	using System.Collections.Generic;
	using System.Data;
	using Mono.Data.Sqlite;

	public class ObvezoReptServBLClient
	{
		private string connectionString;
		public ObvezoReptServBLClient(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public DataSet QueryData(string commandText, Dictionary<string, object> parameters)
		{
			DataSet setReturn = new DataSet();
			using (SqliteConnection connection = new SqliteConnection(connectionString))
			using (SqliteCommand command = new SqliteCommand(commandText, connection))
			{
				foreach (KeyValuePair<string, object> parameter in parameters)
					command.Parameters.AddWithValue(":" + parameter.Key, parameter.Value);
				new SqliteDataAdapter(command).Fill(setReturn);
			}
			return setReturn;
		}
	}
}
