using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CatalogHost;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Geodatabase;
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
    const string Ext = "ESRI.ArcGIS.JTXExt.";
    static readonly IJTXDatabaseConnectionManager Manager = new JTXDatabaseConnectionManagerClass();

    static GxJTXDatabaseFolder Folder(CatalogApplication host)
    {
      return host.RootObjects.OfType<GxJTXDatabaseFolder>().Single();
    }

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

    static T Ctl<T>(Control form, string name) where T : Control
    {
      return (T)form.Controls.Find(name, true).Single();
    }

    static void Ok(Form form)
    {
      form.AcceptButton.PerformClick();
    }

    /// <summary>The data workspace "Data" of the connected database node "tests".</summary>
    static IGxObject DataWorkspace(CatalogApplication host)
    {
      GxJTXDatabase db = Db(host, "tests");
      db.DatabaseConnection.ToString();
      return Child(host, Child(host, db, R.DataWorkspaces), "Data");
    }

    [Fact]
    public void DatabaseNodeConnectsToItsJobDatabaseAndDisconnectsFromItsMenu()
    {
      using (var fixture = new Fixture())
      {
        var host = new CatalogApplication();
        Assert.Equal(new[] { R.AddJTXDB, "tests" }, host.Children(Folder(host)).Select(c => c.Name));
        GxJTXDatabase db = Db(host, "tests");
        host.SelectedObject = db;
        // Behind the refused licence the connect item is disabled and a double-click does not connect.
        Assert.False(host.GetCommand(Ext + "GxConnectJTXDatabaseMenuItem").Enabled);
        host.InvokeObject(db);
        Assert.False(db.Connected);

        IJTXDatabaseConnection conn = db.DatabaseConnection;
        IGxObject workspaces = Child(host, db, R.DataWorkspaces);
        Assert.Equal(new[] { "Data" }, host.Children(workspaces).Select(c => c.Name));
        Assert.NotNull(host.FindNode(workspaces));

        Click(host, db, Ext + "GxDisconnectJTXDatabaseMenuItem");
        Assert.False(db.Connected);
        Assert.Empty(host.Children(db));
        Assert.Empty(host.FindNode(db).Nodes);
        Assert.Throws<InvalidOperationException>(() => conn.DataWorkspaceCount);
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
        Assert.Equal("tests", Manager.ActiveDatabaseName);

        // A taken alias: refused, nothing moves.
        var texts = Modal.Run(() => host.RenameObject(other, "tests"));
        Assert.Equal(": " + R.DatabaseAliasAlreadyExists, texts.Single());
        Assert.Equal("renamed", other.DatabaseAlias);
        Assert.Equal(new[] { "renamed", "tests" }, Manager.DatabaseNames);
        Assert.Equal("tests", Manager.ActiveDatabaseName);

        // The default connection takes the default along.
        host.RenameObject(tests, "main");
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
        using (new Mutex(false, "Local\\JTX.exe"))
          texts = Modal.Run(() => host.DeleteObject(tests));
        Assert.Equal(R.CannotDeleteDB + ": " + R.InstanceRunning, texts.Single());
        Assert.Equal(new[] { "tests" }, Manager.DatabaseNames);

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
          process.Kill();
          process.WaitForExit();
        }
        Assert.Equal(R.SetAsDefault + ": " + R.CannotChangeDB, texts.Single());
        Assert.Equal("tests", Manager.ActiveDatabaseName);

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
        Assert.Contains("gone", texts.Single());
        host.Shutdown();
      }
    }
  }
}
