/*
 * Runs the extension inside a map host built from Normal.mxt and checks loading jobs by ID,
 * opening and preparing their maps, repointing layers to versions, clipping and zooming to a job's
 * area, the toolbar, help and task-assistant history. Each test makes a Fixture and a host and
 * ends with host.Shutdown. MapFile writes a one-layer map pointed at a version, and Hydrants
 * counts that layer's rows so the count shows which version the layer reads. TemplateJob adds a
 * job whose type has a template map. Click and Modal.Run gather the messages that actions raise,
 * so tests can assert on their captions and text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.CommonUtilities;
using ESRI.ArcGIS.JTXExt;
using Hosts;
using Xunit;
using Res = ESRI.ArcGIS.JTXExt.Properties.Resources;

namespace Tests
{
  /// <summary>The extension in the map host: loading jobs and their maps, the toolbar, zoom, help, task history.</summary>
  public class MapHostTests
  {
    /// <summary>
    /// Records the ID of every job passed to JobChanged, in order, so a test can tell whether a
    /// load notified listeners once or not at all.
    /// </summary>
    class Listener : IJTXJobListener
    {
      public readonly List<int> Jobs = new List<int>();
      public void JobChanged(IJTXJob job) { Jobs.Add(job.ID); }
    }

    static MapApplication Host(Fixture f)
    {
      return new MapApplication(Path.Combine(f.Folder, "Normal.mxt"));
    }

    static JTXExtension Ext(MapApplication host)
    {
      return host.Extensions.OfType<JTXExtension>().Single();
    }

    static T Command<T>(MapApplication host)
    {
      // Looks through the items of all toolbars; Single throws unless exactly one command is of
      // type T.
      return host.ToolBars.SelectMany(b => b.Items).Select(i => i.Command).OfType<T>().Single();
    }

    /// <summary>The command is on no toolbar: the host creates it by its ID.</summary>
    static SetJobID SetJobIdCommand(MapApplication host)
    {
      return (SetJobID)((MapApplication.CommandItem)host.Find("ESRI.ArcGIS.JTXExt.SetJobID", false, false)).Command;
    }

    /// <summary>A map document with one layer over the data workspace's hydrants in a version.</summary>
    static string MapFile(Fixture f, string name, string version)
    {
      string path = Path.Combine(f.Folder, name);
      // The version attribute decides which rows the layer reads, which is how Hydrants tells
      // DEFAULT (2 rows) from the job's version (3 rows).
      File.WriteAllText(path, "<MapDocument><Map><Layer name='Hydrants' workspace='" + f.GdbPath + "' version='" + version + "' featureClass='HYDRANTS'/></Map></MapDocument>");
      return path;
    }

    /// <summary>A job in the fixture's version, of a new job type whose template map shows the hydrants in DEFAULT.</summary>
    static IJTXJob2 TemplateJob(Fixture f)
    {
      // The template points at DEFAULT, so 2 hydrants before preparing and 3 after show that the
      // layer was repointed to the job's version.
      IJTXJob2 job = f.Builder.AddJob(f.Builder.AddJobType("Mapped", MapFile(f, "template.mxd", "DEFAULT"), true), "Mapped");
      job.ActiveDatabase = f.Database.GetDataWorkspaceNames(null)[0];
      job.VersionName = f.JobVersion;
      job.Store();
      // A 20 by 20 square from the origin: with factor 2 the 20-unit width doubles to 40 about the
      // centre 10, giving the -10..30 boxes asserted later.
      f.Builder.SetJobArea(job.ID, "POLYGON ((0 0, 20 0, 20 20, 0 20, 0 0))", null, "WGS84");
      return job;
    }

    static IJTXJob2 Job(Fixture f, int id)
    {
      return (IJTXJob2)((IJTXDatabase)f.Database).JobManager.GetJob(id);
    }

    static MapClass Map(MapApplication host)
    {
      return (MapClass)host.MapDocument.FocusMap;
    }

    /// <summary>The rows the map's hydrant layer shows: 2 in DEFAULT, 3 in the job's version.</summary>
    static int Hydrants(MapApplication host)
    {
      return ((ITable)MapDocument.AllLayers(Map(host)).OfType<IFeatureLayer>().Single().FeatureClass).RowCount(null);
    }

    static void AssertBox(IGeometry g, params double[] box)
    {
      var e = (EnvelopeClass)g.Envelope;
      // Rounding to 7 decimals keeps floating-point noise from failing comparisons, including the
      // single-point box whose half-width is 0.0011745.
      Assert.Equal(box, new[] { e.XMin, e.YMin, e.XMax, e.YMax }.Select(v => Math.Round(v, 7)));
    }

    static string Log(Fixture f)
    {
      // Tests search this log for entries that are only logged, never shown to the user.
      return File.ReadAllText(Path.Combine(f.Folder, "jobs.jtx.xml.log"));
    }

    static string JobMap(int jobID)
    {
      // The local copy of a job's map lives in JTX_JOBS_FOLDER as Job_<id>; tests check that it is
      // created, deleted and what it contains.
      return Path.Combine(Environment.GetEnvironmentVariable("JTX_JOBS_FOLDER"), "Job_" + jobID);
    }

    /// <summary>As Modal.Run, but answers each message box with its button of that text (else its first).</summary>
    static List<string> Click(string button, Action action)
    {
      // Entries have the form "caption: message", the same form the tests expect from Modal.Run.
      var seen = new List<string>();
      // Remembers boxes already answered, so a box that is still visible while it closes is not
      // recorded or clicked twice.
      var done = new HashSet<Form>();
      // The WinForms timer fires on the UI thread, and message boxes shown by the action pump
      // messages while they wait, so the ticks still run.
      var timer = new Timer { Interval = 50 };
      timer.Tick += delegate
      {
        // ToList takes a snapshot, because clicking a button closes the form and changes OpenForms
        // while the loop runs.
        foreach (Form box in Application.OpenForms.Cast<Form>().Where(b => b.Visible && b.GetType().Name == "MessageBoxForm").ToList())
          if (done.Add(box))
          {
            // The message text is read from the box's non-public msgbox_text field, so this
            // depends on that form type's internal layout.
            seen.Add(box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
            var buttons = box.Controls.OfType<Button>();
            (buttons.FirstOrDefault(b => b.Text == button) ?? buttons.First()).PerformClick();
          }
      };
      timer.Start();
      // The finally block disposes the timer even if the action throws, so it cannot answer boxes
      // raised by later code.
      try { action(); }
      finally { timer.Dispose(); }
      return seen;
    }

    // Job 2: loading a job by ID.

    [Fact]
    public void SetJobIdCommandLoadsTheTypedJobAndTellsListenersAndWindows()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        var ext = Ext(host);
        var listener = new Listener();
        ext.AttachListener(listener);
        var props = host.DockableWindows.Select(w => w.UserData).OfType<JobPropsDockWin>().Single();
        Assert.False(props.Enabled);
        var cmd = SetJobIdCommand(host);

        var texts = Modal.Run(cmd.OnClick, form =>
        {
          // The spaces around the ID check that the dialog trims what is typed.
          form.Controls["txtJobID"].Text = " " + f.JobID + " ";
          ((Button)form.Controls["btnOK"]).PerformClick();
        });

        // The first entry is the dialog itself, recorded as its caption with an empty message.
        Assert.Equal(Res.SetJobID + ": ", texts[0]);
        Assert.Equal(new[] { f.JobID }, listener.Jobs);
        Assert.Equal("Job one", ext.Job.Name);
        Assert.True(props.Enabled);
        // Loading the job also zooms the map to its 0..20 area.
        AssertBox(Map(host).Extent, 0, 0, 20, 20);
        host.Shutdown();
      }
    }

    [Fact]
    public void CancelledOrUnknownJobIdLoadsNothingAndAnUnknownOneIsReported()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        var ext = Ext(host);
        var listener = new Listener();
        ext.AttachListener(listener);
        var cmd = SetJobIdCommand(host);
        // The toolbar is hidden first, so the check below shows that a cancelled dialog did not
        // bring it back.
        host.ToolBars.Single().Dock(ESRI.ArcGIS.Framework.esriDockFlags.esriDockHide);

        Modal.Run(cmd.OnClick, form =>
        {
          form.Controls["txtJobID"].Text = f.JobID.ToString();
          ((Button)form.Controls["btnCancel"]).PerformClick();
        });
        Assert.Equal(0, ext.JobID);
        Assert.False(host.ToolBars.Single().Visible);

        // No fixture job has ID 99; the failed lookup is reported, names the ID, and leaves no job
        // loaded and no listener called.
        var texts = Modal.Run(() => ext.JobID = 99);
        Assert.StartsWith(Res.UnableToLocateJob + ": ", texts.Single());
        Assert.Contains("99", texts[0]);
        Assert.Null(ext.Job);
        Assert.Empty(listener.Jobs);
        host.Shutdown();
      }
    }

    [Fact]
    public void DelayedJobLoadWaitsForTheDelayToEndAndTheSameIdLoadsOnce()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        var ext = Ext(host);
        var listener = new Listener();
        ext.AttachListener(listener);

        // While the delay is on, setting JobID records the ID but loads nothing.
        ext.DelayJobLoad = true;
        ext.JobID = f.JobID;
        Assert.Null(ext.Job);
        // Turning the delay off performs the pending load.
        ext.DelayJobLoad = false;
        Assert.Equal(f.JobID, ext.Job.ID);
        // Setting the same ID again does not reload, so the listener still holds a single entry.
        ext.JobID = f.JobID;
        Assert.Equal(new[] { f.JobID }, listener.Jobs);
        host.Shutdown();
      }
    }

    // Job 3: the job's map.

    [Fact]
    public void PreparedTemplateMapShowsTheJobVersionZoomedClippedMarkedSavedWithCommandAndTaskRun()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        var ext = Ext(host);
        IJTXJob2 job = TemplateJob(f);
        // Registers a workflow named "Edit steps" so the task-assistant setting below has
        // something to load.
        f.Builder.AddTaskAssistantWorkflow("Edit steps", "<workflow>edit</workflow>", "<style/>");
        ext.JobID = job.ID;
        ext.LoadJobMXD();
        Assert.Equal("template.mxd", Path.GetFileName(host.MapDocument.DocumentFilename));
        Assert.Equal(2, Hydrants(host));
        host.ToolBars.Single().Dock(ESRI.ArcGIS.Framework.esriDockFlags.esriDockHide);

        // Factor 2 widens the 0..20 area to -10..30; clipping gives the 0..20 clip geometry;
        // showing the area adds the layer at index 0; the execute GUID opens the job properties
        // window.
        ext.SetValue(Constants.ZOOM_TO_AOI_KEY, true);
        ext.SetValue(Constants.AOI_FACTOR_KEY, 2.0);
        ext.SetValue(Constants.CLIP_TO_AOI_KEY, true);
        ext.SetValue(Constants.SHOW_AOI_KEY, true);
        ext.SetValue(Constants.EXECUTE_GUID_KEY, typeof(ToggleJobProps).GUID.ToString());
        ext.SetValue(Constants.TA_WORKFLOWS_KEY, new[] { "Edit steps" });
        // An empty result means preparing raised no message boxes.
        Assert.Empty(Modal.Run(ext.PrepareMXD));

        // 3 rows means the layers now read the job's version, and the saved file also carries that
        // version.
        Assert.Equal(3, Hydrants(host));
        Assert.Equal(Res.AOILayerName, Map(host).get_Layer(0).Name);
        AssertBox(Map(host).Extent, -10, -10, 30, 30);
        AssertBox(Map(host).ClipGeometry, 0, 0, 20, 20);
        Assert.Contains("version=\"" + f.JobVersion + "\"", File.ReadAllText(host.MapDocument.DocumentFilename));
        Assert.True(host.ToolBars.Single().Visible);
        Assert.True(host.DockableWindows.Single(w => w.UserData is JobPropsDockWin).IsVisible());
        Assert.Equal("<workflow>edit</workflow>", host.Extensions.OfType<TaskAssistantExtension>().Single().WorkflowXml);
        // The zoom setting is cleared once it has been used, so a later PrepareMXD does not zoom
        // again unless it is set again.
        Assert.Null(ext.GetValue(Constants.ZOOM_TO_AOI_KEY));
        host.Shutdown();
      }
    }

    [Fact]
    public void LoadJobMxdOpensTheStoredMapElseTheTemplateAfterDroppingAStaleCopy()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        var ext = Ext(host);
        (Job(f, f.JobID)).StoreMXD(MapFile(f, "stored.mxd", f.JobVersion));
        ext.JobID = f.JobID;
        ext.LoadJobMXD();
        Assert.Equal(JobMap(f.JobID), host.MapDocument.DocumentFilename);
        Assert.Equal(3, Hydrants(host));

        IJTXJob2 mapped = TemplateJob(f);
        // Plants a stale local copy for a job with no stored map; loading must delete it and open
        // the type's template instead.
        File.Copy(JobMap(f.JobID), JobMap(mapped.ID));
        ext.JobID = mapped.ID;
        ext.LoadJobMXD();
        Assert.False(File.Exists(JobMap(mapped.ID)));
        Assert.Equal("template.mxd", Path.GetFileName(host.MapDocument.DocumentFilename));

        // An unknown job is reported and leaves the open map unchanged.
        Modal.Run(() => { ext.JobID = 99; ext.LoadJobMXD(); });
        Assert.Equal("template.mxd", Path.GetFileName(host.MapDocument.DocumentFilename));

        // This job has no stored map, and loading it throws FileNotFoundException instead of
        // keeping the current map.
        ext.JobID = f.Builder.AddJob(f.JobTypeID, "No map").ID;
        Assert.Throws<FileNotFoundException>(() => ext.LoadJobMXD());
        host.Shutdown();
      }
    }

    [Fact]
    public void LayersGoToTheJobVersionElseTheWorkspaceVersionAndStayWithoutWorkspaceOrWhenNotRepointing()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        var ext = Ext(host);
        host.OpenDocument(MapFile(f, "job.mxd", f.JobVersion));
        // A job without a data workspace leaves the layers in the version the map already uses, so
        // the count stays 3.
        ext.JobID = f.Builder.AddJob(f.JobTypeID, "No workspace").ID;
        ext.ChangeLayerVersions();
        Assert.Equal(3, Hydrants(host));

        // JOB_X does not exist in the data, so the layers fall back to the workspace's version,
        // DEFAULT, which gives 2 rows.
        IJTXJob2 job = f.Builder.AddJob(f.JobTypeID, "No version yet");
        job.ActiveDatabase = f.Database.GetDataWorkspaceNames(null)[0];
        job.VersionName = "JOB_X";
        job.Store();
        ext.JobID = job.ID;
        ext.ChangeLayerVersions();
        Assert.Equal(2, Hydrants(host));

        ext.JobID = f.JobID;
        // With repointing off, the call leaves the layers where they are; the next call repoints
        // them to the job's version, so the false setting lasts only one call.
        ext.SetValue(Constants.REPOINT_KEY, false);
        ext.ChangeLayerVersions();
        Assert.Equal(2, Hydrants(host));
        ext.ChangeLayerVersions();
        Assert.Equal(3, Hydrants(host));
        host.Shutdown();
      }
    }

    [Fact]
    public void ClipTakesTheConfiguredBufferAndTheAreaGraphicIsDrawnOnceWithAMarkerPerPoint()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        var ext = Ext(host);
        // Three points in the multipoint give three marker elements in the area graphic.
        f.Builder.SetJobArea(f.JobID, "POLYGON ((0 0, 20 0, 20 20, 0 20, 0 0))", "MULTIPOINT ((2 2), (4 4), (6 6))", "WGS84");
        host.OpenDocument(MapFile(f, "job.mxd", f.JobVersion));
        ext.SetValue(Constants.JOB_ID_KEY, f.JobID);
        // "5" buffers the clip by 5 on each side (-5..25); "five" is not a number, so the clip
        // falls back to the bare area, which is the 0..20 box asserted after the loop.
        foreach (string buffer in new[] { "5", "five" })
        {
          f.Builder.SetProperty("RESTRICT_AOI_BUFFER", buffer);
          ext.SetValue(Constants.CLIP_TO_AOI_KEY, true);
          ext.SetValue(Constants.SHOW_AOI_KEY, true);
          ext.PrepareMXD();
          // Only the numeric buffer is checked inside the loop; the second pass is checked after
          // it.
          if (buffer == "5")
            AssertBox(Map(host).ClipGeometry, -5, -5, 25, 25);
        }
        Assert.Equal(f.JobID, ext.Job.ID);
        // Setting JOB_ID_KEY before preparing is enough for PrepareMXD to load the job.
        AssertBox(Map(host).ClipGeometry, 0, 0, 20, 20);
        var graphics = (IGraphicsContainer)MapDocument.AllLayers(Map(host)).Single(l => l.Name == Res.AOILayerName);
        graphics.Reset();
        var elements = new List<IElement>();
        for (IElement e = graphics.Next(); e != null; e = graphics.Next())
          elements.Add(e);
        // Only three markers after two prepares shows that the area graphic was drawn once, not
        // once per call.
        Assert.Equal(3, elements.OfType<IMarkerElement>().Count());
        host.Shutdown();
      }
    }

    [Fact]
    public void PrepareMxdReportsAMissingTaskWorkflowLogsAMissingCommandAndFailsOnAnUntitledMap()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        var ext = Ext(host);
        host.OpenDocument(MapFile(f, "job.mxd", "DEFAULT"));
        ext.JobID = f.JobID;
        ext.SetValue(Constants.EXECUTE_GUID_KEY, "No.Such.Command");
        ext.SetValue(Constants.TA_WORKFLOWS_KEY, new[] { "Missing" });
        // A missing workflow is shown to the user with an empty caption, while a missing command
        // only reaches the log.
        Assert.Equal(new[] { ": " + string.Format(Res.FailedLoadingTAWorkflow, "Missing") }, Modal.Run(ext.PrepareMXD));
        Assert.Contains("Could not find command with guid No.Such.Command", Log(f));

        // A new untitled document has no file to prepare, so PrepareMXD throws
        // InvalidOperationException and logs the failure.
        host.NewDocument(false, null);
        Assert.Throws<InvalidOperationException>(() => ext.PrepareMXD());
        Assert.Contains("Failed to prepare MXD", Log(f));
        host.Shutdown();
      }
    }

    [Fact]
    public void SwitchingJobsSavesThePreparedMapLocallyStoresNothingUnlicensedAndShutdownDeletesIt()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        var ext = Ext(host);
        string stored = MapFile(f, "stored.mxd", f.JobVersion);
        var job = Job(f, f.JobID);
        job.StoreMXD(stored);
        ext.JobID = f.JobID;
        ext.LoadJobMXD();
        ext.PrepareMXD();
        // The edit is saved to the local copy only.
        Map(host).get_Layer(0).Name = "Renamed";
        host.SaveDocument(null);
        // StoreMXD returns false here, and the database copy stays as first stored, as the
        // retrieval below confirms.
        Assert.False(ext.StoreMXD(true));

        // Switching jobs writes the edited map to the previous job's local file and leaves an
        // untitled, empty document.
        ext.JobID = f.Builder.AddJob(f.JobTypeID, "Next").ID;
        Assert.Contains("Renamed", File.ReadAllText(JobMap(f.JobID)));
        Assert.Null(host.MapDocument.DocumentFilename);
        Assert.Equal(0, Map(host).LayerCount);
        string back = Path.Combine(f.Folder, "back.mxd");
        job.RetrieveMXD(back);
        Assert.Equal(File.ReadAllText(stored), File.ReadAllText(back));

        // Shutdown deletes the local copy of the map.
        host.Shutdown();
        Assert.False(File.Exists(JobMap(f.JobID)));
      }
    }

    // Job 4: the toolbar and zooming.

    [Fact]
    public void ToolbarListsItsItemsInGroupsAllDisabledBehindTheLicence()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        var bar = host.ToolBars.Single(b => b.Definition is JTXToolbar);
        // IDs are compared by the part after their last dot.
        Assert.Equal(new[] { "AddDataJob", "ZoomToAOI", "LoadHistory", "HistoryInspector", "ReconcileCommand", "PostCommand",
          "ToggleJobListView", "ToggleJobProps", "ToggleWorkflow", "StoreTAHistory", "ShowHelp" },
          bar.Items.Select(i => i.ID.Substring(i.ID.LastIndexOf('.') + 1)));
        // Five separators split the eleven items into their groups.
        Assert.Equal(5, bar.Strip.Items.OfType<ToolStripSeparator>().Count());
        Assert.Equal(bar.Definition.ItemCount, bar.Items.Count);
        // The bar wraps where the window is too narrow for it, so every button can be reached.
        host.Show();
        Application.DoEvents();
        Assert.All(bar.Items, i => Assert.True(i.Button.Bounds.Right <= bar.Strip.FindForm().ClientSize.Width, i.ID));
        // Only the two history commands report themselves as not ready.
        Assert.Equal(new[] { "LoadHistory", "HistoryInspector" },
          bar.Items.Where(i => !i.Ready).Select(i => i.ID.Substring(i.ID.LastIndexOf('.') + 1)));
        Ext(host).JobID = f.JobID;
        host.RefreshCommands();
        // Even with a job loaded and the commands refreshed, every button stays disabled.
        Assert.All(bar.Items, i => Assert.False(i.Button.Enabled, i.ID));
        host.Shutdown();
      }
    }

    [Fact]
    public void AddDataJobAddsALayerPerFeatureClassOfTheJobsVersionAndNothingWithoutADataWorkspace()
    {
      using (var f = new Fixture())
      {
        GdbStore gdb = GdbStore.Open(f.GdbPath);
        // VALVES is created in the job's version, so a layer for it appears only when adding data
        // from that version.
        gdb.CreateFeatureClass(f.JobVersion, "VALVES", esriGeometryType.esriGeometryPoint, "WGS84");
        gdb.Save();
        var host = Host(f);
        var add = Command<AddDataJob>(host);
        Ext(host).JobID = f.JobID;
        Assert.Empty(Modal.Run(add.OnClick));
        IFeatureLayer[] layers = MapDocument.AllLayers(Map(host)).OfType<IFeatureLayer>().ToArray();
        // One layer per feature class, HYDRANTS first, each reading the job's version (3
        // hydrants).
        Assert.Equal(new[] { "HYDRANTS", "VALVES" }, layers.Select(l => l.Name));
        Assert.Equal(3, ((ITable)layers[0].FeatureClass).RowCount(null));
        Assert.Equal(f.JobVersion, ((IVersion)((IDataset)layers[0].FeatureClass).Workspace).VersionName);
        // Saved and opened again, the map keeps its layers' order.
        string saved = Path.Combine(f.Folder, "added.mxd");
        host.SaveDocument(saved);
        host.OpenDocument(saved);
        Assert.Equal(new[] { "HYDRANTS", "VALVES" }, MapDocument.AllLayers(Map(host)).Select(l => l.Name));

        Ext(host).JobID = f.Builder.AddJob(f.JobTypeID, "No workspace").ID;
        // A job without a data workspace is reported, and the map keeps the two layers it already
        // had.
        Assert.Equal(new[] { Res.AddDataJobCaption + ": " + Res.NoDataWSConfigured }, Modal.Run(add.OnClick));
        Assert.Equal(2, Map(host).LayerCount);
        host.Shutdown();
      }
    }

    [Fact]
    public void ZoomToAoiCommandZoomsToTheLoadedJobsArea()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        var zoom = Command<ZoomToAOI>(host);
        // With no job loaded, the zoom leaves the map's extent empty.
        zoom.OnClick();
        Assert.True(Map(host).Extent.IsEmpty);
        Ext(host).JobID = f.JobID;
        zoom.OnClick();
        AssertBox(Map(host).Extent, 0, 0, 20, 20);
        host.Shutdown();
      }
    }

    [Fact]
    public void ZoomFactorWidensAnAreaButSeveralPointsAlwaysGetHalfAgainAndOnePointATinyBox()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        var ext = Ext(host);
        ext.JobID = f.JobID;
        // Factor 0 leaves the area's own 0..20 extent unchanged, and factor 2 doubles it about its
        // centre.
        ext.ZoomToAOIFactor(0);
        AssertBox(Map(host).Extent, 0, 0, 20, 20);
        ext.ZoomToAOIFactor(2);
        AssertBox(Map(host).Extent, -10, -10, 30, 30);

        f.Builder.SetJobArea(f.JobID, "POLYGON ((0 0, 20 0, 20 20, 0 20, 0 0))", "MULTIPOINT ((2 2), (6 6))", "WGS84");
        // With points present the zoom uses them: points 2..6 span 4, and 1.5 times that is 6
        // about the centre 4, giving 1..7 whatever the factor.
        ext.ZoomToAOIFactor(3);
        AssertBox(Map(host).Extent, 1, 1, 7, 7);
        f.Builder.SetJobArea(f.JobID, "POLYGON ((0 0, 20 0, 20 20, 0 20, 0 0))", "MULTIPOINT ((5 5))", "WGS84");
        ext.ZoomToAOIFactor(3);
        // A single point gets a box with a fixed half-width of 0.0011745 around it.
        AssertBox(Map(host).Extent, 5 - 0.0011745, 5 - 0.0011745, 5 + 0.0011745, 5 + 0.0011745);
        host.Shutdown();
      }
    }

    // Job 8: help.

    [Fact]
    public void ShowHelpOpensTheHelpAndLogsAMissingOne()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        var help = Command<ShowHelp>(host);
        string page = Path.Combine(f.Folder, "help.html");
        File.WriteAllText(page, "<html/>");
        try
        {
          // JTX_HELP names the page to open; Opener.Run collects the paths that the click opens.
          Environment.SetEnvironmentVariable("JTX_HELP", page);
          Assert.Equal(new[] { page }, Opener.Run(f.Folder, help.OnClick));

          // A missing page is not opened; it is only logged.
          Environment.SetEnvironmentVariable("JTX_HELP", Path.Combine(f.Folder, "missing.html"));
          help.OnClick();
          Assert.Contains("Could not display help", Log(f));
        }
        finally
        {
          // The variable is cleared even if an assertion fails, so it cannot leak into other
          // tests.
          Environment.SetEnvironmentVariable("JTX_HELP", null);
        }
        host.Shutdown();
      }
    }

    // Job 9: task-assistant history.

    static TaskAssistantExtension WithHistory(MapApplication host, Fixture f)
    {
      // The assistant is enabled and given a workflow, so its history holds the "loaded workflow
      // steps.xml" entry the tests search for.
      var ta = host.Extensions.OfType<TaskAssistantExtension>().Single();
      ta.State = esriExtensionState.esriESEnabled;
      string workflow = Path.Combine(f.Folder, "steps.xml");
      File.WriteAllText(workflow, "<workflow/>");
      ta.LoadWorkflow(workflow);
      return ta;
    }

    [Fact]
    public void StoreTaHistoryPutsTheHistoryInAnAttachmentOnYesAndInTheJobHistoryOnNo()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        WithHistory(host, f);
        Ext(host).JobID = f.JobID;
        var store = Command<StoreTAHistory>(host);
        string prompt = Res.TAMPromptStoreHistoryCaption + ": " + Res.TAMPromptStoreHistory;

        // "Yes" stores the history as an attachment on the job and reports success.
        Assert.Equal(new[] { prompt, ": " + Res.TAMStoreHistoryAttachmentSuccessful }, Click("Yes", store.OnClick));
        var job = Job(f, f.JobID);
        IJTXAttachment attachment = ((IJTXJobAttachments)job).Attachments[0];
        string file = Path.Combine(f.Folder, "history.txt");
        attachment.RetrieveFile(file);
        Assert.Contains("loaded workflow steps.xml", File.ReadAllText(file));

        // "No" writes the history to the job's activity log instead and adds no second attachment.
        Assert.Equal(new[] { prompt, ": " + Res.TAMStoreHistorySuccessful }, Click("No", store.OnClick));
        Assert.Contains("loaded workflow steps.xml", job.Activities[job.Activities.Count - 1].Message);
        Assert.Equal(1, ((IJTXJobAttachments)job).Attachments.Count);
        host.Shutdown();
      }
    }

    [Fact]
    public void StoreTaHistoryCancelStoresNothingAndWithoutAJobReportsTheFailure()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        WithHistory(host, f);
        var store = Command<StoreTAHistory>(host);
        var job = Job(f, f.JobID);
        int activities = job.Activities.Count;

        // The prompt is the only message raised, and nothing is stored, as the counts below show.
        Assert.Single(Modal.Run(store.OnClick));
        var texts = Click("Yes", store.OnClick);
        // With no job loaded, choosing "Yes" reports the attach error; its placeholder is removed,
        // so only the message's fixed start is compared.
        Assert.StartsWith(": " + Res.ErrorAttachingHistory.Replace("{0}", ""), texts[1]);
        Assert.Equal(0, ((IJTXJobAttachments)job).Attachments.Count);
        Assert.Equal(activities, job.Activities.Count);
        host.Shutdown();
      }
    }

    [Fact]
    public void ClosingTheDocumentStoresTaHistoryOnceEnablingTheAssistantUntilShutdown()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        var ext = Ext(host);
        var ta = WithHistory(host, f);
        // The assistant starts disabled, to check that closing the document turns it on only until
        // shutdown.
        ta.State = esriExtensionState.esriESDisabled;
        ext.JobID = f.JobID;
        ext.SetValue(Constants.STORE_TA_HISTORY_KEY, true);
        var job = Job(f, f.JobID);
        Func<int> stored = () => Enumerable.Range(0, job.Activities.Count).Count(i => job.Activities[i].Message.Contains("loaded workflow"));

        // Replacing the document stores the history once.
        host.NewDocument(false, null);
        Assert.Equal(1, stored());
        Assert.Equal(esriExtensionState.esriESEnabled, ta.State);
        // A second replacement does not store the history again.
        host.NewDocument(false, null);
        Assert.Equal(1, stored());
        host.Shutdown();
        // Shutdown puts the assistant back in its disabled state.
        Assert.Equal(esriExtensionState.esriESDisabled, ta.State);
      }
    }
  }
}
