// Stand-in for the job-tracking library's database objects: the job database (one geodatabase
// workspace file), its data workspaces (JTX_DATA_WORKSPACES: ID, name, connection properties) and the
// database manager the map host creates by ProgID.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTX
{
  public class JTXDatabase : IJTXDatabase, IJTXDatabase2, IJTXDatabaseShutdown
  {
    internal readonly JobDb Db;
    internal readonly JTXConfiguration Configuration;
    readonly JTXTransactionManager m_transactions;
    IWorkspace m_workspace;

    /// <summary>Opens the job database file at path.</summary>
    public JTXDatabase(string path)
    {
      Db = new JobDb(path);
      Configuration = new JTXConfiguration(Db);
      m_transactions = new JTXTransactionManager(this);
    }

    public IJTXConfiguration ConfigurationManager
    {
      get { return Configuration; }
    }

    public IJTXJobManager JobManager
    {
      get { return new JTXJobManager(this); }
    }

    public IJTXTransactionManager TransactionManager
    {
      get { return m_transactions; }
    }

    public IJTXSpatialNotificationManager SpatialNotificationManager
    {
      get { return new JTXSpatialNotificationManager(this); }
    }

    /// <summary>The job database's own workspace, opened as any geodatabase workspace file is.</summary>
    public IWorkspace JTXWorkspace
    {
      get
      {
        if (m_workspace == null)
          m_workspace = new SdeWorkspaceFactoryClass().Open(JobDb.DatabaseProps(Db.FilePath), 0);
        return m_workspace;
      }
    }

    /// <summary>A file database has no owners or database names, so a name is already qualified.</summary>
    public string QualifyDatasetName(string Name)
    {
      return Name;
    }

    /// <summary>Appends a line to the log file beside the database (its path plus ".log").</summary>
    public void LogMessage(int lType, int lLevel, string message)
    {
      lock (Db.Store)
        File.AppendAllText(Db.FilePath + ".log", string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}{4}", DateTime.Now, lType, lLevel, message, Environment.NewLine));
    }

    public bool SupportsMultipleDatabases
    {
      get { return Db.Store.GetTable(GdbStore.DefaultVersion, "JTX_DATA_WORKSPACES") != null; }
    }

    public IJTXDataWorkspaceNameSet GetDataWorkspaceNames(object filter)
    {
      return new DataWorkspaceNameSet(Db.Rows("JTX_DATA_WORKSPACES").Select(r => new JTXDataWorkspaceName(r)));
    }

    /// <summary>Opens a data workspace at a version (null: the one in its connection properties).</summary>
    public IWorkspace GetDataWorkspace(string dataWorkspaceID, string versionName)
    {
      DataRow r = Db.Find("JTX_DATA_WORKSPACES", "DATABASE_ID", dataWorkspaceID);
      if (r == null)
        throw new ArgumentException("No data workspace with ID " + dataWorkspaceID);
      IPropertySet props = JobDb.ParseProperties(JobDb.Str(r["PROPERTIES"]));
      if (!string.IsNullOrEmpty(versionName))
        props.SetProperty("VERSION", versionName);
      return new SdeWorkspaceFactoryClass().Open(props, 0);
    }

    public void Shutdown()
    {
      m_workspace = null;
      m_transactions.EndCurrentSession();
    }
  }

  internal class JTXDataWorkspaceName : IJTXDataWorkspaceName
  {
    readonly DataRow m_row;

    public JTXDataWorkspaceName(DataRow row)
    {
      m_row = row;
    }

    public string DatabaseID { get { return JobDb.Str(m_row["DATABASE_ID"]); } }
    public string Name { get { return JobDb.Str(m_row["NAME"]); } }

    IPropertySet Properties
    {
      get { return JobDb.ParseProperties(JobDb.Str(m_row["PROPERTIES"])); }
    }

    /// <summary>The version the data workspace connects to.</summary>
    public string Version
    {
      get { return JobDb.PropertyValue(Properties, "VERSION") ?? GdbStore.DefaultVersion; }
    }

    internal string FilePath
    {
      get { return JobDb.PropertyValue(Properties, "DATABASE"); }
    }
  }

  internal class DataWorkspaceNameSet : JobSet<IJTXDataWorkspaceName>, IJTXDataWorkspaceNameSet
  {
    public DataWorkspaceNameSet(IEnumerable<IJTXDataWorkspaceName> items) : base(items) { }
  }

  [System.Runtime.InteropServices.ProgId("esriJTX.JTXDatabaseManager")]
  public class JTXDatabaseManagerClass : IJTXDatabaseManager
  {
    /// <summary>The database of the active connection (see JTXDatabaseConnectionManager).</summary>
    public IJTXDatabase GetActiveDatabase(bool bPrompt)
    {
      string name = new JTXDatabaseConnectionManagerClass().ActiveDatabaseName;
      if (name == "")
        throw new InvalidOperationException("No active job database: set " + JTXDatabaseConnectionManager.ActiveDatabaseVariable);
      return GetDatabase(name);
    }

    public IJTXDatabase GetDatabase(string Name)
    {
      return new JTXDatabase(JTXDatabaseConnectionManager.DatabasePath(Name));
    }
  }
}
