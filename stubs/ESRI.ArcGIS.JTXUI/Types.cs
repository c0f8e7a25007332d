// Stand-in for the job UI library's small types: the application object the panels are attached to,
// the job cache of a panel, the values the job-properties grid shows (assignment, extended-property
// record, table-list pair), a read-only converter, and the workflow panel's events.
using System;
using System.ComponentModel;
using System.Globalization;
using ESRI.ArcGIS.JTX;

namespace ESRI.ArcGIS.JTXUI
{
  public interface IJTXApplication
  {
    IJTXDatabase CurrentDatabase { get; }
  }

  /// <summary>The application object of the map host's panels: the job database they work on.</summary>
  public class JTXArcMapApplication : IJTXApplication
  {
    static JTXArcMapApplication s_instance;

    public JTXArcMapApplication(IJTXDatabase pDatabase)
    {
      CurrentDatabase = pDatabase;
    }

    /// <summary>One shared instance per database: a new one when the database differs.</summary>
    public static IJTXApplication GetInstance(IJTXDatabase pDatabase)
    {
      if (s_instance == null || s_instance.CurrentDatabase != pDatabase)
        s_instance = new JTXArcMapApplication(pDatabase);
      return s_instance;
    }

    public IJTXDatabase CurrentDatabase { get; private set; }
  }

  public delegate void JobLoaderCallback(IJTXJob job);

  /// <summary>Holds a panel's job; LoadCachedJob reads the job again from the database and hands it to the loader.</summary>
  public class JobCache
  {
    readonly JobLoaderCallback m_loader;

    public JobCache(JobLoaderCallback loader)
    {
      m_loader = loader;
    }

    public IJTXJob CachedJob { get; set; }

    public bool IsJobCached { get { return CachedJob != null; } }

    public void LoadCachedJob()
    {
      if (CachedJob == null)
        return;
      if (ConfigurationCache.Database != null)
        CachedJob = ConfigurationCache.Database.JobManager.GetJob(CachedJob.ID);
      m_loader(CachedJob);
    }
  }

  /// <summary>A job's assignment as the grid shows it: a user by full name, a group by name.</summary>
  public class AssignmentDisplay
  {
    public AssignmentDisplay(jtxAssignmentType assignmentType, string assignedTo)
    {
      AssignmentType = assignmentType;
      AssignedTo = assignedTo;
    }

    public string AssignedTo { get; private set; }
    public jtxAssignmentType AssignmentType { get; private set; }

    public override string ToString()
    {
      switch (AssignmentType)
      {
        case jtxAssignmentType.jtxAssignmentTypeUser:
          string fullName;
          if (ConfigurationCache.IsInitialized && AssignedTo != null && ConfigurationCache.GetUserList().TryGetValue(AssignedTo, out fullName))
            return fullName;
          return AssignedTo ?? "";
        case jtxAssignmentType.jtxAssignmentTypeGroup:
          return AssignedTo ?? "";
        default:
          return JobAssignmentTree.UnassignedText;
      }
    }
  }

  public class AuxRecordObject
  {
    public AuxRecordObject(IJTXAuxRecord2 auxRecord, string tableAlias, string tableName)
    {
      AuxRecord = auxRecord;
    }

    public IJTXAuxRecord2 AuxRecord { get; private set; }
  }

  /// <summary>A table-list entry: the text shown and the value stored.</summary>
  public class FieldPair
  {
    public FieldPair(object display, object store)
    {
      Display = display;
      Store = store;
    }

    public object Display { get; private set; }
    public object Store { get; private set; }

    public override string ToString()
    {
      return Display == null ? "" : Display.ToString();
    }
  }

  /// <summary>Shows a value as text and takes no typed text back, so only an editor can change it.</summary>
  public class ReadOnlyConverter : TypeConverter
  {
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return false;
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string))
        return value == null || value == DBNull.Value ? "" : value.ToString();
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }

  public class JobUpdatedEventArgs : EventArgs
  {
  }

  public class JobInvalidatedEventArgs : EventArgs
  {
    public JobInvalidatedEventArgs(int jobID)
    {
      InvalidatedJobID = jobID;
    }

    public int InvalidatedJobID { get; private set; }
  }

  public class WorkflowUpdatedEventArgs : EventArgs
  {
    public WorkflowUpdatedEventArgs(IJTXJob job)
    {
      Job = job;
    }

    public IJTXJob Job { get; private set; }
  }

  public delegate void OnJobInvalidatedEventHandler(object sender, JobInvalidatedEventArgs e);

  public delegate void OnJobUpdatedEventHandler(object sender, JobUpdatedEventArgs e);
}
