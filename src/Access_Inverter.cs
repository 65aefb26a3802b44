/*
 * Stores inverter readings, settings and fault records in a Jet (Access .mdb) database file. The
 * shared name table DataHead offers three column layouts, picked by the row index mdbHead: 0 for
 * live readings, 1 for settings and 2 for faults. MDB_CreateMDBDataBase makes the file,
 * MDB_CreateMDBTable adds a table with an auto-incrementing Id key plus the chosen columns, and
 * MDB_InsertData builds a parameterised insert whose values come from static arrays on
 * ShineNetform. The two table readers return rows newest first by Id, or an empty DataTable when
 * the table is absent or a call fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using ADOX;
using ADODB;

using System.Windows.Forms;

namespace ShineNET
{
    public class Access_Inverter
    {
        /// <summary>
        /// Row 0 holds 16 live-reading names and row 1 holds 16 settings names, while row 2 has
        /// four fault names padded with empty strings; HeadLen from callers picks how many leading
        /// names of a row are used.
        /// </summary>
        private static string[,] DataHead = new string[3, 16]{   {"TimeNow","Status","Vpv1","Vpv2","Ppv",
                                                          "Vac","Iac","Fac","Pac","FaultType",
                                                          "Temperature","Epv_today","Epv_total","Eac_today","Eac_total","T_total"},
                                                         {"TimeStart","SerialNo","lcdLanguage","lcdContrast","StartPV","StartTime",
                                                         "VacMin","VacMax","FacMin","FacMax","SpecModel","VARate","NormalPV",
                                                          "Kmodel","FWversion","ManueFacutre"},
                                                          {"FaultTime","SerialNo","FaultType","FaultValue","","","","","","","","","","","",""} };

        // 建立MDB數據庫，數據庫不需預先建好，可直接使用本函數
        public static bool MDB_CreateMDBDataBase(string mdbPath)
        {
            try
            {
                String strDBPath = "Provider=Microsoft.Jet.OLEDB.4.0;" + @"Data Source=" +mdbPath + ";";
                Catalog catlog = new CatalogClass();
                // Create makes a new empty file and leaves a connection open as the catalog's
                // ActiveConnection, which the next line closes so the file is not held open.
                catlog.Create(strDBPath);
                ((ADODB.Connection)catlog.ActiveConnection).Close();
                catlog = null;
                return true;
            }
            catch
            {
                // Any exception, such as a bad path or a missing provider, gives false with no
                // further detail.
                return false;
            }
        }

        // 建立連接
        public static OleDbConnection MDB_CreatConnection(string mdbPath)
        {
           // The connection comes back unopened; each caller opens it and closes it in its own
           // finally block.
           return new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;" + @"Data Source=" + mdbPath);

        }

        // 建立數據表
        public static bool MDB_CreateMDBTable(string mdbPath, string tableName, int mdbHead, int HeadLen)
        {
            // Created outside the try so the catch block can inspect its State and close it.
            ADODB.Connection cnn = new ADODB.ConnectionClass();
            try
            {
                Catalog catlog = new CatalogClass();
                String strCnn = "Provider=Microsoft.Jet.OLEDB.4.0;" + @"Data Source=" + mdbPath;

                cnn.Open(strCnn, null, null, -1);
                catlog.ActiveConnection = cnn;

                Table t = new TableClass();
               
                t.Name = tableName;
                Column col_id = new ColumnClass();
                // Setting ParentCatalog first links the column to the provider, which the
                // AutoIncrement property below needs.
                col_id.ParentCatalog = catlog;   

                col_id.Name = "Id";
                col_id.Type = DataTypeEnum.adInteger;

                col_id.DefinedSize = 9;
                col_id.Properties["AutoIncrement"].Value = true;

                t.Columns.Append(col_id, ADOX.DataTypeEnum.adInteger, 9);

                // Id is the primary key, and the readers sort by it descending, so a higher Id
                // means a later insert.
                t.Keys.Append("PrimaryKey", ADOX.KeyTypeEnum.adKeyPrimary, col_id, null, null);

                // 增加表頭
                if (mdbHead == 0)
                {
                    // TimeNow holds the ToLongTimeString text from MDB_InsertData, which is 11
                    // characters with a two-digit hour and AM/PM, so it takes up to 30 like the
                    // other text columns.
                    t.Columns.Append(DataHead[0, 0], ADOX.DataTypeEnum.adVarWChar, 30);
                    // Starts at 1 because TimeNow already took index 0 as text; with HeadLen 16
                    // this adds 15 double columns, Status through T_total.
                    for (int i = 1; i < HeadLen; i++)
                    {
                        t.Columns.Append(DataHead[0, i], ADOX.DataTypeEnum.adDouble, 5);
                    }
                }
                else
                {
                    for (int i = 0; i < HeadLen; i++)
                    {
                        // Settings and fault layouts store every column as text of up to 30
                        // characters.
                        t.Columns.Append(DataHead[mdbHead,i], ADOX.DataTypeEnum.adVarWChar, 30);
                    }

                }
                
                // The table exists in the file only from this call on; everything before it was
                // built in memory, and any failure here goes to the catch.
                catlog.Tables.Append(t);
                t = null;
                catlog = null;
                cnn.Close();
      
                return true;
            }
            catch
            {
                // State 0 is the closed state, so Close runs only when Open succeeded.
                if (cnn.State != 0) cnn.Close();
                return false;
            }
        }

        // 判斷數據表是否存在
        public static bool MDB_TableIsThere(string mdbPath, string tableName)
        {
            OleDbConnection conn = MDB_CreatConnection(mdbPath);

            try
            {
                conn.Open();
                // The restriction array filters on table type TABLE, so system tables and views
                // are never matched.
                DataTable dt =  conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new Object[] { null, null, null, "TABLE" });
                int dtNumber = dt.Rows.Count;
                int dtIndex = dt.Columns.IndexOf("TABLE_NAME");
                for (int i = 0; i < dtNumber; i++)
                {
                    DataRow dtRow = dt.Rows[i];
                    // The comparison is ordinal and case-sensitive, so a name differing only in
                    // case counts as absent.
                    if (tableName == dtRow.ItemArray.GetValue(dtIndex).ToString())
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (OleDbException )
            {

                // Only OleDbException is caught; other exceptions propagate after the finally
                // block closes the connection.
                return false;
            }
            finally
            {
                conn.Close();
            }
        }

        // 插入數據，需要指出mdbHead[對應表格的表頭選擇],HeadLen[對應表格的列數],tableName[表格名稱]
        public static bool MDB_InsertData(string mdbPath, string tableName, int mdbHead, int HeadLen, byte mdbData)
        {

            // The table name and column names are concatenated into the SQL text; only the values
            // go through ? placeholders.
            string sqlCmd = "Insert Into "+tableName + "(";
            List<object> sqlValues = new List<object>();

            for (int i = 0; i < HeadLen; i++)
            {
                sqlCmd += DataHead[mdbHead, i];    // 連接表頭
                sqlCmd += ",";
            }
            sqlCmd = sqlCmd.TrimEnd(new char[] { ',' });
            if(mdbHead==0)
            {
                sqlCmd += ") Values(?,";
                // Only the time of day is stored for TimeNow, with no date.
                sqlValues.Add(System.DateTime.Now.ToLongTimeString());
                // Adds HeadLen-1 values from INVVAWattP row mdbData, columns 0 to HeadLen-2,
                // matching names 1 to HeadLen-1; with HeadLen 16 that is 15 values.
                for (int i = 0; i < HeadLen - 1; i++)
                {
                    // 連接增加數據
                    sqlCmd += "?";
                    sqlValues.Add(Convert.ToString(ShineNetform.INVVAWattP[mdbData, i]));
                    sqlCmd += ",";
                }
                // Strips the comma left after the last placeholder before closing the list.
                sqlCmd = sqlCmd.TrimEnd(new char[] {','});
                sqlCmd += ")";
            }
            else
            {
                sqlCmd += ") Values(";


                for (int i = 0; i < (HeadLen) ; i++)
                {
                    string sqlValue = "";
                    // Settings mapping: i 0 is the full date and time, 1 the serial number, 2-10
                    // INVSettP columns 0-8, 11-13 INVVaNvKm columns 0-2, and 14-15 INVFwMf columns
                    // 0-1; for example i 12, NormalPV, takes INVVaNvKm[mdbData,1], and anything
                    // past 15 is an empty string.
                    if (mdbHead == 1)
                    {
                        // 連接增加數據
                        if (i == 0)
                            sqlValue += System.DateTime.Now.ToString();
                        else if (i == 1)
                            sqlValue += ShineNetform.INVSerNO[mdbData];
                        else if (i >= 2 && i <= 10)
                            sqlValue += ShineNetform.INVSettP[mdbData, i - 2].ToString();
                        else if (i >= 11 && i <= 13)
                            sqlValue += ShineNetform.INVVaNvKm[mdbData, i - 11].ToString();
                        else if (i >= 14 && i <= 15)
                            sqlValue += ShineNetform.INVFwMf[mdbData, i - 14];
                        else sqlValue += "";
                            
                    }
                    else if (mdbHead == 2)
                    {
                        // Fault rows ignore mdbData and take ErrorString entries by column index.
                        sqlValue += ShineNetform.ErrorString[i];
                    }

                    sqlCmd += "?";
                    sqlValues.Add(sqlValue);
                    
                    // The comma goes only between placeholders, so no trailing comma needs
                    // trimming here.
                    if(i+1<HeadLen)
                        sqlCmd += ",";         // 增加間隔
                }

                sqlCmd += ")";
            }
            OleDbConnection conn = MDB_CreatConnection(mdbPath);

            try
            {
                conn.Open();
                OleDbCommand comm = new OleDbCommand(sqlCmd, conn);
                foreach (object sqlValue in sqlValues)
                {
                    // OleDb binds placeholders by position, so parameters must be added in the
                    // same order as the ? marks; the name "?" plays no part.
                    comm.Parameters.AddWithValue("?", sqlValue);
                }
                comm.ExecuteNonQuery();
                return true;
            }
            catch
            {
                // Any failure, including a bad table name or value, returns false with no detail.
                return false;
            }
            finally
            {
                conn.Close();
            }
        }

        // 讀取mdb某個表格的全部內容
        public static DataTable MDB_ReadTableData(string mdbPath,string tableName)
        {

            // An empty, column-less table is what callers receive when the table is missing or the
            // read fails.
            DataTable dt = new DataTable();

            // 先判斷要操作的表是否存在

            if (!MDB_TableIsThere(mdbPath, tableName))
                return dt;
            OleDbConnection conn = MDB_CreatConnection(mdbPath);

            try
            {
                conn.Open();

                DataSet ds = new DataSet();

                // Requires the table to have an Id column, which MDB_CreateMDBTable always adds.
                string OleDbCommandStr = "select * from " + tableName + " Order By Id DESC";

                OleDbDataAdapter adapter = new OleDbDataAdapter(OleDbCommandStr, conn);

                adapter.Fill(ds, tableName);

                // The DataSet table is named after tableName, so the filled result is found by
                // that same name.
                dt = ds.Tables[tableName];

                adapter = null;
                ds = null;

                return dt;
            }
            catch
            {
                return dt;
            }
            finally
            {
                conn.Close();
            }
        }

        // 讀取特定列的數據
        public static DataTable MDB_ReadDataByColumns(string mdbPath, string tableName, string[] columns)
        {

            DataTable dt = new DataTable();

            // 先判斷要操作的表是否存在

            if (!MDB_TableIsThere(mdbPath, tableName))
                return dt;

            OleDbConnection conn = MDB_CreatConnection(mdbPath);

            try
            {
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();
                string cols = "";
                int i = 0;
                for (i = 0; i < columns.Length; i++)
                {
                    cols = cols + columns[i] + ",";
                }
                cols = cols.TrimEnd(new char[] { ',' });
               
                // Column names are joined unquoted, and the query also depends on the table having
                // an Id column.
                cmd.CommandText = "select " + cols + " from " + tableName + " Order By Id DESC";

                OleDbDataReader odr = cmd.ExecuteReader();

                int num = odr.FieldCount;
                for(i=0;i<num;i++)
                {
                    // Columns are created untyped, so they hold strings whatever the type in the
                    // file.
                    DataColumn dCoulumn = new DataColumn(odr.GetName(i));
                    dt.Columns.Add(dCoulumn);
                }


               while (odr.Read())
                {

                    DataRow dr = dt.NewRow();

                    for (int j = 0; j < num; j++)
                    {
                        // Each value is converted with ToString, so a DBNull becomes an empty
                        // string and doubles become their text form.
                        dr[odr.GetName(j)] = odr[odr.GetName(j)].ToString();

                    }

                    dt.Rows.Add(dr);
                }

                // The reader is closed before returning; on an exception the finally block still
                // closes the connection.
                odr.Close();

                return dt;
            }
            catch
            {
                return dt;
            }
            finally
            {
                conn.Close();
            }
        }

        // 直接執行sql語法，讀取數據
        public static DataTable MDB_DoSQL(string mdbPath, string tableName,string sqlCommend)
        {
            // Unlike the other readers this never checks that the table exists; tableName only
            // names the table inside the DataSet.
            DataTable dt = new DataTable();

            OleDbConnection conn = MDB_CreatConnection(mdbPath);

            try
            {
                conn.Open();

                DataSet ds = new DataSet();

                OleDbDataAdapter adapter = new OleDbDataAdapter(sqlCommend, conn);

                adapter.Fill(ds, tableName);

                dt = ds.Tables[tableName];

                adapter = null;
                ds = null;

                return dt;
            }
            catch
            {
                // On failure the caller gets the empty table created at the start.
                return dt;
            }
            finally
            {
                conn.Close();
            }
        }
    }
}
