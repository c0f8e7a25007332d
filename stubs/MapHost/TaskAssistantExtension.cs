// Stand-in for the map host's task assistant: an extension (found by its Name) that, while enabled,
// loads a workflow file and keeps a history of what it did, which the plug-in's helpers store with a job.
using System;
using System.Collections.Generic;
using System.IO;
using ESRI.ArcGIS.esriSystem;

namespace Hosts
{
  public class TaskAssistantExtension : IExtension, IExtensionConfig, ESRI.ArcGIS.JTX.Utilities.ITaskAssistant
  {
    public const string ExtensionName = ESRI.ArcGIS.JTX.Utilities.TAMInstanceManager.ExtensionName;
    object m_app;

    public TaskAssistantExtension()
    {
      History = new List<string>();
    }

    public string Name { get { return ExtensionName; } }
    public string Description { get { return "Guides the user through the steps of a workflow."; } }
    public string ProductName { get { return ExtensionName; } }
    public esriExtensionState State { get; set; }

    /// <summary>True while started and enabled: it can take a workflow.</summary>
    public bool IsLoaded { get { return m_app != null && State == esriExtensionState.esriESEnabled; } }
    public string WorkflowXml { get; private set; }
    /// <summary>What the assistant did, one line each, oldest first.</summary>
    public List<string> History { get; private set; }

    public void Startup(ref object initializationData) { m_app = initializationData; }
    public void Shutdown() { m_app = null; }

    public void LoadWorkflow(string path)
    {
      if (!IsLoaded)
        throw new InvalidOperationException("The task assistant is not enabled.");
      WorkflowXml = File.ReadAllText(path);
      History.Add(string.Format("{0:s} loaded workflow {1}", DateTime.Now, Path.GetFileName(path)));
    }
  }
}
