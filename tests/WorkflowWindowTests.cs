/*
 * The workflow window is checked through a MapSession, which opens jobs in the map host and
 * exposes the workflow and job information windows. Current reads the step list to show which
 * steps are current. The facts check three things: that running a step advances the job and stamps
 * its start date, that the window follows the job that was opened last and reports each run once,
 * and that both windows reload when a step is done elsewhere.
 */
using System;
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
      /// <summary>
      /// Each job passed to JobUpdated is kept, so the count shows how often the extension reported
      /// an update.
      /// </summary>
      public readonly List<IJTXJob> Jobs = new List<IJTXJob>();
      public void Init() { }
      public void JobUpdated(IJTXJob pUpdatedJob) { Jobs.Add(pUpdatedJob); }
    }

    /// <summary>The workflow window's current steps.</summary>
    internal static string Current(MapSession s)
    {
      ListView steps = MapSession.Get<ListView>(s.Workflow.WorkflowPanel, "m_steps");
      // Only steps whose second column reads "Current" are kept, joined with commas.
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
        // The start date reads DateTime(0) until a step is run.
        Assert.Equal(new DateTime(0), JobInformationTests.Value(s, R.StartedDate));

        MapSession.Click(s.Workflow.WorkflowPanel, "m_btnRun");
        Assert.Equal("Edit data", Current(s));
        // Running the first step moves the job to the working stage and sets today as its start
        // date.
        Assert.Equal(jtxJobStage.jtxJobStageWorking, s.Job(s.F.JobID).Stage);
        Assert.Equal(DateTime.Today, JobInformationTests.Value(s, R.StartedDate));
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
        // The second job is opened after the first, and the window's label follows it.
        s.Open(two.ID);
        Assert.StartsWith("Job " + two.ID + ": Job two", MapSession.Get<Label>(s.Workflow.WorkflowPanel, "m_lblJob").Text);
        MapSession.Click(s.Workflow.WorkflowPanel, "m_btnDone");
        Assert.Equal("Edit data", Current(s));
        // Done on job two advances only job two and reports exactly one update.
        Assert.Equal(two.ID, updater.Jobs.Single().ID);
        // Job one still stands at its first step.
        Assert.Equal(((IJTXWorkflowConfiguration)s.Job(s.F.JobID)).GetAllSteps()[0], ((IJTXWorkflowExecution)s.Job(s.F.JobID)).GetCurrentSteps().Single());
      }
    }

    [Fact]
    public void AStepCompletedElsewhereIsRefusedAndTheWindowsReloadTheJob()
    {
      using (var s = new MapSession())
      {
        s.Open(s.F.JobID);
        MapSession.Click(s.Info, "jobStepDescriptionButton");
        var described = MapSession.Get<ComboBox>(JobInformationTests.Tab<ctrlStepDescription>(s, "ctrlStepDescription"), "comboBox_currentSteps");
        Assert.Equal("Define AOI", described.Text);
        var elsewhere = (IJTXWorkflowExecution)s.Job(s.F.JobID);
        // A separate job object marks the step done, outside the windows.
        elsewhere.MarkStepAsDone(elsewhere.GetCurrentSteps()[0]);

        MapSession.Click(s.Workflow.WorkflowPanel, "m_btnRun");
        Assert.Equal("Edit data", Current(s));
        Assert.Equal("Edit data", described.Text);
        // The run is refused with a status message, and both the step list and the description tab
        // move on to the job's new current step.
        Assert.Contains("is not a current step", MapSession.Get<Label>(s.Workflow.WorkflowPanel, "m_lblStatus").Text);
      }
    }
  }
}
