// Stand-in for a geodatabase's storage: one workspace is one file, a DataSet written as XML with its
// schema. Each version keeps its own copy of every table ("NAME" in DEFAULT, "NAME@VERSION" in a
// named version); GDB_VERSIONS lists the versions and their parents. Every open of the same file
// shares one store, as clients of one database server share its data.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace ESRI.ArcGIS.Geodatabase
{
  public class GdbStore
  {
    public const string DefaultVersion = "DEFAULT";
    const string VersionsTable = "GDB_VERSIONS";
    static readonly Dictionary<string, GdbStore> s_open = new Dictionary<string, GdbStore>(StringComparer.OrdinalIgnoreCase);

    public string Path { get; private set; }
    public DataSet Data { get; private set; }

    GdbStore(string path)
    {
      Path = path;
      Data = new DataSet("Workspace");
      if (File.Exists(path))
        Data.ReadXml(path, XmlReadMode.ReadSchema);
      if (!Data.Tables.Contains(VersionsTable))
      {
        DataTable versions = Data.Tables.Add(VersionsTable);
        versions.Columns.Add("NAME", typeof(string));
        versions.Columns.Add("PARENT", typeof(string));
        versions.Rows.Add(DefaultVersion, null);
      }
    }

    /// <summary>Opens (or creates, on first save) the workspace file at path.</summary>
    public static GdbStore Open(string path)
    {
      string full = System.IO.Path.GetFullPath(path);
      lock (s_open)
      {
        GdbStore store;
        if (!s_open.TryGetValue(full, out store))
          s_open[full] = store = new GdbStore(full);
        return store;
      }
    }

    /// <summary>Forgets every open store, so the next Open reads the file again.</summary>
    public static void CloseAll()
    {
      lock (s_open)
        s_open.Clear();
    }

    public void Save()
    {
      Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
      Data.WriteXml(Path, XmlWriteMode.WriteSchema);
    }

    public static string QualifiedName(string version, string table)
    {
      return string.IsNullOrEmpty(version) || string.Equals(version, DefaultVersion, StringComparison.OrdinalIgnoreCase)
        ? table : table + "@" + version.ToUpperInvariant();
    }

    public IList<string> VersionNames
    {
      get { return Data.Tables[VersionsTable].Rows.Cast<DataRow>().Select(r => (string)r["NAME"]).ToList(); }
    }

    public bool VersionExists(string version)
    {
      return VersionNames.Any(v => string.Equals(v, version, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>The parent of a version; null for DEFAULT.</summary>
    public string ParentOf(string version)
    {
      DataRow row = Data.Tables[VersionsTable].Rows.Cast<DataRow>()
        .FirstOrDefault(r => string.Equals((string)r["NAME"], version, StringComparison.OrdinalIgnoreCase));
      if (row == null)
        throw new ArgumentException("Version not found: " + version);
      return row["PARENT"] as string;
    }

    /// <summary>Creates a child version holding a copy of every table of its parent.</summary>
    public void CreateVersion(string version, string parent)
    {
      if (VersionExists(version))
        throw new ArgumentException("Version already exists: " + version);
      if (!VersionExists(parent))
        throw new ArgumentException("Version not found: " + parent);
      foreach (string name in TableNames(parent))
      {
        DataTable copy = GetTable(parent, name).Copy();
        copy.TableName = QualifiedName(version, name);
        Data.Tables.Add(copy);
      }
      Data.Tables[VersionsTable].Rows.Add(version, parent);
    }

    public void DeleteVersion(string version)
    {
      foreach (string name in TableNames(version))
        Data.Tables.Remove(QualifiedName(version, name));
      foreach (DataRow r in Data.Tables[VersionsTable].Select())
        if (string.Equals((string)r["NAME"], version, StringComparison.OrdinalIgnoreCase))
          r.Delete();
      Data.Tables[VersionsTable].AcceptChanges();
    }

    /// <summary>The tables of one version, by their unqualified names.</summary>
    public IList<string> TableNames(string version)
    {
      bool isDefault = QualifiedName(version, "") == "";
      string suffix = "@" + (version ?? "").ToUpperInvariant();
      var names = new List<string>();
      foreach (DataTable t in Data.Tables)
      {
        if (t.TableName == VersionsTable)
          continue;
        int at = t.TableName.IndexOf('@');
        if (isDefault && at < 0)
          names.Add(t.TableName);
        else if (!isDefault && t.TableName.EndsWith(suffix, StringComparison.Ordinal))
          names.Add(t.TableName.Substring(0, at));
      }
      return names;
    }

    /// <summary>A table of a version, or null when it has none of that name (any case).</summary>
    public DataTable GetTable(string version, string name)
    {
      string q = QualifiedName(version, name);
      foreach (DataTable t in Data.Tables)
        if (string.Equals(t.TableName, q, StringComparison.OrdinalIgnoreCase))
          return t;
      return null;
    }

    /// <summary>Adds an empty table to a version.</summary>
    public DataTable CreateTable(string version, string name)
    {
      if (GetTable(version, name) != null)
        throw new ArgumentException("Table already exists: " + name);
      DataTable table = Data.Tables.Add(QualifiedName(version, name));
      return table;
    }

    public void DeleteTable(string version, string name)
    {
      DataTable t = GetTable(version, name);
      if (t != null)
        Data.Tables.Remove(t);
    }
  }
}
