// The caller's part of the report program, to run the library from the command line:
//   <sqlite database> <input.xml>                                   converts the CAD data of input.xml
//   <sqlite database> ABAUFM <ftype> <art> <var> <color> <finish>   prints the label type of an order position
using System;
using System.Data;
using System.Data.OracleClient;
using System.Linq;
using Obvezo.Tools;
using ObvezoDB;

class Program
{
	static void Main(string[] args)
	{
		ObvezoReptServBLClient proxy = new ObvezoReptServBLClient("Data Source=" + args[0]);
		OracleConnection OracleDB = new OracleConnection();
		if (args[1] == "ABAUFM")
		{
			Console.WriteLine(new ObvezoTools(OracleDB, proxy).GetABAUFM(args[2], args[3], args[4], args[5], args[6]));
			return;
		}
		DataSet set = new DataSet();
		set.ReadXml(args[1]);
		Convert2Obvezo convert = new Convert2Obvezo(set, null, OracleDB, proxy);
		DataSet output = new DataSet("OBVEZO");
		foreach (var rules in set.Tables["OBVEZO_MAP"].AsEnumerable().GroupBy(rule => rule["FILE"].ToString().Trim()).Where(file => file.Key != "INTEXMAP"))
		{
			DataRow row = output.Tables.Add(rules.Key).NewRow();
			foreach (DataRow rule in rules.OrderBy(rule => Convert.ToInt32(rule["ROWID"].ToString())))
				convert.GetCovnertValue(ref row, rule);
			row.Table.Rows.Add(row);
		}
		output.WriteXml(Console.Out);
		Console.WriteLine();
	}
}
