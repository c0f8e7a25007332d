/*
 * Drives the job list window through its toggle command in a map session that is seeded with extra
 * jobs and two queries. It checks which jobs a query lists, how refreshing and opening a job
 * behave, how an invalid query is reported, and what happens without a job database. Session
 * builds the data, Command finds the toggle, ShowQuery opens the query picker and confirms one
 * query, and Nodes flattens the picker's tree so a query can be found at any depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXExt;
using ESRI.ArcGIS.SystemUI;
using Hosts;
using Infragistics.Win.UltraWinTree;
using Xunit;
using R = ESRI.ArcGIS.JTXExt.Properties.Resources;

namespace Tests
{
  public class JobListViewTests
  {
    /// <summary>A second job and two public queries: one over the jobs' names and one the database rejects.</summary>
    int m_two;

    MapSession Session()
    {
      return new MapSession(m =>
      {
        // The ID is kept because the list rows are later compared against it; "Other work" does
        // not match the LIKE pattern below, so it should never appear in the listed rows.
        m_two = m.F.Builder.AddJob(m.F.JobTypeID, "Job two").ID;
        m.F.Builder.AddJob(m.F.JobTypeID, "Other work");
        // Both queries go under this container so they show up as nodes in the picker's tree.
        int root = m.F.Builder.AddQueryContainer("", 0, null);
        m.F.Builder.AddQuery(root, "Jobs named Job", "JOB_NAME LIKE 'Job%'");
        m.F.Builder.AddQuery(root, "Broken", "NO_SUCH_COLUMN = 1");
      });
    }

    /// <summary>Clicks the job list command and picks a query in the query list beside it.</summary>
    static List<string> ShowQuery(MapSession s, ICommand command, string query)
    {
      frmJobListView view = MapSession.Get<frmJobListView>(command, "jobListview");
      MapSession.Click(view, "btnSelectQuery");
      queryList picker = MapSession.Get<queryList>(view, "m_frmQueryList");
      Assert.True(picker.Visible);
      UltraTree tree = MapSession.Get<UltraTree>(picker, "m_tree");
      // Single throws unless exactly one node in the whole tree has this text, so query names must
      // be unique across all containers.
      tree.ActiveNode = Nodes(tree.Nodes).Single(n => n.Text == query);
      // The returned texts are whatever messages the click raised, so an empty list means the
      // query ran without a report.
      return MapSession.Click(picker, "okButton");
    }

    static IEnumerable<UltraTreeNode> Nodes(TreeNodesCollection nodes)
    {
      // Pre-order walk: each node is followed by all its descendants, so a root holding A, which
      // holds B, yields root, A, B.
      return Enumerable.Range(0, nodes.Count).Select(i => nodes[i]).SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
    }

    static ICommand Command(MapSession s)
    {
      var item = (MapApplication.CommandItem)s.Host.Find("ESRI.ArcGIS.JTXExt.ToggleJobListView", false, false);
      return item.Command;
    }

    [Fact]
    public void JobListShowsAQuerysJobsAndOpensOne()
    {
      using (var s = Session())
      {
        ICommand command = Command(s);
        command.OnClick();
        Assert.True(command.Checked);
        Assert.Empty(ShowQuery(s, command, "Jobs named Job"));
        frmJobListView view = MapSession.Get<frmJobListView>(command, "jobListview");
        ListView jobs = MapSession.Get<ListView>(view, "lvJobs");
        Assert.Equal("Jobs named Job", MapSession.Get<Label>(view, "lblQueryName").Text);
        // Each row is reduced to its first five sub-items joined by "|"; "Job one" is the
        // fixture's own job, and the two trailing empty fields must stay blank for these jobs.
        Assert.Equal(new[] { s.F.JobID + "|Job one|Edit||", m_two + "|Job two|Edit||" }, jobs.Items.Cast<ListViewItem>()
          .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(5).Select(x => x.Text))));
        Assert.Equal("", jobs.Items[0].SubItems[5].Text);
        // The new job matches the query but must not be listed until Refresh runs the query again.
        s.F.Builder.AddJob(s.F.JobTypeID, "Job three");
        MapSession.Click(view, "btnRefresh");
        // After the refresh it is appended as the third row, behind the two jobs already shown.
        Assert.Equal("Job three", jobs.Items[2].SubItems[1].Text);

        jobs.Items[1].Selected = true;
        Assert.Empty(MapSession.Click(view, "btnOpen"));
        // Open makes the selected row's job the extension's current job, so both the ID and the
        // loaded name follow the second row.
        Assert.Equal(m_two, s.Ext.JobID);
        Assert.Equal("Job two", s.Ext.Job.Name);
        // A second click on the toggle turns the list off and hides the window.
        command.OnClick();
        Assert.False(view.Visible);
      }
    }

    [Fact]
    public void AnInvalidQueryIsReportedAndListsNoJobs()
    {
      using (var s = Session())
      {
        ICommand command = Command(s);
        command.OnClick();
        // A valid query is shown first, so the broken one must also clear rows that are already
        // listed.
        ShowQuery(s, command, "Jobs named Job");
        List<string> texts = ShowQuery(s, command, "Broken");
        Assert.StartsWith(R.InvalidQueryCaption + ": " + R.InvalidQuery, texts.Single());
        Assert.Empty(MapSession.Get<ListView>(MapSession.Get<frmJobListView>(command, "jobListview"), "lvJobs").Items);
        command.OnClick();
      }
    }

    [Fact]
    public void WithoutAJobDatabaseTheListIsNotShown()
    {
      using (var s = Session())
      {
        ICommand command = Command(s);
        // With the variable cleared, the first click reports under the job list caption and leaves
        // the command unchecked.
        Environment.SetEnvironmentVariable(R.EnvVarDefaultJTXDB, null);
        List<string> texts = Modal.Run(command.OnClick);
        Assert.StartsWith(R.JobListCaption + ": ", texts.Single());
        Assert.False(command.Checked);
      }
    }
  }
}
