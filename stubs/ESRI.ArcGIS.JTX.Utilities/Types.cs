// Stand-in for the job library's desktop utilities: saving the map document through the map host,
// and driving the host's task-assistant extension (state, loading a workflow, storing its history
// with the job). The host's task-assistant extension implements ITaskAssistant and is found by name.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.JTX.Utilities
{
  /// <summary>What the map host's task-assistant extension offers (besides IExtension/IExtensionConfig).</summary>
  public interface ITaskAssistant
  {
    /// <summary>True once the task assistant is ready to take a workflow.</summary>
    bool IsLoaded { get; }
    /// <summary>What the task assistant did, one line each, oldest first.</summary>
    List<string> History { get; }
    void LoadWorkflow(string path);
  }

  public static class MXDUtilities
  {
    /// <summary>Saves the current document to its own file (an untitled one asks for a file): 0 when
    /// saved, -1 when the user cancelled.</summary>
    public static int SaveMXD(IApplication pApp)
    {
      IMapDocument doc = pApp.Document as IMapDocument;
      string path = doc == null ? null : doc.DocumentFilename;
      if (string.IsNullOrEmpty(path))
      {
        using (var dlg = new SaveFileDialog { Filter = "Map documents (*.mxd)|*.mxd|All files (*.*)|*.*" })
        {
          if (dlg.ShowDialog() != DialogResult.OK)
            return -1;
          path = dlg.FileName;
        }
      }
      pApp.SaveDocument(path);
      return 0;
    }
  }

  public static class TAMInstanceManager
  {
    /// <summary>The name the map host's task-assistant extension goes by.</summary>
    public const string ExtensionName = "Task Assistant";

    /// <summary>True when a task-assistant extension class is installed (present in the loaded assemblies).</summary>
    public static bool IsTaskAssistantInstalled
    {
      get
      {
        return ESRI.ArcGIS.ADF.CATIDs.CategoryRegistry.AllTypes().Any(t => t.IsClass && !t.IsAbstract && typeof(ITaskAssistant).IsAssignableFrom(t));
      }
    }
  }

  public static class TAMUtilities
  {
    /// <summary>The activity type under which the history goes into the job's history.</summary>
    const string HistoryActivityType = "Comment";
    const int LoadTimeoutMs = 10000;

    public static IExtension GetTAMExtension(IApplication pApp)
    {
      IExtension ext = pApp.FindExtensionByName(TAMInstanceManager.ExtensionName);
      return ext is ITaskAssistant ? ext : null;
    }

    /// <summary>Sets the extension's state; true when this call changed it.</summary>
    public static bool SetTAMExtensionState(IApplication pApp, esriExtensionState state)
    {
      IExtensionConfig config = GetTAMExtension(pApp) as IExtensionConfig;
      if (config == null || config.State == state)
        return false;
      config.State = state;
      return config.State == state;
    }

    /// <summary>Waits (pumping messages) until the task assistant is ready, for up to ten seconds.</summary>
    public static bool WaitUntilTALoaded(IApplication pApp)
    {
      ITaskAssistant ta = GetTAMExtension(pApp) as ITaskAssistant;
      if (ta == null)
        return false;
      Stopwatch watch = Stopwatch.StartNew();
      while (!ta.IsLoaded && watch.ElapsedMilliseconds < LoadTimeoutMs)
      {
        Application.DoEvents();
        System.Threading.Thread.Sleep(50);
      }
      return ta.IsLoaded;
    }

    public static void LoadTAWorkflow(IApplication pApp, string workflowPath)
    {
      TaskAssistant(pApp).LoadWorkflow(workflowPath);
    }

    /// <summary>Writes the history to a file and attaches it to the job, stored in the database.</summary>
    public static void StoreAsAttachment(IApplication pApp, IJTXJob pJob, IJTXConfiguration pConfig)
    {
      string history = HistoryText(pApp);
      IJTXJobAttachments attachments = pJob as IJTXJobAttachments;
      if (attachments == null)
        throw new InvalidOperationException("The job takes no attachments");
      string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      string file = Path.Combine(dir, string.Format("TaskAssistantHistory_Job{0}.txt", pJob.ID));
      File.WriteAllText(file, history);
      try
      {
        attachments.AddAttachment(file, jtxFileStorageType.jtxStoreInDB);
      }
      finally
      {
        Directory.Delete(dir, true);
      }
    }

    /// <summary>Logs the history as an activity of the job.</summary>
    public static void StoreInJobHistory(IApplication pApp, IJTXJob pJob, IJTXConfiguration pConfig)
    {
      string history = HistoryText(pApp);
      IJTXActivityType type = pConfig.GetActivityType(HistoryActivityType);
      if (type == null)
        throw new InvalidOperationException("Activity type not configured: " + HistoryActivityType);
      pJob.LogJobAction(type, null, history);
    }

    static string HistoryText(IApplication pApp)
    {
      return string.Join(Environment.NewLine, TaskAssistant(pApp).History);
    }

    static ITaskAssistant TaskAssistant(IApplication pApp)
    {
      ITaskAssistant ta = GetTAMExtension(pApp) as ITaskAssistant;
      if (ta == null)
        throw new InvalidOperationException("The task assistant is not loaded");
      return ta;
    }
  }
}
