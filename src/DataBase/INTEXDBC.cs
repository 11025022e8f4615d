/*
 * Builds Oracle commands for the WBBEW and SDDAT tables and sends them through the inherited
 * Connect2Proxy, so the Oracle connection only creates the command and the proxy service runs the
 * SQL.
 */
namespace OBVEZO.DataBase.Tools
{
	#region "Initial"
	using System.Data;
	using System.Data.OracleClient;
	using ObvezoDB;
	#endregion
	public class INTEXDBC : WPFExcelReport.BaseFunction
	{
		public INTEXDBC(OracleConnection _OracleDB, ObvezoReptServBLClient _proxy) : base(_OracleDB, _proxy) { }

		public DataSet QueryWBBEW(DataRow dwData, int option)
		{
			orlReadCommand = OracleDB.CreateCommand();
			// Only option 1 sets a query text, and dwData is not read on this path.
			switch (option)
			{
				case 1:
					orlReadCommand.CommandText = "SELECT MAX(WBEBELEG) AS WBEBELEG FROM WBBEW";
					break;
			}
			return Connect2Proxy(orlReadCommand);
		}

		public void UpdateSDDAT(DataRow dwData, string ITXDBVERSION)
		{
			orlReadCommand = OracleDB.CreateCommand();
			orlReadCommand.CommandText = "UPDATE SDDAT SET SDDATEN=:SDDATEN WHERE SDSA=:SDSA AND SDKEY=:SDKEY";
			// Parameter names match the :SDDATEN, :SDSA and :SDKEY placeholders, because
			// Connect2Proxy forwards them to the proxy by name.
			orlReadCommand.Parameters.Add("SDDATEN", OracleType.NVarChar).Value = dwData["SDDATEN"];
			orlReadCommand.Parameters.Add("SDSA", OracleType.NVarChar).Value = dwData["SDSA"];
			orlReadCommand.Parameters.Add("SDKEY", OracleType.NVarChar).Value = dwData["SDKEY"];
			// The returned DataSet is discarded here.
			Connect2Proxy(orlReadCommand);
		}
	}
}
