using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXExt;
using Xunit;
using R = ESRI.ArcGIS.JTXExt.Properties.Resources;

namespace Tests
{
  public class WorkflowWindowTests
  {
    /// <summary>Counts the extension's job updates.</summary>
    class Updater : IJTXExtensionJobUpdater
    {
      public readonly List<IJTXJob> Jobs = new List<IJTXJob>();
      public void Init() { }
      public void JobUpdated(IJTXJob pUpdatedJob) { Jobs.Add(pUpdatedJob); }
    }

    static string Current(MapSession s)
    {
      ListView steps = MapSession.Get<ListView>(s.Workflow.WorkflowPanel, "m_steps");
      return string.Join(",", steps.Items.Cast<ListViewItem>().Where(i => i.SubItems[1].Text == "Current").Select(i => i.Text));
    }

    [Fact]
    public void WorkflowWindowShowsTheJobsStepsRunsThemAndTheJobWindowFollows()
    {
      using (var s = new MapSession())
      {
        Assert.Equal("No job loaded", MapSession.Get<Label>(s.Workflow.WorkflowPanel, "m_lblJob").Text);
        s.Open(s.F.JobID);
        ListView steps = MapSession.Get<ListView>(s.Workflow.WorkflowPanel, "m_steps");
        Assert.Equal(new[] { "Define AOI", "Edit data", "QC" }, steps.Items.Cast<ListViewItem>().Select(i => i.Text));
        Assert.Equal("Define AOI", Current(s));
        var grid = MapSession.Get<PropertyGrid>(MapSession.Get<ctrlJobProperties>(MapSession.Get<ctrlJobInformation>(s.Info, "jobInfoCtrl"), "ctrlProp"), "pgProps");
        Assert.Equal(new System.DateTime(0), System.ComponentModel.TypeDescriptor.GetProperties(grid.SelectedObject)[R.StartedDate].GetValue(grid.SelectedObject));

        MapSession.Click(s.Workflow.WorkflowPanel, "m_btnRun");
        Assert.Equal("Edit data", Current(s));
        Assert.Equal(jtxJobStage.jtxJobStageWorking, s.Job(s.F.JobID).Stage);
        Assert.Equal(System.DateTime.Today, System.ComponentModel.TypeDescriptor.GetProperties(grid.SelectedObject)[R.StartedDate].GetValue(grid.SelectedObject));
      }
    }

    [Fact]
    public void AJobChangeIsFollowedAndEachRunReportedOnce()
    {
      using (var s = new MapSession())
      {
        IJTXJob2 two = s.F.Builder.AddJob(s.F.JobTypeID, "Job two");
        var updater = new Updater();
        s.Ext.AttachUpdater(updater);
        s.Open(s.F.JobID);
        s.Open(two.ID);
        Assert.StartsWith("Job " + two.ID + ": Job two", MapSession.Get<Label>(s.Workflow.WorkflowPanel, "m_lblJob").Text);
        MapSession.Click(s.Workflow.WorkflowPanel, "m_btnDone");
        Assert.Equal("Edit data", Current(s));
        Assert.Equal(two.ID, updater.Jobs.Single().ID);
        Assert.Equal("Define AOI", ((IJTXStepType)((IJTXWorkflowConfiguration)s.Job(s.F.JobID)).GetStep(((IJTXWorkflowExecution)s.Job(s.F.JobID)).GetCurrentSteps()[0])).Name);
      }
    }

    [Fact]
    public void AStepCompletedElsewhereIsRefusedAndTheWindowsReloadTheJob()
    {
      using (var s = new MapSession())
      {
        s.Open(s.F.JobID);
        MapSession.Click(s.Info, "jobStepDescriptionButton");
        ComboBox described = MapSession.Get<ComboBox>(MapSession.Get<ctrlStepDescription>(MapSession.Get<ctrlJobInformation>(s.Info, "jobInfoCtrl"), "ctrlStepDescription"), "comboBox_currentSteps");
        Assert.Equal("Define AOI", described.Text);
        var elsewhere = (IJTXWorkflowExecution)s.Job(s.F.JobID);
        elsewhere.MarkStepAsDone(elsewhere.GetCurrentSteps()[0]);

        MapSession.Click(s.Workflow.WorkflowPanel, "m_btnRun");
        Assert.Equal("Edit data", Current(s));
        Assert.Equal("Edit data", described.Text);
        Assert.Contains("is not a current step", MapSession.Get<Label>(s.Workflow.WorkflowPanel, "m_lblStatus").Text);
      }
    }
  }
}
