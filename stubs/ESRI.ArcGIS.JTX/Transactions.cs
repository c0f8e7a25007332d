// Stand-in for the job-tracking library's transactions: the changes to a table between a child
// version and its parent (rows matched by OBJECTID: insert, update, delete, with before/after shapes
// and attribute values), logged into JTX_TRANSACTIONS / JTX_TRANSACTION_ATTRIBUTES inside a session,
// read back by where-clause; geodatabase-history sessions and spatial notifications are rows too.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTX
{
  internal class JTXTransactionManager : IJTXTransactionManager, IJTXTransactionSession2, IJTXGDBHistoryManager2
  {
    readonly JTXDatabase m_database;
    DataRow m_session;

    public JTXTransactionManager(JTXDatabase database)
    {
      m_database = database;
    }

    JobDb Db
    {
      get { return m_database.Db; }
    }

    public void CreateSession2(int jobID, string dataWorkspaceID)
    {
      EndCurrentSession();
      m_session = Db.Insert("JTX_TRANSACTION_SESSIONS", "JOB_ID", jobID, "DATA_WORKSPACE_ID", dataWorkspaceID,
        "USER_NAME", JobDb.CurrentUser, "START_DATE", DateTime.UtcNow);
    }

    public void EndCurrentSession()
    {
      if (m_session == null)
        return;
      lock (Db.Store)
        m_session["END_DATE"] = DateTime.UtcNow;
      Db.Save();
      m_session = null;
    }

    /// <summary>The changes to one class between the versions, not logged.</summary>
    public IJTXTransactionSet GetTransactions(IVersionedWorkspace pChildVersion, IVersionedWorkspace pParentVersion, jtxTransactionType transType, int jobID, IObjectClass pClass, bool b1, bool b2, bool b3)
    {
      string name = ((IDataset)pClass).Name;
      JTXRegisteredLayer reg = m_database.Configuration.FindLayer(JTXConfiguration.Transactions, name, null);
      return new TransactionSet(VersionDiff.Compare((IFeatureWorkspace)pChildVersion, (IFeatureWorkspace)pParentVersion, name, reg, b3, jobID, null, transType));
    }

    /// <summary>Logs the changes of every registered class into the current session. Changes to an
    /// unregistered class are not logged; with bAbortOnUnregistered they set bErrorsLogged. bSnapshot
    /// logs every attribute of an update, not only the changed ones.</summary>
    public IJTXTransactionSet LogTransactions(IVersionedWorkspace pChildVersion, IVersionedWorkspace pParentVersion, jtxTransactionType transType, int jobID, bool bAbortOnUnregistered, bool b2, bool bSnapshot, out bool bErrorsLogged)
    {
      bErrorsLogged = false;
      string dwID = m_session == null ? null : JobDb.Str(m_session["DATA_WORKSPACE_ID"]);
      if (dwID == "")
        dwID = null;
      var logged = new List<IJTXTransaction>();
      using (Db.Batch())
      {
        foreach (string name in VersionDiff.ClassNames((IWorkspace)pChildVersion))
        {
          JTXRegisteredLayer reg = m_database.Configuration.FindLayer(JTXConfiguration.Transactions, name, dwID);
          var changes = VersionDiff.Compare((IFeatureWorkspace)pChildVersion, (IFeatureWorkspace)pParentVersion, name, reg, bSnapshot, jobID, dwID, transType);
          if (reg == null)
          {
            if (changes.Count > 0 && bAbortOnUnregistered)
            {
              bErrorsLogged = true;
              m_database.LogMessage(3, 500, "Changes to " + name + " were not logged: it is not registered for transactions");
            }
            continue;
          }
          foreach (JTXTransaction t in changes)
            logged.Add(Log(t));
        }
      }
      return new TransactionSet(logged);
    }

    JTXTransaction Log(JTXTransaction t)
    {
      IGeometry shape = t.After ?? t.Before;
      DataRow r = Db.Insert("JTX_TRANSACTIONS", "SESSION_ID", m_session == null ? 0 : m_session["OBJECTID"], "JOB_ID", t.JobID,
        "DATA_WORKSPACE_ID", t.DataWorkspaceID, "TABLENAME", t.TableName, "GFID", t.GFID, "GFID_FIELD", t.GFIDField,
        "TRANS_TYPE", t.TransactionType, "TRANS_DATE", t.TransactionDate, "LOGGED_BY", t.LoggedBy,
        "SHAPE_BEFORE", GeometryWkt.ToWkt(t.Before), "SHAPE_AFTER", GeometryWkt.ToWkt(t.After),
        "SPATIAL_REFERENCE", shape == null || shape.SpatialReference == null ? null : shape.SpatialReference.Name);
      foreach (JTXTransactionAttribute a in t.AttributeList)
        Db.Insert("JTX_TRANSACTION_ATTRIBUTES", "TRANSACTION_ID", r["OBJECTID"], "FIELD_NAME", a.FieldName,
          "PREVIOUS_VALUE", a.PreviousValue, "NEW_VALUE", a.NewValue);
      return JTXTransaction.FromRow(r, t.AttributeList);
    }

    /// <summary>The logged transactions a where-clause over JTX_TRANSACTIONS selects, oldest first.</summary>
    public IJTXTransactionSet GetLoggedTransactions(IQueryFilter pFilter)
    {
      DataRow[] rows = JobDb.Select(Db.Table("JTX_TRANSACTIONS"), pFilter == null ? null : pFilter.WhereClause, "OBJECTID");
      var ids = new HashSet<int>(rows.Select(r => (int)r["OBJECTID"]));
      var attributes = Db.Rows("JTX_TRANSACTION_ATTRIBUTES").Where(a => ids.Contains(JobDb.Int(a["TRANSACTION_ID"])))
        .OrderBy(a => (int)a["OBJECTID"]).ToLookup(a => JobDb.Int(a["TRANSACTION_ID"]),
          a => new JTXTransactionAttribute(JobDb.Str(a["FIELD_NAME"]), JobDb.Str(a["PREVIOUS_VALUE"]), JobDb.Str(a["NEW_VALUE"])));
      return new TransactionSet(rows.Select(r => JTXTransaction.FromRow(r, attributes[(int)r["OBJECTID"]].ToList())));
    }

    public void CreateGDBHistorySession2(int jobID, string dataWorkspaceID, IWorkspace pWorkspace, DateTime archiveTime, IStringArray modifiedClasses)
    {
      IVersion version = pWorkspace as IVersion;
      var classes = modifiedClasses == null ? null : Enumerable.Range(0, modifiedClasses.Count).Select(modifiedClasses.get_Element);
      Db.Insert("JTX_GDB_HISTORY_SESSIONS", "JOB_ID", jobID, "DATA_WORKSPACE_ID", dataWorkspaceID,
        "VERSION_NAME", version == null ? null : version.VersionName, "ARCHIVE_TIME", archiveTime, "USER_NAME", JobDb.CurrentUser,
        "MODIFIED_CLASSES", classes == null ? null : string.Join(",", classes));
    }
  }

  internal static class VersionDiff
  {
    class RowImage
    {
      public readonly Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      public IGeometry Shape;
      public string ShapeWkt = "";
    }

    /// <summary>The feature classes and tables of a workspace, also those inside feature datasets.</summary>
    public static IEnumerable<string> ClassNames(IWorkspace ws)
    {
      var names = new List<string>();
      foreach (esriDatasetType type in new[] { esriDatasetType.esriDTFeatureClass, esriDatasetType.esriDTTable })
        names.AddRange(Names(ws.get_DatasetNames(type)));
      IEnumDatasetName fds = ws.get_DatasetNames(esriDatasetType.esriDTFeatureDataset);
      IDatasetName ds;
      while (fds != null && (ds = fds.Next()) != null)
      {
        var fdsName = ds as IFeatureDatasetName;
        if (fdsName != null)
        {
          names.AddRange(Names(fdsName.FeatureClassNames));
          names.AddRange(Names(fdsName.TableNames));
        }
      }
      return names.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
    }

    static IEnumerable<string> Names(IEnumDatasetName e)
    {
      IDatasetName n;
      while (e != null && (n = e.Next()) != null)
        yield return n.Name;
    }

    /// <summary>The rows of a table by OBJECTID; null when it has no OBJECTID or is not there.</summary>
    static Dictionary<int, RowImage> Read(IFeatureWorkspace ws, string table)
    {
      ITable t;
      try
      {
        t = ws.OpenTable(table);
      }
      catch (Exception)
      {
        return null;
      }
      if (t == null)
        return null;
      IFields fields = t.Fields;
      int oid = fields.FindField("OBJECTID");
      if (oid < 0)
        return null;
      var rows = new Dictionary<int, RowImage>();
      ICursor cursor = t.Search(null, false);
      IRow row;
      while ((row = cursor.NextRow()) != null)
      {
        var image = new RowImage();
        for (int i = 0; i < fields.FieldCount; i++)
        {
          IField f = fields.get_Field(i);
          if (f.Type != esriFieldType.esriFieldTypeGeometry && f.Type != esriFieldType.esriFieldTypeBlob)
            image.Values[f.Name] = Convert.ToString(row.get_Value(i) == DBNull.Value ? null : row.get_Value(i), CultureInfo.InvariantCulture) ?? "";
        }
        var feature = row as IFeature;
        if (feature != null)
        {
          image.Shape = feature.ShapeCopy;
          image.ShapeWkt = GeometryWkt.ToWkt(image.Shape) ?? "";
        }
        rows[Convert.ToInt32(row.get_Value(oid))] = image;
      }
      return rows;
    }

    /// <summary>Inserts, updates and deletes (of one kind, or all) of a table from the parent to the child
    /// version. The GFID is the value of the registration's GFID column (OBJECTID without one).</summary>
    public static List<JTXTransaction> Compare(IFeatureWorkspace child, IFeatureWorkspace parent, string table, JTXRegisteredLayer reg,
      bool snapshot, int jobID, string dataWorkspaceID, jtxTransactionType kind)
    {
      var result = new List<JTXTransaction>();
      Dictionary<int, RowImage> after = Read(child, table), before = Read(parent, table) ?? new Dictionary<int, RowImage>();
      if (after == null)
        return result;
      string gfid = reg == null || reg.GFIDColumn == "" ? "OBJECTID" : reg.GFIDColumn;
      bool all = kind == jtxTransactionType.jtxTransactionTypeAll || kind == jtxTransactionType.jtxTransTypeCheckin;
      DateTime now = DateTime.UtcNow;
      foreach (int oid in after.Keys.Union(before.Keys).OrderBy(k => k))
      {
        RowImage a, b;
        after.TryGetValue(oid, out a);
        before.TryGetValue(oid, out b);
        jtxTransactionType type = b == null ? jtxTransactionType.jtxTransactionTypeInsert
          : a == null ? jtxTransactionType.jtxTransactionTypeDelete : jtxTransactionType.jtxTransactionTypeUpdate;
        if (!all && type != kind)
          continue;
        bool shapeChanged = a != null && b != null && a.ShapeWkt != b.ShapeWkt;
        var attributes = new List<JTXTransactionAttribute>();
        foreach (string field in (a ?? b).Values.Keys)
        {
          string prev = "", next = "";
          if (b != null)
            b.Values.TryGetValue(field, out prev);
          if (a != null)
            a.Values.TryGetValue(field, out next);
          if (type != jtxTransactionType.jtxTransactionTypeUpdate || snapshot || prev != next)
            attributes.Add(new JTXTransactionAttribute(field, prev ?? "", next ?? ""));
        }
        if (type == jtxTransactionType.jtxTransactionTypeUpdate && !shapeChanged && !attributes.Any(x => x.PreviousValue != x.NewValue))
          continue;
        string gfidValue;
        (a ?? b).Values.TryGetValue(gfid, out gfidValue);
        result.Add(new JTXTransaction(0, jobID, dataWorkspaceID, table, gfidValue ?? oid.ToString(CultureInfo.InvariantCulture),
          gfid, type, now, JobDb.CurrentUser, b == null ? null : b.Shape, a == null ? null : a.Shape, attributes));
      }
      return result;
    }
  }

  internal class JTXTransaction : IJTXTransaction, IJTXTransaction2
  {
    internal readonly IGeometry Before, After;
    internal readonly List<JTXTransactionAttribute> AttributeList;

    public JTXTransaction(int id, int jobID, string dataWorkspaceID, string tableName, string gfid, string gfidField, jtxTransactionType type,
      DateTime date, string loggedBy, IGeometry before, IGeometry after, List<JTXTransactionAttribute> attributes)
    {
      ID = id;
      JobID = jobID;
      DataWorkspaceID = dataWorkspaceID;
      TableName = tableName;
      GFID = gfid;
      GFIDField = gfidField;
      TransactionType = type;
      TransactionDate = date;
      LoggedBy = loggedBy;
      Before = before;
      After = after;
      AttributeList = attributes;
    }

    internal static JTXTransaction FromRow(DataRow r, List<JTXTransactionAttribute> attributes)
    {
      ISpatialReference sr = JobDb.SpatialReference(r["SPATIAL_REFERENCE"]);
      return new JTXTransaction((int)r["OBJECTID"], JobDb.Int(r["JOB_ID"]), JobDb.Str(r["DATA_WORKSPACE_ID"]), JobDb.Str(r["TABLENAME"]),
        JobDb.Str(r["GFID"]), JobDb.Str(r["GFID_FIELD"]), (jtxTransactionType)JobDb.Int(r["TRANS_TYPE"]), JobDb.Date(r["TRANS_DATE"]),
        JobDb.Str(r["LOGGED_BY"]), GeometryWkt.FromWkt(JobDb.Str(r["SHAPE_BEFORE"]), sr), GeometryWkt.FromWkt(JobDb.Str(r["SHAPE_AFTER"]), sr), attributes);
    }

    public int ID { get; private set; }
    public int JobID { get; private set; }
    public string DataWorkspaceID { get; private set; }
    public string TableName { get; private set; }
    public string GFID { get; private set; }
    public string GFIDField { get; private set; }
    public jtxTransactionType TransactionType { get; private set; }
    public DateTime TransactionDate { get; private set; }
    public string LoggedBy { get; private set; }

    /// <summary>One shape (the row's, or the after shape of an update that kept its shape), or the
    /// before and after shapes of an update that moved it.</summary>
    public IGeometryCollection Geometry
    {
      get
      {
        IGeometryCollection bag = new GeometryBagClass();
        object missing = Type.Missing;
        bool moved = TransactionType == jtxTransactionType.jtxTransactionTypeUpdate && GeometryWkt.ToWkt(Before) != GeometryWkt.ToWkt(After);
        var shapes = moved ? new[] { Before, After } : new[] { After ?? Before };
        foreach (IGeometry g in shapes.Where(g => g != null))
          bag.AddGeometry(g, ref missing, ref missing);
        return bag;
      }
    }

    public IJTXTransactionAttributeSet Attributes
    {
      get { return new JTXTransactionAttributeSet(AttributeList); }
    }
  }

  internal class JTXTransactionAttribute : IJTXTransactionAttribute
  {
    public JTXTransactionAttribute(string field, string previous, string next)
    {
      FieldName = field;
      PreviousValue = previous;
      NewValue = next;
    }

    public string FieldName { get; private set; }
    public string PreviousValue { get; private set; }
    public string NewValue { get; private set; }
  }

  internal class JTXTransactionAttributeSet : IJTXTransactionAttributeSet
  {
    readonly List<JTXTransactionAttribute> m_items;

    public JTXTransactionAttributeSet(List<JTXTransactionAttribute> items)
    {
      m_items = items;
    }

    public int Count
    {
      get { return m_items.Count; }
    }

    [System.Runtime.CompilerServices.IndexerName("Attribute")]
    public IJTXTransactionAttribute this[int index]
    {
      get { return m_items[index]; }
    }

    public IJTXTransactionAttribute get_Item(int Index)
    {
      return m_items[Index];
    }
  }

  internal class TransactionSet : JobSet<IJTXTransaction>, IJTXTransactionSet
  {
    public TransactionSet(IEnumerable<IJTXTransaction> items) : base(items) { }

    /// <summary>The set is read by index, so there is no read position to move back.</summary>
    public void Reset()
    {
    }
  }

  /// <summary>The changes to every class between two versions, for one job.</summary>
  internal class JTXChangeSet : IJTXChangeSet
  {
    public int JobID;
    public string DataWorkspaceID;
    public List<JTXTransaction> Changes;
  }

  internal class JTXChangeRuleMatchSet : IJTXChangeRuleMatchSet
  {
    public int JobID;
    public List<JTXTransaction> Matches;
  }

  public class JTXVersionChangesClass : IJTXVersionChanges
  {
    public IJTXChangeSet GetAllChanges(IJTXDatabase2 pDatabase, int jobID, string dataWorkspaceID, IVersion pChildVersion, IVersion pParentVersion)
    {
      var db = pDatabase as JTXDatabase;
      var changes = new List<JTXTransaction>();
      foreach (string name in VersionDiff.ClassNames((IWorkspace)pChildVersion))
      {
        JTXRegisteredLayer reg = db == null ? null : db.Configuration.FindLayer(JTXConfiguration.Transactions, name, dataWorkspaceID)
          ?? db.Configuration.FindLayer(JTXConfiguration.Notification, name, dataWorkspaceID);
        changes.AddRange(VersionDiff.Compare((IFeatureWorkspace)pChildVersion, (IFeatureWorkspace)pParentVersion, name, reg, false, jobID,
          dataWorkspaceID, jtxTransactionType.jtxTransactionTypeAll));
      }
      return new JTXChangeSet { JobID = jobID, DataWorkspaceID = dataWorkspaceID, Changes = changes };
    }
  }

  /// <summary>Spatial notification: a change matches when its class is registered for notification;
  /// Notify records each match in JTX_NOTIFICATIONS.</summary>
  internal class JTXSpatialNotificationManager : IJTXSpatialNotificationManager
  {
    readonly JTXDatabase m_database;

    public JTXSpatialNotificationManager(JTXDatabase database)
    {
      m_database = database;
    }

    public IJTXRegisteredLayerInfo2 RegisterLayerForSpatialNotification(IObjectClass pClass, string GFIDColumn, string dataWorkspaceID, bool useForAllDataWorkspaces, bool b1, bool b2)
    {
      return m_database.Configuration.Register(JTXConfiguration.Notification, pClass, GFIDColumn, dataWorkspaceID, useForAllDataWorkspaces);
    }

    public void UnRegisterLayerForSpatialNotification(IJTXRegisteredLayerInfo2 pLayerInfo)
    {
      ((JTXRegisteredLayer)pLayerInfo).Delete();
    }

    public IJTXChangeRuleMatchSet EvaluateSet(object pRules, IJTXChangeSet pChanges, out bool bMatchesFound)
    {
      var changes = (JTXChangeSet)pChanges;
      // pRules is ignored in this stub, so every change to a class registered for notification in
      // the data workspace matches, unlike Workflow Manager, which matches changes against the
      // given change rules.
      var matches = changes.Changes.Where(c => m_database.Configuration.FindLayer(JTXConfiguration.Notification, c.TableName, changes.DataWorkspaceID) != null).ToList();
      bMatchesFound = matches.Count > 0;
      return new JTXChangeRuleMatchSet { JobID = changes.JobID, Matches = matches };
    }

    public void Notify(IJTXChangeRuleMatchSet pMatches)
    {
      var matches = (JTXChangeRuleMatchSet)pMatches;
      using (m_database.Db.Batch())
      {
        // This stub only records each match as a JTX_NOTIFICATIONS row; no notification is sent to
        // anyone, unlike Workflow Manager, which sends the notifications of the matched rules.
        foreach (JTXTransaction t in matches.Matches)
          m_database.Db.Insert("JTX_NOTIFICATIONS", "JOB_ID", matches.JobID, "TABLENAME", t.TableName, "GFID", t.GFID,
            "TRANS_TYPE", t.TransactionType, "NOTIFY_DATE", DateTime.UtcNow, "SENT_BY", JobDb.CurrentUser);
      }
    }
  }
}
