// Stand-in for ADODB: a connection to the database file, through the SQLite-backed System.Data.OleDb stand-in.
using System.Data.OleDb;

namespace ADODB
{
    public class Connection
    {
        internal OleDbConnection Ole;

        public void Open(string connectionString, string userID, string password, int options)
        {
            Ole = new OleDbConnection(connectionString);
            Ole.Open();
        }

        public void Close()
        {
            Ole.Close();
        }

        // 1 while open, 0 when closed, as ADODB's ObjectStateEnum.
        public int State
        {
            get { return Ole != null && Ole.Sqlite.State == System.Data.ConnectionState.Open ? 1 : 0; }
        }
    }

    public class ConnectionClass : Connection
    {
    }
}
