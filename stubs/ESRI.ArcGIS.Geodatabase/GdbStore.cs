// Stand-in for a geodatabase's storage: one workspace is one file, a DataSet written as XML with its
// schema. Each version keeps its own copy of every table ("NAME" in DEFAULT, "NAME@VERSION" in a
// named version); GDB_VERSIONS lists the versions and their parents. Every open of the same file
// shares one store, as clients of one database server share its data. A child version also keeps
// "NAME@VERSION~BASE", the rows it last shared with its parent (the common ancestor of reconcile and
// post). Field and class metadata live in the DataColumn/DataTable ExtendedProperties (kept in the
// XML schema); coded-value domains in GDB_DOMAINS.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
  public class GdbStore
  {
    public const string DefaultVersion = "DEFAULT";
    const string VersionsTable = "GDB_VERSIONS";
    const string DomainsTable = "GDB_DOMAINS";
    const string BaseSuffix = "~BASE";
    public const string FieldTypeKey = "FieldType";
    public const string DomainKey = "Domain";
    public const string ShapeTypeKey = "ShapeType";
    public const string SpatialReferenceKey = "SpatialReference";
    public const string FeatureDatasetKey = "FeatureDataset";
    public const string SubtypeFieldKey = "SubtypeField";
    static readonly Dictionary<esriFieldType, Type> s_types = new Dictionary<esriFieldType, Type>
    {
      { esriFieldType.esriFieldTypeOID, typeof(int) }, { esriFieldType.esriFieldTypeInteger, typeof(int) },
      { esriFieldType.esriFieldTypeSmallInteger, typeof(short) }, { esriFieldType.esriFieldTypeDouble, typeof(double) },
      { esriFieldType.esriFieldTypeSingle, typeof(float) }, { esriFieldType.esriFieldTypeString, typeof(string) },
      { esriFieldType.esriFieldTypeDate, typeof(DateTime) }, { esriFieldType.esriFieldTypeGeometry, typeof(string) },
      { esriFieldType.esriFieldTypeBlob, typeof(byte[]) }, { esriFieldType.esriFieldTypeGUID, typeof(string) },
      { esriFieldType.esriFieldTypeGlobalID, typeof(string) },
    };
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
        SetBase(version, copy);
      }
      Data.Tables[VersionsTable].Rows.Add(version, parent);
    }

    /// <summary>The tables of one version, by their unqualified names.</summary>
    public IList<string> TableNames(string version)
    {
      bool isDefault = QualifiedName(version, "") == "";
      string suffix = "@" + (version ?? "").ToUpperInvariant();
      var names = new List<string>();
      foreach (DataTable t in Data.Tables)
      {
        if (t.TableName.StartsWith("GDB_", StringComparison.Ordinal) || t.TableName.EndsWith(BaseSuffix, StringComparison.Ordinal))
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
      return Data.Tables.Add(QualifiedName(version, name));
    }

    /// <summary>The rows a child version last shared with its parent, or null.</summary>
    public DataTable GetBase(string version, string name)
    {
      return Data.Tables.Cast<DataTable>().FirstOrDefault(t =>
        string.Equals(t.TableName, QualifiedName(version, name) + BaseSuffix, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>Makes a copy of rows the new common ancestor of a version's table (kept in one DataTable).</summary>
    public void SetBase(string version, DataTable rows)
    {
      string name = rows.TableName.Split('@')[0];
      DataTable b = GetBase(version, name);
      if (b == null)
      {
        b = rows.Clone();
        b.TableName = QualifiedName(version, name) + BaseSuffix;
        Data.Tables.Add(b);
      }
      b.Clear();
      foreach (DataRow r in rows.Rows)
        b.ImportRow(r);
    }

    /// <summary>An object ID not used by any version of the table.</summary>
    public int NextObjectId(string table)
    {
      int max = 0;
      foreach (DataTable t in Data.Tables)
      {
        DataColumn oid = OidColumn(t);
        if (oid != null && string.Equals(t.TableName.Split('@')[0], table, StringComparison.OrdinalIgnoreCase))
          foreach (DataRow r in t.Rows)
            if (r.RowState != DataRowState.Deleted && r[oid] != DBNull.Value)
              max = Math.Max(max, Convert.ToInt32(r[oid]));
      }
      return max + 1;
    }

    /// <summary>Adds an empty feature class (OBJECTID and SHAPE holding WKT) to a version.</summary>
    public DataTable CreateFeatureClass(string version, string name, esriGeometryType shapeType, string spatialReference, string featureDataset = null)
    {
      DataTable t = CreateTable(version, name);
      AddField(t, "OBJECTID", esriFieldType.esriFieldTypeOID);
      AddField(t, "SHAPE", esriFieldType.esriFieldTypeGeometry);
      t.ExtendedProperties[ShapeTypeKey] = shapeType.ToString();
      t.ExtendedProperties[SpatialReferenceKey] = spatialReference;
      if (!string.IsNullOrEmpty(featureDataset))
        t.ExtendedProperties[FeatureDatasetKey] = featureDataset;
      return t;
    }

    public static DataColumn AddField(DataTable table, string name, esriFieldType type, string alias = null, string domain = null)
    {
      DataColumn c = table.Columns.Add(name, s_types[type]);
      c.ExtendedProperties[FieldTypeKey] = type.ToString();
      if (alias != null)
        c.Caption = alias;
      if (domain != null)
        c.ExtendedProperties[DomainKey] = domain;
      return c;
    }

    public static esriFieldType FieldTypeOf(DataColumn c)
    {
      string s = c.ExtendedProperties[FieldTypeKey] as string;
      if (s != null)
        return (esriFieldType)Enum.Parse(typeof(esriFieldType), s);
      if (string.Equals(c.ColumnName, "OBJECTID", StringComparison.OrdinalIgnoreCase) && (c.DataType == typeof(int) || c.DataType == typeof(long)))
        return esriFieldType.esriFieldTypeOID;
      if (c.DataType == typeof(long) || c.DataType == typeof(bool))
        return esriFieldType.esriFieldTypeInteger;
      if (c.DataType == typeof(Guid))
        return esriFieldType.esriFieldTypeGUID;
      return s_types.Where(p => p.Value == c.DataType && p.Key != esriFieldType.esriFieldTypeOID).Select(p => p.Key)
        .DefaultIfEmpty(esriFieldType.esriFieldTypeString).First();
    }

    public static Type ClrTypeOf(esriFieldType type)
    {
      return s_types[type];
    }

    public static DataColumn OidColumn(DataTable t)
    {
      return t.Columns.Cast<DataColumn>().FirstOrDefault(c => FieldTypeOf(c) == esriFieldType.esriFieldTypeOID);
    }

    public static bool IsFeatureClass(DataTable t)
    {
      return t.Columns.Cast<DataColumn>().Any(c => FieldTypeOf(c) == esriFieldType.esriFieldTypeGeometry);
    }

    /// <summary>Adds one code of a coded-value domain (the domain is made on its first code).</summary>
    public void AddCodedValue(string domain, esriFieldType type, object code, string name)
    {
      DataTable t = Data.Tables[DomainsTable];
      if (t == null)
      {
        t = Data.Tables.Add(DomainsTable);
        foreach (string c in new[] { "DOMAIN", "FIELDTYPE", "CODE", "NAME" })
          t.Columns.Add(c, typeof(string));
      }
      t.Rows.Add(domain, type.ToString(), Convert.ToString(code, System.Globalization.CultureInfo.InvariantCulture), name);
    }

    /// <summary>The codes of a domain in their order, as (field type, code text, name).</summary>
    public IList<DataRow> DomainRows(string domain)
    {
      DataTable t = Data.Tables[DomainsTable];
      return t == null ? new List<DataRow>() : t.Rows.Cast<DataRow>()
        .Where(r => string.Equals((string)r["DOMAIN"], domain, StringComparison.OrdinalIgnoreCase)).ToList();
    }
  }
}
