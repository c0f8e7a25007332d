// Stand-in for the job-tracking library's jobs: a job is a JTX_JOBS row with its history (comments are
// history records too), holds, attachments, map document, extended properties and a linear workflow
// (the steps of its job type in STEP_ORDER, with the job's current step in CURRENT_STEP).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTX
{
  internal class JTXJobManager : IJTXJobManager, IJTXJobManager2
  {
    readonly JTXDatabase m_database;

    public JTXJobManager(JTXDatabase database)
    {
      m_database = database;
    }

    public IJTXJob GetJob(int jobID)
    {
      DataRow r = m_database.Db.Find("JTX_JOBS", "JOB_ID", jobID);
      if (r == null)
        throw new ArgumentException("No job with ID " + jobID);
      return new JTXJob(m_database, r);
    }

    public IJTXJobSet ExecuteQuery(IJTXJobQuery pQuery)
    {
      return new JobList(JobDb.Select(m_database.Db.Table("JTX_JOBS"), pQuery.WhereClause, "JOB_ID").Select(r => new JTXJob(m_database, r)));
    }

    /// <summary>Adds a job of a job type: created now by the current user, unassigned, at the
    /// type's first step, with one empty record in each of the type's extended-property tables.</summary>
    internal JTXJob CreateJob(int jobTypeID, string name)
    {
      JobDb db = m_database.Db;
      if (db.Find("JTX_JOB_TYPES", "OBJECTID", jobTypeID) == null)
        throw new ArgumentException("No job type with ID " + jobTypeID);
      int firstStep = JTXJob.Steps(db, jobTypeID).Select(s => (int)s["OBJECTID"]).FirstOrDefault();
      using (db.Batch())
      {
        DataRow r = db.Insert("JTX_JOBS", "JOB_NAME", name, "JOB_TYPE_ID", jobTypeID, "CREATED_DATE", DateTime.UtcNow,
          "CREATED_BY", JobDb.CurrentUser, "JOB_OWNER", JobDb.CurrentUser, "ASSIGNED_TYPE", jtxAssignmentType.jtxAssignmentTypeUnassigned,
          "ASSIGNED_TO", "", "STAGE", jtxJobStage.jtxJobStageCreated, "CURRENT_STEP", firstStep);
        foreach (DataRow aux in db.Rows("JTX_AUX_TABLES", "JOB_TYPE_ID", jobTypeID))
          db.Insert(JobDb.Str(aux["TABLE_NAME"]), "JOB_ID", r["JOB_ID"]);
        return new JTXJob(m_database, r);
      }
    }
  }

  internal class JTXJob : JobRecord, IJTXJob2, IJTXJob3, IJTXJob5, IJTXJob7, IJTXJobHolds, IJTXJobAttachments,
    IJTXAuxProperties, IJTXWorkflowConfiguration, IJTXWorkflowExecution
  {
    readonly JTXDatabase m_database;

    public JTXJob(JTXDatabase database, DataRow row) : base(database.Db, row)
    {
      m_database = database;
    }

    public int ID { get { return Key; } }
    public string Name { get { return S("JOB_NAME"); } set { Set("JOB_NAME", value); } }
    public string Description { get { return S("DESCRIPTION"); } set { Set("DESCRIPTION", value); } }
    public string Notes { get { return S("NOTES"); } set { Set("NOTES", value); } }
    public string AssignedTo { get { return S("ASSIGNED_TO"); } set { Set("ASSIGNED_TO", value); } }
    public jtxAssignmentType AssignedType { get { return (jtxAssignmentType)I("ASSIGNED_TYPE"); } set { Set("ASSIGNED_TYPE", value); } }
    public string OwnedBy { get { return S("JOB_OWNER"); } set { Set("JOB_OWNER", value); } }
    public DateTime StartDate { get { return D("START_DATE"); } set { Set("START_DATE", value); } }
    public DateTime DueDate { get { return D("DUE_DATE"); } set { Set("DUE_DATE", value); } }
    public DateTime StartedDate { get { return D("STARTED_DATE"); } }
    public DateTime EndDate { get { return D("END_DATE"); } }
    public jtxJobStage Stage { get { return (jtxJobStage)I("STAGE"); } }
    public string VersionName { get { return S("VERSION_NAME"); } set { Set("VERSION_NAME", value); } }
    public string ParentVersion { get { return S("PARENT_VERSION"); } set { Set("PARENT_VERSION", value); } }
    public string UnavailableBy { get { return S("UNAVAILABLE_BY"); } }
    public string MXDName { get { return "Job_" + ID; } }

    public IJTXJobType JobType
    {
      get { return new JTXJobType(Db, Db.Find("JTX_JOB_TYPES", "OBJECTID", I("JOB_TYPE_ID"))); }
    }

    /// <summary>The priority whose VALUE the job's PRIORITY holds.</summary>
    public IJTXPriority Priority
    {
      get { return Named("JTX_PRIORITIES", "VALUE", Get("PRIORITY")); }
      set { Set("PRIORITY", value == null ? (object)null : value.Value); }
    }

    /// <summary>The status whose OBJECTID the job's STATUS holds.</summary>
    public IJTXStatus Status
    {
      get { return Named("JTX_STATUSES", "OBJECTID", Get("STATUS")); }
    }

    JTXNamed Named(string table, string column, object value)
    {
      DataRow r = value == DBNull.Value ? null : Db.Find(table, column, value);
      return r == null ? null : new JTXNamed(Db, r);
    }

    #region Data workspace, version, geometry and map document
    public IJTXDataWorkspaceName ActiveDatabase
    {
      get
      {
        DataRow r = Db.Find("JTX_DATA_WORKSPACES", "DATABASE_ID", S("DATA_WORKSPACE_ID"));
        return r == null ? null : new JTXDataWorkspaceName(r);
      }
      set { Set("DATA_WORKSPACE_ID", value == null ? null : value.DatabaseID); }
    }

    /// <summary>Whether the job's version is in its data workspace.</summary>
    public bool VersionExists()
    {
      var dw = (JTXDataWorkspaceName)ActiveDatabase;
      if (dw == null || VersionName == "")
        return false;
      string path = dw.FilePath;
      return File.Exists(path) && ESRI.ArcGIS.Geodatabase.GdbStore.Open(path).VersionExists(VersionName);
    }

    public IPolygon AOIExtent
    {
      get { return Geometry("AOI") as IPolygon; }
    }

    /// <summary>The job's location of interest, or its area of interest when it has none.</summary>
    public IGeometry LOIExtent
    {
      get { return Geometry("LOI") ?? Geometry("AOI"); }
    }

    IGeometry Geometry(string column)
    {
      return GeometryWkt.FromWkt(S(column), JobDb.SpatialReference(Get("SPATIAL_REFERENCE")));
    }

    public void StoreMXD(string mxdPath)
    {
      Set("MXD", File.ReadAllBytes(mxdPath));
      Store();
    }

    /// <summary>Writes the stored map document to the path; with none stored, writes nothing.</summary>
    public void RetrieveMXD(string mxdPath)
    {
      byte[] bytes = Get("MXD") as byte[];
      if (bytes != null)
        File.WriteAllBytes(mxdPath, bytes);
    }
    #endregion

    #region History, comments, attachments, holds
    public IJTXActivityRecordSet Activities
    {
      get { return new ActivityRecordSet(Db.Rows("JTX_ACTIVITY", "JOB_ID", ID).OrderBy(r => JobDb.Date(r["ACTIVITY_DATE"])).Select(r => new JTXActivityRecord(Db, r))); }
    }

    /// <summary>Adds a history record with the activity type's message; [NAME] in it is replaced by
    /// the override of that name, else by the job's column of that name; [USER] by the current user.</summary>
    public void LogJobAction(IJTXActivityType pActType, IPropertySet pOverrides, string comment)
    {
      var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      foreach (DataColumn c in Row.Table.Columns)
        if (c.DataType != typeof(byte[]))
          values[c.ColumnName] = JobDb.Str(Get(c.ColumnName));
      values["USER"] = JobDb.CurrentUser;
      if (pOverrides != null)
      {
        object names, vals;
        pOverrides.GetAllProperties(out names, out vals);
        Array keys = (Array)names, items = (Array)vals;
        for (int i = 0; i < keys.Length; i++)
          values[Convert.ToString(keys.GetValue(i)).Trim('[', ']')] = Convert.ToString(items.GetValue(i));
      }
      string message = pActType.Message;
      foreach (var v in values)
        message = Regex.Replace(message, Regex.Escape("[" + v.Key + "]"), v.Value.Replace("$", "$$"), RegexOptions.IgnoreCase);
      if (!string.IsNullOrEmpty(comment))
        message = message == "" ? comment : message + ": " + comment;
      Db.Insert("JTX_ACTIVITY", "JOB_ID", ID, "ACTIVITY_TYPE_ID", pActType.ID, "USER_NAME", JobDb.CurrentUser,
        "ACTIVITY_DATE", DateTime.UtcNow, "MESSAGE", message, "COMMENTS", comment);
    }

    void LogAction(string activityType, string comment)
    {
      IJTXActivityType type = m_database.ConfigurationManager.GetActivityType(activityType);
      if (type != null)
        LogJobAction(type, null, comment);
    }

    public IJTXAttachmentSet Attachments
    {
      get { return new AttachmentSet(Db.Rows("JTX_ATTACHMENTS", "JOB_ID", ID).Select(r => new JTXAttachment(Db, r))); }
    }

    /// <summary>Attaches a linked file, a URL, or a file whose bytes go into the database.</summary>
    public IJTXAttachment AddAttachment(string fileReference, jtxFileStorageType storageType)
    {
      bool inDB = storageType == jtxFileStorageType.jtxStoreInDB;
      DataRow r = Db.Insert("JTX_ATTACHMENTS", "JOB_ID", ID, "STORAGE_TYPE", storageType,
        "FILE_REFERENCE", inDB ? Path.GetFileName(fileReference) : fileReference, "CONTENT", inDB ? File.ReadAllBytes(fileReference) : null);
      return new JTXAttachment(Db, r);
    }

    public void DeleteAttachment(int attachmentID)
    {
      Db.Delete(Db.Rows("JTX_ATTACHMENTS", "JOB_ID", ID).Where(r => JobDb.Int(r["OBJECTID"]) == attachmentID));
    }

    /// <summary>The holds not yet released.</summary>
    public IJTXJobHoldSet Holds
    {
      get { return new HoldSet(Db.Rows("JTX_HOLDS", "JOB_ID", ID).Where(r => r["RELEASED_DATE"] == DBNull.Value).Select(r => (object)r[0])); }
    }
    #endregion

    #region Extended properties
    public Array ContainerNames
    {
      get { return Db.Rows("JTX_AUX_TABLES", "JOB_TYPE_ID", I("JOB_TYPE_ID")).Select(r => JobDb.Str(r["TABLE_NAME"])).ToArray(); }
    }

    public IJTXAuxRecordContainer GetRecordContainer(string Name)
    {
      DataRow r = Db.Rows("JTX_AUX_TABLES", "JOB_TYPE_ID", I("JOB_TYPE_ID")).FirstOrDefault(t => JobDb.Same(t["TABLE_NAME"], Name));
      if (r == null)
        throw new ArgumentException("Job type has no extended-property table " + Name);
      return new JTXAuxRecordContainer(Db, r, ID);
    }
    #endregion

    #region Workflow
    internal static IEnumerable<DataRow> Steps(JobDb db, int jobTypeID)
    {
      return db.Rows("JTX_STEPS", "JOB_TYPE_ID", jobTypeID).OrderBy(s => JobDb.Int(s["STEP_ORDER"]));
    }

    IEnumerable<DataRow> StepRows
    {
      get { return Steps(Db, I("JOB_TYPE_ID")); }
    }

    public int[] GetAllSteps()
    {
      return StepRows.Select(s => (int)s["OBJECTID"]).ToArray();
    }

    public IJTXStep GetStep(int stepID)
    {
      DataRow r = StepRows.FirstOrDefault(s => (int)s["OBJECTID"] == stepID);
      if (r == null)
        throw new ArgumentException("The job's workflow has no step " + stepID);
      return new JTXStep(Db, r);
    }

    public int[] GetCurrentSteps()
    {
      int step = I("CURRENT_STEP");
      return step > 0 && Stage != jtxJobStage.jtxJobStageClosed ? new[] { step } : new int[0];
    }

    void CheckCurrent(int stepID)
    {
      if (!GetCurrentSteps().Contains(stepID))
        throw new InvalidOperationException("Step " + stepID + " is not a current step of job " + ID);
    }

    /// <summary>Moves a job not yet started to working, started now; false when it was started.</summary>
    bool Start()
    {
      if (Stage != jtxJobStage.jtxJobStageCreated)
        return false;
      Set("STAGE", jtxJobStage.jtxJobStageWorking);
      Set("STARTED_DATE", DateTime.UtcNow);
      return true;
    }

    /// <summary>Starts the job when it was not started, and records the run in the history.</summary>
    public void RunStep(int stepID)
    {
      // This stub runs nothing for the step: it only moves a job that was not started to working
      // and adds a history record, whereas Workflow Manager executes the step's configured program
      // or tool.
      CheckCurrent(stepID);
      if (Start())
        Store();
      LogAction("ExecuteStep", ((IJTXStepType)GetStep(stepID)).Name);
    }

    /// <summary>Moves the job to the step after this one; after the last step the job is closed.</summary>
    public void MarkStepAsDone(int stepID)
    {
      CheckCurrent(stepID);
      int[] steps = GetAllSteps();
      int next = Array.IndexOf(steps, stepID) + 1;
      LogAction("CompleteStep", ((IJTXStepType)GetStep(stepID)).Name);
      Start();
      if (next < steps.Length)
        Set("CURRENT_STEP", steps[next]);
      else
      {
        Set("CURRENT_STEP", 0);
        Set("STAGE", jtxJobStage.jtxJobStageClosed);
        Set("END_DATE", DateTime.UtcNow);
      }
      Store();
      if (next >= steps.Length)
        LogAction("CloseJob", "");
    }
    #endregion
  }

  internal class JTXStep : JobRecord, IJTXStep, IJTXStepType, IJTXStepType2, IJTXJobStep
  {
    public JTXStep(JobDb db, DataRow row) : base(db, row) { }

    public string Name { get { return S("NAME"); } }
    public jtxStepDescriptionType StepDescriptionType { get { return (jtxStepDescriptionType)I("DESCRIPTION_TYPE"); } }

    public string StepDescriptionHTML
    {
      get { return StepDescriptionType == jtxStepDescriptionType.jtxStepDescriptionTypeHTMLContent ? S("DESCRIPTION") : ""; }
    }

    public string StepDescriptionLink
    {
      get { return StepDescriptionType == jtxStepDescriptionType.jtxStepDescriptionTypeURLContent ? S("DESCRIPTION") : ""; }
    }
  }

  internal class JTXActivityRecord : JobRecord, IJTXActivityRecord
  {
    public JTXActivityRecord(JobDb db, DataRow row) : base(db, row) { }

    public int ActivityTypeID { get { return I("ACTIVITY_TYPE_ID"); } }
    public DateTime Date { get { return D("ACTIVITY_DATE"); } }
    public string Message { get { return S("MESSAGE"); } }
    public string User { get { return S("USER_NAME"); } }
  }

  internal class JTXAttachment : JobRecord, IJTXAttachment
  {
    public JTXAttachment(JobDb db, DataRow row) : base(db, row) { }

    public int ID { get { return Key; } }
    public string FileReference { get { return S("FILE_REFERENCE"); } }
    public jtxFileStorageType StorageType { get { return (jtxFileStorageType)I("STORAGE_TYPE"); } }

    /// <summary>Writes the bytes of a file stored in the database to path.</summary>
    public void RetrieveFile(string path)
    {
      byte[] content = Get("CONTENT") as byte[];
      if (content == null)
        throw new InvalidOperationException("Attachment " + ID + " is not stored in the database");
      File.WriteAllBytes(path, content);
    }
  }

  internal class JobList : JobSet<IJTXJob>, IJTXJobSet
  {
    public JobList(IEnumerable<IJTXJob> items) : base(items) { }
  }

  internal class ActivityRecordSet : JobSet<IJTXActivityRecord>, IJTXActivityRecordSet
  {
    public ActivityRecordSet(IEnumerable<IJTXActivityRecord> items) : base(items) { }
  }

  internal class AttachmentSet : JobSet<IJTXAttachment>, IJTXAttachmentSet
  {
    public AttachmentSet(IEnumerable<IJTXAttachment> items) : base(items) { }
  }

  internal class HoldSet : JobSet<object>, IJTXJobHoldSet
  {
    public HoldSet(IEnumerable<object> items) : base(items) { }
  }
}
