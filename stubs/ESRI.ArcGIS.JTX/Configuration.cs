// Stand-in for the job-tracking library's configuration manager: users, groups and privileges,
// priorities, statuses, activity types, job types, properties, job queries, registered layers and
// task-assistant workflows, each read from its job-database table.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.JTX
{
  internal class JTXConfiguration : IJTXConfiguration, IJTXConfiguration2, IJTXConfigurationEdit2, IJTXConfigurationProperties, IJTXLocalSettings
  {
    internal const string Transactions = "TRANSACTIONS";
    internal const string Notification = "NOTIFICATION";
    readonly JobDb m_db;

    public JTXConfiguration(JobDb db)
    {
      m_db = db;
    }

    public IJTXUserSet Users
    {
      get { return new UserSet(m_db.Rows("JTX_USERS").Select(r => new JTXUser(m_db, r))); }
    }

    public IJTXUserGroupSet UserGroups
    {
      get { return new GroupSet(m_db.Rows("JTX_GROUPS").Select(r => new JTXUserGroup(m_db, r))); }
    }

    public IJTXPrioritySet Priorities
    {
      get { return new PrioritySet(m_db.Rows("JTX_PRIORITIES").Select(r => new JTXNamed(m_db, r))); }
    }

    public IJTXActivityTypeSet ActivityTypes
    {
      get { return new ActivityTypeSet(m_db.Rows("JTX_ACTIVITY_TYPES").Select(r => new JTXNamed(m_db, r))); }
    }

    public IJTXUser GetUser(string UserName)
    {
      DataRow r = m_db.Find("JTX_USERS", "USER_NAME", UserName);
      return r == null ? null : new JTXUser(m_db, r);
    }

    public IJTXUserGroup GetUserGroup(string GroupName)
    {
      DataRow r = m_db.Find("JTX_GROUPS", "NAME", GroupName);
      return r == null ? null : new JTXUserGroup(m_db, r);
    }

    public IJTXActivityType GetActivityType(string Name)
    {
      DataRow r = m_db.Find("JTX_ACTIVITY_TYPES", "NAME", Name);
      return r == null ? null : new JTXNamed(m_db, r);
    }

    public IJTXTaskAssistantWorkflowRecord GetTaskAssistantWorkflowRecord(string Name)
    {
      DataRow r = m_db.Find("JTX_TA_WORKFLOWS", "NAME", Name);
      return r == null ? null : new JTXNamed(m_db, r);
    }

    public IJTXJobQueryContainer GetPublicQueryContainer()
    {
      return RootContainer(null);
    }

    public IJTXJobQueryContainer GetUserQueryContainer(string UserName)
    {
      return RootContainer(UserName);
    }

    /// <summary>The root container of the public or a user's queries; a new, unnamed and not yet
    /// stored one when the database has none.</summary>
    JTXQueryContainer RootContainer(string user)
    {
      DataRow r = m_db.Rows("JTX_QUERY_CONTAINERS", "PARENT_ID", 0).FirstOrDefault(c => JobDb.Same(c["USER_NAME"], user));
      if (r == null)
      {
        r = m_db.Table("JTX_QUERY_CONTAINERS").NewRow();
        r["PARENT_ID"] = 0;
        r["USER_NAME"] = (object)user ?? DBNull.Value;
        r["NAME"] = "";
      }
      return new JTXQueryContainer(m_db, r);
    }

    public bool PropertyExists(string Name)
    {
      return m_db.Find("JTX_PROPERTIES", "NAME", Name) != null;
    }

    public string GetProperty(string Name)
    {
      DataRow r = m_db.Find("JTX_PROPERTIES", "NAME", Name);
      if (r == null)
        throw new ArgumentException("No such configuration property: " + Name);
      return JobDb.Str(r["VALUE"]);
    }

    /// <summary>The folder for job map documents on this machine: JTX_JOBS_FOLDER, or JobTracking/Jobs
    /// under the temporary folder. It is made when missing.</summary>
    public string JobsPath
    {
      get
      {
        string folder = Environment.GetEnvironmentVariable("JTX_JOBS_FOLDER");
        if (string.IsNullOrEmpty(folder))
          folder = Path.Combine(Path.GetTempPath(), "JobTracking", "Jobs");
        Directory.CreateDirectory(folder);
        return folder;
      }
    }

    #region Registered layers
    public IJTXRegisteredLayerInfoSet RegisteredLayerInfos
    {
      get { return new LayerInfoSet(LayerInfos(Transactions)); }
    }

    internal IEnumerable<JTXRegisteredLayer> LayerInfos(string purpose)
    {
      return m_db.Rows("JTX_REGISTERED_LAYERS", "PURPOSE", purpose).Select(r => new JTXRegisteredLayer(m_db, r));
    }

    /// <summary>The registration that covers a dataset name: by its full name, or by its last part
    /// for a registration used for all data workspaces.</summary>
    internal JTXRegisteredLayer FindLayer(string purpose, string name, string dataWorkspaceID)
    {
      string shortName = name.Substring(name.LastIndexOf('.') + 1);
      return LayerInfos(purpose).FirstOrDefault(l => string.Equals(l.LongName, name, StringComparison.OrdinalIgnoreCase)
          && (dataWorkspaceID == null || l.UseForAllDataWorkspaces || string.Equals(Convert.ToString(l.DataWorkspaceID), dataWorkspaceID, StringComparison.OrdinalIgnoreCase)))
        ?? LayerInfos(purpose).FirstOrDefault(l => l.UseForAllDataWorkspaces && string.Equals(l.ShortName, shortName, StringComparison.OrdinalIgnoreCase));
    }

    public bool IsLayerRegistered(string LayerName)
    {
      return FindLayer(Transactions, LayerName, null) != null;
    }

    public string GetGFIDColumn(string LayerName)
    {
      JTXRegisteredLayer l = FindLayer(Transactions, LayerName, null);
      if (l == null)
        throw new ArgumentException("Layer not registered: " + LayerName);
      return l.GFIDColumn;
    }

    public IJTXRegisteredLayerInfo2 RegisterLayerForTransactions2(IObjectClass pClass, string GFIDColumn, string dataWorkspaceID, bool useForAllDataWorkspaces, bool b1, bool b2)
    {
      return Register(Transactions, pClass, GFIDColumn, dataWorkspaceID, useForAllDataWorkspaces);
    }

    public void UnRegisterLayerForTransactions2(IJTXRegisteredLayerInfo2 pLayerInfo)
    {
      ((JTXRegisteredLayer)pLayerInfo).Delete();
    }

    internal JTXRegisteredLayer Register(string purpose, IObjectClass pClass, string gfidColumn, string dataWorkspaceID, bool useForAll)
    {
      string name = ((IDataset)pClass).Name;
      if (pClass.Fields.FindField(gfidColumn) < 0)
        throw new ArgumentException("No field " + gfidColumn + " in " + name);
      DataRow r = m_db.Insert("JTX_REGISTERED_LAYERS", "PURPOSE", purpose, "LONG_NAME", name,
        "SHORT_NAME", name.Substring(name.LastIndexOf('.') + 1), "GFID_COLUMN", gfidColumn,
        "DATA_WORKSPACE_ID", dataWorkspaceID, "USE_FOR_ALL", useForAll);
      return new JTXRegisteredLayer(m_db, r);
    }
    #endregion
  }

  internal class JTXUser : JobRecord, IJTXUser
  {
    public JTXUser(JobDb db, DataRow row) : base(db, row) { }

    public string UserName { get { return S("USER_NAME"); } }
    public string FullName { get { return S("FULL_NAME"); } }

    /// <summary>The privileges of every group the user belongs to.</summary>
    public string[] Privileges
    {
      get
      {
        var groups = Db.Rows("JTX_GROUP_MEMBERS", "USER_NAME", UserName).Select(m => JobDb.Str(m["GROUP_NAME"])).ToList();
        return Db.Rows("JTX_GROUP_PRIVILEGES").Where(p => groups.Contains(JobDb.Str(p["GROUP_NAME"]), StringComparer.OrdinalIgnoreCase))
          .Select(p => JobDb.Str(p["PRIVILEGE"])).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
      }
    }

    public bool HasNamedPrivilege(string privilegeName)
    {
      return Privileges.Contains(privilegeName, StringComparer.OrdinalIgnoreCase);
    }
  }

  internal class JTXUserGroup : JobRecord, IJTXUserGroup
  {
    public JTXUserGroup(JobDb db, DataRow row) : base(db, row) { }

    public string Name { get { return S("NAME"); } }

    public IJTXUserSet Users
    {
      get
      {
        var names = Db.Rows("JTX_GROUP_MEMBERS", "GROUP_NAME", Name).Select(m => JobDb.Str(m["USER_NAME"])).ToList();
        return new UserSet(Db.Rows("JTX_USERS").Where(u => names.Contains(JobDb.Str(u["USER_NAME"]), StringComparer.OrdinalIgnoreCase))
          .Select(u => new JTXUser(Db, u)));
      }
    }
  }

  /// <summary>A named configuration row: priority, status, activity type or task-assistant workflow.</summary>
  internal class JTXNamed : JobRecord, IJTXPriority, IJTXStatus, IJTXActivityType, IJTXTaskAssistantWorkflowRecord
  {
    public JTXNamed(JobDb db, DataRow row) : base(db, row) { }

    public int ID { get { return Key; } }
    public string Name { get { return S("NAME"); } }
    public int Value { get { return I("VALUE"); } }
    public string Message { get { return S("MESSAGE"); } }
    public string WorkflowXML { get { return S("WORKFLOW_XML"); } }
    public string StyleXML { get { return S("STYLE_XML"); } }
  }

  internal class JTXJobType : JobRecord, IJTXJobType, IJTXJobType2
  {
    public JTXJobType(JobDb db, DataRow row) : base(db, row) { }

    public string Name { get { return S("NAME"); } }
    public bool CanDataWorkspaceChange { get { return B("CAN_DATA_WORKSPACE_CHANGE"); } }

    /// <summary>Writes the job type's template map document to a temporary file and returns its path.</summary>
    public string RetrieveTemplateJobMapDoc()
    {
      byte[] bytes = Get("TEMPLATE_MXD") as byte[];
      if (bytes == null)
        throw new InvalidOperationException("Job type " + Name + " has no template map document");
      string folder = Path.Combine(Path.GetTempPath(), "JobTracking", "Templates", Key.ToString());
      Directory.CreateDirectory(folder);
      string path = Path.Combine(folder, S("TEMPLATE_NAME"));
      File.WriteAllBytes(path, bytes);
      return path;
    }
  }

  internal class JTXQueryContainer : JobRecord, IJTXJobQueryContainer
  {
    public JTXQueryContainer(JobDb db, DataRow row) : base(db, row) { }

    public string Name
    {
      get { return S("NAME"); }
      set { Set("NAME", value); }
    }

    public IJTXJobQueryContainerSet SubContainers
    {
      get { return new ContainerSet(Row.RowState == DataRowState.Detached ? new JTXQueryContainer[0] : Db.Rows("JTX_QUERY_CONTAINERS", "PARENT_ID", Key).Select(r => new JTXQueryContainer(Db, r))); }
    }

    public IJTXJobQuerySet Queries
    {
      get { return new QuerySet(Row.RowState == DataRowState.Detached ? new JTXJobQuery[0] : Db.Rows("JTX_QUERIES", "CONTAINER_ID", Key).Select(r => new JTXJobQuery(Db, r))); }
    }

    public override void Store()
    {
      if (Row.RowState == DataRowState.Detached)
      {
        lock (Db.Store)
        {
          Row[0] = Db.NextKey("JTX_QUERY_CONTAINERS");
          Row.Table.Rows.Add(Row);
        }
      }
      base.Store();
    }
  }

  internal class JTXJobQuery : JobRecord, IJTXJobQuery
  {
    public JTXJobQuery(JobDb db, DataRow row) : base(db, row) { }

    public string Name { get { return S("NAME"); } }
    public string WhereClause { get { return S("WHERE_CLAUSE"); } }
  }

  internal class JTXRegisteredLayer : JobRecord, IJTXRegisteredLayerInfo, IJTXRegisteredLayerInfo2, IJTXRegisteredLayerEdit
  {
    public JTXRegisteredLayer(JobDb db, DataRow row) : base(db, row) { }

    public string LongName { get { return S("LONG_NAME"); } }
    public string ShortName { get { return S("SHORT_NAME"); } }
    public object DataWorkspaceID { get { return S("DATA_WORKSPACE_ID"); } }

    public string GFIDColumn
    {
      get { return S("GFID_COLUMN"); }
      set { Set("GFID_COLUMN", value); }
    }

    public bool UseForAllDataWorkspaces
    {
      get { return B("USE_FOR_ALL"); }
      set { Set("USE_FOR_ALL", value); }
    }
  }

  internal class UserSet : JobSet<IJTXUser>, IJTXUserSet
  {
    public UserSet(IEnumerable<IJTXUser> items) : base(items) { }
  }

  internal class GroupSet : JobSet<IJTXUserGroup>, IJTXUserGroupSet
  {
    public GroupSet(IEnumerable<IJTXUserGroup> items) : base(items) { }
  }

  internal class PrioritySet : JobSet<IJTXPriority>, IJTXPrioritySet
  {
    public PrioritySet(IEnumerable<IJTXPriority> items) : base(items) { }
  }

  internal class ActivityTypeSet : JobSet<IJTXActivityType>, IJTXActivityTypeSet
  {
    public ActivityTypeSet(IEnumerable<IJTXActivityType> items) : base(items) { }
  }

  internal class ContainerSet : JobSet<IJTXJobQueryContainer>, IJTXJobQueryContainerSet
  {
    public ContainerSet(IEnumerable<IJTXJobQueryContainer> items) : base(items) { }
  }

  internal class QuerySet : JobSet<IJTXJobQuery>, IJTXJobQuerySet
  {
    public QuerySet(IEnumerable<IJTXJobQuery> items) : base(items) { }
  }

  internal class LayerInfoSet : JobSet<IJTXRegisteredLayerInfo>, IJTXRegisteredLayerInfoSet
  {
    public LayerInfoSet(IEnumerable<IJTXRegisteredLayerInfo> items) : base(items) { }
  }
}
