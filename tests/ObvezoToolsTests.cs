/*
 * Checks that GetABAUFM returns the highest ABAUFM label type among the order positions that match
 * the given article values, through both constructors, and returns null when the query cannot run.
 */
using System.Collections.Generic;
using System.IO;
using Obvezo.Tools;
using ObvezoDB;
using Xunit;

public class ObvezoToolsTests
{
	[Fact]
	public void HighestLabelTypeOfTheMatchingPositions()
	{
		Intex db = new Intex();
		db.Sql("INSERT INTO ABPOS VALUES ('00', '24', '000001', '001', 'F', 'ART1', '  1', 'RED', 'F1');"
			+ "INSERT INTO ABPOS VALUES ('00', '24', '000001', '002', 'F', 'ART1', '  1', 'RED', 'F1');"
			+ "INSERT INTO ABPOS VALUES ('00', '24', '000002', '001', 'F', 'ART1', '  2', 'RED', 'F1');"
			+ "INSERT INTO ABAUFM VALUES ('00', '24', '000001', '001', '1');"
			+ "INSERT INTO ABAUFM VALUES ('00', '24', '000001', '002', '3');"
			+ "INSERT INTO ABAUFM VALUES ('00', '24', '000002', '001', '9');");

		// Only the two positions of order 000001, with types 1 and 3, match the variant 1 that is
		// passed in; the ABPOS rows store it as two spaces and 1.
		Assert.Equal("3", new ObvezoTools(db.OracleDB, db.proxy, "ADMIN   ").GetABAUFM("F", "ART1", "1", "RED", "F1"));
		Dictionary<string, object> DicGlobalPara = new Dictionary<string, object> { { "OracleDB", db.OracleDB }, { "proxy", db.proxy } };
		Assert.Equal("3", new ObvezoTools(DicGlobalPara).GetABAUFM("F", "ART1", "1", "RED", "F1"));
	}

	[Fact]
	public void NullWhenTheQueryFails()
	{
		Intex db = new Intex();
		ObvezoReptServBLClient noTables = new ObvezoReptServBLClient("Data Source=" + Path.GetTempFileName());

		// This temporary SQLite database has none of the tables, so the query fails.
		Assert.Null(new ObvezoTools(db.OracleDB, noTables).GetABAUFM("F", "ART1", "1", "RED", "F1"));
	}
}
