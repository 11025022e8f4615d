/*
 * Drives Convert2Obvezo through the Intex helper: each test loads OBVEZO_MAP rules and CAD tables
 * into one DataSet, runs the rules of one target file into a fresh DataRow and checks the value
 * each converter writes. Intex.Run applies rules in the order they were added, so a converter that
 * reads an earlier field of the same row, such as EQ, COMBINE4 or TRATIO, needs that field's rule
 * added first. Some converters also write back into CAD rows or SQLite tables, and later runs see
 * those changes.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

public class Convert2ObvezoTests
{
	[Fact]
	public void StandardRowFromIntexmapRulesInRowidOrder()
	{
		Intex db = new Intex();
		db.Cad("CADHEAD", "CUSTNO", "123");
		// This rule is added before rule 9, whose ITXKUNDNR it copies, so the expected value comes
		// out only if Start applies the INTEXMAP rules by ROWID.
		db.Rule("INTEXMAP|10|ITXKUNDNAME||INTEXDEFAULT|EQ|CHAR|3||1|ITXKUNDNR");
		db.Rule("INTEXMAP|9|ITXKUNDNR||CADHEAD|LEFT|CHAR|5||1|CUSTNO");
		db.Rule("INTEXMAP|11|ITXDBVERSION||INTEXDEFAULT|DEFAULT|CHAR|5|50.30|1");
		db.Rule("VKPOS|1|VKPNAME||CADHEAD|LEFT|CHAR|3||1|CUSTNO");

		// Start returns the converter with the standard row already built; ITXDBVERSION is
		// expected to follow the DEFAULT of rule 11.
		Assert.Equal("50.30", db.Start().ITXDBVERSION);
		DataRow std = db.set.Tables["INTEXMAP"].Rows.Cast<DataRow>().Single();
		Assert.Equal("123  ", std["ITXKUNDNAME"]);
		Assert.False(std.Table.Columns.Contains("VKPNAME"));

		Intex without = new Intex();
		without.Rule("INTEXMAP|1|ITXUSER||INTEXDEFAULT|DEFAULT|CHAR|4|ADM|1");
		// With no ITXDBVERSION rule the converter is expected to report 50.24 by itself.
		Assert.Equal("50.24", without.Start().ITXDBVERSION);
	}

	[Fact]
	public void ConstantsDatesAndIds()
	{
		Intex db = new Intex();
		db.Cad("CADHEAD", "ORDERDATE", "2024/3/5 10:00:00");
		// The DEFAULT text is expected with each @ turned into a space, then right-padded to
		// DATALENGTH 5.
		db.Rule("VKPOS|1|T1||INTEXDEFAULT|DEFAULT|CHAR|5|A@B|1");
		// BYTE with type RAW stores the ASCII codes of the text, 65 and 66 for AB.
		db.Rule("VKPOS|2|T2||INTEXDEFAULT|BYTE|RAW|2|AB|1");
		db.Rule("VKPOS|3|T3||INTEXDEFAULT|XYEAR|CHAR|4||1");
		db.Rule("VKPOS|4|T4||INTEXDEFAULT|XMONTH|CHAR|2||1");
		db.Rule("VKPOS|5|T5||INTEXDEFAULT|LGUID|CHAR|36||1");
		// The CAD date string is expected back as eight digits: year, then zero-padded month and
		// day.
		db.Rule("VKPOS|6|T6||CADHEAD|DATEPROCESS1|CHAR|8||1|ORDERDATE");

		DataRow row = db.Run("VKPOS");
		Assert.Equal("A B  ", row["T1"]);
		Assert.Equal(new byte[] { 65, 66 }, row["T2"]);
		Assert.Equal(DateTime.Now.ToString("yyyy"), row["T3"]);
		Assert.Equal(DateTime.Now.ToString("MM"), row["T4"]);
		Guid.Parse((string)row["T5"]);
		Assert.Equal("20240305", row["T6"]);
	}

	[Fact]
	public void StandardValuesFromTheIntexmapRow()
	{
		Intex db = new Intex();
		db.Cad("CADHEAD", "CUSTNO,LEN", "123,50");
		db.Rule("INTEXMAP|1|ITXKUNDNR||CADHEAD|LEFT|CHAR|8||1|CUSTNO");
		db.Rule("INTEXMAP|2|ITXFLEN||CADHEAD|LEFT|NUMBER|5||1|LEN");
		// A converter named after an INTEXMAP field copies that field from the standard row: the
		// CHAR value is padded again, to 10, and the NUMBER value comes back as the decimal 50.
		db.Rule("VKPOS|1|VKPKUNDNR||INTEXDEFAULT|ITXKUNDNR|CHAR|10||1");
		db.Rule("VKPOS|2|VKPLEN||INTEXDEFAULT|ITXFLEN|NUMBER|5||1");

		DataRow row = db.Run("VKPOS");
		Assert.Equal("123       ", row["VKPKUNDNR"]);
		Assert.Equal(50m, row["VKPLEN"]);
	}

	[Fact]
	public void TextFromCadRows()
	{
		Intex db = new Intex();
		DataTable cad = db.Cad("CADHEAD", "NAME,CNAME,NO,ZNO,SEQ,COLORCODE", "Shirt,中,7,0012.5,4,R");
		db.Cad("COLORS", "CODE,ITXCOLOR", "B,BLU01", "R,RED01");
		db.Rule("VKPOS|1|T1||CADHEAD|LEFT|CHAR|4||1|NAME");
		db.Rule("VKPOS|2|T2||CADHEAD|DLEFT|CHAR|3||1|CNAME");
		// COMBINE2 joins CNAME and NO with VALUE4 as the separator, then pads the result to 6.
		db.Rule("VKPOS|3|T3||CADHEAD|COMBINE2|CHAR|6||1|CNAME|NO|8|-");
		// LNUM left-pads the number with zeros: 7 becomes 00007.
		db.Rule("VKPOS|4|T4||CADHEAD|LNUM|CHAR|5||1|NO");
		// From 0012.5, NZERO is expected to drop the leading zeros and the point and right-pad to
		// 125 and two spaces, while REPLACE only drops the point, giving 00125.
		db.Rule("VKPOS|5|T5||CADHEAD|NZERO|CHAR|6||1|ZNO|6|.");
		db.Rule("VKPOS|6|T6||CADHEAD|REPLACE|CHAR|6||1|ZNO|6|.");
		// COMBINE4 reads T1 and T4 from this same row, so it must come after rules 1 and 4: Shir
		// followed by 00007, cut to 7 characters, gives Shir000.
		db.Rule("VKPOS|7|T7||INTEXDEFAULT|COMBINE4|CHAR|7||1|T1|T4|7");
		// LBYTE stores the character 7 as its ASCII code 0x37.
		db.Rule("VKPOS|8|T8||CADHEAD|LBYTE|RAW|1||1|NO");
		db.Rule("VKPOS|9|T9||INTEXDEFAULT|EQ|CHAR|4||1|T1");
		// LOOKUP takes COLORCODE R from CADHEAD, finds the COLORS row whose CODE is R and returns
		// its ITXCOLOR, RED01, padded to 6.
		db.Rule("VKPOS|10|T10||CADHEAD|LOOKUP|CHAR|6||1|CADHEAD|COLORCODE|COLORS|ITXCOLOR|CODE");
		// ROWID1 turns SEQ 4 into 005 and also writes 005 back into the CAD row.
		db.Rule("VKPOS|11|T11||CADHEAD|ROWID1|CHAR|3||1|SEQ");
		db.Rule("VKPOS|12|T12||CADHEAD|NROWID|CHAR|4||1|NO|4");
		db.Rule("VKPOS|13|T13||CADHEAD|NROWID2|CHAR|2||1|NO|2");
		// NROWID3 is expected to give 0070 from NO 7 with VALUE2 10 and VALUE3 4.
		db.Rule("VKPOS|14|T14||CADHEAD|NROWID3|CHAR|4||1|NO|10|4");

		DataRow row = db.Run("VKPOS");
		Assert.Equal("Shir", row["T1"]);
		Assert.Equal("\u00D6\u00D0 ", row["T2"]);
		Assert.Equal("\u00D6\u00D0-7  ", row["T3"]);
		Assert.Equal("00007", row["T4"]);
		Assert.Equal("125  ", row["T5"]);
		Assert.Equal("00125", row["T6"]);
		Assert.Equal("Shir000", row["T7"]);
		Assert.Equal(new byte[] { 0x37 }, row["T8"]);
		Assert.Equal("Shir", row["T9"]);
		Assert.Equal("RED01 ", row["T10"]);
		Assert.Equal("005", row["T11"]);
		Assert.Equal("005", cad.Rows[0]["SEQ"]);
		Assert.Equal("0007", row["T12"]);
		Assert.Equal("07", row["T13"]);
		Assert.Equal("0070", row["T14"]);
	}

	[Fact]
	public void Arithmetic()
	{
		Intex db = new Intex();
		db.Cad("CADHEAD", "WIDTH,LEN,UNIT", "150,2.5,Y");
		db.Cad("CADYARN", "KIND,RATIO,WEIGHT", "W,0.4,300", "F,0.6,100", "W,0.1,50");
		db.Rule("VKPOS|1|A1||CADHEAD|LESSFIX|NUMBER|5||1|WIDTH|2");
		// TIMES multiplies LEN 2.5 by 10, giving 25.
		db.Rule("VKPOS|2|A2||CADHEAD|TIMES|NUMBER|5|0|1|LEN|10");
		db.Rule("VKPOS|3|A3||INTEXDEFAULT|YTIMES|NUMBER|5||1|CADHEAD|LEN|CADHEAD|UNIT|100");
		// CADYARN has three rows, and 1 matches only the first row's ratio: 2.5 × 0.4.
		db.Rule("VKPOS|4|A4||INTEXDEFAULT|TIMES2|NUMBER|8||1|CADHEAD|LEN|CADYARN|RATIO");
		db.Rule("VKPOS|5|A5||INTEXDEFAULT|TIMES21|NUMBER|8||1|CADHEAD|LEN|CADYARN|RATIO|3");
		db.Rule("VKPOS|6|A6||INTEXDEFAULT|TIMES3|NUMBER|8||1|100|A2");
		db.Rule("VKPOS|7|A7||INTEXDEFAULT|LWEIGHT|NUMBER|8||1|CADHEAD|LEN|WIDTH|CADYARN|WEIGHT");
		// Both ratios use the results of rules 2 and 6: (25 − 4) / 4 × 100 gives 525, and 4 / 25 ×
		// 100 gives 16.
		db.Rule("VKPOS|8|A8||INTEXDEFAULT|TRATIO|NUMBER|5||1|A2|A6|100");
		db.Rule("VKPOS|9|A9||INTEXDEFAULT|JRATIO|NUMBER|5||1|A6|A2|100");
		// ROWCOUNT counts the CADYARN rows whose KIND equals VALUE2: two are W and none is X.
		db.Rule("VKPOS|10|A10||CADYARN|ROWCOUNT|NUMBER|3||1|KIND|W");
		db.Rule("VKPOS|11|A11||CADYARN|ROWCOUNT|NUMBER|3||1|KIND|X");

		DataRow row = db.Run("VKPOS");
		Assert.Equal(148m, row["A1"]);
		Assert.Equal(25m, row["A2"]);
		Assert.Equal(229m, row["A3"]);
		Assert.Equal(1m, row["A4"]);
		Assert.Equal(3m, row["A5"]);
		Assert.Equal(4m, row["A6"]);
		Assert.Equal(5m, row["A7"]);
		Assert.Equal(525m, row["A8"]);
		Assert.Equal(16m, row["A9"]);
		Assert.Equal(2m, row["A10"]);
		Assert.Equal(0m, row["A11"]);
	}

	[Fact]
	public void CountersKeptInTheCadRow()
	{
		Intex db = new Intex();
		db.Cad("CADPOS", "WBPOS,ROLL,STKNR", "0007,R1,3");
		db.Rule("VKPOS|1|C1||CADPOS|LWBPOS|CHAR|4||1|CADPOS|WBPOS|1");
		db.Rule("VKPOS|2|C2||CADPOS|LSTKNR|CHAR|8||1|CADPOS|ROLL|STKNR|8");

		// The second run sees the counters that the first run wrote back into the CAD row, so
		// WBPOS goes 0007, 0008, 0009 and the roll suffix goes 3, 4, 5.
		DataRow first = db.Run("VKPOS"), second = db.Run("VKPOS");
		Assert.Equal("0008", first["C1"]);
		Assert.Equal("R1-4    ", first["C2"]);
		Assert.Equal("0009", second["C1"]);
		Assert.Equal("R1-5    ", second["C2"]);
	}

	[Fact]
	public void NumbersAndNamesFromTheDatabase()
	{
		Intex db = new Intex();
		string sdkey = "00ART".PadRight(22) + "00";
		// The highest WBBEW number is 1234, so LBELEG is expected to give 1235.
		db.Sql("INSERT INTO WBBEW VALUES ('00001234'); INSERT INTO WBBEW VALUES ('00000999');"
			+ "INSERT INTO SDDAT VALUES ('0022', '" + sdkey + "', '" + new string(' ', 47) + "000041END');"
			+ "INSERT INTO HRSTAMM VALUES ('Li ', 'Wei', 'LW01');"
			+ "INSERT INTO KDSTAMM VALUES ('00', '00000042'); INSERT INTO KDSTAMM VALUES ('01', '00000099');");
		db.Cad("CADHEAD", "DESIGNER,CUSTNO", "LiWei,");
		db.Cad("SDDAT", "SDSA,SDKEY,SDDATEN");
		db.Rule("INTEXMAP|1|ITXKUNDNAME||INTEXDEFAULT|DEFAULT|CHAR|4|Li|1");
		db.Rule("VKPOS|1|D1||INTEXDEFAULT|LBELEG|CHAR|8||1");
		// SDKEY1 reads the counter 000041 from the SDDAT record, returns 000042 and stores it back
		// in SDDATEN, as the check below shows.
		db.Rule("VKPOS|2|D2||INTEXDEFAULT|SDKEY1|CHAR|6||1||0022|ART||6");
		db.Rule("VKPOS|3|D3||CADHEAD|HRSTAMM|CHAR|8||1|DESIGNER");
		// JKD03 is expected to return $00000043 with an empty CUSTNO, one more than the KDSTAMM
		// number 00000042 of key 00.
		db.Rule("VKPOS|4|D4||CADHEAD|JKD03|CHAR|9||1|CUSTNO");

		DataRow row = db.Run("VKPOS");
		Assert.Equal("1235", row["D1"]);
		Assert.Equal("000042", row["D2"]);
		Assert.Equal(new string(' ', 47) + "000042END", db.Sql("SELECT SDDATEN FROM SDDAT").Tables[0].Rows[0][0]);
		Assert.Equal("LW01", row["D3"]);
		Assert.Equal("$00000043", row["D4"]);
	}

	[Fact]
	public void PartsAppendAndColumnsTakeTheirType()
	{
		Intex db = new Intex();
		db.Rule("VKPOS|1|G1||INTEXDEFAULT|DEFAULT|CHAR|3|AB|1");
		// A second PART of the same FIELD is appended to the first: AB padded to 3, then CD.
		db.Rule("VKPOS|2|G1||INTEXDEFAULT|DEFAULT|CHAR|2|CD|2");
		// The NUMBER default 1 2 is expected to be read as 12, and each column takes its type from
		// DATATYE.
		db.Rule("VKPOS|3|G2||INTEXDEFAULT|DEFAULT|NUMBER|5|1 2|1");
		db.Rule("VKPOS|4|G3||INTEXDEFAULT|BYTE|RAW|2|AB|1");

		DataRow row = db.Run("VKPOS");
		Assert.Equal("AB CD", row["G1"]);
		Assert.Equal(typeof(string), row.Table.Columns["G1"].DataType);
		Assert.Equal(12m, row["G2"]);
		Assert.Equal(typeof(decimal), row.Table.Columns["G2"].DataType);
		Assert.Equal(typeof(byte[]), row.Table.Columns["G3"].DataType);
	}

	[Fact]
	public void PublicHelpers()
	{
		Intex db = new Intex();
		db.Cad("CADHEAD", "NAME", "Shirt");
		db.Cad("CADYARN", "YARN", "Cotton");
		DataRow rule = db.Rule("VKPOS|1|H1||CADHEAD|COMBINE3|CHAR|8||1|CADHEAD|NAME|CADYARN|YARN|8");
		Obvezo.Tools.Convert2Obvezo convert = db.Start();

		// COMBINE3 can be called directly with a null row; Shirt and Cotton are joined and cut to
		// 8.
		Assert.Equal("ShirtCot", convert.COMBINE3(null, rule, "", "CADHEAD"));
		Assert.Equal("abcd", convert.MeetYourLength("abcdef", 4, "CHAR"));
		// Byte2String writes each byte as two lowercase hex digits.
		Assert.Equal("0aff", convert.Byte2String(new byte[] { 0x0A, 0xFF }));
		Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), convert.Today);
	}

	[Fact]
	public void DefaultWhenTheCadTableIsMissing()
	{
		Intex db = new Intex();
		DataRow cad = db.Cad("CADHEAD", "NAME,LEN", "Shirt,2").Rows[0];
		DataRow left = db.Rule("VKPOS|1|F1||CADMISSING|LEFT|CHAR|6|NONE|1|NAME");
		DataRow times = db.Rule("VKPOS|2|F2||CADMISSING|TIMES|NUMBER|5|5|1|LEN|10");
		Obvezo.Tools.Convert2Obvezo convert = db.Start();

		DataRow row = new DataTable("VKPOS").NewRow();
		// When CADFILE is not in the DataSet, the overload that takes a CAD row returns the rule's
		// DEFAULT: padded for CHAR, as plain 5 for NUMBER.
		Assert.Equal("NONE  ", convert.GetCovnertValue(ref row, left, cad));
		Assert.Equal("5", convert.GetCovnertValue(ref row, times, cad));
	}

	[Fact]
	public void RatiosOverZeroAreZero()
	{
		Intex db = new Intex();
		db.Rule("VKPOS|1|Z0||INTEXDEFAULT|DEFAULT|NUMBER|5|0|1");
		db.Rule("VKPOS|2|Z1||INTEXDEFAULT|DEFAULT|NUMBER|5|7|1");
		// A zero divisor is expected to make both ratio converters return 0 rather than throw.
		db.Rule("VKPOS|3|R1||INTEXDEFAULT|TRATIO|NUMBER|5||1|Z1|Z0|100");
		db.Rule("VKPOS|4|R2||INTEXDEFAULT|JRATIO|NUMBER|5||1|Z1|Z0|100");

		DataRow row = db.Run("VKPOS");
		Assert.Equal(0m, row["R1"]);
		Assert.Equal(0m, row["R2"]);
	}

	[Fact]
	public void UnknownEmployeeIsCad()
	{
		Intex db = new Intex();
		db.Sql("INSERT INTO HRSTAMM VALUES ('Li', 'Wei', 'LW01');");
		db.Cad("CADHEAD", "DESIGNER", "WangFang");
		db.Rule("VKPOS|1|D3||CADHEAD|HRSTAMM|CHAR|8||1|DESIGNER");

		// A DESIGNER with no match in HRSTAMM is expected to fall back to CAD.
		Assert.Equal("CAD", db.Run("VKPOS")["D3"]);
	}
}
