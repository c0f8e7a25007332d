/*
 * The job extension's transaction commands are driven inside a map host: custom post, load
 * transactions, the transaction inspector, the changes layer and edit-session history. Host writes
 * a map template whose one Hydrants layer reads the job version, then loads the job.
 * LogJobTransactions records the job version's differences from DEFAULT the way the post does.
 * Rows and Shape read the job database and data store files directly, so assertions see only what
 * was stored. Dialogs and message boxes go through Modal.Run, whose returned texts are compared
 * with resource strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXExt;
using Hosts;
using Xunit;
using R = ESRI.ArcGIS.JTXExt.Properties.Resources;

namespace Tests
{
  public class TransactionTests
  {
    /// <summary>The map host with the job loaded (after editing starts, if editing); its focus map shows the hydrants of the job's version.</summary>
    static MapApplication Host(Fixture f, bool editing = false)
    {
      // The template's one map uses WGS84 and a 100 by 100 extent. Its Hydrants layer reads the
      // job version, so the shapes drawn and clicked are the job's.
      string template = Path.Combine(f.Folder, "Normal.mxt");
      File.WriteAllText(template, "<MapDocument><Map name='Layers' spatialReference='WGS84' extent='POLYGON ((0 0, 100 0, 100 100, 0 100, 0 0))'>"
        + "<Layer name='Hydrants' workspace='data.gdb.xml' version='" + f.JobVersion + "' featureClass='HYDRANTS'/></Map></MapDocument>");
      var host = new MapApplication(template);
      JTXExtension ext = host.Extensions.OfType<JTXExtension>().Single();
      Directory.CreateDirectory(Path.Combine(f.Folder, "jobs"));
      // When editing is requested it starts before JobID is set, so a session already open when
      // the job loads is part of the scenario.
      if (editing)
        StartEditing(host, f);
      ext.JobID = f.JobID;
      Assert.NotNull(ext.Job);
      return host;
    }

    static IWorkspace Data(Fixture f, string version)
    {
      // The tests pass either the job version or DEFAULT as the version.
      return f.Database.GetDataWorkspace(f.DataWorkspaceID, version);
    }

    static IEditor StartEditing(MapApplication host, Fixture f)
    {
      // The editor is found by its extension name. Editing is always started on the job version's
      // workspace.
      var editor = (IEditor)host.FindExtensionByName("ESRI Object Editor");
      editor.StartEditing(Data(f, f.JobVersion));
      return editor;
    }

    static T Create<T>(MapApplication host) where T : ESRI.ArcGIS.SystemUI.ICommand, new()
    {
      var cmd = new T();
      // OnCreate hands the host to the command, as the application would, before any OnClick or
      // tool event.
      cmd.OnCreate(host);
      return cmd;
    }

    /// <summary>The job's changes logged as the post does it.</summary>
    static void LogJobTransactions(Fixture f)
    {
      // The logging runs inside a session opened for this job and data workspace, and the session
      // is ended afterwards. The job version is compared with DEFAULT as a check-in, and the
      // errors flag is not checked.
      IJTXTransactionManager tm = ((IJTXDatabase)f.Database).TransactionManager;
      ((IJTXTransactionSession2)tm).CreateSession2(f.JobID, f.DataWorkspaceID);
      bool errors;
      tm.LogTransactions((IVersionedWorkspace)Data(f, f.JobVersion), (IVersionedWorkspace)Data(f, "DEFAULT"),
        jtxTransactionType.jtxTransTypeCheckin, f.JobID, false, false, false, out errors);
      ((IJTXTransactionSession2)tm).EndCurrentSession();
    }

    /// <summary>The job's rows of a job-database table.</summary>
    static DataRow[] Rows(Fixture f, string table)
    {
      // Rows are filtered on the fixture's job ID, so rows of other jobs are ignored.
      return GdbStore.Open(Path.Combine(f.Folder, "jobs.jtx.xml")).GetTable(GdbStore.DefaultVersion, table).Select("JOB_ID = " + f.JobID);
    }

    static string Shape(Fixture f, string version, int oid)
    {
      DataRow[] rows = GdbStore.Open(f.GdbPath).GetTable(version, "HYDRANTS").Select("OBJECTID = " + oid);
      // Null means the object ID does not exist in that version, which shows that an insert was
      // not posted.
      return rows.Length == 0 ? null : (string)rows[0]["SHAPE"];
    }

    [Fact]
    public void CustomPostLogsTheJobsTransactionsAndPostsToTheParent()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        // The [TRANS_COUNT] placeholder is filled with the number logged, so the two changes give
        // "2 transactions logged".
        f.Builder.AddActivityType("TransactionsLogged", "[TRANS_COUNT] transactions logged");
        // The reconcile against DEFAULT comes before the post because the post requires a
        // reconcile with the parent version.
        IEditor editor = StartEditing(host, f);
        ((IVersionEdit)editor.EditWorkspace).Reconcile("DEFAULT");
        var post = Create<CustomPost>(host);
        var texts = Modal.Run(post.OnClick);

        Assert.Equal(new[] { R.PostData + ": " + string.Format(R.SuccessfulPost, "DEFAULT") }, texts);
        // One update for feature 1 and one insert for feature 3 are expected. The rows are sorted
        // so the order they were logged in does not matter.
        Assert.Equal(new[] { "1:" + (int)jtxTransactionType.jtxTransactionTypeUpdate, "3:" + (int)jtxTransactionType.jtxTransactionTypeInsert },
          Rows(f, "JTX_TRANSACTIONS").Select(r => r["GFID"] + ":" + r["TRANS_TYPE"]).OrderBy(s => s));
        Assert.Contains("2 transactions logged", Rows(f, "JTX_ACTIVITY").Select(r => r["MESSAGE"]));
        // After the post, DEFAULT holds the job version's moved and inserted hydrants.
        Assert.Equal("POINT (12 12)", Shape(f, "DEFAULT", 1));
        Assert.Equal("POINT (15 5)", Shape(f, "DEFAULT", 3));
        host.Shutdown();
      }
    }

    [Fact]
    public void CustomPostNeedsAReconcileWithTheParentThatIsStillCurrent()
    {
      using (var f = new Fixture())
      {
        GdbStore gdb = GdbStore.Open(f.GdbPath);
        // A QA version under DEFAULT gives a reconcile target that is not the job version's
        // parent.
        gdb.CreateVersion("QA", GdbStore.DefaultVersion);
        var host = Host(f);
        IVersionEdit edit = (IVersionEdit)StartEditing(host, f).EditWorkspace;
        var post = Create<CustomPost>(host);
        // Three posts are tried. The first has no reconcile and gets ReconcileFirst. The second
        // follows a reconcile with QA and gets VersionNotMatch naming QA and DEFAULT. The third
        // follows a reconcile with DEFAULT after which DEFAULT was changed, and gets CannotPost.
        var texts = Modal.Run(post.OnClick);
        edit.Reconcile("QA");
        texts.AddRange(Modal.Run(post.OnClick));
        edit.Reconcile("DEFAULT");
        // Editing DEFAULT after the reconcile makes that reconcile stale.
        gdb.GetTable(GdbStore.DefaultVersion, "HYDRANTS").Rows[1]["STATUS"] = "BROKEN";
        texts.AddRange(Modal.Run(post.OnClick));

        Assert.Equal(new[] { R.JTXPost + ": " + R.ReconcileFirst, R.JTXPost + ": " + string.Format(R.VersionNotMatch, "QA", "DEFAULT"),
          R.JTXPost + ": " + R.CannotPost }, texts);
        // None of the refused posts logged transactions or changed DEFAULT.
        Assert.Empty(Rows(f, "JTX_TRANSACTIONS"));
        Assert.Equal("POINT (10 10)", Shape(f, "DEFAULT", 1));
        host.Shutdown();
      }
    }

    [Fact]
    public void CustomPostWithChangesToAnUnregisteredClassAbortsWhenConfigured()
    {
      using (var f = new Fixture())
      {
        GdbStore gdb = GdbStore.Open(f.GdbPath);
        // VALVES is a point class that is not registered for transactions, and it gets a row only
        // in the job version.
        gdb.CreateFeatureClass(f.JobVersion, "VALVES", esriGeometryType.esriGeometryPoint, "WGS84").Rows.Add(gdb.NextObjectId("VALVES"), "POINT (1 1)");
        f.Builder.SetProperty(ESRI.ArcGIS.JTX.CommonUtilities.Constants.JTX_PROPERTY_ABORT_POST_UNREG_LAYERS, "true");
        var host = Host(f);
        ((IVersionEdit)StartEditing(host, f).EditWorkspace).Reconcile("DEFAULT");
        var texts = Modal.Run(Create<CustomPost>(host).OnClick);

        Assert.Equal(new[] { R.PostData + ": " + R.UnsuccessfulPost }, texts);
        // With the abort property set, even the registered hydrant changes stay out of DEFAULT.
        Assert.Equal("POINT (10 10)", Shape(f, "DEFAULT", 1));
        Assert.Null(Shape(f, "DEFAULT", 3));
        host.Shutdown();
      }
    }

    /// <summary>Fills the transaction query form (a null where-clause keeps the one shown) and presses OK.</summary>
    static Action<Form> Query(string where, string layerName)
    {
      return form =>
      {
        var query = (frmTransQuery)form;
        // Single throws unless the query frame holds exactly one text box, the where-clause box.
        if (where != null)
          query.fraQueryDialog.Controls.OfType<TextBox>().Single().Text = where;
        query.txtLayerName.Text = layerName;
        ((Button)query.Controls.Find("btnOK", false)[0]).PerformClick();
      };
    }

    [Fact]
    public void LoadTransactionsAddsALayerOfTheSelectedTransactions()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        LogJobTransactions(f);
        // The where clause limits the transactions to the job and a single transaction type code.
        Modal.Run(Create<LoadTransactions>(host).OnClick, Query("JOB_ID = " + f.JobID + " AND TRANS_TYPE = 2", "Moved"));

        var layer = (ICompositeLayer)host.MapDocument.FocusMap.get_Layer(0);
        Assert.Equal("Moved", ((ILayer)layer).Name);
        // Each sublayer's graphics are counted by walking its container from Reset until Next
        // returns null.
        var counts = Enumerable.Range(0, layer.Count).Select(i => (IGraphicsContainer)layer.get_Layer(i))
          .Select(g => { g.Reset(); int n = 0; while (g.Next() != null) n++; return n; });
        // Only the second of the three sublayers holds graphics, and it holds two.
        Assert.Equal(new[] { 0, 2, 0 }, counts);
        host.Shutdown();
      }
    }

    [Fact]
    public void LoadTransactionsAsksAgainForALayerNameAndReportsNoMatchNoShapesOrABadQuery()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        // The INSPECTIONS table has only an object ID and no shape. Its logged transaction
        // therefore gives no shape to draw.
        DataTable inspections = GdbStore.Open(f.GdbPath).CreateTable(f.JobVersion, "INSPECTIONS");
        GdbStore.AddField(inspections, "OBJECTID", esriFieldType.esriFieldTypeOID);
        inspections.Rows.Add(1);
        ((IJTXConfigurationEdit2)((IJTXDatabase)f.Database).ConfigurationManager).RegisterLayerForTransactions2(
          (IObjectClass)((IFeatureWorkspace)Data(f, f.JobVersion)).OpenTable("INSPECTIONS"), "OBJECTID", f.DataWorkspaceID, true, true, true);
        LogJobTransactions(f);
        var load = Create<LoadTransactions>(host);
        // The form comes back (the same form, which Modal.Run answers once) while the layer name is empty.
        frmTransQuery again = null;
        int pages = 0;
        // The form is shown again after the empty layer name, and Modal.Run answers a form only
        // once. This timer polls every 50 ms for the same form to become visible again, counts its
        // query text boxes, answers it with the name "None" and clears again to mark it answered.
        var timer = new Timer { Interval = 50 };
        timer.Tick += delegate
        {
          if (again != null && again.Visible)
          {
            pages = again.fraQueryDialog.Controls.OfType<TextBox>().Count();
            Query(null, "None")(again);
            again = null;
          }
        };
        timer.Start();
        // Each run's first text is dropped, and only the texts after it are compared.
        var texts = Modal.Run(load.OnClick, form => { again = (frmTransQuery)form; Query("JOB_ID = 999", "")(form); }).Skip(1).ToList();
        timer.Dispose();
        texts.AddRange(Modal.Run(load.OnClick, Query("TABLENAME = 'INSPECTIONS'", "Table")).Skip(1));
        texts.AddRange(Modal.Run(load.OnClick, Query("NO_SUCH_FIELD = 1", "Bad")).Skip(1));

        Assert.Null(again);
        // Showing the form a second time is expected to leave exactly one where-clause box, not
        // add another.
        Assert.Equal(1, pages);
        // Job 999 matches nothing, and the INSPECTIONS query matches only shapeless rows. The
        // unknown field makes the query fail, and that message has an empty caption.
        Assert.Equal(new[] { R.LoadJTXTransactions + ": " + R.SpecifyLayerName, R.LoadJTXTransactions + ": " + R.NoMatchingTransactions,
          R.LoadJTXTransactions + ": " + R.NoSpatialTransactions, ": " + R.UnableToLoadTransactions }, texts);
        // None of these runs added a layer, so only Hydrants remains.
        Assert.Equal(1, host.MapDocument.FocusMap.LayerCount);
        host.Shutdown();
      }
    }

    [Fact]
    public void LoadTransactionsSkipsAShapeItCannotDrawAndWarnsOfIt()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        GdbStore gdb = GdbStore.Open(f.GdbPath);
        // WELLS holds a multipoint feature in the job version and is registered for transactions.
        // Its shape is the one the load cannot draw.
        gdb.CreateFeatureClass(f.JobVersion, "WELLS", esriGeometryType.esriGeometryMultipoint, "WGS84").Rows.Add(gdb.NextObjectId("WELLS"), "MULTIPOINT ((1 1), (2 2))");
        ((IJTXConfigurationEdit2)((IJTXDatabase)f.Database).ConfigurationManager).RegisterLayerForTransactions2(
          (IObjectClass)((IFeatureWorkspace)Data(f, f.JobVersion)).OpenFeatureClass("WELLS"), "OBJECTID", f.DataWorkspaceID, true, true, true);
        LogJobTransactions(f);
        var texts = Modal.Run(Create<LoadTransactions>(host).OnClick, Query("JOB_ID = " + f.JobID, "All")).Skip(1);

        Assert.Equal(new[] { R.LoadJTXTransactions + ": " + R.TransactionExceptions }, texts);
        // The warning does not stop the load: the layer named "All" is still added at the top.
        Assert.Equal("All", host.MapDocument.FocusMap.get_Layer(0).Name);
        host.Shutdown();
      }
    }

    static Point Pixel(IMap map, double x, double y)
    {
      IDisplayTransformation t = ((IActiveView)map).ScreenDisplay.DisplayTransformation;
      tagRECT d = t.DeviceFrame;
      IPoint ul = t.VisibleBounds.UpperLeft, lr = t.VisibleBounds.LowerRight;
      // Map units are mapped linearly onto the device frame, with y flipped because screen rows
      // grow downward. For a frame 400 pixels wide over the visible range 0 to 100, x = 12 gives
      // 12 * 400 / 100 = 48.
      return new Point((int)(d.left + (x - ul.X) * (d.right - d.left) / (lr.X - ul.X)), (int)(d.top + (ul.Y - y) * (d.bottom - d.top) / (ul.Y - lr.Y)));
    }

    static T Find<T>(Control parent) where T : Control
    {
      // All direct children of type T come before any match found by recursing into a child. Null
      // is returned when the tree holds none.
      return parent.Controls.OfType<T>().Concat(parent.Controls.Cast<Control>().Select(Find<T>)).FirstOrDefault(c => c != null);
    }

    static System.Reflection.FieldInfo Private(object o, string name)
    {
      // Only fields declared on the object's own runtime type are found. Null is returned when the
      // name is absent.
      return o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
    }

    /// <summary>Clicks the map at (x, y) in map units with the inspector; returns its window.</summary>
    static frmTransInspector Inspect(MapApplication host, TransactionInspector tool, double x, double y)
    {
      Point p = Pixel(host.MapDocument.FocusMap, x, y);
      // The click is a mouse-up with button 1 at the computed pixel.
      var texts = Modal.Run(() => tool.OnMouseUp(1, 0, p.X, p.Y));
      var form = MapSession.Get<frmTransInspector>(tool, "m_frmInspector");
      // Any message shown during the click must be the inspector's title with an empty text.
      Assert.All(texts, t => Assert.Equal(form.Text + ": ", t));
      return form;
    }

    static List<string> Drawn(MapApplication host)
    {
      // Drawn shapes are read from the screen display's record and shown as WKT followed by their
      // symbol's color.
      return ((ScreenDisplayClass)((IActiveView)host.MapDocument.FocusMap).ScreenDisplay).Drawn
        .Select(d => GeometryWkt.ToWkt(d.Geometry) + " " + ((SymbolBase)d.Symbol).Color).ToList();
    }

    [Fact]
    public void TransactionInspectorShowsTheClickedFeaturesTransactionsAndAppliesItsBeforeValues()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        LogJobTransactions(f);
        // Editing starts after logging, on the job version, so applying before values writes into
        // that edit session.
        StartEditing(host, f);
        var tool = Create<TransactionInspector>(host);
        frmTransInspector form = Inspect(host, tool, 12, 12);

        TreeView tree = Find<TreeView>(form);
        // The tree goes layer, then object ID, then a single transaction node, and that
        // transaction node is selected on opening.
        Assert.Equal("Hydrants/1", tree.Nodes.Cast<TreeNode>().Single().Text + "/" + tree.Nodes[0].Nodes.Cast<TreeNode>().Single().Text);
        Assert.Same(tree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Single(), tree.SelectedNode);
        Assert.EndsWith(R.Job + " " + f.JobID, tree.SelectedNode.Text);
        Assert.Equal(new[] { "Shape;...;..." }, ((DataTable)Find<DataGrid>(form).DataSource).Rows.Cast<DataRow>().Select(r => string.Join(";", r.ItemArray)));
        // The before shape at 10 10 and the after shape at 12 12 are drawn in two colors.
        Assert.Equal(new[] { "POINT (10 10) RGB(180,230,250)", "POINT (12 12) RGB(100,180,255)" }, Drawn(host));

        // Apply before values (the tree's context menu, whose Show blocks under mono, is skipped).
        Private(form, "m_pClickedNode").SetValue(form, tree.SelectedNode);
        // Menu item 2 applies the before values. Items 0 and 1 hide shapes, as the hiding fact
        // shows.
        var texts = Modal.Run(() => MapSession.Get<ContextMenu>(form, "contextMenu1").MenuItems[2].PerformClick());
        Assert.Equal(new[] { R.ApplyChanges + ": " + R.ChangesApplied }, texts);
        // The job version's hydrant 1 is back at its before position.
        Assert.Equal("POINT (10 10)", Shape(f, f.JobVersion, 1));
        tool.Dispose();
        host.Shutdown();
      }
    }

    [Fact]
    public void TransactionInspectorWritesNoValueItCannotConvertAndUndoesTheRest()
    {
      using (var f = new Fixture())
      {
        GdbStore gdb = GdbStore.Open(f.GdbPath);
        // PRESSURE is 1.5 in DEFAULT and 2.5 in the job version, so the logged before value is
        // 1.5.
        foreach (string v in new[] { "DEFAULT", f.JobVersion })
          GdbStore.AddField(gdb.GetTable(v, "HYDRANTS"), "PRESSURE", esriFieldType.esriFieldTypeDouble).Table.Rows[0]["PRESSURE"] = v == "DEFAULT" ? 1.5 : 2.5;
        var host = Host(f);
        LogJobTransactions(f);
        StartEditing(host, f);
        var tool = Create<TransactionInspector>(host);
        frmTransInspector form = Inspect(host, tool, 12, 12);
        Private(form, "m_pClickedNode").SetValue(form, Find<TreeView>(form).SelectedNode);
        // The logged 1.5 is no number where the decimal mark is a comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The culture changes only around the apply and is restored in finally, so later code
        // keeps its own culture.
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        List<string> texts;
        try { texts = Modal.Run(() => MapSession.Get<ContextMenu>(form, "contextMenu1").MenuItems[2].PerformClick()); }
        finally { CultureInfo.CurrentCulture = culture; }

        // The message names the field and the value that could not be converted.
        Assert.Equal(new[] { R.ApplyChanges + ": PRESSURE: 1.5" }, texts);
        DataRow row = gdb.GetTable(f.JobVersion, "HYDRANTS").Select("OBJECTID = 1")[0];
        // The shape also keeps its job-version value, so the whole apply was undone, not just the
        // field that failed.
        Assert.Equal("POINT (12 12)|2.5", row["SHAPE"] + "|" + ((double)row["PRESSURE"]).ToString(CultureInfo.InvariantCulture));
        tool.Dispose();
        host.Shutdown();
      }
    }

    [Fact]
    public void TransactionInspectorHidesBeforeOrAfterShapesFlashesTheFeatureAndClearsOnDeactivate()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        LogJobTransactions(f);
        var tool = Create<TransactionInspector>(host);
        frmTransInspector form = Inspect(host, tool, 12, 12);
        Menu.MenuItemCollection items = MapSession.Get<ContextMenu>(form, "contextMenu1").MenuItems;

        // Item 0 hides the before shape without a message, leaving only the after shape drawn.
        Assert.Empty(Modal.Run(items[0].PerformClick));
        Assert.Equal(new[] { "POINT (12 12) RGB(100,180,255)" }, Drawn(host));
        // Item 1 hides the after shape as well, and the transaction panel stays shown.
        items[1].PerformClick();
        Assert.Empty(Drawn(host));
        Assert.True(MapSession.Get<Panel>(form, "pnlTransactionInfo").Visible);
        // Selecting the object-ID node flashes the feature, so every drawing is at 12 12 and the
        // transaction panel is hidden.
        Find<TreeView>(form).SelectedNode = Find<TreeView>(form).Nodes[0].Nodes[0];
        Assert.Equal("POINT (12 12)", Drawn(host).Select(d => d.Substring(0, 13)).Distinct().Single());
        Assert.False(MapSession.Get<Panel>(form, "pnlTransactionInfo").Visible);

        // Deactivating the tool returns true, hides the window and clears its drawings.
        Assert.True(tool.Deactivate());
        Assert.False(form.Visible);
        Assert.Empty(Drawn(host));
        tool.Dispose();
        host.Shutdown();
      }
    }

    [Fact]
    public void TransactionInspectorListsOnlyVisibleRegisteredFeaturesWithinSixteenPixels()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        LogJobTransactions(f);
        var tool = Create<TransactionInspector>(host);

        TreeView tree = Find<TreeView>(Inspect(host, tool, 50, 50));
        // At 50 50 only feature 2 is listed, and it has no transaction nodes because it has no
        // logged transaction.
        Assert.Equal("2", tree.Nodes[0].Nodes.Cast<TreeNode>().Single().Text);
        Assert.Empty(tree.Nodes[0].Nodes[0].Nodes);
        // Two map units away from the changed hydrant, nothing is listed.
        Assert.Empty(Find<TreeView>(Inspect(host, tool, 14, 14)).Nodes);
        ((FeatureLayerClass)host.MapDocument.FocusMap.get_Layer(0)).Visible = false;
        // The same click at the hydrant's spot lists nothing once its layer is hidden.
        Assert.Empty(Find<TreeView>(Inspect(host, tool, 12, 12)).Nodes);
        // A layer in a group is listed once.
        IMap map = host.MapDocument.FocusMap;
        var layer = (FeatureLayerClass)map.get_Layer(0);
        var group = new GroupLayerClass();
        layer.Visible = true;
        group.Add(layer);
        map.DeleteLayer(layer);
        map.AddLayer(group);
        // After the layer moves into a group layer, the clicked layer appears once and is not
        // repeated for the group.
        Assert.Single(Find<TreeView>(Inspect(host, tool, 12, 12)).Nodes);
        tool.Dispose();
        host.Shutdown();
      }
    }

    /// <summary>Chooses a layer (by index) or all layers in the layer form and presses OK.</summary>
    static Action<Form> Choose(int index, bool all = false)
    {
      return form =>
      {
        var choose = (frmChooseLayer)form;
        // The index picks an entry in the layer list. The all-layers box is set on each call, so
        // it is cleared unless asked for.
        choose.cboLayer.SelectedIndex = index;
        choose.chkAllLayers.Checked = all;
        ((Button)choose.Controls.Find("btnOK", false)[0]).PerformClick();
      };
    }

    static List<string> Layers(MapApplication host)
    {
      // Layers in groups are listed flat. Graphics layers get their element count after a colon,
      // found by walking from Reset to a null Next.
      return MapDocument.AllLayers(host.MapDocument.FocusMap).Select(l =>
      {
        var g = l as IGraphicsContainer;
        int n = 0;
        if (g != null)
          for (g.Reset(); g.Next() != null; n++) { }
        return l.Name + (g != null ? ":" + n : "");
      }).ToList();
    }

    [Fact]
    public void LoadChangesLayerAddsALayerOfTheJobVersionsChangesToTheChosenLayer()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        StartEditing(host, f);
        // Index 1 chooses the Hydrants layer. The new group is named for HYDRANTS and holds adds,
        // modifies and deletes sublayers, placed above the original layer.
        var texts = Modal.Run(Create<LoadChangesLayer>(host).OnClick, Choose(1));

        Assert.Single(texts);
        Assert.Equal(new[] { string.Format(R.CurrentTransactionsFor, "HYDRANTS"), R.Adds + ":1", R.Modifys + ":2", R.Deletes + ":0", "Hydrants" }, Layers(host));
        host.Shutdown();
      }
    }

    [Fact]
    public void LoadChangesLayerTakesAllLayersOrNoneAndNeedsARegisteredLayer()
    {
      using (var f = new Fixture())
      {
        var host = Host(f);
        StartEditing(host, f);
        var load = Create<LoadChangesLayer>(host);
        // With index 0 and all layers unchecked, the first message is dropped and
        // NoMatchingTransactions is the one kept.
        var texts = Modal.Run(load.OnClick, Choose(0)).Skip(1).ToList();
        bool whole = false;
        Modal.Run(load.OnClick, form =>
        {
          // Both buttons must lie fully inside the client area, and Cancel then closes without
          // adding a layer.
          whole = new[] { "btnOK", "btnCancel" }.All(b => form.ClientRectangle.Contains(form.Controls[b].Bounds));
          ((Button)form.Controls.Find("btnCancel", false)[0]).PerformClick();
        });
        Assert.True(whole, "OK and Cancel show whole");
        Assert.Equal(new[] { "Hydrants" }, Layers(host));
        // With all layers chosen, the new group is named CurrentTransactions and goes on top.
        Modal.Run(load.OnClick, Choose(0, true));
        Assert.Equal(R.CurrentTransactions, Layers(host)[0]);
        var config = (IJTXConfigurationEdit2)((IJTXDatabase)f.Database).ConfigurationManager;
        // With the only registered layer unregistered, the command shows NoLayersRegistererd
        // without opening the form.
        config.UnRegisterLayerForTransactions2((IJTXRegisteredLayerInfo2)config.RegisteredLayerInfos[0]);
        texts.AddRange(Modal.Run(load.OnClick));

        Assert.Equal(new[] { R.LoadJTXTransactions + ": " + R.NoMatchingTransactions, R.NoLayersRegistererd + ": " + R.NoLayersRegistererd }, texts);
        host.Shutdown();
      }
    }

    [Fact]
    public void SavedEditsOnTheJobsVersionRecordAHistorySessionOnlyForASaveWithChanges()
    {
      using (var f = new Fixture())
      {
        // The session opened before the job loads is recorded as well.
        var host = Host(f, true);
        var editor = (IEditor)host.FindExtensionByName("ESRI Object Editor");
        ((IVersionEdit)editor.EditWorkspace).Reconcile("DEFAULT");
        // One hydrant row is changed and stored in the first session, which is saved.
        ICursor cursor = ((ITable)((IFeatureWorkspace)editor.EditWorkspace).OpenFeatureClass("HYDRANTS")).Update(null, false);
        IRow row = cursor.NextRow();
        row.set_Value(row.Fields.FindField("STATUS"), "CHECKED");
        row.Store();
        editor.StopEditing(true);
        StartEditing(host, f);
        // A discarded session and then a session saved without changes follow. Neither is expected
        // to add a history row.
        editor.StopEditing(false);
        StartEditing(host, f);
        editor.StopEditing(true);

        DataRow[] sessions = Rows(f, "JTX_GDB_HISTORY_SESSIONS");
        Assert.Single(sessions);
        // The single session records the data workspace, the job version and the one modified
        // class.
        Assert.Equal(f.DataWorkspaceID + "|" + f.JobVersion + "|HYDRANTS", sessions[0]["DATA_WORKSPACE_ID"] + "|" + sessions[0]["VERSION_NAME"] + "|" + sessions[0]["MODIFIED_CLASSES"]);
        host.Shutdown();
      }
    }
  }
}
