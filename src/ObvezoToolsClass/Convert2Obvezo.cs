/*
 * Fills output rows field by field from rule rows; each rule names a converter, a target field, a
 * data type, a length and a part number, and input values come from tables in the shared DataSet
 * SetExt. The constructor stores the Oracle connection and proxy, creates the INTEXDBC helper,
 * then merges the result of Obvezo_MAP back into SetExt. That leaves a one-row INTEXMAP table and
 * the ITXDBVERSION value ready before other rules run. GetCovnertValue picks a converter method
 * from the CONVERTER text, fits the result to the rule's length where that case asks for it, and
 * writes it into the target row, adding the column on first use. Many converters find their source
 * row through GetDataRow, which returns the given row or the first row of a named SetExt table.
 * Several converters also write incremented counters back into that row or into the database.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OracleClient;
using WPFExcelReport;
using OBVEZO.DataBase.Tools;
using ObvezoDB;




namespace Obvezo.Tools
{
    /// <summary>
    /// Members used here but not declared here, such as OracleDB, proxy, setResult, Connect2Proxy,
    /// GetSDDAT, Left, Right and ConvertGB2312To8859P1, come from BaseFunction.
    /// </summary>
    public class Convert2Obvezo : BaseFunction
    {
        /// <summary>
        /// Database helper built in the constructor from the connection and proxy. SDKEY1 uses it
        /// to store SDDAT rows and LBELEG uses it to query.
        /// </summary>
        public INTEXDBC INTEXDBC;
        /// <summary>
        /// The caller's DataSet is kept by reference, not copied. Merges and counter write-backs
        /// (ROWID1, LWBPOS, LSTKNR) change the caller's tables too.
        /// </summary>
        public DataSet SetExt;
        /// <summary>
        /// Holds the single INTEXMAP row built by Obvezo_MAP. The ITX* converter cases and JKD03
        /// read named columns from it, so it must be set before those rules run, and each column
        /// they read must exist or the indexer throws.
        /// </summary>
        public DataRow dwObvezoStd = null;
        /// <summary>
        /// Default version, replaced by Obvezo_MAP when the map defines an ITXDBVERSION field.
        /// SDKEY1 passes it to UpdateSDDAT.
        /// </summary>
        public String ITXDBVERSION = "50.24";
        /// <summary>
        /// Leaves SetExt, INTEXDBC and the connection unset, so callers using this form must assign
        /// them before running converters that read them.
        /// </summary>
        public Convert2Obvezo()
        { }
        /// <summary>
        /// The given set must already contain an OBVEZO_MAP table, because Obvezo_MAP reads its
        /// rules from there during construction.
        /// </summary>
        public Convert2Obvezo(DataSet set, DataRow row, OracleConnection _OracleDB,ObvezoReptServBLClient _proxy)
        { 
            OracleDB = _OracleDB;
            proxy = _proxy;
            INTEXDBC = new OBVEZO.DataBase.Tools.INTEXDBC(OracleDB, proxy);
            SetExt = set;

            // Merging adds the INTEXMAP table to SetExt. Rules that later name INTEXMAP as their
            // CADFILE can then read the standard row through GetDataRow.
            SetExt.Merge(Obvezo_MAP());
        }

        /// <summary>
        /// Applies every OBVEZO_MAP rule whose FILE is INTEXMAP to one fresh row, in ROWID order,
        /// and returns that row inside a new DataSet as table INTEXMAP. As a side effect it sets
        /// dwObvezoStd and ITXDBVERSION.
        /// </summary>
        public DataSet Obvezo_MAP()
        { 
            String wztabname = "OBVEZO_MAP";

            DataSet SetRule = SetExt;
            // Contains the rules for every output file. Only those with FILE equal to INTEXMAP are
            // used in this method.
            DataTable dtINTEXMAP = SetRule.Tables[wztabname];

            DataSet INTEXMAPSet = new DataSet();
            DataTable dtTemp = new DataTable();
            dtTemp.TableName = "INTEXMAP";
            // The row stays detached while rules fill it. GetCovnertValue adds each target column
            // to dtTemp when that field is first written, so the row's schema grows one rule at a
            // time.
            DataRow dwTemp=dtTemp.NewRow();

            // ROWID is ordered as a number, not as text, so ROWIDs 2 and 10 run as 2 then 10 (text
            // order would run "10" first). Order matters because PART>1 rules append to a field an
            // earlier rule wrote, and the ITX* cases read fields already placed in dwObvezoStd.
            OrderedEnumerableRowCollection<DataRow> Intexitems =
              from dwData1 in dtINTEXMAP.AsEnumerable()
              where dwData1["FILE"].ToString().Trim()=="INTEXMAP"
              orderby Convert.ToInt32(dwData1["ROWID"].ToString())
               select dwData1;

            foreach(DataRow row in Intexitems)
            {
                  
                     // No input row is passed, so GetCovnertValue resolves one from the rule's
                     // CADFILE. For INTEXMAP rules that table must be INTEXDEFAULT or an existing
                     // non-empty SetExt table, or GetDataRow throws.
                     GetCovnertValue(ref dwTemp,row) ;
                     // Set inside the loop so a later map rule using an ITX* converter can copy a
                     // field that an earlier rule in this same loop just wrote.
                     dwObvezoStd = dwTemp;
                   
            }
            // Repeated after the loop so dwObvezoStd still points at the new row when no INTEXMAP
            // rule matched. In that case the row has no columns.
            dwObvezoStd = dwTemp;
            ITXDBVERSION = "50.24";
            // The column exists only if some map rule targeted ITXDBVERSION; otherwise the default
            // assigned just above stays.
            if (dwObvezoStd.Table.Columns.Contains("ITXDBVERSION"))
            {
                ITXDBVERSION = dwObvezoStd["ITXDBVERSION"].ToString();
            }
            // The row is attached only after all rules have run, so the table gets exactly one
            // row.
            dtTemp.Rows.Add(dwTemp);
            // Merging dtTemp copies it in under the name INTEXMAP. The constructor then merges
            // that name into SetExt.
            INTEXMAPSet.Merge(dtTemp);
            return INTEXMAPSet;
        }
        #region 各種轉換規則  外部調用
        /// <summary>
        /// 根據規則轉換數據
        /// </summary>
        /// <param name="dwRule">轉換規則DataRow</param>
        /// <param name="dwCAD">輸入數據DataRow</param>
        /// <returns></returns>
        public object GetCovnertValue(ref DataRow dwObvezo, DataRow dwRule, DataRow dwCAD = null)
        {
          // CADFIELD, CADFILE, CONVERTER,DATATYE,DATALENGTH, DEFAULT
            String strConvertType = dwRule["CONVERTER"].ToString().Trim();
            string strInputFiled = "";
            string strInputExTable = "";
            string strOutField = "";
            string strInputTable = "";

            // Value_Out starts as an empty string, or "0" for NUMBER rules. Any case that assigns
            // nothing keeps this placeholder: an unknown CONVERTER, or DEFAULT and BYTE whose
            // CADFILE is not INTEXDEFAULT.
            int  Length = 0;
            Object Value_Out = "";
            String Dattype = "";
            int  strpart= 1;
            String strprefix;
            strOutField = dwRule["FIELD"].ToString().Trim();
            strInputFiled = dwRule["CADFIELD"].ToString().Trim();
            strInputTable = dwRule["CADFILE"].ToString().Trim();

            // Without a given input row, the input becomes the first row of the CADFILE table. For
            // INTEXDEFAULT it stays null, and a missing or empty table makes GetDataRow throw
            // before any converter runs.
            if (dwCAD == null) { dwCAD = GetDataRow(dwCAD, "", strInputTable); }
            // The input row's own table name is what converters compare with CADFILE inside
            // GetDataRow. Equal names mean "use this row"; different names mean "take the first
            // row of CADFILE".
            if (dwCAD != null) { strInputExTable = dwCAD.Table.TableName; }
            // Convert.ToInt16 throws on blank or non-numeric text. Every rule row therefore needs
            // numeric DATALENGTH and PART, even for converters that ignore them.
            Length = Convert.ToInt16(dwRule["DATALENGTH"].ToString());
            Dattype = dwRule["DATATYE"].ToString();
            if (Dattype == "NUMBER")
            {
                Value_Out = "0";
             }
            // PART above 1 makes the result append to the target field's current value (see
            // below). PART 1 overwrites it.
            strpart = Convert.ToInt16(dwRule["PART"].ToString());

            if (strOutField == "VKKDECKPROZ")
            {
                Console.Write("VKKDECKPROZ") ;
            }
            // Cases are matched on the exact trimmed CONVERTER text. Unmatched text reaches
            // default and keeps the placeholder set above.
            switch (strConvertType)
            {
                // Only INTEXDEFAULT rules supply literal text, with each '@' turned into a space.
                // For example, DEFAULT "A@B" with DATALENGTH 5 and a non-NUMBER type gives "A B"
                // plus two trailing spaces.
                case "DEFAULT":
                    if (strInputTable == "INTEXDEFAULT")
                    {
                        Value_Out = dwRule["DEFAULT"].ToString().Replace("@"," ");
                   }
                    Value_Out = MeetYourLength((String)Value_Out, Length, Dattype);
                    break;
                // Produces ASCII bytes of the DEFAULT text with no length fitting. It is meant for
                // a target whose DATATYE is RAW, so that the column is typed byte[].
                case "BYTE":
                    if (strInputTable == "INTEXDEFAULT")
                    {
                        Value_Out = Encoding.ASCII.GetBytes(dwRule["DEFAULT"].ToString());
                   }
                    break;
                // XYEAR, XMONTH and LGUID take no input row and depend only on the clock or a new
                // GUID.
                case "XYEAR":
              
                    Value_Out = XYEAR();
                    break;
                case "XMONTH":
              
                    Value_Out = XMONTH();
                    break;
                case "LGUID":
               
                    Value_Out = LGUID();
                    break;
                // These cases copy one fixed field from dwObvezoStd and fit it to DATALENGTH. They
                // throw if that field was never written into the standard row.
                case "ITXKUNDNR":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXKUNDNR"].ToString(),Length,Dattype);
                    break;
                case "ITXKUNDNAME":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXKUNDNAME"].ToString(), Length, Dattype);
                    break;
                case "ITXLOOMTYPE":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXLOOMTYPE"].ToString(), Length, Dattype);
                    break;
                case "ITXVKKRS":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXVKKRS"].ToString(), Length, Dattype);
                    break;
                case "ITXVKLFD":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXVKLFD"].ToString(), Length, Dattype);
                    break;
                case "ITXMANDANT":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXMANDANT"].ToString(), Length, Dattype);
                    break;
                case "ITXCADID":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXCADID"].ToString(), Length, Dattype);
                    break;
                case "ITXFART":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXFART"].ToString(), Length, Dattype);
                    break;
                case "ITXFVAR":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXFVAR"].ToString(), Length, Dattype);
                    break;
                case "ITXFFINISH":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXFFINISH"].ToString(), Length, Dattype);
                    break;
                case "ITXFCOLOR":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXFCOLOR"].ToString(), Length, Dattype);
                    break;
                case "ITXGART":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXGART"].ToString(), Length, Dattype);
                 break;
                case "ITXGVAR":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXGVAR"].ToString(), Length, Dattype);
                    break;
                case "ITXGCOLOR":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXGCOLOR"].ToString(), Length, Dattype);
                    break;
                case "ITXBART":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXBART"].ToString(), Length, Dattype);
                    break;
                case "ITXBVAR":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXBVAR"].ToString(), Length, Dattype);
                    break;
                case "ITXBCOLOR":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXBCOLOR"].ToString(), Length, Dattype);
                    break;
                case "ITXUSER":
                    Value_Out = MeetYourLength(dwObvezoStd["ITXUSER"].ToString(), Length, Dattype);
                    break;
                // These ITX* cases copy the standard-row value as text with no padding or
                // truncation.
                case "ITXDATE":
                    Value_Out = dwObvezoStd["ITXDATE"].ToString();
                    break;
                case "ITXFLEN":
                    Value_Out = dwObvezoStd["ITXFLEN"].ToString();
                    break;
                case "ITXFUNIT":
                    Value_Out = dwObvezoStd["ITXFUNIT"].ToString();
                    break;
                case "ITXGLEN":
                    Value_Out = dwObvezoStd["ITXGLEN"].ToString();
                    break;
                case "ITXBLEN":
                    Value_Out = dwObvezoStd["ITXBLEN"].ToString();
                    break;
                case "ITXFGRATIO":
                    Value_Out = dwObvezoStd["ITXFGRATIO"].ToString();
                    break;
                case "ITXGBRATIO":
                    Value_Out = dwObvezoStd["ITXGBRATIO"].ToString();
                    break;
                // LBYTE and LESSFIX read from the input row resolved above, through GetDataRow.
                case "LBYTE":
                    Value_Out = LBYTE(dwCAD, dwRule, strInputExTable, strInputTable);
                     break;
                 case "LESSFIX":
                    Value_Out = LESSFIX(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;
                // SDKEY1, LWEIGHT, EQ, YTIMES and TIMES3 take the output row itself as input and
                // its table name as the input-table name. They can therefore read fields that
                // earlier rules wrote into the same output row.
                case "SDKEY1":
                    strInputExTable = dwObvezo.Table.TableName;
                    Value_Out = SDKEY1(dwObvezo, dwRule, strInputExTable, strInputTable);
                     break;
                case "LWEIGHT":
                    strInputExTable = dwObvezo.Table.TableName;
                    Value_Out = LWEIGHT(dwObvezo, dwRule, strInputExTable, strInputTable);
                    break;
                 case "EQ":
                    strInputExTable = dwObvezo.Table.TableName;
                    Value_Out = EQ(dwObvezo, dwRule, strInputExTable, strInputTable);
                    break;
                // Uses the input row's table name directly, so this case needs a non-null input
                // row. An INTEXDEFAULT rule would leave it null here.
                case "LWBPOS":
                    strInputExTable = dwCAD.Table.TableName;
                    Value_Out = LWBPOS(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;
                // LBELEG ignores every argument and takes its number from a database query.
                case "LBELEG":
                    Value_Out = LBELEG(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;

                case "LSTKNR":
                    Value_Out = LSTKNR(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;
                case "ROWID1":

                    Value_Out = ROWID1(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;
                  case "NROWID":

                    Value_Out = NROWID(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;
                   case "NROWID2":

                    Value_Out = NROWID2(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;

                    case "NROWID3":

                    Value_Out = NROWID3(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;


                    case "JKD03":
                    Value_Out = JKD03(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;

                  case "TIMES":
                    Value_Out = TIMES(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;
                 case "YTIMES":
                    strInputExTable = dwObvezo.Table.TableName;
                    Value_Out = YTIMES(dwObvezo, dwRule, strInputExTable, strInputTable);
                 break;
                case "TIMES2":
                    Value_Out = TIMES2(dwCAD, dwRule, strInputExTable, strInputTable);
                break;
                 case "TIMES21":
                    Value_Out = TIMES21(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;
                case "TIMES3":
                    strInputExTable = dwObvezo.Table.TableName;
                    Value_Out = TIMES3(dwObvezo, dwRule, strInputExTable, strInputTable);
                 break;

                    case "ROWCOUNT":
                    Value_Out = ROWCOUNT(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;
                    // TRATIO and JRATIO read fields straight from the output row by name, without
                    // GetDataRow.
                    case "TRATIO":
                    Value_Out = TRATIO(dwObvezo, dwRule, strInputExTable, strInputTable);
                    break;

                    case "JRATIO":
                    Value_Out = JRATIO(dwObvezo, dwRule, strInputExTable, strInputTable);
                    break;
                 // After joining the two fields, the text passes through ConvertGB2312To8859P1 and
                 // then is fitted to DATALENGTH, in that order.
                 case "COMBINE2":
                    Value_Out = COMBINE2(dwCAD, dwRule, strInputExTable, strInputTable);
                    Value_Out= ConvertGB2312To8859P1((String)Value_Out);
                    Value_Out = MeetYourLength((String)Value_Out, Length, Dattype);
                    break;
                 case "COMBINE4":
                    Value_Out = COMBINE4(dwObvezo, dwRule, strInputExTable, strInputTable);
                    break;
                  case "HRSTAMM":
                    Value_Out = GetHRSTAMM(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;
                  case "DATEPROCESS1":
                    Value_Out = DATEPROCESS1(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;
                 // LEFT, LNUM and LOOKUP already cut to a length, and are fitted again to
                 // DATALENGTH here. For NUMBER rules that fitting only strips spaces.
                 case "LEFT":
                    Value_Out = LEFT(dwCAD, dwRule, strInputExTable, strInputTable);
                    Value_Out = MeetYourLength((String)Value_Out, Length, Dattype);
                    break;
                    case "LNUM":
                        Value_Out = LNUM(dwCAD, dwRule, strInputExTable, strInputTable);
                        Value_Out = MeetYourLength((String)Value_Out, Length, Dattype);
                    break;
                case "LOOKUP":
                        Value_Out = LOOKUP(dwCAD, dwRule, strInputExTable, strInputTable);
                        Value_Out = MeetYourLength((String)Value_Out, Length, Dattype);
                    break;
                    case "NZERO":
                    Value_Out = NZERO(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;
                   case "REPLACE":
                        Value_Out = REPLACE(dwCAD, dwRule, strInputExTable, strInputTable);
                    break;
                    case "DLEFT":
                    Value_Out = LEFT(dwCAD, dwRule, strInputExTable, strInputTable);
                    Value_Out = ConvertGB2312To8859P1((String)Value_Out);
                    Value_Out = MeetYourLength((String)Value_Out, Length, Dattype);
                    break;
                default:
                    break;
            }
            // The value is returned whether or not an output row was given, so a caller can
            // compute a value without storing it.
            if (dwObvezo != null)
            {
                // This reads the target column before the column-creation step below. A PART>1
                // rule therefore needs an earlier rule to have created the field. For example,
                // PART 1 writes "AB" and a PART 2 rule producing "CD" leaves "ABCD".
                if (strpart > 1)
                {
                    strprefix = dwObvezo[strOutField].ToString();
                    Value_Out = strprefix + Value_Out;
                    
                }

                // The column type comes from DATATYE on first write: RAW gives byte[], NUMBER
                // gives decimal, and anything else gives string. Later rules for the same field
                // reuse the existing column whatever their own DATATYE says.
                if (!dwObvezo.Table.Columns.Contains(strOutField))
                {
                    switch (Dattype)
                    {
                        case "RAW": dwObvezo.Table.Columns.Add(strOutField, typeof(byte[])); break;
                        case "NUMBER": dwObvezo.Table.Columns.Add(strOutField, typeof(decimal)); break;
                        default: dwObvezo.Table.Columns.Add(strOutField); break;
                    }

                }
                dwObvezo[strOutField] = Value_Out;
                
            }
            return Value_Out;
        }
        /// <summary>
        /// Joins trimmed field VALUE1, the trimmed VALUE4 separator and trimmed field VALUE2, adds
        /// a fixed run of trailing spaces, then cuts to VALUE3 characters. For example, "AB", "-",
        /// "CD" with VALUE3 6 give "AB-CD" and one space.
        /// </summary>
        public string COMBINE2(DataRow dwData,DataRow dwRule,string tbData, string exttb)
        {
            string Value_Out="";
            string strInputFiled;
            string strInputFiled2;
            string strInputValue;
            string strFill;
            string strOutputValue;
            int strLength=1;
            // exttb is the rule's CADFILE, so the source row is the given row when its table
            // matches, else the first row of CADFILE.
            dwData = GetDataRow(dwData, tbData, exttb);
            strInputFiled=dwRule["VALUE1"].ToString();
            strInputFiled2=dwRule["VALUE2"].ToString();
            strOutputValue=dwRule["VALUE3"].ToString();
            strFill=dwRule["VALUE4"].ToString();
            strLength = Convert.ToInt16(strOutputValue);
            strInputValue = strFill.Trim();
            Value_Out=dwData[strInputFiled].ToString().Trim()+strInputValue+dwData[strInputFiled2].ToString().Trim()+"                                                                               ";
            if (Value_Out.Length > strLength) Value_Out = Left(Value_Out, strLength);
            return Value_Out;
        }
        /// <summary>
        /// Takes field VALUE2 from the first row of table VALUE1 and field VALUE4 from the first
        /// row of table VALUE3, joins them trimmed, pads them, and cuts to VALUE5 characters.
        /// </summary>
        public string COMBINE3(DataRow dwData,DataRow dwRule,string tbData, string exttb)
        {
            string Value_Out="";
            string strInputTable1;
            string strInputFiled2;
            string strInputTable2;
            string strInputFiled4;
            string strOutputValue;
            int strLength=1;

            strInputTable1=dwRule["VALUE1"].ToString().Trim();
            strInputFiled2=dwRule["VALUE2"].ToString().Trim();
            strInputTable2=dwRule["VALUE3"].ToString().Trim();
            strInputFiled4=dwRule["VALUE4"].ToString().Trim();
            strOutputValue=dwRule["VALUE5"].ToString().Trim();

            DataRow dwInput1 = GetDataRow(dwData, tbData, strInputTable1);
            DataRow dwInput2 = GetDataRow(dwData, tbData, strInputTable2);
            strLength = Convert.ToInt16(strOutputValue);
            Value_Out = dwInput1[strInputFiled2].ToString().Trim() + dwInput2[strInputFiled4].ToString().Trim()+"                                                                               ";
            if (Value_Out.Length > strLength) Value_Out = Left(Value_Out, strLength);
            return Value_Out;
        }
        /// <summary>
        /// Same as COMBINE2 without a separator. VALUE3 gives the length, and the dispatcher calls
        /// it with the output row.
        /// </summary>
        public string COMBINE4(DataRow dwData,DataRow dwRule,string tbData, string exttb)
        {
            string Value_Out="";
            string strInputFiled;
            string strInputFiled2;
            string strOutputValue;
            int strLength=1;
            dwData = GetDataRow(dwData, tbData, exttb);
            strInputFiled=dwRule["VALUE1"].ToString();
            strInputFiled2=dwRule["VALUE2"].ToString();
            strOutputValue=dwRule["VALUE3"].ToString();
            strLength = Convert.ToInt16(strOutputValue);
            Value_Out = dwData[strInputFiled].ToString().Trim() + dwData[strInputFiled2].ToString().Trim() + "                                                                               ";
            if (Value_Out.Length > strLength) Value_Out = Left(Value_Out, strLength);
            return Value_Out;
        }
        /// <summary>
        /// Turns a slash-separated value in field VALUE1 into an eight-character date string: the
        /// part before the first slash is kept, and the middle and last parts are each left-padded
        /// to two digits. Anything that fails the checks below falls back to Today.
        /// </summary>
        public string DATEPROCESS1(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string Value_Out = Today;
            string strInputFiled;
            dwData = GetDataRow(dwData, tbData, exttb);
            strInputFiled = dwRule["VALUE1"].ToString();
            String strTemp = dwData[strInputFiled].ToString();
            int firstindex = strTemp.IndexOf("/");
            int lastindex = strTemp.LastIndexOf("/");
            int templeng = strTemp.Length;
            if (firstindex > 0 && lastindex > 0)
            {
                // Only the first two characters after the last slash are used, so a trailing time
                // part is dropped. At least two characters must follow the last slash, or
                // Substring throws.
                Value_Out = strTemp.Substring(0, firstindex) + Right("00" + strTemp.Substring(firstindex + 1, lastindex - firstindex - 1), 2) + Right("00" + strTemp.Substring(lastindex + 1, 2).Trim(), 2);
            }
            else
           {Value_Out =Today;}

           // The final check catches results that kept a ':' or '/' or are shorter than eight
           // characters, for example when the first part has fewer than four digits. These are
           // replaced by today's date.
           if (Value_Out == "") { Value_Out = Today; }
            if (Value_Out.Contains(":") || Value_Out.Contains("/") || Value_Out.Length < 8)
            { Value_Out = Today;}
            return Value_Out;
        }
        /// <summary>
        /// Returns the ASCII bytes of field VALUE1 unpadded. It suits RAW targets whose column
        /// becomes byte[].
        /// </summary>
        public object  LBYTE(DataRow dwData,DataRow dwRule,string tbData, string exttb)
    
    {
        Object Value_Out="";
        string strInputFiled;
        int strLength=1;
        dwData = GetDataRow(dwData, tbData, exttb);
        strInputFiled=dwRule["VALUE1"].ToString().Trim();
        strLength = Convert.ToInt16(dwRule["DATALENGTH"].ToString());
        Value_Out = Encoding.ASCII.GetBytes(dwData[strInputFiled].ToString());
        return Value_Out;
    }

        /// <summary>
        /// Returns field VALUE1 padded to 100 characters and cut to DATALENGTH. The rule's DEFAULT
        /// text is used when the source row can't be found or lacks the column. For example, value
        /// "AB" with DATALENGTH 4 gives "AB" and two spaces.
        /// </summary>
        public string LEFT(DataRow dwData,DataRow dwRule,string tbData, string exttb)
        {
            string Value_Out="";
            string strInputFiled;
            int strLength=1;
            string strDef = dwRule["DEFAULT"].ToString();
            strLength = Convert.ToInt16(dwRule["DATALENGTH"].ToString());
            try
            {
                // GetDataRow throws when the table is missing or empty. Catching it here turns
                // that case into the default value instead of failing the whole conversion.
                dwData = GetDataRow(dwData, tbData, exttb);
            }
            catch (Exception)
            {
                Value_Out = strDef.PadRight(100, ' ');
                if (Value_Out.Length > strLength) Value_Out = Left(Value_Out, strLength);
                return Value_Out;
            }
            strInputFiled=dwRule["VALUE1"].ToString().Trim();
            // Checking the column keeps a rule that names a field absent from the source table on
            // the default path.
            if (dwData.Table.Columns.Contains(strInputFiled))
            {
                Value_Out = dwData[strInputFiled].ToString().PadRight(100, ' ');
            }
            else
            {
                Value_Out = strDef.PadRight(100, ' ');
            }
           if (Value_Out.Length > strLength) Value_Out = Left(Value_Out, strLength);
            return Value_Out;
        }
        /// <summary>
        /// Left-pads trimmed field VALUE1 with a long run of zeros and keeps the rightmost
        /// DATALENGTH characters. For example, "42" with DATALENGTH 6 gives "000042".
        /// </summary>
        public string LNUM(DataRow dwData,DataRow dwRule,string tbData, string exttb)
        {
            string Value_Out="";
            string strInputFiled;
            int strLength=1;
            dwData = GetDataRow(dwData, tbData, exttb);
            strInputFiled=dwRule["VALUE1"].ToString().Trim();
            strLength = Convert.ToInt16(dwRule["DATALENGTH"].ToString());
            Value_Out = "0000000000000000000000000"+dwData[strInputFiled].ToString().Trim();
            if (Value_Out.Length > strLength) Value_Out = Right(Value_Out, strLength);
            return Value_Out;
        }

        /// <summary>
        /// VALUE1 names the table whose first row supplies key field VALUE2. Rows in table VALUE3
        /// whose VALUE5 column equals that key supply the result from column VALUE4. The result is
        /// padded to 10 characters and cut to DATALENGTH.
        /// </summary>
        public string LOOKUP(DataRow dwData,DataRow dwRule,string tbData, string exttb)
        {
            string Value_Out="";
            string strInputFiled;
            string strTable;
            string strTable2;
            int strLength=1;
            // "F99999" is returned, fitted to length, when no row in the lookup table matches.
            Value_Out = "F99999";
            strInputFiled=dwRule["VALUE1"].ToString().Trim();
            string value2=dwRule["VALUE2"].ToString().Trim();
            strTable = dwRule["VALUE3"].ToString().Trim();
            strTable2 = dwRule["VALUE4"].ToString().Trim();
            String value5 = dwRule["VALUE5"].ToString().Trim();
            var row1 = GetDataRow(dwData, tbData, strInputFiled);
           
            EnumerableRowCollection<DataRow> Intextemps =
           from dwExt1 in SetExt.Tables[strTable].AsEnumerable()
           where dwExt1[value5].ToString().Trim() == row1[value2].ToString().Trim() 
           select dwExt1;
            // Every match overwrites the result, so with duplicate keys the last matching row in
            // table order wins.
            foreach (DataRow dw in Intextemps)
            {
                Value_Out = dw[strTable2].ToString();
            }
            strLength = Convert.ToInt16(dwRule["DATALENGTH"].ToString());
            Value_Out = Value_Out.PadRight(10, ' ');
            if (Value_Out.Length > strLength) Value_Out = Left(Value_Out, strLength);
            return Value_Out;
        }

        /// <summary>
        /// Drops everything before the first non-zero digit, pads to 100, cuts to VALUE2
        /// characters, then deletes every occurrence of the untrimmed VALUE3 text. For example,
        /// "00120" with VALUE2 4 gives "120" and one space. VALUE3 must not be empty, since
        /// string.Replace rejects an empty search value.
        /// </summary>
        public string NZERO(DataRow dwData,DataRow dwRule,string tbData, string exttb)
        {
            string Value_Out="";
            string strInputFiled;
            string strInputFiled3;
            string strInputFiled4;
            int strLength=1;
            dwData = GetDataRow(dwData, tbData, exttb);
            strInputFiled=dwRule["VALUE1"].ToString().Trim();
            strInputFiled3 = dwRule["VALUE3"].ToString();
           strInputFiled4 = "";
            strLength = Convert.ToInt16(dwRule["VALUE2"].ToString());
            Value_Out = dwData[strInputFiled].ToString();
            int indexone = Value_Out.IndexOfAny(new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9' });
            // Index 0 means the text already starts with a non-zero digit. A value with no digit
            // 1–9, such as "000", gives -1 and is kept unchanged.
            if (indexone > 0)
            {
                Value_Out = Value_Out.Substring(indexone);
            }
            Value_Out = Value_Out.PadRight(100, ' ');
            if (Value_Out.Length > strLength) Value_Out = Left(Value_Out, strLength);
            Value_Out = Value_Out.Replace(strInputFiled3, strInputFiled4);
            return Value_Out;
        }
        /// <summary>
        /// Like NZERO without the leading-zero strip: pad field VALUE1 to 100, cut to VALUE2, and
        /// delete each occurrence of VALUE3. A VALUE3 of a single space would also remove the
        /// padding.
        /// </summary>
        public string REPLACE(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string Value_Out = "";
            string strInputFiled;
            string strInputFiled3;
            string strInputFiled4;
            int strLength = 1;
            dwData = GetDataRow(dwData, tbData, exttb);
            strInputFiled = dwRule["VALUE1"].ToString().Trim();
            strInputFiled3 = dwRule["VALUE3"].ToString();
            strInputFiled4 = "";
            strLength = Convert.ToInt16(dwRule["VALUE2"].ToString());
            Value_Out = dwData[strInputFiled].ToString().PadRight(100, ' ');
           
            if (Value_Out.Length > strLength) Value_Out = Left(Value_Out, strLength);
            Value_Out = Value_Out.Replace(strInputFiled3, strInputFiled4);
            return Value_Out;
        }
        /// <summary>
        /// Computes (VALUE1 field / VALUE2 field - 1) × VALUE3, rounded to a whole number. For
        /// example, 110 and 100 with VALUE3 100 give 10. Math.Round defaults to banker's rounding,
        /// so 2.5 becomes 2.
        /// </summary>
        public string TRATIO(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strOutvalue ="0";
            Double Value_in1;
            double Value_in2;
            double strInputFiled3 = 1.0;
            double Value_out=0;
           Value_in1 = Convert.ToDouble(dwData[dwRule["VALUE1"].ToString()].ToString());
           Value_in2 = Convert.ToDouble(dwData[dwRule["VALUE2"].ToString()].ToString());
           strInputFiled3 = Convert.ToDouble(dwRule["VALUE3"].ToString());
           // A zero divisor returns "0" instead of an infinite ratio.
           if (Value_in2 == 0)
           {
               return strOutvalue;
           }
           else
           {
              Value_out = (Value_in1 / Value_in2 - 1.0) * strInputFiled3;
              strOutvalue = Math.Round(Value_out, 0).ToString();
               return strOutvalue;
           }
           
        }
        /// <summary>
        /// Computes VALUE1 field / VALUE2 field × VALUE3 with no rounding. For example, 3 and 4
        /// with VALUE3 100 give "75". A zero divisor returns "0".
        /// </summary>
        public string JRATIO(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strOutvalue = "0";
            Double Value_in1;
            double Value_in2;
            double strInputFiled3 = 1.0;
            Value_in1 = Convert.ToDouble(dwData[dwRule["VALUE1"].ToString()].ToString());
            Value_in2 = Convert.ToDouble(dwData[dwRule["VALUE2"].ToString()].ToString());
            strInputFiled3 = Convert.ToDouble(dwRule["VALUE3"].ToString());
            if (Value_in2 == 0)
            {
                return strOutvalue;
            }
            else
            {
                strOutvalue = (Value_in1 / Value_in2 * strInputFiled3).ToString();
                return strOutvalue;
            }

        }

        /// <summary>
        /// Draws the next number from a counter stored in an SDDAT record, saves the incremented
        /// record through INTEXDBC, and returns the number zero-padded to VALUE5 digits. Each call
        /// consumes one number.
        /// </summary>
        public string SDKEY1(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strOutvalue ="0";
            string strInputFiled3;
            string strInputFiled4;
            string strInputFiled5;
            String SDSA = dwRule["VALUE2"].ToString();
            strInputFiled3 = dwRule["VALUE3"].ToString();
            strInputFiled4 = dwRule["VALUE4"].ToString();
            strInputFiled5 = dwRule["VALUE5"].ToString();
            String SDKEY = strInputFiled3;
            String KEYTail="";
            int strLength=Convert.ToInt16(strInputFiled5);
            // With VALUE4 blank the key has no tail. Otherwise the first two characters of that
            // output-row field complete the key, and "**" there means no number is drawn and an
            // empty string is returned.
            if (strInputFiled4.Trim() != "")
            {            
                KEYTail=Left(dwData[strInputFiled4].ToString(),2);
            }
            if (KEYTail == "**") return "";
            String TempKEY = "00" + SDKEY + KEYTail;
            // The key is "00" + VALUE3 + tail, padded or cut to 22 characters, with "00" appended,
            // making 24 characters.
            TempKEY = Left(TempKEY + "                                           ", 22) + "00";
            String SDDATEN = GetSDDAT(SDSA, TempKEY);
            // The counter is the six characters at offset 47 of SDDATEN, so the record text must
            // be at least 53 characters long. For example, "000041" becomes 42 and is written back
            // as "000042".
            Double ID =Convert.ToDouble(SDDATEN.Substring(47, 6) );
            ID = ID+1;
            strOutvalue = Right("000000" + Math.Round(ID, 0).ToString(), 6);
            SDDATEN = Left(SDDATEN, 47) + strOutvalue + SDDATEN.Substring(53);
            // SetExt must contain an SDDAT table, which supplies the schema for the row sent to
            // UpdateSDDAT.
            DataRow dw_SDDAT = SetExt.Tables["SDDAT"].NewRow();
            dw_SDDAT["SDSA"] = SDSA;
            dw_SDDAT["SDKEY"] = TempKEY;
            dw_SDDAT["SDDATEN"] = SDDATEN;
            INTEXDBC.UpdateSDDAT(dw_SDDAT, ITXDBVERSION);
            // The returned number is padded separately to the rule's length. For example, 42 with
            // VALUE5 8 gives "00000042".
            strOutvalue = Right("00000000000" + Math.Round(ID, 0).ToString(), strLength);
            return strOutvalue;
         }
        /// <summary>
        /// Increments the numeric field VALUE1 in the source row and writes it back as three
        /// digits, so the next call continues from there. For example, "007" becomes "008".
        /// Convert.ToInt16 limits the stored value to 32767.
        /// </summary>
        public string ROWID1(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strOutvalue = "0";
            dwData = GetDataRow(dwData, tbData, exttb);
            string strInputFiled = dwRule["VALUE1"].ToString();         
            string strInpuValue = dwData[strInputFiled].ToString();
            int temp=Convert.ToInt16(strInpuValue);
            temp = temp+1;
            // Only the last three digits are kept, so 1000 would be written and returned as "000".
            strInpuValue = Right("000" + temp,3);
            dwData[strInputFiled] = strInpuValue;
            strOutvalue = strInpuValue;
            return strOutvalue;
        }
        /// <summary>
        /// Left-pads field VALUE1 with six zeros and keeps the rightmost VALUE2 characters. For
        /// example, "12" with VALUE2 4 gives "0012".
        /// </summary>
        public string NROWID(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strOutvalue = "0";
            dwData = GetDataRow(dwData, tbData, exttb);
            string strInputFiled = dwRule["VALUE1"].ToString();
            string strInputFiled2 = dwRule["VALUE2"].ToString();
            
            string strInpuValue = dwData[strInputFiled].ToString();
            int strLength = Convert.ToInt16(strInputFiled2);
            strInpuValue = Right("000000" + strInpuValue, strLength);
            strOutvalue = strInpuValue;
            return strOutvalue;
        }
        /// <summary>
        /// Multiplies field VALUE1 by VALUE2, then pads and cuts to VALUE3 characters. For example,
        /// 1.5 × 10 = 15 with VALUE3 6 gives "000015". A fractional product keeps its decimal point
        /// in the text.
        /// </summary>
        public string NROWID3(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strOutvalue = "0";
            dwData = GetDataRow(dwData, tbData, exttb);
            string strInputFiled = dwRule["VALUE1"].ToString();
            double strTemp = 1;
            strTemp=Convert.ToDouble(dwRule["VALUE2"].ToString());
            string strInputFiled2 = dwRule["VALUE3"].ToString();

            double strInpuValue = Convert.ToDouble(dwData[strInputFiled].ToString())*strTemp;
            int strLength = Convert.ToInt16(strInputFiled2);
            strOutvalue =Right("000000"+strInpuValue, strLength);
            return strOutvalue;
        }
        /// <summary>
        /// Like NROWID but pads with three zeros, so lengths beyond the padded value's length get
        /// no further zeros.
        /// </summary>
        public string NROWID2(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strOutvalue = "0";
            dwData = GetDataRow(dwData, tbData, exttb);
            string strInputFiled = dwRule["VALUE1"].ToString();
            string strInputFiled2 = dwRule["VALUE2"].ToString();

            string strInpuValue = dwData[strInputFiled].ToString();
            int strLength = Convert.ToInt16(strInputFiled2);
            strInpuValue = Right("000" + strInpuValue, strLength);
            strOutvalue = strInpuValue;
            return strOutvalue;
        }
        /// <summary>
        /// Multiplies field VALUE1 by VALUE2 and rounds to a whole number. For example, 12.4 × 10
        /// gives "124". The DEFAULT text is returned when the source row can't be resolved or
        /// VALUE1 is blank, and it is used as input when the field is empty.
        /// </summary>
        public string TIMES(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strOutvalue = "";
            string strInputFiled;
            double strTemp = 1.0;
            String strDefault = dwRule["DEFAULT"].ToString();
            try
            {
                dwData = GetDataRow(dwData, tbData, exttb);
            }
            catch (Exception)
            {

                return strDefault;
            }
              
            strInputFiled=dwRule["VALUE1"].ToString().Trim();
            if (strInputFiled == "") return strDefault;
            strTemp=Convert.ToDouble(dwRule["VALUE2"].ToString());
            string strInputValue=dwData[strInputFiled].ToString();
            if (strInputValue == "") strInputValue = strDefault;
            Double temp2 = Convert.ToDouble(strInputValue) * strTemp;
            strOutvalue = Math.Round(temp2, 0).ToString();
            return strOutvalue;
        }

        /// <summary>
        /// Multiplies field VALUE2 from the first row of table VALUE1 by a factor. The factor is
        /// 0.9144 × VALUE5 when field VALUE4 in the first row of table VALUE3 contains "Y", and 1
        /// otherwise. For example, 100 with "Y" and VALUE5 1 gives 91.44, rounded to "91".
        /// </summary>
        public string YTIMES(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strOutvalue = "";
            string strInputValue;
            string strInputFiled;
            string strRow;
            string strField;
            string strInputFiled2;
            string strInputFiled3;
            double strTemp = 1.0;
            strInputFiled = dwRule["VALUE1"].ToString().Trim();
            if (strInputFiled == "") return "0";
            strRow = dwRule["VALUE2"].ToString().Trim();
            strInputFiled2 = dwRule["VALUE3"].ToString().Trim();
            if (strInputFiled2 == "") return "0";
            strField = dwRule["VALUE4"].ToString().Trim();
            strInputFiled3 = dwRule["VALUE5"].ToString().Trim();
            // An empty table name is passed, so GetDataRow always takes the first row of the named
            // SetExt table, even when the output row belongs to that table.
            DataRow dwInput1 = GetDataRow(dwData, "", strInputFiled);
            DataRow dwInput2;
            strInputValue = dwInput1[strRow].ToString();
            if (strInputValue=="") strInputValue="0";
            dwInput2 = GetDataRow(dwData, "", strInputFiled2);
            String temp = dwInput2[strField].ToString();
            if (temp.Contains("Y")) strTemp = 0.9144 * Convert.ToDouble(strInputFiled3);
            Double temp2 = Convert.ToDouble(strInputValue) * strTemp;
            strOutvalue =Math.Round(temp2,0).ToString();
            return strOutvalue;
        }


        /// <summary>
        /// Multiplies field VALUE2 from the first row of table VALUE1 by field VALUE4 from the
        /// first row of table VALUE3, rounded to five decimals. An empty first value counts as 0.
        /// </summary>
        public string TIMES2(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strOutvalue = "";
            double strTemp = 1.0;
            string strInputFiled;
            string strInputFiled2;
            string strInputFiled3;
            string strInputFiled4;
            strInputFiled = dwRule["VALUE1"].ToString().Trim();
            if (strInputFiled == "") return "0";
            strInputFiled2 = dwRule["VALUE2"].ToString().Trim();
            strInputFiled3 = dwRule["VALUE3"].ToString().Trim();
            if (strInputFiled3 == "") return "0";
            strInputFiled4 = dwRule["VALUE4"].ToString().Trim();
            DataRow dwInput1 = GetDataRow(dwData, tbData, strInputFiled);
            DataRow dwInput2;
            string strInputValue=dwInput1[strInputFiled2].ToString();
             if (strInputValue=="") strInputValue="0";
            dwInput2 = GetDataRow(dwData, tbData, strInputFiled3);
            strTemp = Convert.ToDouble(dwInput2[strInputFiled4].ToString());
            Double temp2 = Convert.ToDouble(strInputValue) * strTemp;
            strOutvalue = Math.Round(temp2,5).ToString();
            return strOutvalue;
        }

        /// <summary>
        /// Divides the constant VALUE1 by output-row field VALUE2 without rounding. For example,
        /// 100 and 8 give "12.5". A zero field returns "0".
        /// </summary>
        public string TIMES3(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strOutvalue = "0";
            double Value_in ;
            double strTemp = 1.0;
            strTemp = Convert.ToDouble(dwRule["VALUE1"].ToString());
            Value_in=Convert.ToDouble(dwData[dwRule["VALUE2"].ToString()].ToString());
            if (Value_in == 0)
            {
                return strOutvalue;
            }
            else
            {
                strOutvalue = (strTemp / Value_in).ToString();

                return strOutvalue;
            }
        }
      
        /// <summary>
        /// Like TIMES2 with a third factor, the constant VALUE5. For example, 2 × 3 × 0.5 gives
        /// "3".
        /// </summary>
        public string TIMES21(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strOutvalue ="";
            double strTemp = 1.0;
            double strTemp2 = 1.0;
            string strInputFiled;
            string strInputFiled2;
            string strInputFiled3;
            string strInputFiled4;
              string strInputFiled5;
            strInputFiled=dwRule["VALUE1"].ToString().Trim();
            if (strInputFiled == "") return "0";
            strInputFiled2 = dwRule["VALUE2"].ToString().Trim();
            strInputFiled3 = dwRule["VALUE3"].ToString().Trim();
            if (strInputFiled3 == "") return "0";
            strInputFiled4 = dwRule["VALUE4"].ToString().Trim();
            strInputFiled5=dwRule["VALUE5"].ToString().Trim();
            DataRow dwInput1 = GetDataRow(dwData, tbData, strInputFiled);
            DataRow dwInput2;
            string temp=dwInput1[strInputFiled2].ToString();
             if (temp=="") temp="0";
            dwInput2 = GetDataRow(dwData, tbData, strInputFiled3);
            strTemp = Convert.ToDouble(dwInput2[strInputFiled4].ToString());
            strTemp2 = Convert.ToDouble(strInputFiled5);
            Double temp2 = Convert.ToDouble(temp) * strTemp * strTemp2;
            strOutvalue = Math.Round(temp2,5).ToString();

           return strOutvalue;
        }
        /// <summary>
        /// Computes field VALUE5 of table VALUE4 / field VALUE3 × field VALUE2, where both VALUE2
        /// and VALUE3 are read from the first row of table VALUE1, then rounds to a whole number.
        /// For example, 200 / 50 × 3 gives "12". VALUE3 is both a required field name and the
        /// divisor's source.
        /// </summary>
        public string LWEIGHT(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strOutvalue = "";
            string strInputFiled;
            string strInputFiled2;
            string strInputFiled3;
            string strInputFiled4;
            string strInputFiled5;
            strInputFiled = dwRule["VALUE1"].ToString().Trim();
            if (strInputFiled == "") return "0";
            strInputFiled2 = dwRule["VALUE2"].ToString().Trim();
            strInputFiled3 = dwRule["VALUE3"].ToString().Trim();
            if (strInputFiled3 == "") return "0";
            strInputFiled4 = dwRule["VALUE4"].ToString().Trim();
            strInputFiled5 = dwRule["VALUE5"].ToString().Trim();
            DataRow dwInput1 = GetDataRow(dwData, tbData, strInputFiled);
            DataRow dwInput2;
            string temp = dwInput1[strInputFiled2].ToString();
            if (temp == "") temp = "0";
            string temp3= dwInput1[strInputFiled3].ToString();
            dwInput2 = GetDataRow(dwData, tbData, strInputFiled4);
            string temp4 = dwInput2[strInputFiled5].ToString();
            Double temp2 = Convert.ToDouble(temp4) / Convert.ToDouble(temp3) * Convert.ToDouble(temp);
            strOutvalue = Math.Round(temp2, 0).ToString();

            return strOutvalue;
        }
        /// <summary>
        /// Copies field VALUE1 of the output row unchanged, or returns "0" when VALUE1 is blank.
        /// </summary>
        public string EQ(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strOutvalue = "";
            string strInputFiled;
            strInputFiled=dwRule["VALUE1"].ToString().Trim();
            if (strInputFiled == "") return "0";
            strOutvalue = dwData[strInputFiled].ToString();
            return strOutvalue;
        }
        /// <summary>
        /// Increments counter field VALUE2 in the first row of table VALUE1 and writes it back as
        /// four digits, so the next call continues. For example, "0009" becomes "0010". VALUE3 is
        /// only checked for being non-blank.
        /// </summary>
        public string LWBPOS(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strInputFiled;
            string strInputFiled2;
            string strInputFiled3;
            strInputFiled=dwRule["VALUE1"].ToString().Trim();
            DataRow dwInput1;
            if (strInputFiled == "") return "0";
            strInputFiled2 = dwRule["VALUE2"].ToString().Trim();
            strInputFiled3 = dwRule["VALUE3"].ToString().Trim();
            if (strInputFiled3 == "") return "0";
            dwInput1 = GetDataRow(dwData, tbData, strInputFiled);
            Double temp2 = Convert.ToDouble(dwInput1[strInputFiled2].ToString())+1.0;
            String Value_Out=Right("0000"+Math.Round(temp2,0),4);
            dwInput1[strInputFiled2]=Value_Out;
            // When the tables match, GetDataRow has already returned dwData itself, so both
            // assignments reach the same row.
            if (tbData == strInputFiled)//防止写了两次记录
            {
                dwData[strInputFiled2] = Value_Out;
            }
            return Value_Out;
        }

        /// <summary>
        /// The next document number is the first cell of the first row returned by QueryWBBEW plus
        /// one. The query must return at least one row with a numeric value.
        /// </summary>
        public string LBELEG(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            DataSet ds = INTEXDBC.QueryWBBEW(null, 1);

            
            String temp=ds.Tables[0].Rows[0][0].ToString();
            temp=Math.Round(Convert.ToDouble(temp) + 1.0, 0).ToString();
            return temp;
        }
        /// <summary>
        /// Increments counter field VALUE3 in the first row of table VALUE1, writes it back, and
        /// returns prefix field VALUE2 joined to the new count by "-", fitted to VALUE4 characters.
        /// For example, prefix "AB" and counter 4 give "AB-5" before fitting.
        /// </summary>
        public string LSTKNR(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strInputFiled;
            string strInputFiled2;
            string strInputFiled3;
            int strLength=1;
            string strOutvalue = "";
            strInputFiled=dwRule["VALUE1"].ToString().Trim();
            DataRow dwInput1;
            if (strInputFiled == "") return "0";
            strInputFiled2 = dwRule["VALUE2"].ToString().Trim();
            strInputFiled3 = dwRule["VALUE3"].ToString().Trim();
            if (strInputFiled3 == "") return "0";
            String strTemp2 = dwRule["VALUE4"].ToString().Trim();
            strLength=Convert.ToInt32(strTemp2);
            dwInput1 = GetDataRow(dwData, tbData, strInputFiled);
            String strInput0 = dwInput1[strInputFiled2].ToString().Trim();
            String strInput2 = dwInput1[strInputFiled3].ToString();
            strInput2 = (Convert.ToDouble(strInput2) + 1.0).ToString();
            dwInput1[strInputFiled3]=strInput2;
            // As in LWBPOS, matching names mean dwInput1 and dwData are the same row.
            if (tbData == strInputFiled)//防止写了两次记录
            {
                dwData[strInputFiled3] = strInput2;
            }

            // Right keeps the counter end when the text is too long, and the following Left pads
            // short results with spaces to exactly VALUE4 characters.
            strInput0 = Right(strInput0 + "-" + strInput2, strLength);
            strInput0 = Left(strInput0 + "                  ", strLength);
            strOutvalue = strInput0;
            return strOutvalue; 
         }
        
    /// <summary>
    /// Subtracts the whole-number VALUE2 from field VALUE1. Convert.ToInt64 rounds halves to even,
    /// so 12.5 - 2 = 10.5 gives "10".
    /// </summary>
    public string LESSFIX(DataRow dwData,DataRow dwRule,string tbData, string exttb)
    {
        string Value_Out="";
        string strInputFiled;
        
        int strLength=1;
        dwData = GetDataRow(dwData, tbData, exttb);
        strInputFiled=dwRule["VALUE1"].ToString().Trim();
        if (strInputFiled == "") return "0";
        strLength = Convert.ToInt16(dwRule["VALUE2"].ToString());
        double temp = Convert.ToDouble(dwData[strInputFiled].ToString())-strLength;
        Value_Out = Convert.ToInt64(temp).ToString();
        return Value_Out;
    }

        /// <summary>
        /// Four-digit year from the local clock.
        /// </summary>
        public string  XYEAR()
    {
        string temp = "";
        temp = DateTime.Now.Year.ToString();
        return temp;
    }

        /// <summary>
        /// Month from the local clock, zero-padded to two digits, such as "07".
        /// </summary>
        public string XMONTH()
        {
            string temp = "";
            temp = Right("00" + DateTime.Now.Month.ToString(),2);
            return temp;
        }

        /// <summary>
        /// A new random GUID in its default hyphenated form of 36 characters, so each call gives a
        /// different value.
        /// </summary>
        public string LGUID()
        {
        string temp = "";
        temp =  Guid.NewGuid().ToString();
        return temp;
        }

        #endregion

        #region 私有外部調用
        /// <summary>
        /// Today's local date as year, two-digit month and two-digit day in eight characters.
        /// DATEPROCESS1 falls back to it.
        /// </summary>
        public string  Today
       {
           get
           {

               DateTime currTime = DateTime.Now;
               return currTime.Year.ToString()+Right("00"+currTime.Month.ToString(),2)+Right("00"+currTime.Day.ToString(),2);
              
           }
       }

       /// <summary>
       /// Resolves the row a converter reads. INTEXDEFAULT returns the given row as is, even if it
       /// is null. Matching names return the given row. Any other name returns the first row of
       /// that SetExt table, and later rows are never used.
       /// </summary>
       private DataRow GetDataRow(DataRow dwData, string tbData, string exttb)
       {
           DataRow dw = null;
           if (exttb == "INTEXDEFAULT") return dwData;
           if (tbData != exttb)
           {
               if (SetExt.Tables.Contains(exttb))
               {
                   if (SetExt.Tables[exttb].Rows.Count > 0)
                   {
                       dw = SetExt.Tables[exttb].Rows[0];
                   }
               }
           }
           else
           {
               dw = dwData;
           }
           // Throws when the named table is missing or empty, and when the names match but no row
           // was given. Callers such as LEFT and TIMES catch this to use a default.
           if (dw == null)
           {
               throw new Exception(exttb + "不存在");
           }
           return dw;
       }
       /// <summary>
       /// Renders bytes as lowercase hex, two characters each. For example, bytes 0x0A and 0xFF
       /// give "0aff", with the '0' prefix supplying the leading digit for values up to 0x0F.
       /// </summary>
       public string Byte2String(byte[] arrByte)
       {
           StringBuilder sb = new StringBuilder();
           foreach (byte b in arrByte)
               sb.Append(b > 0x0F ? Convert.ToString(b, 16) : '0' + Convert.ToString(b, 16));
           return sb.ToString();
       }

       /// <summary>
       /// NUMBER values only lose their spaces and keep any length. Other types are padded with
       /// spaces or truncated to exactly the given length. For example, "ABC" with length 5 gives
       /// "ABC" and two spaces, and "ABCDEF" with length 4 gives "ABCD".
       /// </summary>
       public string MeetYourLength(string input, int length, string dtype)
       {
           string outputvalue=input;
           if (dtype=="NUMBER")
           {outputvalue = input.Replace(" ", "");}
           else
           { outputvalue = Left(input.PadRight(length, ' '), length); }
           return outputvalue;
       }
       /// <summary>
       /// Finds the HRSTAMM row whose trimmed HRVNAME and HRNNAME, joined, equal trimmed field
       /// VALUE1, and returns its HRBENID. "CAD" is returned when the query yields no table or no
       /// row.
       /// </summary>
       public string  GetHRSTAMM(DataRow dwData, DataRow dwRule, string tbData, string exttb)
       {
           string strOutvalue = "CAD";
           string strInputFiled;
           string strInputFiled2;
           dwData = GetDataRow(dwData, tbData, exttb);
           if (dwData == null)
           {
               throw new Exception(exttb + "不存在");
           }

           strInputFiled = dwRule["VALUE1"].ToString();
           strInputFiled2 = dwRule["VALUE2"].ToString();
       
           String strHRNAME = dwData[strInputFiled].ToString().Trim();
       
           OracleCommand cmd = OracleDB.CreateCommand();
           // The name is bound as a parameter, not spliced into the SQL text. The column pair is
           // compared concatenated, so a name is matched only when written without a separator.
           cmd.CommandText = "SELECT * FROM HRSTAMM WHERE Trim(HRVNAME)||Trim(HRNNAME)=:HRNAME";
          
               cmd.Parameters.Add(
                  "HRNAME", OracleType.NVarChar).Value = strHRNAME;
           

           // The query runs through Connect2Proxy, and its result is kept in the inherited
           // setResult field.
           setResult = Connect2Proxy(cmd);
           if(setResult.Tables.Count >0)
           {
           if (setResult.Tables[0].Rows.Count > 0)
           {
              strOutvalue= setResult.Tables[0].Rows[0]["HRBENID"].ToString();
           }
           }
           return strOutvalue;

       }

        /// <summary>
        /// Counts rows of the rule's CADFILE table whose VALUE1 column text equals VALUE2 exactly,
        /// untrimmed. The count is returned as text and the given row is ignored.
        /// </summary>
        public string  ROWCOUNT(DataRow dwData, DataRow dwRule, string tbData, string exttb)
       {
           string strOutvalue = "CAD";
           DataTable dtInput;
           dtInput = SetExt.Tables[dwRule["CADFILE"].ToString()];
           String strtemp1 = dwRule["VALUE1"].ToString();
           String strRow = dwRule["VALUE2"].ToString();
           EnumerableRowCollection<DataRow> rowsdat =
               from dwExt in dtInput.AsEnumerable()
               where dwExt[strtemp1].ToString() == strRow 
               select dwExt;
           strOutvalue = rowsdat.Count().ToString();
          
           return strOutvalue;

       }

        /// <summary>
        /// Returns field VALUE1 trimmed. When it is empty, it builds a new customer number: the
        /// highest KDKUNDNR for KDMANDANT '00' plus one, as eight digits prefixed with "$". For
        /// example, a maximum of 1234 gives "$00001235". dwObvezoStd must hold ITXKUNDNAME, since
        /// that column is read first.
        /// </summary>
        public string JKD03(DataRow dwData, DataRow dwRule, string tbData, string exttb)
        {
            string strOutvalue = "0";
            dwData = GetDataRow(dwData, tbData, exttb);
            string strInputFiled = dwRule["VALUE1"].ToString();
            
            string strInpuValue = dwData[strInputFiled].ToString().Trim();
            string strInpuValue2 = dwObvezoStd["ITXKUNDNAME"].ToString();
            if (strInpuValue == "")
            {
                OracleCommand cmd = OracleDB.CreateCommand();
                cmd.CommandText = "SELECT MAX(KDKUNDNR) AS KDKUNDNR FROM KDSTAMM WHERE KDMANDANT='00'";
                DataSet temp = Connect2Proxy(cmd);
                strInpuValue = temp.Tables[0].Rows[0]["KDKUNDNR"].ToString();
                // The highest stored number must parse as a whole number. An empty result makes
                // Convert.ToInt64 throw.
                long tempint = Convert.ToInt64(strInpuValue) + 1;
                strInpuValue = Right("00000000" + tempint, 8);
                strInpuValue = "$"+strInpuValue;
                 
            }
         
            strOutvalue = strInpuValue;
            return strOutvalue;
        }
    

       #endregion

    }
}
