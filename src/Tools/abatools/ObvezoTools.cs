/*
 * Returns one ABAETITYP value for order positions matching a given ABPWAKZ, article, variant,
 * colour and finish. GetABAUFM builds a parameterised Oracle query on the inherited command field
 * and passes it to Connect2Proxy. It then reads the first row of the result, which it stores in
 * the inherited setResult field, so each call replaces that shared state.
 */
namespace Obvezo.Tools
{
	#region "Initial"
	using System;
	using System.Collections.Generic;
	using System.Data;
	using ObvezoDB;
	#endregion
	public class ObvezoTools : WPFExcelReport.BaseFunction
	{
		#region "Mine"
		public ObvezoTools() : base() { }
		public ObvezoTools(Dictionary<string, object> DicGlobalPara)
			: base(DicGlobalPara) { }
		public ObvezoTools(System.Data.OracleClient.OracleConnection _myConnection, ObvezoReptServBLClient _proxy, string userID = "        ") : base(_myConnection, _proxy, userID) { }
		#endregion

		#region "Quantity"
		public string GetABAUFM(string ftype, string art, string var, string color, string finish)
		{
			string sReturn = null;
			// The variant is left-padded with three spaces before Right takes three characters, so
			// short variants are compared against ABPVAR at a fixed width.
			var TopVar = Right("   " + var, 3);
			try
			{
				orlReadCommand = OracleDB.CreateCommand();
				// Combined with the break below, ORDER BY 1 DESC makes the highest ABAETITYP among
				// several distinct matches the one returned.
				orlReadCommand.CommandText = @"SELECT DISTINCT ABAETITYP FROM ABAUFM A JOIN ABPOS P ON ABAMANDANT=ABPMANDANT AND ABAAUFKRS=ABPAUFKRS AND ABAAUFLFD=ABPAUFLFD AND ABAAUFPOS=ABPAUFPOS WHERE ABPWAKZ=:ABPWAKZ AND ABPART = :ABPART AND ABPVAR=:ABPVAR AND ABPFARBE=:ABPFARBE AND ABPBESCHICH=:ABPBESCHICH ORDER BY 1 DESC";
				orlReadCommand.Parameters.Add("ABPWAKZ", System.Data.OracleClient.OracleType.NVarChar).Value = ftype;
				orlReadCommand.Parameters.Add("ABPART", System.Data.OracleClient.OracleType.NVarChar).Value = art;
				orlReadCommand.Parameters.Add("ABPVAR", System.Data.OracleClient.OracleType.NVarChar).Value = TopVar;
				orlReadCommand.Parameters.Add("ABPFARBE", System.Data.OracleClient.OracleType.NVarChar).Value = color;
				orlReadCommand.Parameters.Add("ABPBESCHICH", System.Data.OracleClient.OracleType.NVarChar).Value = finish;

				setResult = Connect2Proxy(orlReadCommand);
				// If there is no table or no row, sReturn stays null.
				if (setResult.Tables.Count > 0)
					foreach (DataRow rs in setResult.Tables[0].Rows)
					{
						sReturn = rs["ABAETITYP"].ToString();
						break;
					}
			}
			catch (Exception _Error)
			{
				// Errors are only traced, so the caller gets null, the same result as when nothing
				// matches.
				ReflectionStudio.Core.Events.Tracer.Error(_Error.StackTrace, _Error);
			}
			return sReturn;
		}
		#endregion

	}
}
