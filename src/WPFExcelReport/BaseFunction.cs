/*
 * Holds the connection and proxy that data-access subclasses share, and routes every query to the
 * proxy service. An OracleCommand serves only to carry SQL text and named parameters, which
 * Connect2Proxy copies into a dictionary for proxy.QueryData. orlReadCommand and setResult are
 * shared fields that each call overwrites, so a caller reads setResult right after its own query.
 */
namespace WPFExcelReport
{
	#region "Initial"
	using System.Collections.Generic;
	using System.Data;
	using System.Data.OracleClient;
	using System.Text;
	using ObvezoDB;
	#endregion
	public class BaseFunction
	{
		#region "Mine"
		public OracleConnection OracleDB;
		public ObvezoReptServBLClient proxy;
		public DataSet setResult;
		public OracleCommand orlReadCommand;
		public string UserID;
		public BaseFunction() { }
		public BaseFunction(Dictionary<string, object> DicGlobalPara)
		{
			OracleDB = (OracleConnection)DicGlobalPara["OracleDB"];
			proxy = (ObvezoReptServBLClient)DicGlobalPara["proxy"];
		}
		/// <summary>
		/// UserID defaults to eight spaces when no user is given.
		/// </summary>
		public BaseFunction(OracleConnection _myConnection, ObvezoReptServBLClient _proxy, string userID = "        ")
		{
			OracleDB = _myConnection;
			proxy = _proxy;
			UserID = userID;
		}
		#endregion

		#region "Proxy"
		public DataSet Connect2Proxy(OracleCommand orlCommand)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			foreach (OracleParameter parameter in orlCommand.Parameters)
				parameters.Add(parameter.ParameterName, parameter.Value);
			return proxy.QueryData(orlCommand.CommandText, parameters);
		}
		public string GetSDDAT(string SDSA, string SDKEY)
		{
			string SDDATEN = "";
			orlReadCommand = OracleDB.CreateCommand();
			orlReadCommand.CommandText = "SELECT SDDATEN FROM SDDAT WHERE SDSA=:SDSA AND SDKEY=:SDKEY";
			orlReadCommand.Parameters.Add("SDSA", OracleType.NVarChar).Value = SDSA;
			orlReadCommand.Parameters.Add("SDKEY", OracleType.NVarChar).Value = SDKEY;
			setResult = Connect2Proxy(orlReadCommand);
			// Returns an empty string when no row matches, and reads only the first row.
			if (setResult.Tables[0].Rows.Count > 0)
				SDDATEN = setResult.Tables[0].Rows[0]["SDDATEN"].ToString();
			return SDDATEN;
		}
		#endregion

		#region "String"
		public string Left(string input, int length)
		{
			// Left("ABCDEF", 3) gives "ABC", and input no longer than length comes back unchanged.
			return input.Length > length ? input.Substring(0, length) : input;
		}
		public string Right(string input, int length)
		{
			// Right("ABCDEF", 2) gives "EF".
			return input.Length > length ? input.Substring(input.Length - length) : input;
		}
		public string ConvertGB2312To8859P1(string input)
		{
			// Each GB2312 byte is read as one Latin-1 character, so a two-byte Chinese character
			// becomes two characters.
			return Encoding.GetEncoding("ISO-8859-1").GetString(Encoding.GetEncoding("GB2312").GetBytes(input));
		}
		#endregion
	}
}
