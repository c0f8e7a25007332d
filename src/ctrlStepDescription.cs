using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI;

namespace ESRI.ArcGIS.JTXExt
{
    public partial class ctrlStepDescription : UserControl
    {
        public event
            OnJobStepUpdatedEventHandler
            OnJobStepUpdated;

        public ctrlStepDescription()
        {
            InitializeComponent();
            // The control stays disabled until a job is set and refreshed while it is visible.
            // LoadJob is handed to the cache as its loader callback.
            Enabled = false;

            m_jobCache = new JobCache(LoadJob);
        }

        #region Private Members
        
        /// <summary>
        /// Written to the browser when no job is set.
        /// </summary>
        const string EmptyHTMLText = "<HTML></HTML>";
        
        IJTXApplication m_ipApplication;
        JobCache m_jobCache;
        IJTXJob m_pJob;
        IJTXDatabase m_pDatabase;
        List<int> m_pCurrentNodes = new List<int>();
        int[] currentSteps;
        string m_strCurrentUser;
        int m_lLastStepExecuted;
        
        private subpanelWorkflow m_pWorkflowPanel;
	    
	    #endregion

        #region Public Methods
        public void Attach(IJTXApplication ipApplication)
        {
            // Hang onto the application object as a
            // local member...
            m_ipApplication = ipApplication;
            // The database must be stored before LoadSubpanelWorkflow runs, because its error path
            // logs to it.
            m_pDatabase = m_ipApplication.CurrentDatabase;

            // The workflow panel is looked up only once. A failed lookup leaves it null, and the
            // next Attach tries again.
            if (m_pWorkflowPanel == null)
                LoadSubpanelWorkflow();
        }

        void LoadSubpanelWorkflow()
        {
            try
            {
                // Get the IApplication object from the AppRef object...
                // Creating an AppRef returns the running application, which is cast here to its
                // dockable window manager.
                object app = new AppRefClass();
                IDockableWindowManager dockWinMan = (IDockableWindowManager)app;

                // Find the dockable window we need...
                UID uid = new UIDClass();
                uid.Value = "{F283E24D-AE61-4377-AA5D-A49331CFD843}";
                // If no window matches this UID, the call or the casts below fail and the catch
                // reports it.
                IDockableWindow dockWin = dockWinMan.GetDockableWindow(uid);

                // Get the control from that window...
                JTXExt.DockableWindows.WorkflowWindow winWorkflow;
                winWorkflow = (JTXExt.DockableWindows.WorkflowWindow)dockWin.UserData;

                // Get the IJTXSelectWorkflowsPanel from the dockable 
                // window's user control...
                m_pWorkflowPanel = winWorkflow.WorkflowPanel;
            }
            catch (Exception e)
            {
                // Any failure here leaves m_pWorkflowPanel null, which keeps the run and check
                // buttons disabled.
                MessageBox.Show(Properties.Resources.CannotFindWorkflowWindow, Properties.Resources.Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_pDatabase.LogMessage(5, 500,
                    "Cannot load workflow window: " + e.Message + Environment.NewLine + e.StackTrace);
            }
        }

        public void SetJob(IJTXJob ipJob)
        {
            // Store the job pointer as the current job...
            m_pJob = ipJob;

            // If we have a valid job...
            if (m_pJob != null)
            {
                // Push it into the cache and force a refresh...
                m_jobCache.CachedJob = ipJob;
                // RefreshJob does nothing while the control is hidden. VisibleChanged refreshes it
                // once shown, as long as a job is cached.
                RefreshJob();
            }
            else
            {
                // There's no job.  Reset the control to its
                // default state...
                ResetPanel();
            }
        }

        //
        // Refresh the panel from the database...
        //
        public void RefreshJob()
        {
            try
            {
                // If we are visible...
                if (this.Visible)
                {
                    // Make sure we've got the latest version of the job...
                    m_jobCache.LoadCachedJob();

                    Enabled = true;
                    // Both buttons need the workflow panel. They stay disabled when it wasn't
                    // found or can't update the job.
                    runButton.Enabled = m_pWorkflowPanel != null && m_pWorkflowPanel.CanUpdate && m_pWorkflowPanel.CanRunCurrentStep;
                    checkButton.Enabled = m_pWorkflowPanel != null && m_pWorkflowPanel.CanUpdate && m_pWorkflowPanel.CanCheckCurrentStep;
                }
            }
            catch (Exception)
            {
                Enabled = false;
                throw;
            }
        }
        #endregion 

        #region Private Methods

        //
        // Reset the control state to a default state...
        //
        void ResetPanel()
        {
            // Disable the control...
            Enabled = false;

            // Clear the cached job...
            m_jobCache.CachedJob = null;

            // Blank the web browser...
            webBrowser.DocumentText = EmptyHTMLText;
        }

        //
        // Job Loader...
        //
        void LoadJob(IJTXJob ipJob)
        {
            // Get the job... as a workflow configuration...
            IJTXWorkflowConfiguration ipWorkflow = ipJob as IJTXWorkflowConfiguration;

            // Job as a workflow execution...
            IJTXWorkflowExecution ipExec = ipJob as IJTXWorkflowExecution;

            // List the whole workflow...
            int[] aSteps = ipWorkflow.GetAllSteps();

            // Read the current steps for this job...
            currentSteps = ipExec.GetCurrentSteps();

            // The first item added always matches currentSteps[0], so whenever the list has items
            // the selection ends up at index 0.
            int nDefaultStep = -1;
            // With no current steps the combo box stays empty and the browser keeps whatever it
            // showed before.
            bool bHasCurrentSteps = (currentSteps.Length != 0);

            // Get the current user name
            m_strCurrentUser = ConfigurationCache.GetCurrentSystemUser(false);

            // Clear out the combo box before adding current steps
            comboBox_currentSteps.Items.Clear();

            // For each currently active step...
            foreach (int lStepID in currentSteps)
            {
                // Get the step object from the workflow
                IJTXStep ipStep = ipWorkflow.GetStep(lStepID);
                IJTXStepType ipStepType = ipStep as IJTXStepType;
                // Each item wraps its step, and the text shown comes from StepName.ToString.
                int nIndex = comboBox_currentSteps.Items.Add(new StepName(ipStep));
                // Default to the first current step
                if (bHasCurrentSteps && lStepID == currentSteps[0])
                    nDefaultStep = nIndex;
            }
            // If there are any current steps,
            if (comboBox_currentSteps.Items.Count > 0)
            {
                // If there is no default step set
                // the first one as the active.
                comboBox_currentSteps.SelectedIndex = nDefaultStep >= 0 ? nDefaultStep : 0;
            }
        }

        //
        // Responds to the user selecting an item from the
        // combo box...
        //
        private void comboBox_currentSteps_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox_currentSteps.SelectedItem != null)
            {
                StepName selectedStepName = (StepName)comboBox_currentSteps.SelectedItem;
                IJTXStepType ipStepType = (IJTXStepType)selectedStepName.Step;
                // Only IJTXStepType2 steps carry a description type. For any other step the
                // browser is left unchanged.
                if (ipStepType != null && ipStepType is IJTXStepType2)
                {
                    IJTXStepType2 ipStepType2 = ipStepType as IJTXStepType2;
                    switch (ipStepType2.StepDescriptionType)
                    {
                        case jtxStepDescriptionType.jtxStepDescriptionTypeNone:
                            // No support for step description
                            webBrowser.DocumentText = string.Format(
                                "<HTML><BODY>{0}</BODY></HTML>",
                                Properties.Resources.StepNoSupportStepDesc);
                            break;
                        case jtxStepDescriptionType.jtxStepDescriptionTypeEmbedded:
                            // Does not contain step description
                            webBrowser.DocumentText = string.Format(
                                "<HTML><BODY>{0}</BODY></HTML>",
                                Properties.Resources.StepNoContainStepDesc);
                            break;
                        case jtxStepDescriptionType.jtxStepDescriptionTypeHTMLContent:
                            string html = ipStepType2.StepDescriptionHTML;
                            // An empty HTML description or link leaves the previous page in the
                            // browser.
                            if (!string.IsNullOrEmpty(html))
                                webBrowser.DocumentText = html;
                            break;
                        case jtxStepDescriptionType.jtxStepDescriptionTypeURLContent:
                            string url = ipStepType2.StepDescriptionLink;
                            if (!string.IsNullOrEmpty(url))
                                webBrowser.Url = new Uri(url);
                            break;
                    }
                }
            }
        }

        private void ctrlStepDescription_Resize(object sender, EventArgs e)
        {
            // Keeps the top pane just tall enough for the step selector and buttons, plus 20
            // pixels.
            splitContainer.SplitterDistance = groupBox.Bottom + 20; //Make this as a button bar height size
        }

        private void ctrlStepDescription_VisibleChanged(object sender, EventArgs e)
        {
            // Refreshes only if a job was already cached, so a panel that was hidden catches up
            // once shown.
            if (Visible && !Disposing && m_jobCache != null && m_jobCache.IsJobCached)
            {
                RefreshJob();
            }
        }

        private class StepName
        {
            public IJTXStep Step;
            public StepName(IJTXStep _step)
            {
                Step = _step;
            }

            public override string ToString()
            {
                // The combo box uses this as the item text.
                return (Step as IJTXStepType).Name;
            }
        }
        #endregion

        private void runButton_Click(object sender, EventArgs e)
        {
            // Auto-run is used when the panel allows it. Otherwise RunCurrentStep is called.
            if (m_pWorkflowPanel.CanAutoRunCurrentStep)
                m_pWorkflowPanel.AutoRunCurrentStep();
            else
                m_pWorkflowPanel.RunCurrentStep();
            if (OnJobStepUpdated != null) OnJobStepUpdated(this, new JobStepUpdatedEventArgs());
        }

        private void checkButton_Click(object sender, EventArgs e)
        {
            m_pWorkflowPanel.CheckCurrentStep();
            if (OnJobStepUpdated != null) OnJobStepUpdated(this, new JobStepUpdatedEventArgs());
        }
    }
}
