using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.CommonUtilities;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
  /// <summary>
  /// A job database and a data workspace made in a temp folder, connected as the active database,
  /// with the plug-in's classes registered as COM registration would: a job type with three steps and
  /// a job (JobID) with an area of interest, whose version JOB_n moves one hydrant and adds one; the
  /// hydrants are registered for transactions.
  /// </summary>
  public class Fixture : IDisposable
  {
    public readonly string Folder;
    public readonly string GdbPath;
    public readonly JTXDatabaseBuilder Builder;
    public readonly int JobTypeID;
    public readonly string DataWorkspaceID;
    public readonly int JobID;
    public string JobVersion { get { return "JOB_" + JobID; } }

    public Fixture()
    {
      Folder = Path.Combine(Path.GetTempPath(), "jtxtests", Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(Folder);
      Environment.SetEnvironmentVariable("JTX_CONNECTION_FOLDER", Path.Combine(Folder, "connections"));
      Environment.SetEnvironmentVariable("JTX_JOBS_FOLDER", Path.Combine(Folder, "jobs"));
      CategoryRegistry.RegisterAssembly(typeof(ESRI.ArcGIS.JTXExt.JTXExtension).Assembly);

      GdbPath = Path.Combine(Folder, "data.gdb.xml");
      GdbStore gdb = GdbStore.Open(GdbPath);
      DataTable points = gdb.CreateFeatureClass(GdbStore.DefaultVersion, "HYDRANTS", esriGeometryType.esriGeometryPoint, "WGS84", "UTILITIES");
      GdbStore.AddField(points, "STATUS", esriFieldType.esriFieldTypeString, "Status");
      points.Rows.Add(gdb.NextObjectId("HYDRANTS"), "POINT (10 10)", "OK");
      points.Rows.Add(gdb.NextObjectId("HYDRANTS"), "POINT (50 50)", "OK");
      gdb.Save();

      Builder = JTXDatabaseBuilder.Create(Path.Combine(Folder, "jobs.jtx.xml"));
      Builder.AddUser(Environment.UserName, "Test User");
      Builder.AddGroup("Editors", typeof(Constants).GetFields()
        .Where(f => f.Name.StartsWith("PRIV_")).Select(f => (string)f.GetValue(null)).ToArray());
      Builder.AddGroupMember("Editors", Environment.UserName);
      Builder.AddPriority("Normal", 0);
      Builder.AddStatus("Created");
      Builder.AddActivityType("Comment", "Comment by [USER]");
      JobTypeID = Builder.AddJobType("Edit", null, true);
      Builder.AddStep(JobTypeID, "Define AOI", jtxStepDescriptionType.jtxStepDescriptionTypeHTMLContent, "<p>Draw the area</p>", null);
      Builder.AddStep(JobTypeID, "Edit data", jtxStepDescriptionType.jtxStepDescriptionTypeHTMLContent, "<p>Edit the data</p>", null);
      Builder.AddStep(JobTypeID, "QC", jtxStepDescriptionType.jtxStepDescriptionTypeHTMLContent, "<p>Check</p>", null);
      DataWorkspaceID = Builder.AddDataWorkspace("Data", GdbPath, null);
      IJTXJob2 job = Builder.AddJob(JobTypeID, "Job one");
      JobID = job.ID;
      Builder.SetJobArea(JobID, "POLYGON ((0 0, 20 0, 20 20, 0 20, 0 0))", null, "WGS84");
      job.ActiveDatabase = Database.GetDataWorkspaceNames(null)[0];
      job.ParentVersion = GdbStore.DefaultVersion;
      job.VersionName = JobVersion;
      job.Store();
      Builder.Connect("tests", true);

      // The job's version: one hydrant moved, one added.
      gdb.CreateVersion(JobVersion, GdbStore.DefaultVersion);
      DataTable edited = gdb.GetTable(JobVersion, "HYDRANTS");
      edited.Rows[0]["SHAPE"] = "POINT (12 12)";
      edited.Rows.Add(gdb.NextObjectId("HYDRANTS"), "POINT (15 5)", "NEW");
      gdb.Save();
      IFeatureWorkspace data = (IFeatureWorkspace)Database.GetDataWorkspace(DataWorkspaceID, null);
      ((IJTXConfigurationEdit2)((IJTXDatabase)Database).ConfigurationManager).RegisterLayerForTransactions2(
        (IObjectClass)data.OpenFeatureClass("HYDRANTS"), "OBJECTID", DataWorkspaceID, true, true, true);
      // Each fixture stands for a new run of the program, whose first read fills the process's cache.
      ESRI.ArcGIS.JTXUI.ConfigurationCache.InitializeCache(Builder.Database);
    }

    public IJTXDatabase2 Database
    {
      get { return (IJTXDatabase2)Builder.Database; }
    }

    public void Dispose()
    {
      GdbStore.CloseAll();
      try { Directory.Delete(Folder, true); }
      catch (IOException) { }
    }
  }

  /// <summary>The desktop's opener as the tests see it: an xdg-open first on PATH that lists what it is handed.</summary>
  public static class Opener
  {
    /// <summary>Runs action and returns the files and URLs it handed to xdg-open.</summary>
    public static string[] Run(string folder, Action action)
    {
      string bin = Path.Combine(folder, "bin"), list = Path.Combine(folder, "opened.txt");
      Directory.CreateDirectory(bin);
      File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> \"" + list + "\"\n");
      Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
      File.Delete(list);
      string path = Environment.GetEnvironmentVariable("PATH");
      Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
      try
      {
        action();
        var watch = Stopwatch.StartNew();
        while (!File.Exists(list) && watch.ElapsedMilliseconds < 5000)
          System.Threading.Thread.Sleep(50);
        System.Threading.Thread.Sleep(100);
        return File.Exists(list) ? File.ReadAllLines(list) : new string[0];
      }
      finally
      {
        Environment.SetEnvironmentVariable("PATH", path);
      }
    }
  }

  /// <summary>Runs code that may open message boxes or modal dialogs, closing each from a timer.</summary>
  public static class Modal
  {
    /// <summary>
    /// Runs action; every form that opens meanwhile is read ("caption: text"), handed to answer (which
    /// may fill it in and close it), and closed if still open. Returns what was read, in order.
    /// </summary>
    public static List<string> Run(Action action, Action<Form> answer = null)
    {
      var seen = new List<string>();
      var handled = new HashSet<Form>();
      var before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
      var timer = new Timer { Interval = 50 };
      timer.Tick += delegate
      {
        foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
        {
          if (before.Contains(form) || !form.Visible || !handled.Add(form))
            continue;
          FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
          seen.Add(form.Text + ": " + (text != null ? text.GetValue(form) : ""));
          if (answer != null && text == null)
            answer(form);
          if (!form.IsDisposed && form.Visible)
            form.Close();
        }
      };
      timer.Start();
      try { action(); }
      finally { timer.Dispose(); }
      return seen;
    }
  }
}
