/*
 * Hosts five job panels (properties, history, attachments, step description and notes) and shows
 * one at a time, chosen by a tab number from 1 to 5. SetDatabase stores the extension and the
 * database, adds the chosen panel, hides the other four and gives the chosen panel the job. Tab 6
 * instead saves pending property and note edits and updates the job. RefreshJob offers to save,
 * updates the job through the extension and passes the extension's job to the panel for the given
 * tab. SetDatabase must run before RefreshJob or a step update, because m_pJTXExt is assigned
 * there.
 */
namespace ESRI.ArcGIS.JTXExt
{
    using ESRI.ArcGIS.JTX;
    using ESRI.ArcGIS.JTXExt.Properties;
    using ESRI.ArcGIS.JTXUI;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ctrlJobInformation : UserControl
    {
        private ctrlJobProperties ctrlProp;
        private ctrlJobHistory ctrlHistory;
        private ctrlJobAttachments ctrlAttachments;
        private ctrlStepDescription ctrlStepDescription;
        private ctrlNotes ctrlNotes;
        private IContainer components;
        private static ctrlJobInformation pControl;
        private IJTXDatabase m_pDatabase = null;
        private IJTXApplication m_pJTXApp = null;
        /// <summary>
        /// Null when the extension passed to SetDatabase does not implement IJTXExtension4.
        /// </summary>
        private IJTXExtension4 m_pJTXExt = null;

        public ctrlJobInformation()
        {
            this.InitializeComponent();
            this.ctrlStepDescription.OnJobStepUpdated += new OnJobStepUpdatedEventHandler(this.ctrlStepDescription_OnJobStepUpdated);
        }

        /// <summary>
        /// Passes the same identifier string that RefreshJob and tab 6 pass to UpdateJob.
        /// </summary>
        private void ctrlStepDescription_OnJobStepUpdated(object sender, JobStepUpdatedEventArgs e)
        {
            this.m_pJTXExt.UpdateJob("ESRI.ArcGIS.JTXExt.JobPropsDockWin");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates all five panels up front but adds none of them to Controls. SetDatabase adds the
        /// one being shown.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ctrlJobInformation));
            this.ctrlProp = new ctrlJobProperties();
            this.ctrlHistory = new ctrlJobHistory();
            this.ctrlAttachments = new ctrlJobAttachments();
            this.ctrlStepDescription = new ctrlStepDescription();
            this.ctrlNotes = new ctrlNotes();
            base.SuspendLayout();
            this.ctrlProp.AllowDrop = true;
            resources.ApplyResources(this.ctrlProp, "ctrlProp");
            this.ctrlProp.BackColor = SystemColors.Control;
            this.ctrlProp.BorderStyle = BorderStyle.FixedSingle;
            this.ctrlProp.Name = "ctrlProp";
            resources.ApplyResources(this.ctrlHistory, "ctrlHistory");
            this.ctrlHistory.BackColor = SystemColors.Control;
            this.ctrlHistory.BorderStyle = BorderStyle.FixedSingle;
            this.ctrlHistory.Name = "ctrlHistory";
            resources.ApplyResources(this.ctrlAttachments, "ctrlAttachments");
            this.ctrlAttachments.BackColor = SystemColors.Control;
            this.ctrlAttachments.BorderStyle = BorderStyle.FixedSingle;
            this.ctrlAttachments.Name = "ctrlAttachments";
            resources.ApplyResources(this.ctrlStepDescription, "ctrlStepDescription");
            this.ctrlStepDescription.BackColor = SystemColors.Control;
            this.ctrlStepDescription.BorderStyle = BorderStyle.FixedSingle;
            this.ctrlStepDescription.Name = "ctrlStepDescription";
            resources.ApplyResources(this.ctrlNotes, "ctrlNotes");
            this.ctrlNotes.BackColor = SystemColors.Control;
            this.ctrlNotes.BorderStyle = BorderStyle.FixedSingle;
            this.ctrlNotes.Name = "ctrlNotes";
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Name = "ctrlJobInformation";
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Prompts only when the properties or notes panel reports CanSave, and after a Yes saves
        /// only the panels that do. Both saves share one try block. A failure in the properties
        /// save therefore skips the notes save, and the failure is shown as a warning instead of
        /// being thrown.
        /// </summary>
        public void PromptToSaveCurrentJob()
        {
            if (((this.ctrlProp != null) && this.ctrlProp.CanSave) || ((this.ctrlNotes != null) && this.ctrlNotes.CanSave))
            {
                if (MessageBox.Show(this, Resources.SaveJobPrompt, Resources.SaveJobCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        if ((this.ctrlProp != null) && this.ctrlProp.CanSave)
                        {
                            this.ctrlProp.Save();
                        }
                        if ((this.ctrlNotes != null) && this.ctrlNotes.CanSave)
                        {
                            this.ctrlNotes.Save();
                        }
                    }
                    catch (Exception exception)
                    {
                        string message = Resources.UnableToSave + ". " + exception.Message;
                        MessageBox.Show(message, Resources.UnableToSave, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
        }

        /// <summary>
        /// The save prompt comes before UpdateJob, and the job is read from the extension after
        /// UpdateJob. Tab numbers other than 1 to 5 only prompt and update.
        /// </summary>
        public void RefreshJob(int tabNum)
        {
            this.PromptToSaveCurrentJob();
            this.m_pJTXExt.UpdateJob("ESRI.ArcGIS.JTXExt.JobPropsDockWin");
            IJTXJob job = this.m_pJTXExt.Job;
            switch (tabNum)
            {
                case 1:
                    this.ctrlProp.SetJob(job);
                    return;

                case 2:
                    this.ctrlHistory.SetJob(job);
                    return;

                case 3:
                    this.ctrlAttachments.SetJob(job);
                    return;

                case 4:
                    this.ctrlStepDescription.SetJob(job);
                    return;

                case 5:
                    this.ctrlNotes.SetJob(job);
                    return;
            }
        }

        public void SetDatabase(IJTXExtension pJTXExt, IJTXJob pJob, int tabNum)
        {
            this.m_pJTXExt = pJTXExt as IJTXExtension4;
            this.m_pDatabase = pJTXExt.Database;
            pControl = this;
            // Every panel except history receives this application object through Attach.
            this.m_pJTXApp = JTXArcMapApplication.GetInstance(this.m_pDatabase);
            // With a null job nothing more happens, including the tab 6 save.
            if (pJob != null)
            {
                switch (tabNum)
                {
                    case 1:
                        pControl.Controls.Add(pControl.ctrlProp);
                        pControl.ctrlHistory.Hide();
                        pControl.ctrlAttachments.Hide();
                        pControl.ctrlStepDescription.Hide();
                        pControl.ctrlNotes.Hide();
                        pControl.ctrlProp.Show();
                        pControl.ctrlProp.Attach(this.m_pJTXApp);
                        pControl.ctrlProp.SetDatabase(this.m_pDatabase);
                        pControl.ctrlProp.SetJob(pJob);
                        return;

                    case 2:
                        pControl.Controls.Add(this.ctrlHistory);
                        pControl.ctrlProp.Hide();
                        pControl.ctrlAttachments.Hide();
                        pControl.ctrlStepDescription.Hide();
                        pControl.ctrlNotes.Hide();
                        pControl.ctrlHistory.Show();
                        // The database goes in before the job because the history tree stays empty
                        // while the database is unset.
                        pControl.ctrlHistory.SetDatabase(this.m_pDatabase);
                        pControl.ctrlHistory.SetJob(pJob);
                        return;

                    case 3:
                        pControl.Controls.Add(this.ctrlAttachments);
                        pControl.ctrlProp.Hide();
                        pControl.ctrlHistory.Hide();
                        pControl.ctrlStepDescription.Hide();
                        pControl.ctrlNotes.Hide();
                        pControl.ctrlAttachments.Show();
                        this.ctrlAttachments.Attach(this.m_pJTXApp);
                        this.ctrlAttachments.SetJob(pJob);
                        return;

                    case 4:
                        pControl.Controls.Add(this.ctrlStepDescription);
                        pControl.ctrlProp.Hide();
                        pControl.ctrlHistory.Hide();
                        pControl.ctrlAttachments.Hide();
                        pControl.ctrlNotes.Hide();
                        pControl.ctrlStepDescription.Show();
                        this.ctrlStepDescription.Attach(this.m_pJTXApp);
                        this.ctrlStepDescription.SetJob(pJob);
                        return;

                    case 5:
                        pControl.Controls.Add(this.ctrlNotes);
                        pControl.ctrlProp.Hide();
                        pControl.ctrlHistory.Hide();
                        pControl.ctrlAttachments.Hide();
                        pControl.ctrlStepDescription.Hide();
                        pControl.ctrlNotes.Show();
                        this.ctrlNotes.Attach(this.m_pJTXApp);
                        this.ctrlNotes.SetJob(pJob);
                        return;

                    // Saves without prompting and outside any try block. An exception from Save
                    // reaches the caller, and UpdateJob is then skipped.
                    case 6:
                        if ((this.ctrlProp != null) && this.ctrlProp.CanSave)
                        {
                            this.ctrlProp.Save();
                        }
                        if ((this.ctrlNotes != null) && this.ctrlNotes.CanSave)
                        {
                            this.ctrlNotes.Save();
                        }
                        this.m_pJTXExt.UpdateJob("ESRI.ArcGIS.JTXExt.JobPropsDockWin");
                        return;
                }
            }
        }
    }
}
