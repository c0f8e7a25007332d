// Stand-in for the geodatabase library's versioned workspace: one object per (workspace file, version)
// over GdbStore. Opens tables and feature classes, lists dataset names, finds versions, reconciles
// against and posts to another version (rows matched by OBJECTID, three ways with the common ancestor
// the store keeps), raises the version events, runs edit sessions and operations (rolled back from
// a snapshot when stopped without saving), and serves coded-value domains and table-name parsing.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
  public class GdbWorkspace : IWorkspace, IFeatureWorkspace, IDataset, IVersion, IVersionInfo, IVersionedWorkspace,
    IVersionEdit, IVersionEvents_Event, IVersionEvents2_Event, IWorkspaceEdit, IWorkspaceDomains, ISQLSyntax
  {
    static readonly ConditionalWeakTable<GdbStore, Dictionary<string, GdbWorkspace>> s_open =
      new ConditionalWeakTable<GdbStore, Dictionary<string, GdbWorkspace>>();
    readonly Dictionary<DataTable, GdbTable> m_tables = new Dictionary<DataTable, GdbTable>();
    Dictionary<DataTable, DataTable> m_session, m_operation;
    bool m_inOperation;
    GdbWorkspace m_reconciled;

    public GdbStore Store { get; private set; }
    public string VersionName { get; private set; }
    public event IVersionEvents_OnReconcileEventHandler OnReconcile;
    public event IVersionEvents2_OnArchiveUpdatedEventHandler OnArchiveUpdated;

    GdbWorkspace(GdbStore store, string version)
    {
      Store = store;
      VersionName = version;
    }

    /// <summary>The workspace of a version of a store ("DEFAULT" when version is empty).</summary>
    public static GdbWorkspace Open(GdbStore store, string version)
    {
      if (string.IsNullOrEmpty(version))
        version = GdbStore.DefaultVersion;
      string name = store.VersionNames.FirstOrDefault(v => string.Equals(v, version, StringComparison.OrdinalIgnoreCase));
      if (name == null)
        throw new COMException("Version not found: " + version);
      Dictionary<string, GdbWorkspace> map = s_open.GetValue(store, s => new Dictionary<string, GdbWorkspace>(StringComparer.OrdinalIgnoreCase));
      lock (map)
      {
        GdbWorkspace ws;
        if (!map.TryGetValue(name, out ws))
          map[name] = ws = new GdbWorkspace(store, name);
        return ws;
      }
    }

    public string Name
    {
      get { return System.IO.Path.GetFileNameWithoutExtension(Store.Path); }
    }

    /// <summary>DATABASE (the workspace file) and VERSION, as SdeWorkspaceFactoryClass.Open reads them.</summary>
    public IPropertySet ConnectionProperties
    {
      get
      {
        IPropertySet props = new PropertySetClass();
        props.SetProperty("DATABASE", Store.Path);
        props.SetProperty("VERSION", VersionName);
        return props;
      }
    }

    public IWorkspace Workspace
    {
      get { return this; }
    }

    #region Tables and names

    internal DataTable FindTable(string name)
    {
      return Store.GetTable(VersionName, name)
        ?? (name.Contains('.') ? Store.GetTable(VersionName, name.Substring(name.LastIndexOf('.') + 1)) : null);
    }

    internal GdbTable Wrap(DataTable t)
    {
      GdbTable table;
      if (!m_tables.TryGetValue(t, out table))
        m_tables[t] = table = GdbStore.IsFeatureClass(t) ? new GdbFeatureClass(this, t) : new GdbTable(this, t);
      return table;
    }

    /// <summary>The table of that name (any case, owner prefix optional), or null.</summary>
    public ITable OpenTable(string name)
    {
      // A name that is not found gives null in this stub, unlike ArcObjects, whose OpenTable
      // throws a COMException for a missing table; OpenFeatureClass then also gives null.
      DataTable t = FindTable(name);
      return t == null ? null : Wrap(t);
    }

    public IFeatureClass OpenFeatureClass(string name)
    {
      return OpenTable(name) as IFeatureClass;
    }

    public IQueryDef CreateQueryDef()
    {
      return new GdbQueryDef(this);
    }

    /// <summary>Names of the tables and feature classes in a feature dataset (null: outside any).</summary>
    internal List<IDatasetName> NamesIn(string featureDataset)
    {
      var names = new List<IDatasetName>();
      foreach (string n in Store.TableNames(VersionName))
      {
        DataTable t = Store.GetTable(VersionName, n);
        if (string.Equals(t.ExtendedProperties[GdbStore.FeatureDatasetKey] as string ?? "", featureDataset ?? "", StringComparison.OrdinalIgnoreCase))
          names.Add(GdbStore.IsFeatureClass(t) ? new GdbFeatureClassName(this, n) : new GdbTableName(this, n));
      }
      return names;
    }

    public IEnumDatasetName get_DatasetNames(esriDatasetType type)
    {
      var names = new List<IDatasetName>();
      if (type == esriDatasetType.esriDTAny || type == esriDatasetType.esriDTFeatureDataset)
        names.AddRange(Store.TableNames(VersionName)
          .Select(n => Store.GetTable(VersionName, n).ExtendedProperties[GdbStore.FeatureDatasetKey] as string)
          .Where(d => !string.IsNullOrEmpty(d)).Distinct(StringComparer.OrdinalIgnoreCase)
          .Select(d => (IDatasetName)new GdbFeatureDatasetName(this, d)));
      names.AddRange(NamesIn(null).Where(n => type == esriDatasetType.esriDTAny || n.Type == type));
      return new GdbEnumDatasetName(names);
    }

    public void ParseTableName(string fullName, out string dbName, out string ownerName, out string tableName)
    {
      string[] parts = (fullName ?? "").Split('.');
      tableName = parts[parts.Length - 1];
      ownerName = parts.Length > 1 ? parts[parts.Length - 2] : "";
      dbName = parts.Length > 2 ? parts[parts.Length - 3] : "";
    }

    public IDomain get_DomainByName(string domainName)
    {
      IList<DataRow> rows = Store.DomainRows(domainName);
      return rows.Count == 0 ? null : new GdbCodedValueDomain((string)rows[0]["DOMAIN"], rows);
    }

    #endregion

    #region Versions

    public IVersionInfo VersionInfo
    {
      get { return this; }
    }

    public IVersionInfo Parent
    {
      get
      {
        string parent = Store.ParentOf(VersionName);
        return parent == null ? null : Open(Store, parent);
      }
    }

    public IVersion FindVersion(string name)
    {
      return Open(Store, name);
    }

    public IVersion ReconcileVersion
    {
      get { return m_reconciled; }
    }

    /// <summary>The rows this version last shared with its parent (the parent's rows when unknown).</summary>
    DataTable BaseOf(string table)
    {
      string parent = Store.ParentOf(VersionName);
      return Store.GetBase(VersionName, table) ?? (parent == null ? null : Store.GetTable(parent, table));
    }

    /// <summary>The tables this version shares with another, with OBJECTIDs: (mine, other, base).</summary>
    IEnumerable<Tuple<DataTable, DataTable, DataTable>> Shared(GdbWorkspace other)
    {
      foreach (string name in Store.TableNames(VersionName))
      {
        DataTable mine = Store.GetTable(VersionName, name), theirs = Store.GetTable(other.VersionName, name);
        if (theirs != null && GdbStore.OidColumn(mine) != null)
          yield return Tuple.Create(mine, theirs, BaseOf(name) ?? theirs);
      }
    }

    public bool Reconcile(string targetVersionName)
    {
      GdbWorkspace target = Open(Store, targetVersionName);
      if (target == this)
        throw new COMException("A version cannot be reconciled with itself.");
      bool conflicts = false;
      foreach (var s in Shared(target))
      {
        Dictionary<int, DataRow> mine = Index(s.Item1), theirs = Index(s.Item2), common = Index(s.Item3);
        foreach (int oid in theirs.Keys.Union(common.Keys).ToList())
        {
          DataRow c = Get(mine, oid), t = Get(theirs, oid), b = Get(common, oid);
          if (Same(t, b))
            continue;
          if (Same(c, b))
            Apply(s.Item1, mine, oid, t);
          else if (!Same(c, t))
            conflicts = true;
        }
        Store.SetBase(VersionName, s.Item2);
      }
      m_reconciled = target;
      Persist();
      if (OnReconcile != null)
        OnReconcile(target.VersionName, conflicts);
      return conflicts;
    }

    /// <summary>Reconciled, and the reconcile version has not changed since.</summary>
    public bool CanPost()
    {
      return m_reconciled != null && Shared(m_reconciled).All(s => SameRows(s.Item2, s.Item3));
    }

    public void Post(string versionName)
    {
      if (!CanPost() || !string.Equals(versionName, m_reconciled.VersionName, StringComparison.OrdinalIgnoreCase))
        throw new COMException("The version must be reconciled with " + versionName + " before it is posted.");
      foreach (var s in Shared(m_reconciled))
      {
        Dictionary<int, DataRow> mine = Index(s.Item1), theirs = Index(s.Item2), common = Index(s.Item3);
        foreach (int oid in mine.Keys.Union(common.Keys).ToList())
          if (!Same(Get(mine, oid), Get(common, oid)))
            Apply(s.Item2, theirs, oid, Get(mine, oid));
        Store.SetBase(VersionName, s.Item1);
      }
      Persist();
    }

    /// <summary>The classes whose rows differ from those last shared with the parent.</summary>
    public IEnumBSTR ModifiedClasses
    {
      get
      {
        return new StrArray(Store.TableNames(VersionName).Where(n =>
        {
          DataTable b = BaseOf(n);
          return b == null || !SameRows(Store.GetTable(VersionName, n), b);
        }));
      }
    }

    static Dictionary<int, DataRow> Index(DataTable t)
    {
      DataColumn oid = GdbStore.OidColumn(t);
      var index = new Dictionary<int, DataRow>();
      if (oid != null)
        foreach (DataRow r in t.Rows)
          if (r.RowState != DataRowState.Deleted && r[oid] != DBNull.Value)
            index[Convert.ToInt32(r[oid])] = r;
      return index;
    }

    static DataRow Get(Dictionary<int, DataRow> index, int oid)
    {
      DataRow r;
      return index.TryGetValue(oid, out r) ? r : null;
    }

    internal static bool Same(DataRow a, DataRow b)
    {
      if (a == null || b == null)
        return a == b;
      object[] x = a.ItemArray, y = b.ItemArray;
      return x.Length == y.Length && x.Zip(y, (p, q) => p is byte[] && q is byte[] ? ((byte[])p).SequenceEqual((byte[])q) : Equals(p, q)).All(e => e);
    }

    static bool SameRows(DataTable a, DataTable b)
    {
      Dictionary<int, DataRow> x = Index(a), y = Index(b);
      return x.Count == y.Count && x.All(p => Same(p.Value, Get(y, p.Key)));
    }

    /// <summary>Makes the row oid of dest like source (inserted, updated, or deleted when source is null).</summary>
    static void Apply(DataTable dest, Dictionary<int, DataRow> index, int oid, DataRow source)
    {
      DataRow d = Get(index, oid);
      if (source == null)
      {
        if (d != null)
          dest.Rows.Remove(d);
        index.Remove(oid);
      }
      else if (d == null)
      {
        dest.ImportRow(source);
        index[oid] = dest.Rows[dest.Rows.Count - 1];
      }
      else
        d.ItemArray = source.ItemArray;
    }

    #endregion

    #region Edit sessions

    public void StartEditing(bool withUndoRedo)
    {
      // withUndoRedo is ignored in this stub, unlike ArcObjects, where true turns on undo and redo
      // for the session; here only the snapshot taken below can roll edits back, and only when
      // StopEditing is called with saveEdits false.
      if (m_session != null)
        throw new COMException("The workspace is already being edited.");
      m_session = Snapshot();
      m_reconciled = null;
    }

    public void StopEditing(bool saveEdits)
    {
      if (m_session == null)
        throw new COMException("The workspace is not being edited.");
      if (!saveEdits)
        Restore(m_session);
      // The archive is updated only by a save that writes changes to this version's rows.
      bool changed = saveEdits && Store.TableNames(VersionName).Select(n => Store.GetTable(VersionName, n))
        .Any(t => !m_session.ContainsKey(t) || !SameRows(t, m_session[t]));
      m_session = null;
      m_inOperation = false;
      if (saveEdits)
      {
        Store.Save();
        if (changed && OnArchiveUpdated != null)
          OnArchiveUpdated(DateTime.Now);
      }
    }

    public void StartEditOperation()
    {
      // This stub starts an operation whether or not an edit session is open and silently replaces
      // the snapshot of any operation already open, unlike ArcObjects, which raises an error when
      // StartEditOperation is called outside an edit session.
      m_operation = Snapshot();
      m_inOperation = true;
    }

    /// <summary>Puts back the rows as they were when the operation started.</summary>
    public void AbortEditOperation()
    {
      Restore(m_operation);
      m_inOperation = false;
    }

    public void StopEditOperation()
    {
      m_inOperation = false;
      Persist();
    }

    /// <summary>Writes the file when no edit session or operation is open (edits outside one are kept at once).</summary>
    internal void Persist()
    {
      if (m_session == null && !m_inOperation)
        Store.Save();
    }

    Dictionary<DataTable, DataTable> Snapshot()
    {
      var copies = new Dictionary<DataTable, DataTable>();
      foreach (string n in Store.TableNames(VersionName))
        foreach (DataTable t in new[] { Store.GetTable(VersionName, n), Store.GetBase(VersionName, n) })
          if (t != null)
            copies[t] = t.Copy();
      return copies;
    }

    static void Restore(Dictionary<DataTable, DataTable> copies)
    {
      foreach (var p in copies)
      {
        p.Key.Clear();
        foreach (DataRow r in p.Value.Rows)
          p.Key.ImportRow(r);
      }
    }

    #endregion
  }

  class GdbCodedValueDomain : IDomain, ICodedValueDomain
  {
    readonly IList<DataRow> m_codes;

    public GdbCodedValueDomain(string name, IList<DataRow> codes)
    {
      Name = name;
      m_codes = codes;
    }

    public string Name { get; private set; }

    public int CodeCount
    {
      get { return m_codes.Count; }
    }

    public string get_Name(int index)
    {
      return (string)m_codes[index]["NAME"];
    }

    public object get_Value(int index)
    {
      var type = (esriFieldType)Enum.Parse(typeof(esriFieldType), (string)m_codes[index]["FIELDTYPE"]);
      return Convert.ChangeType(m_codes[index]["CODE"], GdbStore.ClrTypeOf(type), System.Globalization.CultureInfo.InvariantCulture);
    }
  }
}
