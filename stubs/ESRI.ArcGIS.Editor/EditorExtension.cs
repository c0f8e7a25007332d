// Stand-in for the map host's editor: the extension named "ESRI Object Editor" (an edit session on one
// workspace, start/stop events) and the host's reconcile and post commands, which work
// on the edit workspace's version.
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Editor
{
  public class EditorExtension : IExtension, IEditor, IEditEvents_Event
  {
    public const string ExtensionName = "ESRI Object Editor";
    IApplication m_app;
    IWorkspace m_workspace;

    public event IEditEvents_OnStartEditingEventHandler OnStartEditing;
    public event IEditEvents_OnStopEditingEventHandler OnStopEditing;

    public string Name { get { return ExtensionName; } }
    public void Startup(ref object initializationData) { m_app = initializationData as IApplication; }

    public void Shutdown()
    {
      if (m_workspace != null)
        StopEditing(false);
      m_app = null;
    }

    public esriEditState EditState { get { return m_workspace == null ? esriEditState.esriStateNotEditing : esriEditState.esriStateEditing; } }
    public IWorkspace EditWorkspace { get { return m_workspace; } }

    public IMap Map
    {
      get
      {
        IMxDocument doc = m_app == null ? null : m_app.Document as IMxDocument;
        return doc == null ? null : doc.FocusMap;
      }
    }

    public void StartEditing(IWorkspace workspace)
    {
      if (m_workspace != null)
        throw new InvalidOperationException("An edit session is already open.");
      ((IWorkspaceEdit)workspace).StartEditing(true);
      m_workspace = workspace;
      if (OnStartEditing != null)
        OnStartEditing();
    }

    public void StopEditing(bool saveChanges)
    {
      if (m_workspace == null)
        throw new InvalidOperationException("No edit session is open.");
      ((IWorkspaceEdit)m_workspace).StopEditing(saveChanges);
      m_workspace = null;
      if (OnStopEditing != null)
        OnStopEditing(saveChanges);
    }
  }

  /// <summary>The host's commands that work on the edit workspace's version.</summary>
  public abstract class VersionCommand : ICommand
  {
    protected IApplication m_app;
    protected IEditor m_editor;

    public int Bitmap { get { return 0; } }
    public abstract string Caption { get; }
    public string Category { get { return "Versioning"; } }
    public bool Checked { get { return false; } }
    public int HelpContextID { get { return 0; } }
    public string HelpFile { get { return null; } }
    public string Message { get { return Caption; } }
    public abstract string Name { get; }
    public string Tooltip { get { return Caption; } }

    public void OnCreate(object hook)
    {
      m_app = (IApplication)hook;
      m_editor = m_app.FindExtensionByName(EditorExtension.ExtensionName) as IEditor;
    }

    /// <summary>The edit workspace's version editing, or null when no versioned edit session is open.</summary>
    protected IVersionEdit VersionEdit
    {
      get { return m_editor == null || m_editor.EditState != esriEditState.esriStateEditing ? null : m_editor.EditWorkspace as IVersionEdit; }
    }

    protected void Status(string text)
    {
      if (m_app != null && m_app.StatusBar != null)
        m_app.StatusBar.set_Message(0, text);
    }

    public abstract bool Enabled { get; }
    public abstract void OnClick();
  }

  /// <summary>Reconciles the edit version with its parent version.</summary>
  [Guid("3C5E9A52-6F0B-4D1E-9B0A-2E6C1B7F4A01")]
  [ProgId("esriEditor.ReconcileCommand")]
  public class ReconcileCommand : VersionCommand
  {
    public override string Caption { get { return "Reconcile"; } }
    public override string Name { get { return "Editor_Reconcile"; } }

    string Target
    {
      get
      {
        IVersion version = VersionEdit as IVersion;
        IVersionInfo parent = version == null ? null : version.VersionInfo.Parent;
        return parent == null ? null : parent.VersionName;
      }
    }

    public override bool Enabled { get { return Target != null; } }

    /// <summary>
    /// Reconciles straight against the parent version with no dialog, whereas ArcMap's Reconcile
    /// command lets the user choose the target version and the conflict options first.
    /// </summary>
    public override void OnClick()
    {
      string target = Target;
      if (target == null)
        return;
      bool conflicts = VersionEdit.Reconcile(target);
      Status(conflicts ? "Reconciled with " + target + ": conflicts found" : "Reconciled with " + target);
    }
  }

  /// <summary>Posts the reconciled edit version into the version it was reconciled with.</summary>
  [Guid("3C5E9A52-6F0B-4D1E-9B0A-2E6C1B7F4A02")]
  [ProgId("esriEditor.PostCommand")]
  public class PostCommand : VersionCommand
  {
    public override string Caption { get { return "Post"; } }
    public override string Name { get { return "Editor_Post"; } }

    public override bool Enabled
    {
      get
      {
        IVersionEdit ve = VersionEdit;
        return ve != null && ve.ReconcileVersion != null && ve.CanPost();
      }
    }

    public override void OnClick()
    {
      if (!Enabled)
        return;
      string target = VersionEdit.ReconcileVersion.VersionName;
      VersionEdit.Post(target);
      Status("Posted to " + target);
    }
  }
}
