using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Linq;
using Obvezo.Tools;
using ObvezoDB;

// What a screen of the report program hands the library: the SQLite stand-in loaded from
// stubs/intex.sql, an OracleConnection that is never opened, and a DataSet of OBVEZO_MAP rules and CAD tables.
public class Intex
{
	public OracleConnection OracleDB = new OracleConnection();
	/// <summary>
	/// Each Intex gets its own new SQLite file, so tests never see each other's rows.
	/// </summary>
	public ObvezoReptServBLClient proxy = new ObvezoReptServBLClient("Data Source=" + Path.GetTempFileName());
	public DataSet set = new DataSet();
	public Convert2Obvezo convert;

	public Intex()
	{
		// Read from the working directory, so intex.sql must be copied next to the test binaries.
		Sql(File.ReadAllText("intex.sql"));
		DataTable map = set.Tables.Add("OBVEZO_MAP");
		// Untyped columns hold strings. DATATYE is kept as spelled, since the rules are read by
		// these names.
		foreach (string column in "FILE ROWID FIELD CADFIELD CADFILE CONVERTER DATATYE DATALENGTH DEFAULT PART VALUE1 VALUE2 VALUE3 VALUE4 VALUE5".Split(' '))
			map.Columns.Add(column);
	}

	public DataSet Sql(string sql)
	{
		return proxy.QueryData(sql, new Dictionary<string, object>());
	}

	// "FILE|ROWID|FIELD|CADFIELD|CADFILE|CONVERTER|DATATYE|DATALENGTH|DEFAULT|PART|VALUE1|...|VALUE5"
	public DataRow Rule(string rule)
	{
		// A rule with fewer than 15 pieces leaves the remaining columns DBNull.
		return set.Tables["OBVEZO_MAP"].Rows.Add(rule.Split('|'));
	}

	// a CAD table: its columns, then one row for each further "a,b,c"
	public DataTable Cad(string name, string columns, params string[] rows)
	{
		DataTable table = set.Tables.Add(name);
		foreach (string column in columns.Split(','))
			table.Columns.Add(column);
		foreach (string row in rows)
			table.Rows.Add(row.Split(','));
		return table;
	}

	public Convert2Obvezo Start()
	{
		return convert = new Convert2Obvezo(set, null, OracleDB, proxy);
	}

	// one row of the table FILE, from its rules in the order they were added
	public DataRow Run(string file)
	{
		if (convert == null) Start();
		// The table starts with no columns; the converter adds each one with its type.
		DataRow row = new DataTable(file).NewRow();
		// Rules are passed in the order added, not sorted by ROWID.
		foreach (DataRow rule in set.Tables["OBVEZO_MAP"].Rows.Cast<DataRow>().Where(r => r["FILE"].ToString() == file))
			convert.GetCovnertValue(ref row, rule);
		return row;
	}
}
