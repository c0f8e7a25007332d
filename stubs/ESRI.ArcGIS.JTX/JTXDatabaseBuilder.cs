// Stand-in for the job-tracking library's administration: creates a job database file with its empty
// tables and adds its configuration and jobs, for the tests and the demo data.
using System;
using System.Data;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTX
{
  public class JTXDatabaseBuilder
  {
    readonly JTXDatabase m_database;

    /// <summary>Writes a new, empty job database file and opens it.</summary>
    public static JTXDatabaseBuilder Create(string path)
    {
      JobDb.CreateFile(path);
      return new JTXDatabaseBuilder(path);
    }

    /// <summary>Opens an existing job database file.</summary>
    public JTXDatabaseBuilder(string path)
    {
      m_database = new JTXDatabase(path);
    }

    public JTXDatabase Database
    {
      get { return m_database; }
    }

    JobDb Db
    {
      get { return m_database.Db; }
    }

    /// <summary>Writes a connection file for the database (see JTXDatabaseConnectionManager),
    /// optionally making it the active database.</summary>
    public IJTXDatabaseConnection Connect(string alias, bool makeActive)
    {
      var manager = new JTXDatabaseConnectionManagerClass();
      IJTXDatabaseConnection connection = manager.AddConnection(alias, JobDb.DatabaseProps(Db.FilePath));
      if (makeActive)
        manager.SetActiveDatabase(alias);
      return connection;
    }

    public void AddUser(string userName, string fullName)
    {
      Db.Insert("JTX_USERS", "USER_NAME", userName, "FULL_NAME", fullName);
    }

    public void AddGroup(string name, params string[] privileges)
    {
      using (Db.Batch())
      {
        Db.Insert("JTX_GROUPS", "NAME", name);
        foreach (string p in privileges)
          Db.Insert("JTX_GROUP_PRIVILEGES", "GROUP_NAME", name, "PRIVILEGE", p);
      }
    }

    public void AddGroupMember(string groupName, string userName)
    {
      Db.Insert("JTX_GROUP_MEMBERS", "GROUP_NAME", groupName, "USER_NAME", userName);
    }

    public int AddPriority(string name, int value)
    {
      return Key(Db.Insert("JTX_PRIORITIES", "NAME", name, "VALUE", value));
    }

    public int AddStatus(string name)
    {
      return Key(Db.Insert("JTX_STATUSES", "NAME", name));
    }

    /// <summary>An activity type; its message may hold [COLUMN] (a JTX_JOBS column), [USER] and
    /// override names. Running and finishing steps log "ExecuteStep", "CompleteStep" and "CloseJob"
    /// when the database has activity types of those names.</summary>
    public int AddActivityType(string name, string message)
    {
      return Key(Db.Insert("JTX_ACTIVITY_TYPES", "NAME", name, "MESSAGE", message));
    }

    /// <summary>A job type, with the map document file its jobs start from (or null).</summary>
    public int AddJobType(string name, string templateMapDocument, bool canDataWorkspaceChange)
    {
      return Key(Db.Insert("JTX_JOB_TYPES", "NAME", name, "CAN_DATA_WORKSPACE_CHANGE", canDataWorkspaceChange,
        "TEMPLATE_NAME", templateMapDocument == null ? null : Path.GetFileName(templateMapDocument),
        "TEMPLATE_MXD", templateMapDocument == null ? null : File.ReadAllBytes(templateMapDocument)));
    }

    /// <summary>Appends a step to a job type's workflow.</summary>
    public int AddStep(int jobTypeID, string name, jtxStepDescriptionType descriptionType, string description, string program)
    {
      int order = Db.Rows("JTX_STEPS", "JOB_TYPE_ID", jobTypeID).Select(s => JobDb.Int(s["STEP_ORDER"])).DefaultIfEmpty(0).Max() + 1;
      return Key(Db.Insert("JTX_STEPS", "JOB_TYPE_ID", jobTypeID, "STEP_ORDER", order, "NAME", name, "PROGRAM", program,
        "DESCRIPTION_TYPE", descriptionType, "DESCRIPTION", description));
    }

    /// <summary>Adds an extended-property table (OBJECTID, JOB_ID) to a job type, with an empty
    /// record for each of its jobs.</summary>
    public void AddExtendedPropertyTable(int jobTypeID, string tableName, string alias)
    {
      using (Db.Batch())
      {
        DataTable t = Db.Store.CreateTable(Geodatabase.GdbStore.DefaultVersion, tableName);
        t.Columns.Add("OBJECTID", typeof(int));
        t.Columns.Add("JOB_ID", typeof(int));
        Db.Insert("JTX_AUX_TABLES", "JOB_TYPE_ID", jobTypeID, "TABLE_NAME", tableName, "TABLE_ALIAS", alias);
        foreach (DataRow job in Db.Rows("JTX_JOBS", "JOB_TYPE_ID", jobTypeID).ToList())
          Db.Insert(tableName, "JOB_ID", job["JOB_ID"]);
      }
    }

    /// <summary>Adds a column of the given type to an extended-property table and describes it.</summary>
    public void AddExtendedProperty(string tableName, string fieldName, Type dataType, string alias,
      jtxExtendedPropertiesDisplayType displayType, int displayOrder, bool required, bool userVisible, bool canUpdate,
      string domain = "", string tableListClass = "", string tableListDisplayField = "", string tableListStoreField = "")
    {
      var column = new DataColumn(fieldName, dataType);
      if (dataType == typeof(DateTime))
        column.DateTimeMode = DataSetDateTime.Utc;
      using (Db.Batch())
      {
        Db.Table(tableName).Columns.Add(column);
        Db.Insert("JTX_AUX_FIELDS", "TABLE_NAME", tableName, "FIELD_NAME", fieldName, "ALIAS", alias, "DISPLAY_TYPE", displayType,
          "DISPLAY_ORDER", displayOrder, "REQUIRED", required, "USER_VISIBLE", userVisible, "CAN_UPDATE", canUpdate, "DOMAIN", domain,
          "TABLE_LIST_CLASS", tableListClass, "TABLE_LIST_DISPLAY", tableListDisplayField, "TABLE_LIST_STORE", tableListStoreField);
      }
    }

    /// <summary>A query container under another (0: a root; userName null: public).</summary>
    public int AddQueryContainer(string name, int parentID, string userName)
    {
      return Key(Db.Insert("JTX_QUERY_CONTAINERS", "NAME", name, "PARENT_ID", parentID, "USER_NAME", userName));
    }

    /// <summary>A job query: a where-clause over JTX_JOBS.</summary>
    public int AddQuery(int containerID, string name, string whereClause)
    {
      return Key(Db.Insert("JTX_QUERIES", "CONTAINER_ID", containerID, "NAME", name, "WHERE_CLAUSE", whereClause));
    }

    /// <summary>A data workspace on a geodatabase file, connecting to a version (null: DEFAULT);
    /// returns its ID.</summary>
    public string AddDataWorkspace(string name, string databasePath, string version)
    {
      IPropertySet props = JobDb.DatabaseProps(databasePath);
      if (!string.IsNullOrEmpty(version))
        props.SetProperty("VERSION", version);
      return JobDb.Str(JTXDatabaseConnection.AddDataWorkspace(Db, name, props)["DATABASE_ID"]);
    }

    public void SetProperty(string name, string value)
    {
      DataRow r = Db.Find("JTX_PROPERTIES", "NAME", name);
      if (r == null)
        Db.Insert("JTX_PROPERTIES", "NAME", name, "VALUE", value);
      else
      {
        r["VALUE"] = value;
        Db.Save();
      }
    }

    public void AddTaskAssistantWorkflow(string name, string workflowXml, string styleXml)
    {
      Db.Insert("JTX_TA_WORKFLOWS", "NAME", name, "WORKFLOW_XML", workflowXml, "STYLE_XML", styleXml);
    }

    /// <summary>A new job of a job type (see IJTXJob2 for its other properties).</summary>
    public IJTXJob2 AddJob(int jobTypeID, string name)
    {
      return new JTXJobManager(m_database).CreateJob(jobTypeID, name);
    }

    /// <summary>The job's area (polygon WKT) and location (any WKT, or null) of interest.</summary>
    public void SetJobArea(int jobID, string aoiWkt, string loiWkt, string spatialReference)
    {
      using (Db.Batch())
      {
        SetJob(jobID, "AOI", aoiWkt);
        SetJob(jobID, "LOI", loiWkt);
        SetJob(jobID, "SPATIAL_REFERENCE", spatialReference);
      }
    }

    public void SetJobUnavailable(int jobID, string userName)
    {
      SetJob(jobID, "UNAVAILABLE_BY", userName);
    }

    public void AddHold(int jobID, string holdType, string comment)
    {
      Db.Insert("JTX_HOLDS", "JOB_ID", jobID, "HOLD_TYPE", holdType, "HELD_BY", JobDb.CurrentUser, "HOLD_DATE", DateTime.UtcNow, "COMMENTS", comment);
    }

    void SetJob(int jobID, string column, object value)
    {
      DataRow r = Db.Find("JTX_JOBS", "JOB_ID", jobID);
      if (r == null)
        throw new ArgumentException("No job with ID " + jobID);
      r[column] = JobDb.ToColumn(r.Table.Columns[column], value);
      Db.Save();
    }

    static int Key(DataRow r)
    {
      return (int)r[0];
    }
  }
}
