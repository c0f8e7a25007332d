/*
 * The plug-in's public dialogs and controls are driven through their own child controls, which are
 * looked up by name and type. Most facts build a Fixture holding a job database and data, fill or
 * act on a form, and check control states, returned values and what was written back to the
 * configuration. The option-dialog fact is the only one that needs no fixture. Dialogs that block
 * are run through Modal.Run, which takes the blocking call and an optional callback that drives
 * the form it opens. Modal.Run returns the message texts shown, which are compared with expected
 * "caption: message" strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXExt;
using ESRI.ArcGIS.JTXUI;
using Infragistics.Win.UltraWinTree;
using Xunit;
using R = ESRI.ArcGIS.JTXExt.Properties.Resources;

namespace Tests
{
  /// <summary>The plug-in's public dialogs and controls that other programs use.</summary>
  public class PublicControlTests
  {
    /// <summary>
    /// Defers to the catalog tests' helper, so both test classes find controls the same way.
    /// </summary>
    static T Ctl<T>(Control form, string name) where T : Control
    {
      return CatalogTests.Ctl<T>(form, name);
    }

    /// <summary>
    /// Reads the labels of one level of an UltraTree in index order, so a whole level can be
    /// compared with one array.
    /// </summary>
    static string[] Texts(TreeNodesCollection nodes)
    {
      return Enumerable.Range(0, nodes.Count).Select(i => nodes[i].Text).ToArray();
    }

    [Fact]
    public void QueryListShowsTheQueryContainersAndRaisesTheChosenQuery()
    {
      using (var fixture = new Fixture())
      {
        // An empty name and parent 0 make this the public root. 'Team' is nested under it and 'All
        // jobs' sits directly in it, and the tree is expected to list 'All jobs' before 'Team'.
        int root = fixture.Builder.AddQueryContainer("", 0, null);
        fixture.Builder.AddQuery(fixture.Builder.AddQueryContainer("Team", root, null), "Open jobs", "STATUS = 1");
        fixture.Builder.AddQuery(root, "All jobs", "1 = 1");
        // Fills the configuration cache from the fixture's database before the form loads, so the
        // containers and queries just added are part of it.
        ConfigurationCache.InitializeCache(fixture.Builder.Database);
        var form = new queryList();
        form.LoadJobQueries(new JTXArcMapApplication(fixture.Builder.Database));

        // Unnamed root containers (the user's one is made here) get their labels, stored.
        IJTXConfiguration config = fixture.Builder.Database.ConfigurationManager;
        Assert.Equal(R.LabelPublicQueries, config.GetPublicQueryContainer().Name);
        Assert.Equal(R.LabelUserQueries, config.GetUserQueryContainer(Environment.UserName).Name);
        var tree = Ctl<UltraTree>(form, "m_tree");
        Assert.Equal(new[] { R.LabelPublicQueries, R.LabelUserQueries }, Texts(tree.Nodes));
        Assert.Equal(new[] { "All jobs", "Team" }, Texts(tree.Nodes[0].Nodes));
        // 'Team' is the second child of the public root, after 'All jobs', and 'Open jobs' is its
        // only query.
        UltraTreeNode team = tree.Nodes[0].Nodes[1], openJobs = team.Nodes[0];

        // Shown beside the job list, as frmJobListView does.
        form.Show();
        IJTXJobQuery chosen = null;
        var ok = Ctl<Button>(form, "okButton");
        // Collects OK's enabled state at four points, which are compared in a single assertion
        // below.
        var okEnabled = new List<bool>();
        tree.ActiveNode = openJobs;
        okEnabled.Add(ok.Enabled);
        form.OnQueryChanged += (s, e) => chosen = e.Query;
        tree.ActiveNode = team;
        okEnabled.Add(ok.Enabled);
        tree.ActiveNode = openJobs;
        okEnabled.Add(ok.Enabled);
        tree.ActiveNode = null;
        okEnabled.Add(ok.Enabled);
        // The query is selected again so the OK click has a query to raise. After the click the
        // form is expected to be hidden rather than disposed, so it is disposed explicitly.
        tree.ActiveNode = openJobs;
        ok.PerformClick();
        // No handler yet: OK stays off; a container: off; a query: on; nothing selected: off.
        Assert.Equal(new[] { false, false, true, false }, okEnabled);
        Assert.Equal("Open jobs", chosen.Name);
        Assert.False(form.Visible);
        form.Dispose();
      }
    }

    [Fact]
    public void AdvancedLoginNeedsAWindowsLoginAndCredentialsUnlessTheSystemSignsIn()
    {
      using (var fixture = new Fixture())
      {
        // The owner form is shown so the end of this fact can check that the dialog re-enables the
        // other forms when it closes.
        var owner = new Form();
        owner.Show();
        IJTXDBLogin login = null;
        bool added = false;
        var stayedOpen = new List<bool>();
        // OK is pressed three times. With credentials but no Windows login the dialog stays open,
        // and with a Windows login but an empty user name it also stays open. Once the user name
        // is filled in again, the dialog closes and AddLogin returns true.
        Modal.Run(() => added = new frmAddAdvancedIndividualLogin().AddLogin("server", "sde:1", "gis", "DEFAULT", false, out login), f =>
        {
          var ok = Ctl<Button>(f, "cmdOK");
          Ctl<TextBox>(f, "txtUserName").Text = "bob";
          Ctl<TextBox>(f, "txtPassword").Text = "secret";
          ok.PerformClick();
          stayedOpen.Add(f.Visible);
          Ctl<TextBox>(f, "txtWinLogin").Text = "DOMAIN\\bob";
          Ctl<TextBox>(f, "txtUserName").Text = "";
          ok.PerformClick();
          stayedOpen.Add(f.Visible);
          Ctl<TextBox>(f, "txtUserName").Text = "bob";
          ok.PerformClick();
        });
        Assert.Equal(new[] { true, true }, stayedOpen);
        Assert.True(added);
        // The key holds the Windows login, and server, instance and database come from AddLogin's
        // first three arguments in order.
        Assert.Equal("DOMAIN\\bob|bob|server|sde:1|gis", string.Join("|", login.Key, login.UserName, login.Server, login.Instance, login.Database));
        // With no callback the dialog is left to Modal.Run. AddLogin is then expected to report
        // false and give back a null login.
        Modal.Run(() => added = new frmAddAdvancedIndividualLogin().AddLogin("s", "i", "d", "v", false, out login));
        Assert.False(added);
        Assert.Null(login);

        // A login without a user name signs in as the system user; Test Connection checks it against the job database.
        IJTXDBLogin existing = new JTXDBLoginClass { Database = JTXDatabaseConnectionManager.DatabasePath("tests"), Key = "old" };
        string shown = null;
        var tests = new List<string>();
        bool edited = false;
        // The existing login has a key but no user name, so the dialog should open on OS
        // authentication with the user-name box disabled and the key shown as the Windows login.
        Modal.Run(() => edited = new frmAddAdvancedIndividualLogin().EditLogin(existing), f =>
        {
          var test = Ctl<Button>(f, "cmdTestConnection");
          shown = Ctl<RadioButton>(f, "optOSAuthentication").Checked + "|" + Ctl<TextBox>(f, "txtUserName").Enabled + "|" + Ctl<TextBox>(f, "txtWinLogin").Text;
          // The first Test Connection under OS authentication shows no message, and the button is
          // disabled afterwards. With database authentication and an unknown user, the second
          // click shows the failure message, whose caption and text are the same resource.
          tests.AddRange(Modal.Run(test.PerformClick));
          tests.Add(test.Enabled.ToString());
          Ctl<RadioButton>(f, "optDBAuthentication").Checked = true;
          Ctl<TextBox>(f, "txtUserName").Text = "nobody";
          Ctl<TextBox>(f, "txtPassword").Text = "x";
          tests.AddRange(Modal.Run(test.PerformClick));
          // Switching back to OS authentication before OK makes the edited login keep the new key
          // and an empty user name.
          Ctl<RadioButton>(f, "optOSAuthentication").Checked = true;
          Ctl<TextBox>(f, "txtWinLogin").Text = "new";
          Ctl<Button>(f, "cmdOK").PerformClick();
        });
        Assert.Equal("True|False|old", shown);
        Assert.Equal(new[] { "False", R.ConnectionFailed + ": " + R.ConnectionFailed }, tests);
        Assert.True(edited);
        Assert.Equal("new|", existing.Key + "|" + existing.UserName);
        // The dialog gives the other forms back.
        Assert.True(owner.Enabled);
        owner.Close();
      }
    }

    [Fact]
    public void AssignedTypeOffersUserGroupAndUnassignedOnly()
    {
      using (var fixture = new Fixture())
      {
        ConfigurationCache.InitializeCache(fixture.Builder.Database);
        var converter = new DropDownAssignedType();
        // Called once beforehand so the asserted call is the second one. A repeated call must
        // still return exactly the three values.
        converter.GetStandardValues(null);
        Assert.Equal(new[] { R.User, R.Group, R.Unassigned }, converter.GetStandardValues(null).Cast<string>());
        // An exclusive list means a property grid accepts only these values and no free text.
        Assert.True(converter.GetStandardValuesExclusive(null));
      }
    }

    [Fact]
    public void DatasetCacheFindsAShortNameAmongItsTypeAndInFeatureDatasets()
    {
      using (var fixture = new Fixture())
      {
        // The table is created and saved in the data store file before the workspace is opened, so
        // the cache can see it.
        GdbStore gdb = GdbStore.Open(fixture.GdbPath);
        gdb.CreateTable(GdbStore.DefaultVersion, "INSPECTIONS");
        gdb.Save();
        var ws = (IWorkspace)fixture.Database.GetDataWorkspace(fixture.DataWorkspaceID, null);
        var cache = new DatasetCache(ws);
        string name;
        // A qualified name resolves by its last part, regardless of letter case, to the stored
        // name HYDRANTS.
        Assert.True(cache.DatasetExists(ws, "OTHER.OWNER.hydrants", esriDatasetType.esriDTFeatureClass, out name));
        Assert.Equal("HYDRANTS", name);
        Assert.True(cache.DatasetExists(ws, "Inspections", esriDatasetType.esriDTTable, out name));
        Assert.Equal("INSPECTIONS", name);
        // The right name with the wrong dataset type is not a match, and the out name is then
        // empty rather than null.
        Assert.False(cache.DatasetExists(ws, "INSPECTIONS", esriDatasetType.esriDTFeatureClass, out name));
        Assert.Equal("", name);
      }
    }

    [Fact]
    public void TaskAssistantOptionDialogAnswersOkWithTheChosenStorage()
    {
      // No fixture is needed here. The dialog starts with attachment storage chosen, and the
      // choice is read again after it closes.
      var dialog = new frmTAOptionDialog();
      DialogResult result = DialogResult.None;
      bool attachFirst = false;
      Modal.Run(() => result = dialog.ShowDialog(), f =>
      {
        attachFirst = Ctl<RadioButton>(f, "rdoAttach").Checked;
        Ctl<RadioButton>(f, "rdoHistory").Checked = true;
        Ctl<Button>(f, "btnOK").PerformClick();
      });
      Assert.Equal(DialogResult.OK, result);
      Assert.True(attachFirst);
      // The history choice is still held by the closed dialog, so a caller can read it after
      // ShowDialog returns.
      Assert.False(Ctl<RadioButton>(dialog, "rdoAttach").Checked);
    }
  }
}
