using System.IO;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.JTXExt
{
  public partial class JTXExtension
  {
    #region IExtension implementation

    /// <summary>
    /// Keeps the application and its document, and hooks the document's new and close events so a
    /// job's map is stored and its local copies deleted. A host whose document raises no document
    /// events (the catalog) only gets the application kept. The file watcher is hooked here but
    /// only starts watching once PrepareMXD2 has set its path and filter.
    /// </summary>
    public void Startup(ref object initializationData)
    {
      m_pApp = initializationData as IApplication;
      if (m_pApp == null)
        return;

      m_pDoc = m_pApp.Document;
      IDocumentEvents_Event docEvents = m_pDoc as IDocumentEvents_Event;
      if (docEvents != null)
      {
        m_pNewDoc = new IDocumentEvents_NewDocumentEventHandler(OnNewDocument);
        m_pCloseDoc = new IDocumentEvents_CloseDocumentEventHandler(OnCloseDocument);
        docEvents.NewDocument += m_pNewDoc;
        docEvents.CloseDocument += m_pCloseDoc;
      }

      m_fileSystemWatcher.Changed += new FileSystemEventHandler(m_fileSystemWatcher_Changed);
    }

    #endregion

    #region Editor Events

    /// <summary>
    /// Finds the editor once and hooks its start and stop editing events, and the session already
    /// open, if any. If the editor is not loaded yet, the next job load tries again.
    /// </summary>
    private void InitializeEditor()
    {
      if (m_ipEditor != null || m_pApp == null)
        return;

      m_ipEditor = m_pApp.FindExtensionByName("ESRI Object Editor") as IEditor;
      if (m_ipEditor == null)
        return;

      m_archiveUpdatedHandler = new IVersionEvents2_OnArchiveUpdatedEventHandler(OnArchiveUpdated);
      m_reconcileHandler = new IVersionEvents_OnReconcileEventHandler(OnReconcile);

      m_editorEvents2 = (IEditEvents_Event)m_ipEditor;
      m_startEditHandler = new IEditEvents_OnStartEditingEventHandler(OnStartEditing);
      m_stopEditHandler = new IEditEvents_OnStopEditingEventHandler(OnStopEditing);
      m_editorEvents2.OnStartEditing += m_startEditHandler;
      m_editorEvents2.OnStopEditing += m_stopEditHandler;

      // A session already open when the editor is found is hooked as a new one would be.
      if (m_ipEditor.EditState == esriEditState.esriStateEditing)
        OnStartEditing();
    }

    /// <summary>
    /// Hooks the edit workspace's reconcile and archive events for this edit session, so the
    /// job's history records the classes changed; OnStopEditing unhooks them.
    /// </summary>
    private void OnStartEditing()
    {
      IWorkspace editWorkspace = m_ipEditor.EditWorkspace;
      m_versionEvents2 = (IVersionEvents2_Event)editWorkspace;
      m_versionEvents = (IVersionEvents_Event)editWorkspace;
      m_versionEvents2.OnArchiveUpdated += m_archiveUpdatedHandler;
      m_versionEvents.OnReconcile += m_reconcileHandler;
    }

    #endregion
  }
}
