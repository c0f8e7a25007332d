// Stand-in for the job-tracking library's storage: a job database is one geodatabase workspace file
// (GdbStore); every datum is a row of a table in its DEFAULT version, so the plug-in's own reads
// through the geodatabase interfaces (JTX_TRANSACTIONS, extended-property tables) see the same data.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTX
{
  internal class JobDb
  {
    // Column types: none = string, i = int, d = date (UTC), b = bool, x = bytes. The first column
    // is the key.
    static readonly string[] s_schema =
    {
      "JTX_JOBS|JOB_ID:i,JOB_NAME,JOB_TYPE_ID:i,DESCRIPTION,CREATED_DATE:d,CREATED_BY,START_DATE:d,DUE_DATE:d,"
        + "STARTED_DATE:d,END_DATE:d,ASSIGNED_TYPE:i,ASSIGNED_TO,JOB_OWNER,PRIORITY:i,STATUS:i,STAGE:i,NOTES,"
        + "DATA_WORKSPACE_ID,VERSION_NAME,PARENT_VERSION,AOI,LOI,SPATIAL_REFERENCE,MXD:x,UNAVAILABLE_BY,CURRENT_STEP:i",
      "JTX_JOB_TYPES|OBJECTID:i,NAME,DESCRIPTION,CAN_DATA_WORKSPACE_CHANGE:b,TEMPLATE_NAME,TEMPLATE_MXD:x",
      "JTX_USERS|OBJECTID:i,USER_NAME,FULL_NAME",
      "JTX_GROUPS|OBJECTID:i,NAME",
      "JTX_GROUP_MEMBERS|OBJECTID:i,GROUP_NAME,USER_NAME",
      "JTX_GROUP_PRIVILEGES|OBJECTID:i,GROUP_NAME,PRIVILEGE",
      "JTX_PRIORITIES|OBJECTID:i,NAME,VALUE:i",
      "JTX_STATUSES|OBJECTID:i,NAME",
      "JTX_ACTIVITY_TYPES|OBJECTID:i,NAME,MESSAGE",
      "JTX_ACTIVITY|OBJECTID:i,JOB_ID:i,ACTIVITY_TYPE_ID:i,USER_NAME,ACTIVITY_DATE:d,MESSAGE,COMMENTS",
      "JTX_HOLDS|OBJECTID:i,JOB_ID:i,HOLD_TYPE,HELD_BY,HOLD_DATE:d,RELEASED_DATE:d,COMMENTS",
      "JTX_ATTACHMENTS|OBJECTID:i,JOB_ID:i,STORAGE_TYPE:i,FILE_REFERENCE,CONTENT:x",
      "JTX_AUX_TABLES|OBJECTID:i,JOB_TYPE_ID:i,TABLE_NAME,TABLE_ALIAS",
      "JTX_AUX_FIELDS|OBJECTID:i,TABLE_NAME,FIELD_NAME,ALIAS,DISPLAY_TYPE:i,DISPLAY_ORDER:i,REQUIRED:b,"
        + "USER_VISIBLE:b,CAN_UPDATE:b,DOMAIN,TABLE_LIST_CLASS,TABLE_LIST_DISPLAY,TABLE_LIST_STORE",
      "JTX_STEPS|OBJECTID:i,JOB_TYPE_ID:i,STEP_ORDER:i,NAME,PROGRAM,DESCRIPTION_TYPE:i,DESCRIPTION",
      "JTX_PROPERTIES|OBJECTID:i,NAME,VALUE",
      "JTX_QUERY_CONTAINERS|OBJECTID:i,NAME,PARENT_ID:i,USER_NAME",
      "JTX_QUERIES|OBJECTID:i,CONTAINER_ID:i,NAME,WHERE_CLAUSE",
      "JTX_REGISTERED_LAYERS|OBJECTID:i,PURPOSE,LONG_NAME,SHORT_NAME,GFID_COLUMN,DATA_WORKSPACE_ID,USE_FOR_ALL:b",
      "JTX_TA_WORKFLOWS|OBJECTID:i,NAME,WORKFLOW_XML,STYLE_XML",
      "JTX_DATA_WORKSPACES|OBJECTID:i,DATABASE_ID,NAME,PROPERTIES",
      "JTX_TRANSACTION_SESSIONS|OBJECTID:i,JOB_ID:i,DATA_WORKSPACE_ID,USER_NAME,START_DATE:d,END_DATE:d",
      "JTX_TRANSACTIONS|OBJECTID:i,SESSION_ID:i,JOB_ID:i,DATA_WORKSPACE_ID,TABLENAME,GFID,GFID_FIELD,TRANS_TYPE:i,"
        + "TRANS_DATE:d,LOGGED_BY,SHAPE_BEFORE,SHAPE_AFTER,SPATIAL_REFERENCE",
      "JTX_TRANSACTION_ATTRIBUTES|OBJECTID:i,TRANSACTION_ID:i,FIELD_NAME,PREVIOUS_VALUE,NEW_VALUE",
      "JTX_GDB_HISTORY_SESSIONS|OBJECTID:i,JOB_ID:i,DATA_WORKSPACE_ID,VERSION_NAME,ARCHIVE_TIME:d,USER_NAME,MODIFIED_CLASSES",
      "JTX_NOTIFICATIONS|OBJECTID:i,JOB_ID:i,TABLENAME,GFID,TRANS_TYPE:i,NOTIFY_DATE:d,SENT_BY",
    };

    /// <summary>The day the job tables treat as "no date" (an OLE date of zero).</summary>
    public static readonly DateTime NullDate = CommonUtilities.Constants.NullDate;

    public readonly GdbStore Store;
    public readonly string FilePath;
    int m_batch;

    public JobDb(string path)
    {
      FilePath = Path.GetFullPath(path);
      if (!File.Exists(FilePath))
        throw new FileNotFoundException("Job database not found", FilePath);
      Store = GdbStore.Open(FilePath);
      if (Store.GetTable(GdbStore.DefaultVersion, "JTX_JOBS") == null)
        throw new InvalidDataException("Not a job database: " + FilePath);
    }

    /// <summary>Writes a new job database file holding the empty job tables.</summary>
    public static void CreateFile(string path)
    {
      if (File.Exists(path))
        throw new IOException("File already exists: " + path);
      GdbStore store = GdbStore.Open(path);
      foreach (string def in s_schema)
      {
        string[] parts = def.Split('|');
        if (store.GetTable(GdbStore.DefaultVersion, parts[0]) != null)
          continue;
        DataTable t = store.CreateTable(GdbStore.DefaultVersion, parts[0]);
        foreach (string col in parts[1].Split(','))
        {
          string[] nt = col.Split(':');
          DataColumn c = t.Columns.Add(nt[0], ColumnType(nt.Length > 1 ? nt[1] : ""));
          if (c.DataType == typeof(DateTime))
            c.DateTimeMode = DataSetDateTime.Utc;
        }
      }
      store.Save();
    }

    static Type ColumnType(string code)
    {
      switch (code)
      {
        case "i": return typeof(int);
        case "d": return typeof(DateTime);
        case "b": return typeof(bool);
        case "x": return typeof(byte[]);
        default: return typeof(string);
      }
    }

    public DataTable Table(string name)
    {
      DataTable t = Store.GetTable(GdbStore.DefaultVersion, name);
      if (t == null)
        throw new InvalidOperationException("The job database has no table " + name);
      return t;
    }

    public IEnumerable<DataRow> Rows(string table)
    {
      return Table(table).Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached);
    }

    /// <summary>Rows whose column equals the value (strings ignoring case).</summary>
    public IEnumerable<DataRow> Rows(string table, string column, object value)
    {
      return Rows(table).Where(r => Same(r[column], value));
    }

    public DataRow Find(string table, string column, object value)
    {
      return Rows(table, column, value).FirstOrDefault();
    }

    public static bool Same(object a, object b)
    {
      if (a == null || a == DBNull.Value)
        return b == null || b == DBNull.Value;
      if (b == null || b == DBNull.Value)
        return false;
      if (a is string || b is string)
        return string.Equals(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
      try
      {
        return a.Equals(Convert.ChangeType(b, a.GetType()));
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>Adds a row with the next key and the given column/value pairs, and saves.</summary>
    public DataRow Insert(string table, params object[] pairs)
    {
      DataRow row;
      lock (Store)
      {
        DataTable t = Table(table);
        row = t.NewRow();
        row[0] = NextKey(table);
        for (int i = 0; i + 1 < pairs.Length; i += 2)
          row[(string)pairs[i]] = ToColumn(t.Columns[(string)pairs[i]], pairs[i + 1]);
        t.Rows.Add(row);
      }
      Save();
      return row;
    }

    /// <summary>One more than the largest key (first column) of the table.</summary>
    public int NextKey(string table)
    {
      return Rows(table).Select(r => (int)r[0]).DefaultIfEmpty(0).Max() + 1;
    }

    public void Delete(IEnumerable<DataRow> rows)
    {
      lock (Store)
      {
        foreach (DataRow r in rows.ToList())
          r.Table.Rows.Remove(r);
      }
      Save();
    }

    public void Save()
    {
      lock (Store)
      {
        if (m_batch == 0)
          Store.Save();
      }
    }

    /// <summary>Holds back the saves of many writes until the returned object is disposed.</summary>
    public IDisposable Batch()
    {
      lock (Store)
        m_batch++;
      return new BatchEnd(this);
    }

    class BatchEnd : IDisposable
    {
      JobDb m_db;

      public BatchEnd(JobDb db)
      {
        m_db = db;
      }

      public void Dispose()
      {
        if (m_db == null)
          return;
        lock (m_db.Store)
          m_db.m_batch--;
        m_db.Save();
        m_db = null;
      }
    }

    /// <summary>Converts a value for a column: null and the null date become DBNull, dates UTC.</summary>
    public static object ToColumn(DataColumn c, object value)
    {
      if (value == null || value == DBNull.Value)
        return DBNull.Value;
      if (c.DataType == typeof(DateTime))
      {
        DateTime d = Convert.ToDateTime(value);
        return d.Date <= NullDate ? (object)DBNull.Value : d.ToUniversalTime();
      }
      if (c.DataType == typeof(string) && !(value is string))
        return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
      return Convert.ChangeType(value, c.DataType);
    }

    public static string Str(object v)
    {
      return v == null || v == DBNull.Value ? "" : v.ToString();
    }

    public static int Int(object v)
    {
      return v == null || v == DBNull.Value ? 0 : Convert.ToInt32(v);
    }

    public static bool Bool(object v)
    {
      return v != null && v != DBNull.Value && Convert.ToBoolean(v);
    }

    public static ISpatialReference SpatialReference(object name)
    {
      return Str(name) == "" ? null : new SpatialReferenceClass(Str(name));
    }

    public static DateTime Date(object v)
    {
      return v == null || v == DBNull.Value ? NullDate : DateTime.SpecifyKind((DateTime)v, DateTimeKind.Utc);
    }

    /// <summary>Rows a where-clause selects. UPPER()/LOWER() are dropped: the tables compare text
    /// without case anyway.</summary>
    public static DataRow[] Select(DataTable t, string where, string sort = null)
    {
      string w = string.IsNullOrWhiteSpace(where) ? "" : Regex.Replace(where, @"\b(UPPER|LOWER)\s*\(", "(", RegexOptions.IgnoreCase);
      return sort == null ? t.Select(w) : t.Select(w, sort);
    }

    public static string CurrentUser
    {
      get { return Environment.UserName; }
    }

    // Connection properties are kept as NAME=VALUE lines (connection files, data workspaces).
    public static string FormatProperties(IPropertySet props)
    {
      var sb = new StringBuilder();
      if (props == null)
        return "";
      object names, values;
      props.GetAllProperties(out names, out values);
      Array n = (Array)names, v = (Array)values;
      for (int i = 0; i < n.Length; i++)
        sb.Append(n.GetValue(i)).Append('=').Append(v.GetValue(i)).Append('\n');
      return sb.ToString();
    }

    public static IPropertySet ParseProperties(string text)
    {
      IPropertySet props = new PropertySetClass();
      foreach (string line in (text ?? "").Split('\n'))
      {
        int eq = line.IndexOf('=');
        if (eq > 0)
          props.SetProperty(line.Substring(0, eq).Trim(), line.Substring(eq + 1).TrimEnd('\r'));
      }
      return props;
    }

    public static string PropertyValue(IPropertySet props, string name)
    {
      object v = props.GetProperty(name);
      return v == null ? null : Convert.ToString(v);
    }

    /// <summary>Connection properties naming a database file by its full path.</summary>
    public static IPropertySet DatabaseProps(string path)
    {
      IPropertySet props = new PropertySetClass();
      props.SetProperty("DATABASE", Path.GetFullPath(path));
      return props;
    }
  }

  /// <summary>A job-table row seen through an object: reads come from the table, edits wait for Store.</summary>
  internal abstract class JobRecord
  {
    protected readonly JobDb Db;
    protected readonly DataRow Row;
    readonly Dictionary<string, object> m_edits = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

    protected JobRecord(JobDb db, DataRow row)
    {
      Db = db;
      Row = row;
    }

    public int Key
    {
      get { return (int)Row[0]; }
    }

    protected object Get(string column)
    {
      object v;
      return m_edits.TryGetValue(column, out v) ? v : Row[column];
    }

    protected void Set(string column, object value)
    {
      m_edits[column] = JobDb.ToColumn(Row.Table.Columns[column], value);
    }

    protected string S(string column) { return JobDb.Str(Get(column)); }
    protected int I(string column) { return JobDb.Int(Get(column)); }
    protected bool B(string column) { return JobDb.Bool(Get(column)); }
    protected DateTime D(string column) { return JobDb.Date(Get(column)); }

    public void Delete()
    {
      Db.Delete(new[] { Row });
    }

    public virtual void Store()
    {
      lock (Db.Store)
      {
        foreach (var e in m_edits)
          Row[e.Key] = e.Value;
      }
      m_edits.Clear();
      Db.Save();
    }

    public override bool Equals(object obj)
    {
      var other = obj as JobRecord;
      return other != null && other.Row == Row;
    }

    public override int GetHashCode()
    {
      return Row.GetHashCode();
    }
  }

  /// <summary>A list seen through the library's Count/indexer set interfaces.</summary>
  internal class JobSet<T>
  {
    protected readonly List<T> Items;

    public JobSet(IEnumerable<T> items)
    {
      Items = items.ToList();
    }

    public int Count
    {
      get { return Items.Count; }
    }

    public T this[int index]
    {
      get { return Items[index]; }
    }
  }
}
