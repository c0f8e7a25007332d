/*
 * Ties an ArcMap session to one job from the active job database and keeps the job's map document
 * in step with it. Turning the extension on checks out its license and starts a license timer;
 * turning it off checks the license back in. Setting JobID hands job loading to m_invokeHelper,
 * which then tells the registered listeners about the new job. PrepareMXD2 prepares the opened
 * document from one-shot settings that callers put in the string-keyed dictionary through
 * SetValue: it repoints layers, zooms, clips and draws the job area, saves the document, watches
 * it and runs commands. StoreMXD writes a changed job document back to the job or to a shared
 * folder, and Shutdown deletes the local job copies.
 */
using ESRI.ArcGIS.ADF.CATIDs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using System.Diagnostics;
using System.Collections;
using System.IO;
using ESRI.ArcGIS.Editor ;
using ESRI.ArcGIS.JTX.CommonUtilities ;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.JTXUI;
using System.Security.Principal;

namespace ESRI.ArcGIS.JTXExt
{
  [System.Runtime.InteropServices.Guid("6B240D93-522C-408c-8773-76942A0AA0E7")]
  [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
  public partial class JTXExtension : IExtension, IExtensionConfig, IJTXExtension, IJTXExtension2, IJTXExtension3, IJTXExtension4, IPersistVariant
  {
    /// <summary>
    /// Host application, used as the command-bar host, the dockable-window manager and the object
    /// factory; Shutdown sets it to null.
    /// </summary>
    private IApplication m_pApp;
    private IDocument m_pDoc;
    /// <summary>
    /// Last state applied through State; StoreMXD(bool) writes a map back only while this is
    /// esriESEnabled.
    /// </summary>
    private esriExtensionState m_ExtState;
    /// <summary>
    /// Currently loaded job, or null when none is loaded. LoadJob returns early while this is set,
    /// so a job switch must null it first.
    /// </summary>
    private IJTXJob2 m_pJtxJob;
    private IJTXDatabase m_pDB;
    /// <summary>
    /// ID of the requested job. Values of zero or below mean no job, and SetControlEnabled ignores
    /// them.
    /// </summary>
    private int m_JobID;
    private bool m_bLoadLayers;
    /// <summary>
    /// While true, the JobID setter only stores the requested ID in m_nextJobID and loads nothing.
    /// </summary>
    private bool m_bDelayJobLoad;
    private bool m_bShowAOIGraphic;
    /// <summary>
    /// Text appended to ProductName. CheckoutLicense sets it to an empty string on success or to a
    /// license-state message on failure.
    /// </summary>
    private string m_postfixProductState = "";
    /// <summary>
    /// Job ID held back while job loading is delayed; -1 means nothing is pending, and the JobID
    /// setter ignores it.
    /// </summary>
    private int m_nextJobID = -1;
    /// <summary>
    /// Observers told about a newly loaded job through JobChanged; duplicates are allowed and each
    /// entry is called.
    /// </summary>
    private List<IJTXJobListener> m_pListeners = new List<IJTXJobListener>();
    /// <summary>
    /// Observers told through JobUpdated when UpdateJob reloads the current job.
    /// </summary>
    private List<IJTXExtensionJobUpdater> m_pJobUpdateListeners = new List<IJTXExtensionJobUpdater>();
    private InvokeHelper m_invokeHelper;
    /// <summary>
    /// Watches the saved job document for writes. Each write it reports sets m_bHasChanged, which
    /// decides whether StoreMXD(bool) sends the document back.
    /// </summary>
    private FileSystemWatcher m_fileSystemWatcher = new FileSystemWatcher();
    /// <summary>
    /// File names of job documents queued for deletion from the jobs folder; DeleteMapDoc empties
    /// it after each pass.
    /// </summary>
    private IList<string> mxdName = new List<string>();

    private IEditor m_ipEditor;
    private IEditEvents_OnStartEditingEventHandler m_startEditHandler;
    private IEditEvents_OnStopEditingEventHandler m_stopEditHandler;
    private IEditEvents_Event m_editorEvents2;
    private IVersionEvents2_Event m_versionEvents2;
    private IVersionEvents_Event m_versionEvents;

    private IVersionEvents2_OnArchiveUpdatedEventHandler m_archiveUpdatedHandler;
    private IVersionEvents_OnReconcileEventHandler m_reconcileHandler;
    private IDocumentEvents_NewDocumentEventHandler m_pNewDoc;
    private IDocumentEvents_CloseDocumentEventHandler m_pCloseDoc;
    /// <summary>
    /// Names of the classes changed in the last reconcile, collected by OnReconcile and passed to
    /// the history session in OnArchiveUpdated.
    /// </summary>
    private IStringArray m_modifiedClasses;
    /// <summary>
    /// Set by the file watcher and cleared after each store, after each ignored change and after
    /// PrepareMXD2 saves the document itself.
    /// </summary>
    private bool m_bHasChanged = false;
    /// <summary>
    /// One-shot settings passed in by callers. Keys such as zoom, clip and repoint flags are
    /// deleted once they are read, so the next run falls back to the defaults.
    /// </summary>
    private IDictionary<string, Object> m_pDict;
    private IProgressDialog2 m_progressDialog;
    /// <summary>
    /// Set by PrepareMXD2. Once true, switching jobs first saves and stores the open document and
    /// opens a new blank document.
    /// </summary>
    private bool m_bCloseMXDOnJobLoad = false;
    /// <summary>
    /// Records that this class turned the TA extension on, so that Shutdown turns it off again.
    /// </summary>
    private bool m_bEnabledTAM = false;
    private LicenseTimer m_pLicenseTimer;


    [DllImport("user32.dll")]
    private static extern long LoadCursor(long hInstance, long lpCursorName);
    [DllImport("user32.dll")]
    private static extern long SetCursor(long hCursor);

    //JTXExtension constructor
    public JTXExtension()
    {
      // The license timer fires every 120000 ms (two minutes). Its shutdown callback closes
      // ArcMap, and it stays off until a license is checked out in State.
      m_invokeHelper = new InvokeHelper(this);
      m_pDict = new Dictionary<string, object>();
      m_pLicenseTimer = new LicenseTimer();
      m_pLicenseTimer.ShutdownCallback += ExitArcMap;
      m_pLicenseTimer.Interval = 120000;
      m_pLicenseTimer.Enabled = false;
    }

    /// <summary>
    /// COM registration adds the class to the ArcMap and the Catalog extension categories, so both
    /// applications can load it.
    /// </summary>
    [ComRegisterFunction()]
    static void Reg(string regKey)
    {
      //Required for arcmap extensions.
      MxExtension.Register(regKey);

      //Required for catalog extensions.
      GxExtensions.Register(regKey);
    }

    [ComUnregisterFunction()]
    static void Unreg(string regKey)
    {
      //Required for arcmap extensions.
      MxExtension.Unregister(regKey);

      //Required for catalog extensions.
      GxExtensions.Unregister(regKey);
    }

    /// <summary>
    /// Returns true only for Standard or Advanced product levels. It checks the extension out
    /// unless it is already out, and it shows a warning dialog on every failure. The out string
    /// becomes the ProductName postfix: it is empty on success and holds a reason otherwise. Any
    /// other product code falls through to the "not licensed" message.
    /// </summary>
    private bool CheckoutLicense(out string state)
    {
      IAoInitialize aoInitialize = new AoInitializeClass();
      switch (aoInitialize.InitializedProduct())
      {
        case esriLicenseProductCode.esriLicenseProductCodeStandard:
        case esriLicenseProductCode.esriLicenseProductCodeAdvanced:
          {
            // If the extension is already checked out, availability is not checked again and the
            // method succeeds at once.
            if (!aoInitialize.IsExtensionCheckedOut(esriLicenseExtensionCode.esriLicenseExtensionCodeJTX))
            {
              esriLicenseStatus licenseStatus = aoInitialize.IsExtensionCodeAvailable(aoInitialize.InitializedProduct(), esriLicenseExtensionCode.esriLicenseExtensionCodeJTX);

              if (licenseStatus != esriLicenseStatus.esriLicenseAvailable)
              {
                MessageBox.Show(null, Properties.Resources.LicenseCurrentlyInUse, Properties.Resources.LicenseUnavailable,
                  MessageBoxButtons.OK, MessageBoxIcon.Warning);
                state = Properties.Resources.LicenseNotAvailable;
                return false;
              }

              licenseStatus = aoInitialize.CheckOutExtension(esriLicenseExtensionCode.esriLicenseExtensionCodeJTX);

              if (licenseStatus != esriLicenseStatus.esriLicenseCheckedOut)
              {
                MessageBox.Show(null, Properties.Resources.LicenseUnspecifiedError, Properties.Resources.LicenseUnavailable,
                  MessageBoxButtons.OK, MessageBoxIcon.Warning);
                state = Properties.Resources.NotRegisteredUnauthorized;
                return false;
              }
            }

            state = "";
            return true;
          }
      }

      MessageBox.Show(null, Properties.Resources.ErrorNotLicensed, Properties.Resources.LicenseUnavailable,
        MessageBoxButtons.OK, MessageBoxIcon.Warning);
      state = Properties.Resources.LicenseNotAvailable;
      return false;
    }

    /// <summary>
    /// Checks the extension license in only if it is currently checked out, so calling this twice
    /// does no harm.
    /// </summary>
    private void CheckinLicense()
    {
      IAoInitialize aoInitialize = new AoInitializeClass();

      if (aoInitialize.IsExtensionCheckedOut(esriLicenseExtensionCode.esriLicenseExtensionCodeJTX))
      {
        aoInitialize.CheckInExtension(esriLicenseExtensionCode.esriLicenseExtensionCodeJTX);
      }
    }

    /// <summary>
    /// Called from the license timer's shutdown callback. After Shutdown has cleared m_pApp, this
    /// does nothing.
    /// </summary>
    private void ExitArcMap()
    {
      if (m_pApp != null)
      {
        LogDebugMessage("Could not reconnect to license manager, so exiting ArcMap");
        m_pApp.Shutdown();
      }
    }

    /// <summary>
    /// Turns the job properties and workflow dockable windows on or off, but only while a job ID is
    /// set and only for windows that are currently visible. Hidden windows keep their old Enabled
    /// value.
    /// </summary>
    private void SetControlEnabled(bool bEnabled)
    {
      if (m_JobID <= 0)
      {
        return;
      }

      LogDebugMessage(string.Format("Extension was {0}, so {1} dockable windows", bEnabled ? "checked" : "unchecked", bEnabled ? "enabling" : "disabling"));

      IDockableWindowManager dockWinMgr = (IDockableWindowManager)m_pApp;
      UID dockableWinID = new UIDClass();

      //Disable the job properties window
      dockableWinID.Value = typeof(JobPropsDockWin).GUID.ToString("B");
      IDockableWindow dockWinJobProps = dockWinMgr.GetDockableWindow(dockableWinID);

      if (dockWinJobProps != null && dockWinJobProps.IsVisible())
      {
        LogDebugMessage("Job properties window is visible, so disabling");
        JobPropsDockWin jobWin = dockWinJobProps.UserData as JobPropsDockWin;
        jobWin.Enabled = bEnabled;
      }

      //Disable the workflow window
      dockableWinID.Value = typeof(DockableWindows.WorkflowWindow).GUID.ToString("B");

      IDockableWindow dockWinWorkflow = dockWinMgr.GetDockableWindow(dockableWinID);

      if (dockWinWorkflow != null && dockWinWorkflow.IsVisible())
      {
        LogDebugMessage("Workflow window is visible, so disabling");
        DockableWindows.WorkflowWindow workflowWin = dockWinWorkflow.UserData as DockableWindows.WorkflowWindow;
        workflowWin.Enabled = bEnabled;
      }
    }

    #region IExtension implementation

    public esriExtensionState State
    {
      get
      {
        return m_ExtState;
      }
      // Enabling checks out the license first. On failure the stored state falls back to
      // esriESDisabled, the windows are disabled and the timer stays off. Disabling always stops
      // the timer, disables the windows and checks the license in.
      set
      {
        m_ExtState = value;
        if (m_ExtState == esriExtensionState.esriESEnabled)
        {
          string postfix;
          bool authorized = CheckoutLicense(out postfix);

          if (!authorized)
          {
            m_ExtState = esriExtensionState.esriESDisabled;
          }
          SetControlEnabled(authorized);
          m_pLicenseTimer.Enabled = authorized;
          m_postfixProductState = postfix;
        }
        else
        {
          m_pLicenseTimer.Enabled = false;
          SetControlEnabled(false);
          CheckinLicense();
        }
      }
    }

    public string Description
    {
      get
      {
        return Properties.Resources.JTXExtensionDesc;
      }
    }

    public string ProductName
    {
      get
      {
        return Properties.Resources.ExtensionName + " " + m_postfixProductState;
      }
    }

    /// <summary>
    /// The current job's document name is queued and deleted before the database is shut down,
    /// because DeleteMapDoc reads the jobs folder from m_pDB. Errors from turning off extensions
    /// that this class or its launcher turned on are ignored, so cleanup goes on. Any other failure
    /// is shown in a message box.
    /// </summary>
    public void Shutdown()
    {
      try
      {
        if (m_pJtxJob != null)
        {
          mxdName.Add(m_pJtxJob.MXDName);
          DeleteMapDoc();
        }
        if (m_bEnabledTAM)
        {
          LogDebugMessage("JTXExtension: Disabling TAM Extension, as it was enabled by Workflow Manager");
          try
          {
            TAMUtilities.SetTAMExtensionState(m_pApp, esriExtensionState.esriESDisabled);
          }
          catch
          {
          }
        }
        // A flag stored in the dictionary under ENABLED_WMX_EXT_KEY means this extension was
        // turned on for this session, so it is turned off again on exit.
        if (GetValue<bool>(Constants.ENABLED_WMX_EXT_KEY, false))
        {
          LogDebugMessage("JTXExtension: Disabling WMX Extension, as it was enabled by LaunchArcMap");
          try
          {
            JTXUtilities.SetExtensionState(m_pApp, typeof(JTXExtension).GUID.ToString("B"), esriExtensionState.esriESDisabled);
          }
          catch
          {
          }
        }
        if (m_pDB != null)
        {
          ((IJTXDatabaseShutdown)m_pDB).Shutdown();
          m_pDB = null;
        }
        m_pDoc = null;
        m_pApp = null;
      }
      catch (Exception e)  //for release only
      {
        MessageBox.Show(e.ToString(), Properties.Resources.JTXExtension,
        MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    #endregion

    #region IExtensionConfig implementation

    public string Name
    {
      get
      {
        return Properties.Resources.ExtensionName;
      }
    }

    #endregion

    /// <summary>
    /// For each queued name N it deletes both JobsPath\N and JobsPath\_N, ignoring files that are
    /// missing or locked, and then empties the queue. For example, the queue ["a.mxd"] removes
    /// a.mxd and _a.mxd.
    /// </summary>
    private void DeleteMapDoc()
    {
      if (mxdName == null || mxdName.Count == 0)
        return;

      LogDebugMessage("JTXExtension: About to delete job MXDs");

      IJTXLocalSettings jtxLocalSettings = m_pDB.ConfigurationManager as IJTXLocalSettings;
      string folder = jtxLocalSettings.JobsPath;
      foreach (string name in mxdName)
      {
        string path = System.IO.Path.Combine(folder, name);
        string tempPath = System.IO.Path.Combine(folder, "_" + name);

        if (File.Exists(path))
        {
          try
          {
            System.IO.File.Delete(path);
          }
          catch
          {
            //Ignore delete failures
          }
        }
        if (File.Exists(tempPath))
        {
          try
          {
            System.IO.File.Delete(tempPath);
          }
          catch
          {
            //Ignore delete failures
          }
        }
      }
      mxdName.Clear();

      LogDebugMessage("JTXExtension: Done deleting job MXDs");
    }

    /// <summary>
    /// If no shared folder is set, the document is stored into the job record through a temporary
    /// copy. Otherwise it is copied into the shared folder under the job's document name,
    /// overwriting any file there. A missing source file does nothing. Failures show a message and
    /// are logged, and are not passed on.
    /// </summary>
    private void StoreMXD(string mxdsource)
    {
      string folder = GetValue(Constants.SHARED_FOLDER_KEY) as string;
      if (File.Exists(mxdsource))
      {
        try
        {
          if (string.IsNullOrEmpty(folder))
          {
            LogDebugMessage("JTXExtension: Storing to database");

            // Hands a temporary copy to StoreMXD, not the open document, so the open file stays
            // untouched. The copy is deleted whether or not the store succeeds.
            string filename = System.IO.Path.GetTempFileName();
            File.Copy(mxdsource, filename, true);
            try
            {
              m_pJtxJob.StoreMXD(filename);
            }
            finally
            {
              File.Delete(filename);
            }

            LogDebugMessage("JTXExtension: Done storing to database");
          }
          else
          {
            // The shared-folder path overwrites the file named after the job's document, so every
            // store replaces the earlier one.
            LogDebugMessage("JTXExtension: Storing to shared folder");
            string name = m_pJtxJob.MXDName;
            string path = System.IO.Path.Combine(folder, name);
            File.Copy(mxdsource, path, true);
            LogDebugMessage("JTXExtension: Done storing to shared folder");
          }
        }
        catch (Exception e)
        {
          MessageBox.Show(Properties.Resources.UnableToStoreMXD);
          LogDebugMessage(Properties.Resources.UnableToStoreMXD + ": " + e.Message);
        }
      }
    }

    /// <summary>
    /// Looks up a command bar by ProgID and docks it hidden or shown. The method returns quietly
    /// when there is no application, the command bars cannot be read or the bar is not found.
    /// </summary>
    private void DisplayToolbar(string sProgIdToolbar, bool bHide, bool bLogMessages)
    {
      IUID pUID = new UIDClass();

      if (bLogMessages)
      {
        LogDebugMessage("JTXExtension: In DisplayToolbar for ProgID = " + sProgIdToolbar + ", bHide = " + bHide.ToString());
      }
      if (m_pApp == null)
      {
        return;
      }

      // Find the toolbar
      ICommandBars pCmdBars;

      try
      {
        pCmdBars = m_pApp.Document.CommandBars;
      }
      catch
      {
        return;
      }

      if (bLogMessages)
      {
        LogDebugMessage("JTXExtension: DisplayToolbar retrieved application's commandbars");
      }

      pUID.Value = sProgIdToolbar;
      ICommandBar pCmdBar = (ICommandBar)pCmdBars.Find(pUID, false, false);

      if (pCmdBar == null)
      {
        return;
      }
      if (bLogMessages)
      {
        LogDebugMessage("JTXExtension: DisplayToolbar found the target commandbar. ");
      }

      if (bHide)
      {
        pCmdBar.Dock(esriDockFlags.esriDockHide);
      }
      else
      {
        if (bLogMessages)
        {
          LogDebugMessage("JTXExtension: DisplayToolbar docking the target commandbar with Show. ");
        }

        pCmdBar.Dock(esriDockFlags.esriDockShow);

        if (bLogMessages)
        {
          LogDebugMessage("JTXExtension: DisplayToolbar finished docking the target commandbar with Show. ");
        }
      }
    }

    /// <summary>
    /// Does nothing while a job is loaded. Reading Database first makes sure m_pDB is connected and
    /// the cache is ready. A failed lookup shows a message and leaves m_pJtxJob null. A missing
    /// jobs folder stops the method before the listeners are told.
    /// </summary>
    public void LoadJob()
    {
      if (m_pJtxJob != null)
      {
        return;
      }

      IJTXDatabase db = this.Database;

      m_pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 1000, "Attempting to load Job ID " + m_JobID.ToString());
      // Get Job from JTXJob table and configuration
      IJTXJobManager jobManager = m_pDB.JobManager;

      try
      {
        m_pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 1000, "Attempting to Load Job ");
        m_pJtxJob = (IJTXJob2)jobManager.GetJob(m_JobID);

        m_pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 1000, "After Load Job. Job is Null?" + (m_pJtxJob == null));
      }
      catch (Exception e)  //for release only
      {
        MessageBox.Show(e.Message, Properties.Resources.UnableToLocateJob,
        MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }
      // The AOI graphic is drawn here only when map storing is off; with storing on, PrepareMXD2
      // draws it.
      if (!GetValue<bool>(Constants.STORE_MAPS_KEY, true) && m_bShowAOIGraphic)
        AddAOI();

      IJTXLocalSettings jtxLocalSettings = m_pDB.ConfigurationManager as IJTXLocalSettings;
      string filename = m_pJtxJob.MXDName;
      string folder = jtxLocalSettings.JobsPath;

      if (!Directory.Exists(folder))
      {
        MessageBox.Show(string.Format(Properties.Resources.UnableToLocateJobsFolder, folder));
        return;
      }

      try
      {
        NotifyJobListeners();
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, Properties.Resources.UnableToNotifyListeners);
      }
    }

    /// <summary>
    /// Each listener gets its own try block, so one failing listener is logged and the rest are
    /// still told.
    /// </summary>
    private void NotifyJobListeners()
    {
      for (int i = 0; i < m_pListeners.Count; i++)
      {
        try
        {
          Type type = m_pListeners[i].GetType();
          LogDebugMessage("JTXExtension: Notifying job listener, FullName = " + type.FullName + ", type string = " + type.ToString());
          m_pListeners[i].JobChanged(m_pJtxJob);
        }
        catch (Exception e)
        {
          LogDebugMessage("Unable to update job for listener " + i.ToString() + ". " + e.Message);
        }
      }

    }

    /// <summary>
    /// Returns defaultValue when the key is missing or holds another type. For example, a key
    /// holding the string "true" read as bool gives defaultValue.
    /// </summary>
    private T GetValue<T>(string key, T defaultValue)
    {
      object retVal = GetValue(key);
      if (retVal is T)
        return (T)retVal;
      return defaultValue;
    }

    private void DeleteValue(string key)
    {
      if (m_pDict.ContainsKey(key))
        m_pDict.Remove(key);
    }

    /// <summary>
    /// Clips the focus map to the job's AOI polygon, buffered by the RESTRICT_AOI_BUFFER setting in
    /// RESTRICT_AOI_BUFFER_UNITS. A missing or unparseable buffer value means 0; missing or
    /// unparseable units mean meters. For example, a buffer of "25" with no units set clips to the
    /// AOI grown by 25 meters.
    /// </summary>
    private void ClipToAOI()
    {
      IPolygon pAOIPolygon = m_pJtxJob.AOIExtent;
      if (pAOIPolygon != null)
      {
        double jobBuffer = 0;

        IJTXConfigurationProperties config = (IJTXConfigurationProperties)m_pDB.ConfigurationManager;

        if (config.PropertyExists("RESTRICT_AOI_BUFFER"))
        {
          string bufferText = config.GetProperty("RESTRICT_AOI_BUFFER");
          double bufferValue;
          if (double.TryParse(bufferText, out bufferValue))
            jobBuffer = bufferValue;
        }

        esriUnits jobBufferUnit = esriUnits.esriMeters;
        if (config.PropertyExists("RESTRICT_AOI_BUFFER_UNITS"))
        {
          string unitText = config.GetProperty("RESTRICT_AOI_BUFFER_UNITS");
          int unitValue;
          if (int.TryParse(unitText, out unitValue))
            jobBufferUnit = (esriUnits)unitValue;
        }

        IMxDocument pMXDoc = m_pApp.Document as IMxDocument;
        if (pMXDoc == null)
        {
          LogDebugMessage("Can not get MxDocument");
          return;
        }

        IMap pMap = pMXDoc.FocusMap;

        // With a zero buffer the clip geometry is built by the same Buffer call with distance 0.
        if (pMap != null)
        {
          //add clip graphic
          pMap.ClipGeometry = JTX.CommonUtilities.GeomUtilities.Buffer(pAOIPolygon, jobBuffer, jobBufferUnit);
        }
      }
    }

    /// <summary>
    /// Draws the job's LOI geometry in red in a composite graphics layer named AOILayerName, after
    /// deleting existing layers with that name and type. A multipoint becomes one circle marker of
    /// size 10 per point; any other geometry becomes a single polygon element with 135-degree line
    /// fill. A null geometry or a missing document leaves the map unchanged.
    /// </summary>
    private void AddAOI()
    {
      IJTXJob7 jj7 = m_pJtxJob as IJTXJob7;
      IGeometry loiGeometry = jj7.LOIExtent;
      if (loiGeometry == null) return;

      IMxDocument mxd = m_pApp.Document as IMxDocument;
      if (mxd == null)
      {
        LogDebugMessage("Can not get MxDocument");
        return;
      }
      IMap map = mxd.FocusMap;
      if (map != null)
      {
        ILayer layer;
        for (int i = 0; i < map.LayerCount; i++)
        {
          ILayer maplayer = map.get_Layer(i);
          if (maplayer.Name == Properties.Resources.AOILayerName && maplayer is ICompositeGraphicsLayer)
          {
            LogDebugMessage("AOI layer is already added to the map. Removing");
            map.DeleteLayer(maplayer);
          }
        }

        layer = new CompositeGraphicsLayerClass();
        layer.Name = Properties.Resources.AOILayerName;
        layer.SpatialReference = loiGeometry.SpatialReference;

        IRgbColor pColor = new RgbColorClass();
        pColor.Red = 255;

        IGraphicsContainer pContainer = (IGraphicsContainer)layer;
        // Multipoints cannot fill a polygon element, so each point gets its own marker element.
        if (loiGeometry.GeometryType == esriGeometryType.esriGeometryMultipoint)
        {
          ISimpleMarkerSymbol pMarker = new SimpleMarkerSymbolClass();
          pMarker.Color = pColor;
          pMarker.Style = esriSimpleMarkerStyle.esriSMSCircle;
          pMarker.Outline = true;
          pMarker.Size = 10;

          IPointCollection pPoints = loiGeometry as IPointCollection;
          int count = pPoints.PointCount;
          for (int i = 0; i < count; i++)
          {
            IMarkerElement pMarkerEle = new MarkerElementClass();
            pMarkerEle.Symbol = pMarker;
            IElement pEle = pMarkerEle as IElement;
            if (pEle == null)
            {
              return;
            }
            pEle.Geometry = pPoints.get_Point(i);
            pContainer.AddElement(pEle, i);
          }
        }
        else
        {
          ILineFillSymbol pFill = new LineFillSymbolClass();
          pFill.Color = pColor;
          pFill.Angle = 135;

          IFillShapeElement pFillEle = new PolygonElementClass();
          pFillEle.Symbol = pFill;

          IElement pEle = pFillEle as IElement;
          if (pEle == null)
          {
            return;
          }
          pEle.Geometry = loiGeometry;
          pContainer.AddElement(pEle, 0);
        }

        map.AddLayer(layer);
      }
    }

    /// <summary>
    /// The step range runs from 0 to progressStepCount with step 1. The dialog is owned by the main
    /// process window handle.
    /// </summary>
    private IProgressDialog2 CreateProgressDialog(int progressStepCount)
    {
      IProgressDialogFactory pProgressFact = new ProgressDialogFactoryClass();
      IProgressDialog2 progressDialog = pProgressFact.Create(null, GetApplicationHWND()) as IProgressDialog2;
      IStepProgressor stepProg = progressDialog as IStepProgressor;

      progressDialog.Animation = esriProgressAnimationTypes.esriProgressSpiral;
      progressDialog.Title = Properties.Resources.JTXExtensionShortDesc;
      progressDialog.Description = Properties.Resources.Initializing;
      stepProg.MinRange = 0;
      stepProg.MaxRange = progressStepCount;
      stepProg.StepValue = 1;
      stepProg.Position = 0;
      return progressDialog;
    }

    private int GetApplicationHWND()
    {
      return Process.GetCurrentProcess().MainWindowHandle.ToInt32();
    }

    /// <summary>
    /// Steps only while Position is below MaxRange. With the 5-step dialog from PrepareMXD2, a run
    /// with every option on calls this seven times; the last two only change the message. Errors
    /// are ignored so that progress display never stops the work.
    /// </summary>
    private void IncrementProgressDialog(IProgressDialog2 progressDialog, string nextmsg)
    {
      try
      {
        IStepProgressor stepProgress = progressDialog as IStepProgressor;
        if (stepProgress.Position < stepProgress.MaxRange)
          stepProgress.Step();
        stepProgress.Message = nextmsg;
      }
      catch
      { }
    }

    /// <summary>
    /// Stops watching the old file before deleting queued job documents, so that the deletions do
    /// not mark a change.
    /// </summary>
    private void OnNewDocument()
    {
      m_bHasChanged = false;
      m_fileSystemWatcher.EnableRaisingEvents = false;
      DeleteMapDoc();
    }

    /// <summary>
    /// Fires on LastWrite of the watched job document; it only sets the flag, and storing happens
    /// later in StoreMXD(bool).
    /// </summary>
    private void m_fileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
    {
      m_bHasChanged = true;
      LogDebugMessage(e.FullPath + " changed");
    }

    /// <summary>
    /// Stores the document back under the normal checks, then stops watching. If TA history storing
    /// is requested and TA is installed, it turns TA on if needed and stores the history once. The
    /// key is then set to false, so a second close does not store it again.
    /// </summary>
    private void OnCloseDocument()
    {
      try
      {
        if (m_pDB != null && m_pJtxJob != null)
        {
          LogDebugMessage("JTXExtension: OnCloseDocument with job " + m_pJtxJob.Name + "...");

          StoreMXD(false);
          m_fileSystemWatcher.EnableRaisingEvents = false;

          bool storeHistory = false;
          object obj = GetValue(Constants.STORE_TA_HISTORY_KEY);
          if (obj is bool)
            storeHistory = (bool)obj;

          if (storeHistory && TAMInstanceManager.IsTaskAssistantInstalled)
          {
            try
            {
              LogDebugMessage("JTXExtension: Verifying TAM extension is enabled");
              bool retVal = TAMUtilities.SetTAMExtensionState(m_pApp, esriExtensionState.esriESEnabled);
              if (retVal)
              {
                LogDebugMessage("JTXExtension: Enabled TAM extension");
                m_bEnabledTAM = retVal;
              }

              LogDebugMessage("JTXExtension: Storing TAM history...");
              TAMUtilities.StoreInJobHistory(m_pApp, m_pJtxJob, m_pDB.ConfigurationManager);
              SetValue(Constants.STORE_TA_HISTORY_KEY, false);
              LogDebugMessage("JTXExtension: Finished storing TAM history");
            }
            catch (Exception e)
            {
              MessageBox.Show(e.Message, Properties.Resources.JTXExtension,
              MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
          }
          LogDebugMessage("JTXExtension: Finished OnCloseDocument");
        }
      }
      catch (Exception e)
      {
        LogDebugMessage(e.Message);
      }
    }

    #region IJTXExtension Members

    public IJTXJob Job
    {
      get { return m_pJtxJob; }
    }

    /// <summary>
    /// Connects on first use through the application's object factory to the active database, and
    /// fills the configuration cache once. Every read, including the ones inside other members,
    /// also calls PortalLogin.
    /// </summary>
    public IJTXDatabase Database
    {
      get
      {
        if (m_pDB == null)
        {
          // The database manager is created through the application's object factory rather than
          // with new.
          IObjectFactory objFactory = (IObjectFactory)m_pApp;
          //always connect to the default instance
          IJTXDatabaseManager dbMgr = (IJTXDatabaseManager)objFactory.Create("esriJTX.JTXDatabaseManager");
          m_pDB = dbMgr.GetActiveDatabase(false);
          m_pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 1000, "JTXExtension: Connected to default database");
        }

        LogDebugMessage("Before InitializeCache");
        if (!ConfigurationCache.IsInitialized)
          ConfigurationCache.InitializeCache(m_pDB);
        LogDebugMessage("After InitializeCache");

        DatabaseUtilities.PortalLogin(m_pDB, GetApplicationHWND(), false);

        return m_pDB;
      }
    }

    #endregion

    #region Editor Events

    /// <summary>
    /// Removes the version handlers when editing stops, so that a later edit session does not add
    /// them twice.
    /// </summary>
    private void OnStopEditing(bool bSave)
    {

      m_versionEvents2.OnArchiveUpdated -= m_archiveUpdatedHandler;
      m_versionEvents.OnReconcile -= m_reconcileHandler;
    }

    /// <summary>
    /// Rebuilds m_modifiedClasses on each reconcile. Reading stops at the first null or blank name.
    /// If the edit workspace is not versioned, the field stays null.
    /// </summary>
    private void OnReconcile(string targetVersionName, bool hasConflicts)
    {
      m_modifiedClasses = null;
      if (m_ipEditor.EditWorkspace is IVersionEdit)
      {
        IVersionEdit verEdit = m_ipEditor.EditWorkspace as IVersionEdit;
        IEnumBSTR enumBSTR = verEdit.ModifiedClasses;
        IStringArray modifiedClasses = new StrArray();
        enumBSTR.Reset();
        string s = enumBSTR.Next();
        while (s != null && s.Trim() != "")
        {
          modifiedClasses.Add(s);
          s = enumBSTR.Next();

        }

        m_modifiedClasses = modifiedClasses;
      }
    }

    /// <summary>
    /// Runs only when a job is loaded and the argument is a DateTime. It opens a history session
    /// for the current job, data database and edit workspace with the classes collected at the last
    /// reconcile. Failures are ignored.
    /// </summary>
    private void OnArchiveUpdated(object archiveTransactionTime)
    {
      if (m_pJtxJob != null && (archiveTransactionTime is DateTime))
      {
        DateTime createDate = (DateTime)archiveTransactionTime;
        try
        {
          IJTXGDBHistoryManager2 gdbHistory = (IJTXGDBHistoryManager2)m_pDB.TransactionManager;
          //pass the session to TransactionManager to create the history for the current edits.
          gdbHistory.CreateGDBHistorySession2(m_JobID, m_pJtxJob.ActiveDatabase.DatabaseID, m_ipEditor.EditWorkspace, createDate, m_modifiedClasses);
        }
        catch
        {
        }
      }
    }

    #endregion

    #region IJTXExtension members
    /// <summary>
    /// Values of zero or below are ignored. While loading is delayed, the ID is held in
    /// m_nextJobID. Asking for the current job again does nothing. Otherwise the old job's document
    /// may be saved and closed, its name is queued for deletion and the new job is loaded through
    /// m_invokeHelper.
    /// </summary>
    public int JobID
    {
      get { return m_JobID; }
      set
      {
        if (value > 0)
        {
          InitializeEditor();
          //set the m_JobID for the Extension
          if (m_bDelayJobLoad)
          {
            // Holds the request until DelayJobLoad is set back to false, which replays it through
            // this setter.
            m_nextJobID = value;
            return;
          }

          if (m_pDB != null)
            m_pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 1000, "JTXExtension: Set Job ID Called with value " + value.ToString());

          //before we load the job, check if we need to store the mxd
          try
          {
            // Everything in this block concerns the job being replaced; with no job loaded, the
            // new ID is applied directly.
            if (m_pJtxJob != null)
            {
              if (value == m_pJtxJob.ID)
              {
                return;
              }

              bool storemaps = true;
              object obj = GetValue(Constants.STORE_MAPS_KEY);
              if (obj is bool)
                storemaps = (bool)obj;

              //store the mxd if and only in store maps is true
              if (m_pApp != null && storemaps && m_bCloseMXDOnJobLoad)
              {
                // The save and close happen only after PrepareMXD2 has run, while map storing is
                // on.
                LogDebugMessage("JTXExtension: Saving existing map document");

                int result = JTX.Utilities.MXDUtilities.SaveMXD(m_pApp);
                // A negative result means the user cancelled the save, so the old job stays loaded
                // and the new ID is dropped.
                if (result < 0)
                {
                  LogDebugMessage("JTXExtension: The save was cancelled, so don't switch jobs");
                  return;
                }

                OnCloseDocument();
                LogDebugMessage("JTXExtension: Done saving existing map document");

                // The open document is replaced by a new one from the first template entry, so
                // that the next job's document opens on a clean map.
                ITemplates temps = m_pApp.Templates;
                string path = temps[0];

                //open a new MXD from the default template
                m_pApp.NewDocument(false, path);
                m_pDoc = m_pApp.Document;
              }

              //retrieve job2 mxd name
              mxdName.Add(m_pJtxJob.MXDName);

            }
          }
          catch (Exception)
          {  }

          // m_pJtxJob is nulled so that LoadJob does not return early for the new ID.
          m_JobID = value;
          m_pJtxJob = null;

          LogDebugMessage("JTXExtension: Delegating LoadJob inside JobID Set");
          m_invokeHelper.InvokeMethod(JTXExtOp.ExtOpLoadJob);
          LogDebugMessage("JTXExtension: Finished delegating LoadJob inside JobID Set");
        }
      }
    }


    /// <summary>
    /// A string that parses as a Guid is wrapped in braces, as in
    /// "6B240D93-522C-408c-8773-76942A0AA0E7" becoming "{6B240D93-522C-408c-8773-76942A0AA0E7}".
    /// Any other string is used as a ProgID. A command that cannot be found is only logged.
    /// </summary>
    public void LaunchCommand(string strCommandProgID)
    {
      ICommandBars ccb = m_pApp.Document.CommandBars;
      UID cmdposUID = new UIDClass();
      bool isGuid = true;
      try
      {
        Guid guid = new Guid(strCommandProgID);
      }
      catch
      {
        isGuid = false;
      }
      if (isGuid)
      {
        if (!strCommandProgID.StartsWith("{"))
        {
          strCommandProgID = "{" + strCommandProgID;
        }
        if (!strCommandProgID.EndsWith("}"))
        {
          strCommandProgID = strCommandProgID + "}";
        }
      }
      cmdposUID.Value = strCommandProgID;
      ICommandItem findCommand = (ICommandItem)ccb.Find(cmdposUID, false, false);

      if (findCommand != null)
      {
        findCommand.Execute();
      }
      else
      {
        LogDebugMessage("JTXExtension.PrepareMXD: Could not find command with guid " + strCommandProgID);
      }
    }

    public bool LoadLayers
    {
      get { return m_bLoadLayers; }
      set { m_bLoadLayers = value; }
    }

    public void LoadJtxLayers(IArray pArrJtxLayers, IMxDocument pMxDoc)
    {
    }

    /// <summary>
    /// Writes to the job database log only after a connection exists, so messages sent before the
    /// first Database read are dropped.
    /// </summary>
    private void LogDebugMessage(string strMessage)
    {
      if (m_pDB != null)
        m_pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 1000, strMessage);
    }

    /// <summary>
    /// Uses the toolbar's ProgID and passes the inverted flag, because DisplayToolbar takes a hide
    /// flag.
    /// </summary>
    public void SetJTXToolbarVisible(bool bVisible)
    {
      LogDebugMessage("JTXExtension: SetJTXToolbarVisible - Calling DisplayToolbar with bVisible = " + bVisible.ToString());
      DisplayToolbar("ESRI.ArcGIS.JTXExt.JtxToolbar", !bVisible, true);
      LogDebugMessage("JTXExtension: SetJTXToolbarVisible - Finished DisplayToolbar");
    }

    public void SetJTXAdminToolbarVisible(bool bVisible)
    {
      DisplayToolbar("ESRI.ArcGIS.JTXExt.JTXConfigToolbar", !bVisible, true);
    }

    public void ZoomToAOI()
    {
      LogDebugMessage("ZoomToAOI");
      ZoomToAOIFactor(1);
      LogDebugMessage("~ZoomToAOI");
    }

    public void ZoomToAOIFactor(double dFactor)
    {
      ZoomToAOIFactor(dFactor, true);
    }

    /// <summary>
    /// Sets the focus view to a copy of the LOI envelope, so the job geometry itself is never
    /// changed. Does nothing when no job is loaded or the geometry is null.
    /// </summary>
    public void ZoomToAOIFactor(double dFactor, bool refresh)
    {
      if (m_pJtxJob == null)
      {
        LogDebugMessage("Job is not loaded");
        return;
      }

      IJTXJob7 jj7 = m_pJtxJob as IJTXJob7;
      IGeometry loiGeometry = jj7.LOIExtent;
      if (loiGeometry != null && loiGeometry.Envelope != null)
      {
        IEnvelope pEnv = (IEnvelope)((IClone)loiGeometry.Envelope).Clone();

        if (loiGeometry.GeometryType == esriGeometryType.esriGeometryMultipoint)
        {
          IPointCollection pPoints = loiGeometry as IPointCollection;
          int count = pPoints.PointCount;
          // A single point gives an envelope with zero width and height, which a ratio expansion
          // cannot grow. That case gets a fixed absolute expansion, and several points get a ratio
          // of 1.5.
          if (count == 1)
          {
            //expand the envelope by 5 finite pixles (assuming a finite pixel = .27m) in every direction
            //.27*5 = 1.35 m, 1.35/1150 feet per meter
            pEnv.Expand(0.0011745, 0.0011745, false);
          }
          else
          {
            //This works very well until you try to zoom to a random set
            //of 2-point addresses from several streets...then you never really understand
            //what it did.
            pEnv.Expand(1.5, 1.5, true);
          }
        }
        else if (dFactor != 0)
        {
          // A ratio of dFactor around the center: 2 turns a 100 x 50 envelope into 200 x 100. A
          // factor of 0 leaves the envelope as it is.
          pEnv.Expand(dFactor, dFactor, true);
        }

        IMxDocument pMxDoc = m_pApp.Document as IMxDocument;

        if (pMxDoc == null)
        {
          LogDebugMessage("Can not get MxDocument");
          return;
        }

        IActiveView pActiveView = pMxDoc.FocusMap as IActiveView;
        if (pActiveView == null)
        {
          LogDebugMessage("Can not get ActiveView");
          return;
        }
        pActiveView.Extent = pEnv;
        pActiveView.Refresh();
      }
    }

    /// <summary>
    /// ChangeLayerVersions and RepointLayersToCurrentUser both queue the same repoint operation
    /// through m_invokeHelper.
    /// </summary>
    public void ChangeLayerVersions()
    {
      m_invokeHelper.InvokeMethod(JTXExtOp.ExtOpChangeLayerVersionsAndUsers);
    }

    public void RepointLayersToCurrentUser()
    {
      m_invokeHelper.InvokeMethod(JTXExtOp.ExtOpChangeLayerVersionsAndUsers);
    }

    /// <summary>
    /// Reads the four one-shot flags (change version, change user and repoint default to true, fire
    /// events to false) and deletes them. It then repoints every map's layers to the job's data
    /// workspace. COM failures are shown and raised again as RepointDataException; other failures
    /// are only logged.
    /// </summary>
    internal void ChangeLayerVersionsAndUsers()
    {
      IJTXDatabase2 pDB = Database as IJTXDatabase2;
      LogDebugMessage("Entering change layer versions");

      try
      {
        bool changeVersion = GetValue<bool>(Constants.CHANGE_VERSION_KEY, true);
        bool changeUser = GetValue<bool>(Constants.CHANGE_USER_KEY, true);
        bool repoint = GetValue<bool>(Constants.REPOINT_KEY, true);
        bool fireEvents = GetValue<bool>(Constants.FIRE_EVENTS_KEY, false);

        DeleteValue(Constants.CHANGE_VERSION_KEY);
        DeleteValue(Constants.CHANGE_USER_KEY);
        DeleteValue(Constants.REPOINT_KEY);
        DeleteValue(Constants.FIRE_EVENTS_KEY);

        LogDebugMessage(String.Format("ChangeVersion = {0}, ChangeUser = {1}, Repoint = {2}, FireEvents = {3}", changeVersion, changeUser, repoint, fireEvents));

        if (repoint)
        {
          IWorkspace dataWS = GetDataworkspace(pDB, m_pJtxJob);
          if (dataWS == null)
          {
            LogDebugMessage("Data workspace is null, not repointing");
            return;
          }

          IMxDocument pMxDoc = m_pApp.Document as IMxDocument;

          // Table-of-contents updates are held back during repointing and turned back on in
          // finally, so that a failed repoint does not leave the contents frozen.
          pMxDoc.DelayUpdateContents = true;

          try
          {
            JTX.CommonUtilities.MXDUtilities.RepointAllSources(
              pDB,
              m_pJtxJob.JobType,
              dataWS,
              pMxDoc.Maps,
              changeVersion,
              changeUser,
              fireEvents);
          }
          finally
          {
            pMxDoc.DelayUpdateContents = false;
            pMxDoc.UpdateContents();
          }
          dataWS = null;
        }

        return;
      }
      catch (COMException comExcp)
      {
        LogDebugMessage("Caught an exception while repointing: " + comExcp.Message + " (" + comExcp.ErrorCode + ")");
        LogDebugMessage(comExcp.StackTrace);
        MessageBox.Show(Properties.Resources.UnableToRepoint + ": " + comExcp.Message);
        throw new RepointDataException(Properties.Resources.UnableToRepoint);
      }
      catch (Exception exc)
      {
        LogDebugMessage("Caught an exception while repointing: " + exc.Message);
        LogDebugMessage(exc.StackTrace);
      }
      finally
      {
        LogDebugMessage("Exiting change layer versions with job's target workspace...");
      }
    }


    /// <summary>
    /// Returns a workspace only for databases that support multiple data databases and have a job
    /// with an active data database ID. It uses the job's own version if that exists, or else the
    /// data workspace's version. In all other cases it returns null.
    /// </summary>
    internal IWorkspace GetDataworkspace(IJTXDatabase2 pDB, IJTXJob2 pJob)
    {
      if (pDB.SupportsMultipleDatabases)
      {
        pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 500, "Getting active database from job...");
        IJTXDataWorkspaceName dwsn = pJob.ActiveDatabase;
        pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 500, "Checking if active database is null...");
        if (dwsn != null)
        {
          pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 500, "Active database is not null");
          //pick a version to use
          pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 500, "Checking which version (job's or data workspace's) to use...");
          string versionName = (pJob.VersionExists() ? pJob.VersionName : dwsn.Version);
          pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 500, "Checking if database ID is null or empty");
          if (!string.IsNullOrEmpty(dwsn.DatabaseID))
          {
            pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 500, string.Format("Getting the data workspace by database ID {0} and version name {1}",
                           dwsn.DatabaseID, versionName));
            return pDB.GetDataWorkspace(dwsn.DatabaseID, versionName);
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Loads the job, then pulls its stored document into JobsPath\Job_&lt;id&gt; and opens it. For
    /// example, job 12 opens JobsPath\Job_12.
    /// </summary>
    public void LoadJobMXD()
    {
      //Load the JTX Extension with the Job and MXD names
      LogDebugMessage("Before LoadJobMXD::LoadJob");
      LoadJob();
      LogDebugMessage("After LoadJobMXD::LoadJob");

      //if job returns null something is wrong..so return
      if (m_pJtxJob == null)
      {
        return;
      }
      //retrieve mxd to jobsPath directory from database and Open MXD

      IJTXLocalSettings jtxLocalSettings = (IJTXLocalSettings)m_pDB.ConfigurationManager;
      // Any leftover file is deleted first, so that a failed retrieval cannot open an old copy.
      string folder = jtxLocalSettings.JobsPath;
      string path = folder + "\\Job_" + m_JobID.ToString();
      if (File.Exists(path))
      {
        File.Delete(path);
      }
      m_pJtxJob.RetrieveMXD(path);
      // When no stored document came out, the job type's template document is used. If that also
      // fails, the path still names the missing file.
      if (!File.Exists(path))
      {
        try
        {
          path = m_pJtxJob.JobType.RetrieveTemplateJobMapDoc();
        }
        catch
        { }

      }
      m_pApp.OpenDocument(path);
    }

    #endregion
    #region "IPersistVariant Members"

    /// <summary>
    /// Identifies the extension by ProgID for document persistence.
    /// </summary>
    public UID ID
    {
      get
      {
        UID uid = new UIDClass();
        uid.Value = "ESRI.ArcGIS.JTXExt.JTXExtension";
        return uid;
      }
    }

    /// <summary>
    /// Load and Save read and write nothing, so no extension state is kept in the map document.
    /// </summary>
    public void Load(IVariantStream Stream)
    {
    }

    public void Save(IVariantStream Stream)
    {
    }

    #endregion

    #region IJTXExtension2 Members

    /// <summary>
    /// The same observer can be added twice and is then told twice; DetachListener removes one
    /// entry at a time.
    /// </summary>
    public void AttachListener(IJTXJobListener pObserver)
    {
      Type type = pObserver.GetType();
      this.m_pListeners.Add(pObserver);

      LogDebugMessage("JTXExtension: Added listener, FullName = " + type.FullName + ", type string = " + type.ToString());
    }

    public void DetachListener(IJTXJobListener pObserver)
    {
      this.m_pListeners.Remove(pObserver);
    }
    #endregion

    #region IJTXExtension3 Members

    /// <summary>
    /// Setting it to false replays any held job ID through the JobID setter and clears the hold.
    /// With nothing held, -1 is passed, which the setter ignores.
    /// </summary>
    public bool DelayJobLoad
    {
      get { return m_bDelayJobLoad; }
      set
      {
        m_bDelayJobLoad = value;
        if (!m_bDelayJobLoad)
        {
          this.JobID = m_nextJobID;
          m_nextJobID = -1;
        }

      }
    }

    /// <summary>
    /// Unlike LoadJob, this always reloads the job from the database. It then tells each updater
    /// except the one whose ToString() equals listenerName, so the caller is not told about its own
    /// update. Each updater failure is logged on its own.
    /// </summary>
    public void UpdateJob(string listenerName)
    {

      //retrieve job properties in case the job has been updated
      if (m_pDB == null)
      {
        //just to initialize m_pDB 
        IJTXDatabase pDB = Database;
      }

      LogDebugMessage("Before InitializeCache");
      if (!ConfigurationCache.IsInitialized)
        ConfigurationCache.InitializeCache(m_pDB);
      LogDebugMessage("After InitializeCache");

      m_pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 1000, "Attempting to load Job ID " + m_JobID.ToString());
      // Get Job from JTXJob table and configuration
      IJTXJobManager jobManager = m_pDB.JobManager;

      try
      {
        m_pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 1000, "Attempting to Load Job ");
        m_pJtxJob = (IJTXJob2)jobManager.GetJob(m_JobID);

        m_pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 1000, "After Load Job. Job is Null?" + (m_pJtxJob == null));
      }
      catch (Exception e)  //for release only
      {
        MessageBox.Show(e.Message, Properties.Resources.UnableToLocateJob,
        MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }



      try
      {
        //Notify listeners to update
        for (int i = 0; i < m_pJobUpdateListeners.Count; i++)
        {
          try
          {
            if (!listenerName.Equals(m_pJobUpdateListeners[i].ToString()))
            {
              m_pJobUpdateListeners[i].JobUpdated(m_pJtxJob);
            }
          }
          catch (Exception e)
          {
            LogDebugMessage("Unable to update job for listener " + i.ToString() + ". " + e.Message);
          }
        }
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, Properties.Resources.UnableToNotifyListeners);
      }
    }

    #endregion

    /// <summary>
    /// Loads a TaskAssistant workflow specified and opens the TaskAssistant window if its not already opened.
    /// </summary>
    /// <param name="taWorkflow"> Name of the TaskAssistant Workflow to be loaded.</param>
    public void LoadTaskAssistantWorkflow(string taWorkflow)
    {
      // Queues the load through m_invokeHelper; the work itself is in LoadTaskAssistantWorkflow2.
      LogDebugMessage("JTXExtension: Delegating LoadTaskAssistantWorkflow to the main thread. ");
      m_invokeHelper.InvokeMethod(JTXExtOp.ExtOpLoadTAM, taWorkflow);
    }

    /// <summary>
    /// Loads a TaskAssistant workflow specified and opens the TaskAssistant window if its not already opened.
    /// </summary>
    /// <param name="taWorkflow"> Name of the TaskAssistant Workflow to be loaded.</param>
    public void LoadTaskAssistantWorkflow2(string taWorkflow)
    {
      // Writes the workflow and style XML from the configuration into two temporary files that
      // share a base name. It turns TA on if needed, waits for it to load and then gives it the
      // workflow file path. An unknown workflow name shows a message.
      try
      {

        if (TAMInstanceManager.IsTaskAssistantInstalled)
        {
          IJTXConfiguration2 jtxConfig = m_pDB.ConfigurationManager as IJTXConfiguration2;
          IJTXTaskAssistantWorkflowRecord record = jtxConfig.GetTaskAssistantWorkflowRecord(taWorkflow);
          if (record == null)
          {
            LogDebugMessage("JTXExtension: In LoadTaskAssistantWorkflow, unable to find the TA Workflow with the name: " + taWorkflow);
            MessageBox.Show(string.Format(Properties.Resources.FailedLoadingTAWorkflow, taWorkflow));
            return;
          }
          LogDebugMessage("JTXExtension: In LoadTaskAssistantWorkflow, found the TA Workflow with the name: " + taWorkflow);

          string tempfolder = System.IO.Path.GetTempPath();
          string workflowXML = record.WorkflowXML;
          string styleXML = record.StyleXML;
          string tempWorkflowFileName = System.Guid.NewGuid().ToString() + ".xml";
          // The style file reuses the Guid base name, so "abc.xml" pairs with "abc.TMStyle".
          string tempStyleFileName = tempWorkflowFileName.Replace(".xml", ".TMStyle");

          try
          {
            // Create an instance of StreamWriter to write text to a file.
            using (TextWriter sw = new StreamWriter(System.IO.Path.Combine(tempfolder, tempWorkflowFileName)))
            {
              sw.Write(workflowXML);
              sw.Close();
            }
            using (TextWriter sw = new StreamWriter(System.IO.Path.Combine(tempfolder, tempStyleFileName)))
            {
              sw.Write(styleXML);
              sw.Close();
            }
            LogDebugMessage("JTXExtension: Saved the TAM Workflow XML files. ");
            //load TA window if its not loaded.

            bool retVal = TAMUtilities.SetTAMExtensionState(m_pApp, esriExtensionState.esriESEnabled);
            // Only a true result, meaning this class turned TA on, is recorded for Shutdown to
            // undo.
            if (retVal)
            {
              LogDebugMessage("JTXExtension: Enabled TAM extension");
              m_bEnabledTAM = retVal;
            }

            if (TAMUtilities.WaitUntilTALoaded(m_pApp))
            {
              LogDebugMessage("JTXExtension: TAM is loaded/initialized. Directing TAM to load the workflow. ");
              TAMUtilities.LoadTAWorkflow(m_pApp, System.IO.Path.Combine(tempfolder, tempWorkflowFileName));
              LogDebugMessage("JTXExtension: Finished LoadTAWorkflow. ");
            }

          }
          catch (Exception e)
          {
            if (m_pDB != null)
            {
              m_pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageError, 1000, "Failed loading the Task Assistant workflow: " + taWorkflow);
              m_pDB.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 1000, "Exception loadig task file: " + e.Message);
            }
          }
        }
        else
        {
          LogDebugMessage("JTXExtension: TAM is not installed, unable to load the TA workflow: " + taWorkflow);
        }
      }
      catch (Exception)
      {
        MessageBox.Show(string.Format(Properties.Resources.FailedLoadingTAWorkflow, taWorkflow));
      }
    }

    /// <summary>
    /// Returns null for a missing key, so callers cannot tell a missing key from a stored null.
    /// </summary>
    public object GetValue(string strKey)
    {
      if (m_pDict.ContainsKey(strKey))
      {
        return m_pDict[strKey];
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Adds the key or overwrites it.
    /// </summary>
    public void SetValue(string strKey, object pVal)
    {
      if (m_pDict.ContainsKey(strKey))
      {
        m_pDict[strKey] = pVal;
      }
      else
      {
        m_pDict.Add(strKey, pVal);
      }
    }

    /// <summary>
    /// Treats the last Templates entry as the open document and returns false if there are fewer
    /// than two entries. Only JobsPath\&lt;name&gt; or JobsPath\_&lt;name&gt; counts as the job
    /// document. The document is stored when the extension is enabled and either overrideChecks is
    /// set, or the file changed while map storing is on. Returns true only when it stored.
    /// </summary>
    public bool StoreMXD(bool overrideChecks)
    {
      if (this.m_pDB != null && this.m_pJtxJob != null)
      {
        LogDebugMessage("JTXExtension: Storing document..");
        IJTXLocalSettings jtxLocalSettings = m_pDB.ConfigurationManager as IJTXLocalSettings;
        string filename = m_pJtxJob.MXDName;
        string folder = jtxLocalSettings.JobsPath;

        ITemplates temps = m_pApp.Templates;
        if (temps.Count < 2)
          return false;
        string last = temps[temps.Count - 1];

        string path = System.IO.Path.Combine(folder, filename);
        filename = "_" + filename;
        string tempPath = System.IO.Path.Combine(folder, filename);

        // Changes to any other file are dropped and the flag is cleared, so that they cannot
        // trigger a later store.
        if ((last != path) && (last != tempPath))
        {
          //don't commit wrong files changed - reset
          m_bHasChanged = false;
          LogDebugMessage("JTXExtension: " + last + " is not expected file.  Ignoring changes");
          return false;
        }

        string msg = m_bHasChanged ? "True" : "False";
        LogDebugMessage("JTXExtension: " + last + " has Changed = " + msg);

        bool storemaps = true;
        object obj = GetValue(Constants.STORE_MAPS_KEY);
        if (obj is bool)
          storemaps = (bool)obj;

        if (m_ExtState == esriExtensionState.esriESEnabled && (overrideChecks || (m_bHasChanged && storemaps)))
        {
          LogDebugMessage(string.Format("JTXExtension: Storing {0} back for job {1}", last, m_pJtxJob.ID));
          StoreMXD(last);
          m_bHasChanged = false;//reset
          return true;
        }

        // With map storing off, the change flag is cleared so that old changes are not stored if
        // storing is turned on later.
        if (!storemaps)
        {
          LogDebugMessage("Not storing MXD, as NoSaveMXDs option is specified");
          m_bHasChanged = false;//reset
        }
      }
      return false;
    }

    #region IJTXExtension4 Members

    /// <summary>
    /// Duplicates are allowed; DetachUpdater removes one entry at a time.
    /// </summary>
    public void AttachUpdater(IJTXExtensionJobUpdater pObserver)
    {
      Type type = pObserver.GetType();
      this.m_pJobUpdateListeners.Add(pObserver);
    }

    public void DetachUpdater(IJTXExtensionJobUpdater pObserver)
    {
      this.m_pJobUpdateListeners.Remove(pObserver);
    }

    /// <summary>
    /// Queues PrepareMXD2 through m_invokeHelper; the log text says this runs on the main thread.
    /// </summary>
    public void PrepareMXD()
    {
      LogDebugMessage("JTXExtension: Delegating PrepareMXD to the main thread. ");

      m_invokeHelper.InvokeMethod(JTXExtOp.ExtOpPrepareMXD);
    }

    /// <summary>
    /// Runs the setup steps in order inside a progress dialog: load the job, show the toolbar,
    /// repoint, zoom, clip, draw the AOI, refresh, save, watch the file, run a command and load TA
    /// workflows. The job must be loaded before repointing, because repointing reads its data
    /// workspace. Any failure is logged and raised again, and the dialog is always hidden.
    /// </summary>
    internal void PrepareMXD2()
    {
      m_progressDialog = CreateProgressDialog(5);
      m_progressDialog.ShowDialog();

      try
      {
        // From now on, switching jobs through JobID saves and closes this document first.
        m_bCloseMXDOnJobLoad = true;
        IncrementProgressDialog(m_progressDialog, Properties.Resources.ProgressLoadingJob);

        //must load job before repointing
        LogDebugMessage("JTXExtension.PrepareMXD: Loading the job");
        object obj = GetValue(Constants.JOB_ID_KEY);
        if (obj != null && (obj is int))
        {
          this.JobID = (int)obj;
          DeleteValue(Constants.JOB_ID_KEY);
        }

        try
        {
          //display the toolbar; changed the order because now job changes can set the toolbar visible
          LogDebugMessage("JTXExtension.PrepareMXD: Displaying toolbar");
          // A toolbar failure is logged and setup goes on.
          this.SetJTXToolbarVisible(true);
        }
        catch (Exception exc1)
        {
          IJTXDatabase db = this.Database;
          if (db != null)
          {
            db.LogMessage((int)WorkflowMessageType.esriWorkflowMessageError, 1000, "Failed to display WMX toolbar: " + exc1.Message);
            db.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 1000, exc1.StackTrace);
          }
        }

        //repoint
        IncrementProgressDialog(m_progressDialog, Properties.Resources.ProgressRepointing);
        LogDebugMessage("JTXExtension.PrepareMXD: Repointing layers to current version and user");
        this.ChangeLayerVersionsAndUsers();

        //handle zooming and clipping
        bool zoomToAOI = GetValue<bool>(Constants.ZOOM_TO_AOI_KEY, false);
        bool clipToAOI = GetValue<bool>(Constants.CLIP_TO_AOI_KEY, false);
        m_bShowAOIGraphic = GetValue<bool>(Constants.SHOW_AOI_KEY, false);
        DeleteValue(Constants.ZOOM_TO_AOI_KEY);
        DeleteValue(Constants.CLIP_TO_AOI_KEY);
        DeleteValue(Constants.SHOW_AOI_KEY);

        if (zoomToAOI)
        {
          IncrementProgressDialog(m_progressDialog, Properties.Resources.ProgressZoomToAOI);
          LogDebugMessage("JTXExtension.PrepareMXD: Zooming to AOI");

          double zoomToAOIFactor = GetValue<double>(Constants.AOI_FACTOR_KEY, 0);
          DeleteValue(Constants.AOI_FACTOR_KEY);

          LogDebugMessage("JTXExtension.PrepareMXD: Factor = " + zoomToAOIFactor);

          this.ZoomToAOIFactor(zoomToAOIFactor, false); //we are going to refresh the doc soon
        }
        if (clipToAOI)
        {
          IncrementProgressDialog(m_progressDialog, Properties.Resources.ProgressClipToAOI);
          LogDebugMessage("JTXExtension.PrepareMXD: Clipping to AOI");
          ClipToAOI();
        }

        if (m_bShowAOIGraphic)
        {
          IncrementProgressDialog(m_progressDialog, Properties.Resources.ProgressShowAOI);
          LogDebugMessage("JTXExtension.PrepareMXD: Displaying AOI");
          AddAOI();
        }

        if ((zoomToAOI || clipToAOI || m_bShowAOIGraphic))
        {
          IMxDocument pMxDoc = m_pDoc as IMxDocument;
          if (pMxDoc != null && pMxDoc.ActiveView != null)
          {
            pMxDoc.ActiveView.Refresh();
          }
        }

        //resave MXD for next extension load
        IncrementProgressDialog(m_progressDialog, Properties.Resources.ProgressSavingDoc);
        LogDebugMessage("JTXExtension.PrepareMXD: Saving MXD");
        IMapDocument pMapdoc = m_pDoc as IMapDocument;
        string docName = pMapdoc.DocumentFilename;
        m_pApp.SaveDocument(docName);

        //Start monitoring mxd
        if (m_pDB != null && m_pJtxJob != null)
        {
          // Only a document whose path contains the job's document name is watched, and only for
          // LastWrite, so the watcher sees writes to that one file.
          if (docName.Contains(m_pJtxJob.MXDName))
          {
            string filename = System.IO.Path.GetFileName(docName);
            LogDebugMessage("JTXExtension.PrepareMXD: Now Monitoring " + filename);
            m_fileSystemWatcher.Path = System.IO.Path.GetDirectoryName(docName);
            m_fileSystemWatcher.IncludeSubdirectories = false;
            m_fileSystemWatcher.NotifyFilter = NotifyFilters.LastWrite;
            m_fileSystemWatcher.Filter = filename;
            m_fileSystemWatcher.EnableRaisingEvents = true;
          }
          else
          {
            LogDebugMessage(string.Format("JTXExtension.PrepareMXD: Not monitoring {0} (does not contain {1})", docName, m_pJtxJob.MXDName));
          }
          // Cleared after the document's own save above, so that the save does not count as a user
          // change.
          m_bHasChanged = false;
        }

        //execute command
        string commandGuid = GetValue<string>(Constants.EXECUTE_GUID_KEY, null);
        // Deleted right after reading, so the command runs once per preparation.
        DeleteValue(Constants.EXECUTE_GUID_KEY);
        if (!string.IsNullOrEmpty(commandGuid))
        {
          IncrementProgressDialog(m_progressDialog, Properties.Resources.ProgressExecutingCommand);
          LogDebugMessage("JTXExtension.PrepareMXD: Launching custom GUID...");

          try
          {
            this.LaunchCommand(commandGuid);
          }
          catch (Exception exc)
          {
            LogDebugMessage("JTXExtension.PrepareMXD: Failed to execute command with guid " + commandGuid + " due to error: " + exc.Message);
          }
        }

        //Load the TaskAssistant Workflows.
        //load task-assistants if any configured.
        string[] taworkflows = GetValue<string[]>(Constants.TA_WORKFLOWS_KEY, new string[] { });
        // An empty array is the default, so with no workflows set the loop does not run.
        DeleteValue(Constants.TA_WORKFLOWS_KEY);
        for (int i = 0; i < taworkflows.Length; i++)
        {
          LogDebugMessage("JTXExtension.PrepareMXD: Loading task assistant workflow " + taworkflows[i] + "...");
          LoadTaskAssistantWorkflow2(taworkflows[i]);
        }
      }
      catch (Exception e)
      {
        IJTXDatabase db = this.Database;
        if (db != null)
        {
          db.LogMessage((int)WorkflowMessageType.esriWorkflowMessageError, 1000, "Failed to prepare MXD due to error: " + e.Message);
          db.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 1000, e.StackTrace);
        }
        throw e;
      }
      finally
      {
        if (m_progressDialog != null)
        {
          m_progressDialog.HideDialog();
        }
      }
    }

    #endregion
  }
}
