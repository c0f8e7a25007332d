// Stand-in for the job UI library's workflow panel: lists the job's workflow steps and marks the
// current ones; runs the current step and marks it done through the job's IJTXWorkflowExecution,
// then reloads the job and raises OnJobUpdated (after a run) or OnWorkflowUpdated (after the
// workflow moved on); a failed step raises OnJobInvalidated so the host reloads the job.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;

namespace ESRI.ArcGIS.JTXUI
{
  public class subpanelWorkflow : UserControl
  {
    const string CurrentState = "Current";
    readonly Label m_lblJob = new Label { Dock = DockStyle.Top, Height = 20 };
    readonly ListView m_steps = new ListView
    {
      Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false
    };
    readonly Button m_btnRun = new Button { Text = "Run Step", Bounds = new Rectangle(4, 4, 110, 25) };
    readonly Button m_btnDone = new Button { Text = "Mark Step Complete", Bounds = new Rectangle(120, 4, 130, 25) };
    readonly Label m_lblStatus = new Label { Bounds = new Rectangle(256, 8, 400, 20), AutoSize = true };
    IJTXApplication m_app;
    IJTXJob m_job;
    int[] m_current = new int[0];

    public subpanelWorkflow()
    {
      m_steps.Columns.Add("Step", 250);
      m_steps.Columns.Add("State", 100);
      m_steps.SelectedIndexChanged += (s, e) => UpdateButtons();
      m_btnRun.Click += (s, e) =>
      {
        if (CanAutoRunCurrentStep)
          AutoRunCurrentStep();
        else
          RunCurrentStep();
      };
      m_btnDone.Click += (s, e) => CheckCurrentStep();
      var buttons = new Panel { Dock = DockStyle.Bottom, Height = 34 };
      buttons.Controls.AddRange(new Control[] { m_btnRun, m_btnDone, m_lblStatus });
      Controls.Add(m_steps);
      Controls.Add(buttons);
      Controls.Add(m_lblJob);
      InitializeBeforeJobLoad();
    }

    public event OnJobInvalidatedEventHandler OnJobInvalidated;
    public event OnJobUpdatedEventHandler OnJobUpdated;
    public event EventHandler<WorkflowUpdatedEventArgs> OnWorkflowUpdated;

    public void Attach(IJTXApplication ipApplication)
    {
      m_app = ipApplication;
      if (!ConfigurationCache.IsInitialized && m_app.CurrentDatabase != null)
        ConfigurationCache.InitializeCache(m_app.CurrentDatabase);
    }

    /// <summary>The empty panel shown until a job is set.</summary>
    public void InitializeBeforeJobLoad()
    {
      m_job = null;
      m_current = new int[0];
      m_steps.Items.Clear();
      m_lblJob.Text = "No job loaded";
      m_lblStatus.Text = "";
      UpdateButtons();
    }

    public void SetJob(IJTXJob ipJob)
    {
      if (ipJob == null)
      {
        InitializeBeforeJobLoad();
        return;
      }
      int selected = CurrentStepID;
      m_job = ipJob;
      IJTXWorkflowConfiguration workflow = (IJTXWorkflowConfiguration)ipJob;
      m_current = ((IJTXWorkflowExecution)ipJob).GetCurrentSteps();
      m_lblJob.Text = string.Format("Job {0}: {1} ({2})", ipJob.ID, ipJob.Name, ipJob.Status == null ? "" : ipJob.Status.Name);
      m_steps.BeginUpdate();
      m_steps.Items.Clear();
      foreach (int id in workflow.GetAllSteps())
      {
        IJTXStepType type = workflow.GetStep(id) as IJTXStepType;
        var item = new ListViewItem(new[] { type != null ? type.Name : id.ToString(), m_current.Contains(id) ? CurrentState : "" }) { Tag = id };
        if (m_current.Contains(id))
          item.Font = new Font(m_steps.Font, FontStyle.Bold);
        m_steps.Items.Add(item);
      }
      m_steps.EndUpdate();
      int select = m_current.Contains(selected) ? selected : (m_current.Length > 0 ? m_current[0] : -1);
      foreach (ListViewItem item in m_steps.Items)
        item.Selected = (int)item.Tag == select;
      UpdateButtons();
    }

    /// <summary>Every change the panel makes is stored when made, so nothing is left to save.</summary>
    public void PromptSave()
    {
    }

    /// <summary>The selected step when it is a current one, else the first current step; -1 when none.</summary>
    int CurrentStepID
    {
      get
      {
        if (m_job == null)
          return -1;
        if (m_steps.SelectedItems.Count > 0 && m_current.Contains((int)m_steps.SelectedItems[0].Tag))
          return (int)m_steps.SelectedItems[0].Tag;
        return m_current.Length > 0 ? m_current[0] : -1;
      }
    }

    /// <summary>The current user may work on the job: it is open, not held by someone, and theirs to edit.</summary>
    public bool CanUpdate
    {
      get
      {
        if (m_job == null || m_app == null || m_job.Stage == jtxJobStage.jtxJobStageClosed)
          return false;
        IJTXJob5 job5 = m_job as IJTXJob5;
        if (job5 != null && !string.IsNullOrEmpty(job5.UnavailableBy))
          return false;
        return ConfigurationCache.IsInitialized && ConfigurationCache.IsValidEditorOfJob(m_job);
      }
    }

    public bool CanRunCurrentStep { get { return CurrentStepID >= 0; } }

    public bool CanCheckCurrentStep { get { return CurrentStepID >= 0; } }

    /// <summary>With a single current step, running it also completes it and moves the workflow on.</summary>
    public bool CanAutoRunCurrentStep { get { return CanRunCurrentStep && m_current.Length == 1; } }

    public void RunCurrentStep()
    {
      Execute(true, false);
    }

    public void CheckCurrentStep()
    {
      Execute(false, true);
    }

    public void AutoRunCurrentStep()
    {
      Execute(true, true);
    }

    void Execute(bool run, bool markDone)
    {
      int step = CurrentStepID;
      if (step < 0 || !CanUpdate)
        return;
      IJTXWorkflowExecution exec = (IJTXWorkflowExecution)m_job;
      IJTXDatabase db = m_app.CurrentDatabase;
      try
      {
        if (run)
          exec.RunStep(step);
        if (markDone)
          exec.MarkStepAsDone(step);
      }
      catch (Exception e)
      {
        m_lblStatus.Text = e.Message;
        db.LogMessage(3, 500, string.Format("Workflow step {0} of job {1} failed: {2}", step, m_job.ID, e.Message));
        if (OnJobInvalidated != null)
          OnJobInvalidated(this, new JobInvalidatedEventArgs(m_job.ID));
        return;
      }
      string name = m_steps.Items.Cast<ListViewItem>().Where(i => (int)i.Tag == step).Select(i => i.Text).FirstOrDefault();
      IJTXJob job = db.JobManager.GetJob(m_job.ID);
      SetJob(job);
      m_lblStatus.Text = (markDone ? "Completed " : "Ran ") + name;
      if (markDone)
      {
        if (OnWorkflowUpdated != null)
          OnWorkflowUpdated(this, new WorkflowUpdatedEventArgs(job));
      }
      else if (OnJobUpdated != null)
        OnJobUpdated(this, new JobUpdatedEventArgs());
    }

    void UpdateButtons()
    {
      bool update = CanUpdate;
      m_btnRun.Enabled = update && CanRunCurrentStep;
      m_btnDone.Enabled = update && CanCheckCurrentStep;
    }
  }
}
