// Stand-in for System.Data.OleDb with the Jet provider: the .MDB file named by "Data Source=" is one SQLite database (Mono.Data.Sqlite).
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public sealed class OleDbException : DbException
    {
        public OleDbException(SqliteException e) : base(e.Message, e)
        {
        }
    }

    static class JetOnSqlite
    {
        // Every engine error reaches the caller as OleDbException, as with Jet.
        public static T Run<T>(Func<T> work)
        {
            try
            {
                return work();
            }
            catch (SqliteException e)
            {
                throw new OleDbException(e);
            }
        }

        // Jet takes the day tables' numeric names ("0", "1".."31") bare after from/into; SQLite needs them quoted.
        public static string QuoteTables(string sql)
        {
            return Regex.Replace(sql, @"\b(from|into)\s+(\d+)\b", "$1 \"$2\"", RegexOptions.IgnoreCase);
        }
    }

    public class OleDbConnection
    {
        internal SqliteConnection Sqlite;

        public OleDbConnection(string connectionString) : this(connectionString, true)
        {
        }

        // Backslashes in the Data Source path are folder separators here. Only ADOX's Create may make a missing file.
        internal OleDbConnection(string connectionString, bool mustExist)
        {
            DbConnectionStringBuilder jet = new DbConnectionStringBuilder();
            jet.ConnectionString = connectionString;
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
            // The Provider key is never read, so any provider name opens the same SQLite file,
            // where the real connection loads the named OLE DB provider.
            sqlite.DataSource = jet["Data Source"].ToString().Replace('\\', '/');
            sqlite.FailIfMissing = mustExist;
            Sqlite = new SqliteConnection(sqlite.ConnectionString);
        }

        public void Open()
        {
            JetOnSqlite.Run(() => { Sqlite.Open(); return 0; });
        }

        public void Close()
        {
            Sqlite.Close();
        }

        public OleDbCommand CreateCommand()
        {
            return new OleDbCommand(null, this);
        }

        // Lists the tables of the type named by the fourth restriction; "TABLE" gives the user tables.
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            // The schema Guid and the first three restrictions go unused, and the result has only
            // a TABLE_NAME column, unlike OLE DB, whose Tables rowset also carries TABLE_TYPE and
            // other columns.
            SqliteCommand command = new SqliteCommand("select name as TABLE_NAME from sqlite_master where type = lower(?) and name not like 'sqlite!_%' escape '!'", Sqlite);
            command.Parameters.AddWithValue(null, restrictions[3]);
            DataTable dt = new DataTable();
            JetOnSqlite.Run(() => new SqliteDataAdapter(command).Fill(dt));
            return dt;
        }
    }

    public class OleDbParameterCollection
    {
        private SqliteCommand command;

        internal OleDbParameterCollection(SqliteCommand command)
        {
            this.command = command;
        }

        // OLE DB parameters are positional, so the name is not passed on.
        public void AddWithValue(string parameterName, object value)
        {
            // Nothing is returned, unlike OleDbParameterCollection.AddWithValue, which returns the
            // OleDbParameter it added.
            command.Parameters.AddWithValue(null, value);
        }
    }

    public class OleDbCommand
    {
        private SqliteCommand command;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            command = new SqliteCommand(connection.Sqlite);
            CommandText = cmdText;
            Parameters = new OleDbParameterCollection(command);
        }

        public string CommandText { get; set; }

        public OleDbParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            command.CommandText = JetOnSqlite.QuoteTables(CommandText);
            return JetOnSqlite.Run(() => command.ExecuteNonQuery());
        }

        public OleDbDataReader ExecuteReader()
        {
            command.CommandText = JetOnSqlite.QuoteTables(CommandText);
            return new OleDbDataReader(JetOnSqlite.Run(() => command.ExecuteReader()));
        }
    }

    public class OleDbDataReader
    {
        private SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public int FieldCount
        {
            get { return reader.FieldCount; }
        }

        public object this[string name]
        {
            get { return reader[name]; }
        }

        public string GetName(int i)
        {
            return reader.GetName(i);
        }

        public bool Read()
        {
            return JetOnSqlite.Run(() => reader.Read());
        }

        public void Close()
        {
            reader.Close();
        }
    }

    public class OleDbDataAdapter
    {
        private SqliteDataAdapter adapter;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            adapter = new SqliteDataAdapter(JetOnSqlite.QuoteTables(selectCommandText), selectConnection.Sqlite);
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return JetOnSqlite.Run(() => adapter.Fill(dataSet, srcTable));
        }
    }
}
