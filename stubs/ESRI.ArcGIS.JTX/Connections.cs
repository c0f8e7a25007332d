// Stand-in for the job-tracking library's connections: a connection is a file "<alias>.jtc" of
// NAME=VALUE lines (DATABASE = the job database file) in the connection folder, named by the
// JTX_CONNECTION_FOLDER environment variable (default: JobTracking/Connections in the user's
// application-data folder). The active database is the alias held by the JTX_DEFAULT_DATABASE
// environment variable, the name the plug-in's EnvVarDefaultJTXDB resource gives.
using System;
using System.Data;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTX
{
  public class JTXDatabaseConnectionManager : IJTXDatabaseConnectionManager
  {
    public const string ActiveDatabaseVariable = "JTX_DEFAULT_DATABASE";
    public const string ConnectionFolderVariable = "JTX_CONNECTION_FOLDER";
    const string Extension = ".jtc";

    public static string ConnectionFolder
    {
      get
      {
        string folder = Environment.GetEnvironmentVariable(ConnectionFolderVariable);
        if (string.IsNullOrEmpty(folder))
          folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JobTracking", "Connections");
        return folder;
      }
    }

    static string ConnectionFile(string name)
    {
      return Path.Combine(ConnectionFolder, name + Extension);
    }

    internal static IPropertySet ReadConnection(string name)
    {
      string file = ConnectionFile(name);
      if (!File.Exists(file))
        throw new ArgumentException("No job database connection named " + name);
      return JobDb.ParseProperties(File.ReadAllText(file));
    }

    internal static void WriteConnection(string name, IPropertySet props)
    {
      Directory.CreateDirectory(ConnectionFolder);
      File.WriteAllText(ConnectionFile(name), JobDb.FormatProperties(props));
    }

    /// <summary>The job database file of a connection.</summary>
    public static string DatabasePath(string name)
    {
      string path = JobDb.PropertyValue(ReadConnection(name), "DATABASE");
      if (string.IsNullOrEmpty(path))
        throw new InvalidDataException("Connection " + name + " names no DATABASE");
      return path;
    }

    public string[] DatabaseNames
    {
      get
      {
        if (!Directory.Exists(ConnectionFolder))
          return new string[0];
        return Directory.GetFiles(ConnectionFolder, "*" + Extension).Select(Path.GetFileNameWithoutExtension)
          .OrderBy(n => n, StringComparer.OrdinalIgnoreCase).ToArray();
      }
    }

    /// <summary>The alias in JTX_DEFAULT_DATABASE, or "" when it is not set.</summary>
    public string ActiveDatabaseName
    {
      get { return Environment.GetEnvironmentVariable(ActiveDatabaseVariable) ?? ""; }
    }

    public void SetActiveDatabase(string Name)
    {
      ReadConnection(Name);
      Environment.SetEnvironmentVariable(ActiveDatabaseVariable, Name);
    }

    public IPropertySet GetBasicConnectionProps(string Name)
    {
      return ReadConnection(Name);
    }

    public IJTXDatabaseConnection GetConnection(string Name)
    {
      return new JTXDatabaseConnection(Name, ReadConnection(Name));
    }

    public IJTXDatabaseConnection AddConnection(string Name, IPropertySet ConnectionProperties)
    {
      if (string.IsNullOrWhiteSpace(Name) || Name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
        throw new ArgumentException("Not a valid connection name: " + Name);
      string path = JobDb.PropertyValue(ConnectionProperties, "DATABASE");
      new JobDb(path ?? "");
      WriteConnection(Name, ConnectionProperties);
      return GetConnection(Name);
    }

    public void RemoveConnection(string Name)
    {
      File.Delete(ConnectionFile(Name));
    }
  }

  public class JTXDatabaseConnectionManagerClass : JTXDatabaseConnectionManager
  {
  }

  internal class JTXDatabaseConnection : IJTXDatabaseConnection, IJTXDatabaseConnectionShutdown
  {
    readonly string m_alias;
    readonly IPropertySet m_props;
    JobDb m_db;

    public JTXDatabaseConnection(string alias, IPropertySet props)
    {
      m_alias = alias;
      m_props = props;
      m_db = new JobDb(JobDb.PropertyValue(props, "DATABASE") ?? "");
    }

    JobDb Db
    {
      get
      {
        if (m_db == null)
          throw new InvalidOperationException("The connection " + m_alias + " is shut down");
        return m_db;
      }
    }

    public string Alias
    {
      get { return m_alias; }
    }

    public IJTXWorkspaceConfiguration JTXSystemWorkspace
    {
      get { return new JTXWorkspaceConfiguration(Db, null, m_alias, m_props); }
    }

    public int DataWorkspaceCount
    {
      get { return Db.Rows("JTX_DATA_WORKSPACES").Count(); }
    }

    public IJTXWorkspaceConfiguration get_DataWorkspace(int Index)
    {
      return new JTXWorkspaceConfiguration(Db, Db.Rows("JTX_DATA_WORKSPACES").ElementAt(Index), null, null);
    }

    public void RemoveDataWorkspace(int Index)
    {
      Db.Delete(new[] { Db.Rows("JTX_DATA_WORKSPACES").ElementAt(Index) });
    }

    public IJTXWorkspaceConfiguration AddDataWorkspace(string Name, IPropertySet ConnectionProperties)
    {
      return new JTXWorkspaceConfiguration(Db, AddDataWorkspace(Db, Name, ConnectionProperties), null, null);
    }

    /// <summary>Adds a JTX_DATA_WORKSPACES row with a new ID.</summary>
    internal static DataRow AddDataWorkspace(JobDb db, string name, IPropertySet props)
    {
      return db.Insert("JTX_DATA_WORKSPACES", "DATABASE_ID", Guid.NewGuid().ToString("B").ToUpperInvariant(),
        "NAME", name, "PROPERTIES", JobDb.FormatProperties(props));
    }

    public void Shutdown()
    {
      m_db = null;
    }
  }

  /// <summary>A data workspace (a JTX_DATA_WORKSPACES row), or the job database's own workspace
  /// (its connection file) when there is no row.</summary>
  internal class JTXWorkspaceConfiguration : IJTXWorkspaceConfiguration
  {
    readonly JobDb m_db;
    readonly DataRow m_row;
    readonly IPropertySet m_props;
    string m_alias, m_name;

    public JTXWorkspaceConfiguration(JobDb db, DataRow row, string alias, IPropertySet props)
    {
      m_db = db;
      m_row = row;
      m_alias = alias;
      m_name = row == null ? alias : JobDb.Str(row["NAME"]);
      m_props = row == null ? props : JobDb.ParseProperties(JobDb.Str(row["PROPERTIES"]));
    }

    public string DatabaseID
    {
      get { return m_row == null ? "" : JobDb.Str(m_row["DATABASE_ID"]); }
    }

    public string Name
    {
      get { return m_name; }
      set { m_name = value; }
    }

    public IPropertySet ConnectionProperties
    {
      get { return m_props; }
    }

    /// <summary>Saves the name and connection properties: into the row, or for the job database's
    /// own workspace into its connection file, renamed with the name.</summary>
    public void Store()
    {
      if (m_row == null)
      {
        JTXDatabaseConnectionManager.WriteConnection(m_name, m_props);
        if (!string.Equals(m_name, m_alias, StringComparison.OrdinalIgnoreCase))
          new JTXDatabaseConnectionManager().RemoveConnection(m_alias);
        m_alias = m_name;
        return;
      }
      lock (m_db.Store)
      {
        m_row["NAME"] = m_name;
        m_row["PROPERTIES"] = JobDb.FormatProperties(m_props);
      }
      m_db.Save();
    }

    public override bool Equals(object obj)
    {
      var other = obj as JTXWorkspaceConfiguration;
      return other != null && other.m_db.FilePath == m_db.FilePath && other.DatabaseID == DatabaseID;
    }

    public override int GetHashCode()
    {
      return (m_db.FilePath + DatabaseID).GetHashCode();
    }
  }

  /// <summary>A login to a job database: TestConnection opens the database file and checks that the
  /// user (the operating-system user when UserName is empty) is one of its users.</summary>
  public class JTXDBLoginClass : IJTXDBLogin
  {
    public string Database { get; set; } = "";
    public string Instance { get; set; } = "";
    public string Key { get; set; } = "";
    public string Server { get; set; } = "";
    public string UserName { get; set; } = "";
    public string Password { private get; set; }
    public string Version { private get; set; }

    public bool TestConnection()
    {
      try
      {
        // Only Database, Server and UserName count in this stub: the file path is Database, joined
        // to Server when Database is not rooted, and the test passes when that file opens as a job
        // database with a JTX_USERS row for the user; Password, Instance, Key and Version are
        // stored but never checked, unlike a real database login, which would use them to connect.
        string path = Path.IsPathRooted(Database ?? "") || string.IsNullOrEmpty(Server) ? Database : Path.Combine(Server, Database);
        var db = new JobDb(path ?? "");
        string user = string.IsNullOrEmpty(UserName) ? JobDb.CurrentUser : UserName;
        return db.Find("JTX_USERS", "USER_NAME", user) != null;
      }
      catch (Exception)
      {
        return false;
      }
    }
  }
}
