/*
 * Drives the catalog host's job-database nodes the way a user would, and checks the outcome in the
 * shared connection manager, the job database's registrations and the host's tree. Each test
 * builds a Fixture, creates a CatalogApplication, acts through node operations or context-menu
 * commands found by id, and ends with host.Shutdown. Dialogs a command opens are answered by
 * callbacks given to Modal.Run, which also returns the message texts shown, so a refusal is
 * asserted as exactly one text. The helpers find nodes by name with Single, so a missing or
 * duplicated name fails the test at once.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Data;
using System.Windows.Forms;
using CatalogHost;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXExt;
using ESRI.ArcGIS.JTXUI.Forms;
using Xunit;
using R = ESRI.ArcGIS.JTXExt.Properties.Resources;

namespace Tests
{
  /// <summary>The job-database nodes of the catalog host: connections, data workspaces and dataset registration.</summary>
  public class CatalogTests
  {
    /// <summary>
    /// Prefix of the command ids of the plug-in's catalog menu items, as passed to host.GetCommand.
    /// </summary>
    const string Ext = "ESRI.ArcGIS.JTXExt.";
    /// <summary>
    /// One manager for all tests: assertions read connection names and the default connection from
    /// it after acting through the host.
    /// </summary>
    static readonly IJTXDatabaseConnectionManager Manager = new JTXDatabaseConnectionManagerClass();

    static GxJTXDatabaseFolder Folder(CatalogApplication host)
    {
      return host.RootObjects.OfType<GxJTXDatabaseFolder>().Single();
    }

    /// <summary>
    /// The database folder's children also include the add item, so the OfType filter keeps only
    /// connection nodes before matching the alias.
    /// </summary>
    static GxJTXDatabase Db(CatalogApplication host, string alias)
    {
      return host.Children(Folder(host)).OfType<GxJTXDatabase>().Single(d => d.Name == alias);
    }

    static IGxObject Child(CatalogApplication host, IGxObject parent, string name)
    {
      return host.Children(parent).Single(c => c.Name == name);
    }

    /// <summary>Selects the object and clicks a context-menu item, answering the dialogs it opens.</summary>
    static System.Collections.Generic.List<string> Click(CatalogApplication host, IGxObject obj, string id, Action<Form> answer = null)
    {
      host.SelectedObject = obj;
      return Modal.Run(() => host.GetCommand(id).OnClick(), answer);
    }

    /// <summary>
    /// Searches the whole control tree by name; Single fails unless exactly one control has that
    /// name.
    /// </summary>
    internal static T Ctl<T>(Control form, string name) where T : Control
    {
      return (T)form.Controls.Find(name, true).Single();
    }

    /// <summary>
    /// Requires the dialog to have an AcceptButton; clicking it stands in for the user pressing OK.
    /// </summary>
    static void Ok(Form form)
    {
      form.AcceptButton.PerformClick();
    }

    /// <summary>The data workspace "Data" of the connected database node "tests".</summary>
    static IGxObject DataWorkspace(CatalogApplication host)
    {
      GxJTXDatabase db = Db(host, "tests");
      // The value is discarded: only reading the property matters, as in the first test, where the
      // node's data workspaces are listed right after the same read.
      db.DatabaseConnection.ToString();
      return Child(host, Child(host, db, R.DataWorkspaces), "Data");
    }

    static string[] WorkspaceNames()
    {
      IJTXDatabaseConnection conn = Manager.GetConnection("tests");
      // Reads the data workspaces straight from the connection, not from the tree, so tree and
      // database can be checked separately.
      return Enumerable.Range(0, conn.DataWorkspaceCount).Select(i => conn.get_DataWorkspace(i).Name).ToArray();
    }

    static string[] Registrations(Fixture fixture)
    {
      IJTXRegisteredLayerInfoSet set = ((IJTXDatabase)fixture.Database).ConfigurationManager.RegisteredLayerInfos;
      // Each entry reads "short name:GFID column:for all workspaces", e.g. "VALVES:VALVE_ID:True".
      return Enumerable.Range(0, set.Count).Select(i => (IJTXRegisteredLayerInfo2)set[i])
        .Select(l => l.ShortName + ":" + l.GFIDColumn + ":" + l.UseForAllDataWorkspaces).ToArray();
    }

    /// <summary>Register Dataset on a data workspace: selects the dataset in the datasets dialog and
    /// answers its registration properties; returns the dataset's image index before and after.</summary>
    static int[] Register(CatalogApplication host, IGxObject workspace, string dataset, Action<Form> answer)
    {
      var images = new System.Collections.Generic.List<int>();
      Click(host, workspace, Ext + "GxRegisterDataset", f =>
      {
        var tree = Ctl<TreeView>(f, "trvDatasets");
        // Flattens the top nodes with their direct children, so a dataset is found whether it
        // stands alone or inside a feature dataset node; a name listed twice fails Single.
        TreeNode node = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>().Concat(new[] { n })).Single(n => n.Text == dataset);
        images.Add(node.ImageIndex);
        tree.SelectedNode = node;
        // The Properties button opens a second dialog inside the first; the image index is read
        // before and after it, so the caller sees whether the registration changed.
        Modal.Run(Ctl<Button>(f, "cmdProperties").PerformClick, answer);
        images.Add(node.ImageIndex);
      });
      return images.ToArray();
    }

    [Fact]
    public void DatabaseNodeConnectsToItsJobDatabaseAndDisconnectsFromItsMenu()
    {
      using (var fixture = new Fixture())
      {
        var host = new CatalogApplication();
        // The add item comes first, then one node per connection alias.
        Assert.Equal(new[] { R.AddJTXDB, "tests" }, host.Children(Folder(host)).Select(c => c.Name));
        GxJTXDatabase db = Db(host, "tests");
        host.SelectedObject = db;
        // Behind the refused licence the connect item is disabled and a double-click does not connect.
        Assert.False(host.GetCommand(Ext + "GxConnectJTXDatabaseMenuItem").Enabled);
        host.InvokeObject(db);
        Assert.False(db.Connected);

        IJTXDatabaseConnection conn = db.DatabaseConnection;
        IGxObject workspaces = Child(host, db, R.DataWorkspaces);
        // The node lists its data workspaces although Connected stayed false above.
        Assert.Equal(new[] { "Data" }, host.Children(workspaces).Select(c => c.Name));
        Assert.NotNull(host.FindNode(workspaces));

        Click(host, db, Ext + "GxDisconnectJTXDatabaseMenuItem");
        Assert.False(db.Connected);
        Assert.Empty(host.Children(db));
        Assert.Empty(host.FindNode(db).Nodes);
        // After disconnecting, the connection object taken earlier refuses use instead of
        // answering with stale data.
        Assert.Throws<InvalidOperationException>(() => conn.DataWorkspaceCount);
        host.Shutdown();
      }
    }

    [Fact]
    public void AddJobDatabaseStopsAtTheRefusedLicence()
    {
      using (var fixture = new Fixture())
      {
        var host = new CatalogApplication();
        IGxObject add = host.Children(Folder(host))[0];
        var texts = Modal.Run(() => host.InvokeObject(add), f =>
        {
          var form = (frmJTXConnection)f;
          form.NameBox.Text = "second";
          // Points the new alias at the file the "tests" connection already uses, so only the
          // licence can refuse it.
          form.FileBox.Text = JTXDatabaseConnectionManager.DatabasePath("tests");
          Ok(form);
        });
        // The dialog is accepted, yet one error is shown and the manager keeps only the original
        // connection.
        Assert.Equal(R.Error + ": " + R.ExtensionNotEnabled, texts.Single());
        Assert.Equal(new[] { "tests" }, Manager.DatabaseNames);
        host.Shutdown();
      }
    }

    [Fact]
    public void RenameMovesTheConnectionAndKeepsTheDefaultOnItsOwnConnection()
    {
      using (var fixture = new Fixture())
      {
        fixture.Builder.Connect("other", false);
        var host = new CatalogApplication();
        GxJTXDatabase other = Db(host, "other"), tests = Db(host, "tests");

        Assert.True(host.RenameObject(other, "renamed"));
        Assert.Equal(new[] { "renamed", "tests" }, Manager.DatabaseNames);
        Assert.Equal("renamed", host.FindNode(other).Text);
        // Renaming a connection that is not the default leaves the default where it was.
        Assert.Equal("tests", Manager.ActiveDatabaseName);

        // A taken alias: refused, nothing moves.
        var texts = Modal.Run(() => host.RenameObject(other, "tests"));
        // The expected text starts with ": ", so the part before the separator is empty here.
        Assert.Equal(": " + R.DatabaseAliasAlreadyExists, texts.Single());
        Assert.Equal("renamed", other.DatabaseAlias);
        Assert.Equal(new[] { "renamed", "tests" }, Manager.DatabaseNames);
        Assert.Equal("tests", Manager.ActiveDatabaseName);

        // The default connection takes the default along.
        host.RenameObject(tests, "main");
        // Renaming the default connection moves the default to the new alias as well.
        Assert.Equal("main", Manager.ActiveDatabaseName);
        Assert.Equal("main", Manager.GetConnection("main").Alias);
        host.Shutdown();
      }
    }

    [Fact]
    public void DeleteRemovesTheConnectionButNotTheDefaultWhileAJobProgramRuns()
    {
      using (var fixture = new Fixture())
      {
        fixture.Builder.Connect("other", false);
        var host = new CatalogApplication();
        GxJTXDatabase other = Db(host, "other"), tests = Db(host, "tests");

        Assert.True(host.DeleteObject(other));
        Assert.Equal(new[] { "tests" }, Manager.DatabaseNames);
        Assert.DoesNotContain(other, host.Children(Folder(host)));
        Assert.Null(host.FindNode(other));

        System.Collections.Generic.List<string> texts;
        // Creating the named mutex, even without owning it, makes it exist until the using block
        // ends; while it exists, deleting the default connection is refused.
        using (new Mutex(false, "Local\\JTX.exe"))
          texts = Modal.Run(() => host.DeleteObject(tests));
        Assert.Equal(R.CannotDeleteDB + ": " + R.InstanceRunning, texts.Single());
        Assert.Equal(new[] { "tests" }, Manager.DatabaseNames);

        // Once the mutex is disposed the same delete goes through, leaving no connections.
        host.DeleteObject(tests);
        Assert.Empty(Manager.DatabaseNames);
        host.Shutdown();
      }
    }

    [Fact]
    public void SetAsDefaultActivatesTheSelectedConnectionUnlessAJobProgramRuns()
    {
      using (var fixture = new Fixture())
      {
        fixture.Builder.Connect("other", false);
        var host = new CatalogApplication();
        GxJTXDatabase other = Db(host, "other");
        host.SelectedObject = other;
        var command = host.GetCommand(Ext + "GxSetAsDefaultMenuItem");
        Assert.False(command.Checked);

        // A program named like the job program is running: refused.
        string program = Path.Combine(fixture.Folder, "JTX");
        // Copies the sleep program under the name JTX, so a process of that name runs for 30
        // seconds; the short sleep gives it time to start before the click.
        File.Copy("/bin/sleep", program);
        Process process = Process.Start(program, "30");
        System.Collections.Generic.List<string> texts;
        try
        {
          Thread.Sleep(200);
          texts = Modal.Run(command.OnClick);
        }
        finally
        {
          // Kill and wait in finally, so the process never outlives the test even when the click
          // throws.
          process.Kill();
          process.WaitForExit();
        }
        Assert.Equal(R.SetAsDefault + ": " + R.CannotChangeDB, texts.Single());
        Assert.Equal("tests", Manager.ActiveDatabaseName);

        // With the process gone the same command succeeds, and its Checked state now reflects the
        // selected connection as default.
        command.OnClick();
        Assert.Equal("other", Manager.ActiveDatabaseName);
        Assert.True(command.Checked);
        host.Shutdown();
      }
    }

    [Fact]
    public void ConnectionPropertiesEditTheSelectedConnection()
    {
      using (var fixture = new Fixture())
      {
        var host = new CatalogApplication();
        GxJTXDatabase db = Db(host, "tests");
        string file = JTXDatabaseConnectionManager.DatabasePath("tests"), shown = null;
        Click(host, db, Ext + "GxBasicPropertiesMenuItem", f =>
        {
          var form = (frmJTXConnection)f;
          // Captures what the dialog shows before it is edited, so the check below sees the
          // connection's own values.
          shown = form.NameBox.Text + "|" + form.FileBox.Text;
          form.NameBox.Text = "main";
          Ok(form);
        });
        Assert.Equal("tests|" + file, shown);
        Assert.Equal(new[] { "main" }, Manager.DatabaseNames);
        Assert.Equal("main", db.DatabaseAlias);
        Assert.Equal("main", host.FindNode(db).Text);
        host.Shutdown();
      }
    }

    [Fact]
    public void UserPropertiesShowTheSystemWorkspaceOrTheConnectionError()
    {
      using (var fixture = new Fixture())
      {
        // The "gone" connection is removed from the manager after the host has made its node, so
        // the node outlives its connection.
        fixture.Builder.Connect("gone", false);
        var host = new CatalogApplication();
        string shown = null;
        Click(host, Db(host, "tests"), Ext + "GxUserPropertiesMenuItem", f =>
        {
          var form = (WorkspaceProperties)f;
          shown = form.Text + "|" + form.NameBox.Text + "|" + form.NameBox.ReadOnly + "|" + form.FileBox.Text;
        });
        Assert.Equal(R.JTXSystemWorkspace + "|tests|True|" + JTXDatabaseConnectionManager.DatabasePath("tests"), shown);

        Manager.RemoveConnection("gone");
        var texts = Click(host, Db(host, "gone"), Ext + "GxUserPropertiesMenuItem");
        // Only the alias is checked, as the rest of the message comes from the failed connection.
        Assert.Contains("gone", texts.Single());
        host.Shutdown();
      }
    }

    [Fact]
    public void DataWorkspacesAreAddedRenamedAndDeletedInTheJobDatabase()
    {
      using (var fixture = new Fixture())
      {
        var host = new CatalogApplication();
        IGxObject folder = DataWorkspace(host).Parent;
        host.FindNode(folder).Expand();
        // Its menu: Refresh, a separator, Add Data Workspace.
        Assert.Equal(3, host.BuildContextMenu(folder).Items.Count);
        // No answer is given, and the check below shows no workspace was added.
        Click(host, folder, Ext + "GxAddJTXDataWorkspace");
        Assert.Equal(new[] { "Data" }, WorkspaceNames());
        Click(host, folder, Ext + "GxAddJTXDataWorkspace", f =>
        {
          var form = (WorkspaceProperties)f;
          form.NameBox.Text = "Second";
          form.FileBox.Text = fixture.GdbPath;
          Ok(form);
        });
        Assert.Equal(new[] { "Data", "Second" }, WorkspaceNames());
        // As the tree shows it.
        TreeNode[] nodes = host.FindNode(folder).Nodes.Cast<TreeNode>().ToArray();
        Assert.Equal(new[] { "Data", "Second" }, nodes.Select(n => n.Text));
        // Each tree node carries its catalog object in Tag, so rename and delete act on the object
        // the tree shows.
        var second = (IGxObject)nodes[1].Tag;

        Assert.True(host.RenameObject(second, "Parcels"));
        Assert.Equal(new[] { "Data", "Parcels" }, WorkspaceNames());
        Assert.True(host.DeleteObject(second));
        Assert.Equal(new[] { "Data" }, WorkspaceNames());
        Assert.Equal(new[] { "Data" }, host.Children(folder).Select(c => c.Name));
        Assert.Null(host.FindNode(second));
        host.Shutdown();
      }
    }

    [Fact]
    public void RegisterDatasetRegistersAndUnregistersDatasetsForTransactions()
    {
      using (var fixture = new Fixture())
      {
        // The fixture's geodatabase already holds HYDRANTS inside a feature dataset; VALVES is
        // added here in the default version and saved, so the host sees it.
        GdbStore gdb = GdbStore.Open(fixture.GdbPath);
        // VALVES stands outside any feature dataset, HYDRANTS in one: the dialog lists both.
        GdbStore.AddField(gdb.CreateFeatureClass(GdbStore.DefaultVersion, "VALVES", esriGeometryType.esriGeometryPoint, "WGS84"),
          "VALVE_ID", esriFieldType.esriFieldTypeString);
        gdb.Save();
        var host = new CatalogApplication();
        IGxObject workspace = DataWorkspace(host);

        int[] valves = Register(host, workspace, "VALVES", f =>
        {
          Ctl<CheckBox>(f, "chkRegister").Checked = true;
          Ctl<ComboBox>(f, "cboGFID").SelectedItem = "VALVE_ID";
          Ctl<Button>(f, "cmdSave").PerformClick();
        });
        int[] hydrants = Register(host, workspace, "HYDRANTS", f =>
        {
          Ctl<CheckBox>(f, "chkRegister").Checked = false;
          Ctl<Button>(f, "cmdSave").PerformClick();
        });
        // Only VALVES is kept; True because the all-workspaces choice is the default, while
        // HYDRANTS, registered before, was unregistered.
        Assert.Equal(new[] { "VALVES:VALVE_ID:True" }, Registrations(fixture));
        // Both are point classes: each now shows the image the other had.
        Assert.NotEqual(valves[0], hydrants[0]);
        // VALVES went unregistered to registered and HYDRANTS the reverse, so valves is [u, r] and
        // hydrants [r, u]; the cross check compares valves[0] with hydrants[1] and hydrants[0]
        // with valves[1].
        Assert.Equal(new[] { valves[0], hydrants[0] }, new[] { hydrants[1], valves[1] });
        host.Shutdown();
      }
    }

    [Fact]
    public void RegistrationIsUpdatedPerDataWorkspaceAndDroppedWhenItsGFIDFieldIsGone()
    {
      using (var fixture = new Fixture())
      {
        // A second data workspace on the same geodatabase, so the same dataset appears under both.
        fixture.Builder.AddDataWorkspace("Second", fixture.GdbPath, null);
        var host = new CatalogApplication();
        IGxObject data = DataWorkspace(host), second = Child(host, data.Parent, "Second");
        string shown = null;
        int[] images = Register(host, data, "HYDRANTS", f =>
        {
          shown = Ctl<CheckBox>(f, "chkRegister").Checked + "|" + Ctl<RadioButton>(f, "rbAllDBs").Checked + "|" + Ctl<ComboBox>(f, "cboGFID").Text;
          Ctl<RadioButton>(f, "rbCurrentDB").Checked = true;
          Ctl<ComboBox>(f, "cboGFID").SelectedItem = "STATUS";
          Ctl<Button>(f, "cmdSave").PerformClick();
        });
        // The existing HYDRANTS registration opens as registered, for all workspaces, keyed on
        // OBJECTID.
        Assert.Equal("True|True|OBJECTID", shown);
        Assert.Equal(new[] { "HYDRANTS:STATUS:False" }, Registrations(fixture));
        // Registered for "Data" only: "Second" shows it unregistered.
        Assert.NotEqual(images[1], Register(host, second, "HYDRANTS", null)[0]);

        var layer = (IJTXRegisteredLayerEdit)((IJTXDatabase)fixture.Database).ConfigurationManager.RegisteredLayerInfos[0];
        // Points the stored GFID column at a field the class does not have.
        layer.GFIDColumn = "GONE";
        layer.Store();
        Register(host, data, "HYDRANTS", f =>
        {
          shown = Ctl<CheckBox>(f, "chkRegister").Checked + "|" + Ctl<ComboBox>(f, "cboGFID").SelectedIndex;
          Ctl<Button>(f, "cmdClose").PerformClick();
        });
        // With its GFID field gone the dialog shows the dataset unregistered and the first field
        // selected, yet Close saves nothing, so the registration stays.
        Assert.Equal("False|0", shown);
        Assert.Single(Registrations(fixture));
        // Saving that unchanged state is what drops the registration.
        Register(host, data, "HYDRANTS", f => Ctl<Button>(f, "cmdSave").PerformClick());
        Assert.Empty(Registrations(fixture));
        host.Shutdown();
      }
    }
  }
}
