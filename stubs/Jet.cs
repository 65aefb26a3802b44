// PLACEHOLDER (build skeleton): replaced by the database helper.
namespace ADOX
{
    public enum DataTypeEnum { adInteger, adVarWChar, adDouble }
    public enum KeyTypeEnum { adKeyPrimary }
    public class Property { public object Value; }
    public class Properties { public Property this[string n] { get { return new Property(); } } }
    public class Columns { public void Append(object c, DataTypeEnum t, int size) { } }
    public class Keys { public void Append(string n, KeyTypeEnum t, object c, object a, object b) { } }
    public class Tables { public void Append(object t) { } }
    public interface Catalog { void Create(string c); object ActiveConnection { get; set; } Tables Tables { get; } }
    public class CatalogClass : Catalog { public void Create(string c) { } public object ActiveConnection { get; set; } public Tables Tables { get { return new Tables(); } } }
    public interface Table { string Name { get; set; } Columns Columns { get; } Keys Keys { get; } }
    public class TableClass : Table { public string Name { get; set; } public Columns Columns { get { return new Columns(); } } public Keys Keys { get { return new Keys(); } } }
    public interface Column { Catalog ParentCatalog { get; set; } string Name { get; set; } DataTypeEnum Type { get; set; } int DefinedSize { get; set; } Properties Properties { get; } }
    public class ColumnClass : Column { public Catalog ParentCatalog { get; set; } public string Name { get; set; } public DataTypeEnum Type { get; set; } public int DefinedSize { get; set; } public Properties Properties { get { return new Properties(); } } }
}
namespace ADODB
{
    public interface Connection { void Open(string c, string u, string p, int o); void Close(); }
    public class ConnectionClass : Connection { public void Open(string c, string u, string p, int o) { } public void Close() { } }
}
