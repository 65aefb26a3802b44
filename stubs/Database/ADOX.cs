// Stand-in for ADOX: makes the database file and its tables, through the SQLite-backed System.Data.OleDb stand-in.
using System.Collections.Generic;
using System.Data.OleDb;

namespace ADOX
{
    public enum DataTypeEnum { adInteger = 3, adDouble = 5, adVarWChar = 202 }

    public enum KeyTypeEnum { adKeyPrimary = 1 }

    public class Catalog
    {
        public Catalog()
        {
            Tables = new Tables(this);
        }

        public object ActiveConnection { get; set; }

        public Tables Tables { get; private set; }

        // Makes the database file when it is missing and leaves it open as the active connection.
        public void Create(string connectString)
        {
            ADODB.Connection cnn = new ADODB.ConnectionClass();
            cnn.Ole = new OleDbConnection(connectString, false);
            cnn.Ole.Open();
            ActiveConnection = cnn;
        }
    }

    public class CatalogClass : Catalog
    {
    }

    public class Tables
    {
        private Catalog catalog;

        internal Tables(Catalog catalog)
        {
            this.catalog = catalog;
        }

        // Creates the table from its columns and primary key in the catalog's open database.
        public void Append(object item)
        {
            Table t = (Table)item;
            List<string> defs = new List<string>();
            foreach (Column c in t.Columns.List)
            {
                defs.Add("\"" + c.Name + "\" "
                    + (c.Type == DataTypeEnum.adInteger ? "INTEGER" : c.Type == DataTypeEnum.adDouble ? "DOUBLE"
                        // Jet refuses text longer than the column's size; SQLite needs the check spelt out.
                        : "VARCHAR(" + c.DefinedSize + ") CHECK (length(\"" + c.Name + "\") <= " + c.DefinedSize + ")")
                    + (t.Keys.Primary.Contains(c.Name) ? " PRIMARY KEY" : "")
                    + (true.Equals(c.Properties["AutoIncrement"].Value) ? " AUTOINCREMENT" : ""));
            }
            OleDbConnection conn = ((ADODB.Connection)catalog.ActiveConnection).Ole;
            new OleDbCommand("CREATE TABLE \"" + t.Name + "\" (" + string.Join(", ", defs) + ")", conn).ExecuteNonQuery();
        }
    }

    public class Table
    {
        public string Name { get; set; }

        public Columns Columns { get; } = new Columns();

        public Keys Keys { get; } = new Keys();
    }

    public class TableClass : Table
    {
    }

    public class Columns
    {
        internal List<Column> List = new List<Column>();

        // Takes a Column as it is, or makes one from a name, type and size.
        public void Append(object item, DataTypeEnum type, int definedSize)
        {
            Column c = item as Column;
            if (c == null)
            {
                c = new Column { Name = (string)item, Type = type, DefinedSize = definedSize };
            }
            List.Add(c);
        }
    }

    public class Keys
    {
        internal List<string> Primary = new List<string>();

        public void Append(object item, KeyTypeEnum type, object column, object relatedTable, object relatedColumn)
        {
            Primary.Add(column is Column ? ((Column)column).Name : (string)column);
        }
    }

    public class Column
    {
        public Catalog ParentCatalog { get; set; }

        public string Name { get; set; }

        public DataTypeEnum Type { get; set; }

        public int DefinedSize { get; set; }

        public Properties Properties { get; } = new Properties();
    }

    public class ColumnClass : Column
    {
    }

    public class Properties
    {
        private Dictionary<string, Property> items = new Dictionary<string, Property>();

        public Property this[string name]
        {
            get
            {
                if (!items.ContainsKey(name))
                {
                    items[name] = new Property();
                }
                return items[name];
            }
        }
    }

    public class Property
    {
        public object Value { get; set; }
    }
}
