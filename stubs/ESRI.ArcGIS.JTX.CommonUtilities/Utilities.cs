// Stand-in for the job library's common utilities: data-workspace checks, the AOI buffer, job dates,
// notifications (recorded in the job database's log), help, the connection folder, extension state
// and environment variables.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.JTX.CommonUtilities
{
  public static class DatabaseUtilities
  {
    /// <summary>True when the data workspace is not a geodatabase (file) workspace, i.e. a service.</summary>
    public static bool IsFeatureServiceDataWorkspace(IJTXDatabase pDatabase, string dataWorkspaceID)
    {
      IJTXDatabase2 db2 = pDatabase as IJTXDatabase2;
      if (db2 == null || string.IsNullOrEmpty(dataWorkspaceID))
        return false;
      return !(db2.GetDataWorkspace(dataWorkspaceID, null) is GdbWorkspace);
    }

    /// <summary>Portal sign-in is a sign-in service, which this stand-in does not have: nothing to do.</summary>
    public static void PortalLogin(IJTXDatabase pDatabase, int hWnd, bool b)
    {
    }
  }

  public static class GeomUtilities
  {
    /// <summary>Buffers the polygon by distance, taken in the polygon's own (map) units.</summary>
    public static IGeometry Buffer(IPolygon pGeometry, double distance, esriUnits units)
    {
      return GeometryOps.Buffer(pGeometry, distance);
    }
  }

  public static class JobUtilities
  {
    /// <summary>The same day at 12:00, so a shift of time zone keeps the date; NullDate stays as it is.</summary>
    public static DateTime ConvertTimeToMidday(DateTime dt)
    {
      if (dt == Constants.NullDate)
        return dt;
      return new DateTime(dt.Year, dt.Month, dt.Day, 12, 0, 0, dt.Kind);
    }

    /// <summary>Records the notification in the job database's log: its type, the job, and the people it
    /// goes to (the job's owner and assignee; every member when assigned to a group).</summary>
    public static void SendNotification(string notificationType, IJTXDatabase pDatabase, IJTXJob pJob, object pOverrides)
    {
      IJTXConfiguration config = pDatabase.ConfigurationManager;
      var recipients = new List<string>();
      if (!string.IsNullOrEmpty(pJob.OwnedBy))
        recipients.Add(pJob.OwnedBy);
      if (pJob.AssignedType == jtxAssignmentType.jtxAssignmentTypeUser && !string.IsNullOrEmpty(pJob.AssignedTo))
        recipients.Add(pJob.AssignedTo);
      else if (pJob.AssignedType == jtxAssignmentType.jtxAssignmentTypeGroup)
      {
        IJTXUserGroup group = config.GetUserGroup(pJob.AssignedTo);
        if (group != null)
          for (int i = 0; i < group.Users.Count; i++)
            recipients.Add(group.Users[i].UserName);
      }
      pDatabase.LogMessage(LogMessageSeverity.AGS_INFORMATION, 500, string.Format("Notification {0} for job {1} ({2}) to: {3}",
        notificationType, pJob.ID, pJob.Name, string.Join(", ", recipients.Distinct(StringComparer.OrdinalIgnoreCase))));
    }
  }

  public static class JTXUtilities
  {
    /// <summary>The environment variable naming the help file or URL; by default Help/index.html beside the program.</summary>
    const string HelpVariable = "JTX_HELP";

    public static string GetJTXConnectionDirectory()
    {
      string dir = JTXDatabaseConnectionManager.ConnectionFolder;
      Directory.CreateDirectory(dir);
      return dir;
    }

    /// <summary>Opens the help in the system's viewer (without a Windows shell, xdg-open); a missing help file throws.</summary>
    public static void InvokeHelp()
    {
      string help = Environment.GetEnvironmentVariable(HelpVariable);
      if (string.IsNullOrEmpty(help))
        help = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help", "index.html");
      bool isUrl = help.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
        help.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
      if (!isUrl && !File.Exists(help))
        throw new FileNotFoundException("Help file not found", help);
      if (Environment.OSVersion.Platform == PlatformID.Unix)
        Process.Start(new ProcessStartInfo("xdg-open", "\"" + help + "\"") { UseShellExecute = false });
      else
        Process.Start(new ProcessStartInfo(help) { UseShellExecute = true });
    }

    public static void SendNotification(string notificationType, IJTXDatabase pDatabase, IJTXJob pJob, object pOverrides = null)
    {
      JobUtilities.SendNotification(notificationType, pDatabase, pJob, pOverrides);
    }

    /// <summary>Sets the state of the running extension whose class has that CLSID, found by the name
    /// the class gives without a constructed instance.</summary>
    public static void SetExtensionState(IApplication pApp, string extensionGuid, esriExtensionState state)
    {
      Type type = CategoryRegistry.FindType(extensionGuid);
      if (type == null || !typeof(IExtension).IsAssignableFrom(type))
        throw new ArgumentException("No extension class " + extensionGuid);
      string name = ((IExtension)FormatterServices.GetUninitializedObject(type)).Name;
      IExtensionConfig ext = pApp.FindExtensionByName(name) as IExtensionConfig;
      if (ext == null)
        throw new InvalidOperationException("Extension not loaded: " + name);
      ext.State = state;
    }
  }

  public static class SystemUtilities
  {
    /// <summary>Sets the variable for this process and in the user's environment (where the platform keeps one).</summary>
    public static void ChangeEnvironmentVariable(string name, string value)
    {
      Environment.SetEnvironmentVariable(name, value);
      try
      {
        Environment.SetEnvironmentVariable(name, value, EnvironmentVariableTarget.User);
      }
      catch (Exception e) when (e is PlatformNotSupportedException || e is System.Security.SecurityException)
      {
      }
    }
  }
}
