using System;
using System.ComponentModel;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.CommonUtilities;
using ESRI.ArcGIS.JTXExt.Properties;
using ESRI.ArcGIS.JTXUI;

namespace ESRI.ArcGIS.JTXExt
{
    public partial class ctrlNotes : UserControl
    {
        public bool CanSave
        {
            get
            {
                return m_bIsDirty;
            }
        }

        public ctrlNotes()
        {
            InitializeComponent();
            // The panel stays disabled until RefreshJob runs with a job while it is visible, and
            // ResetPanel disables it again.
            Enabled = false;

            // LoadNotes is handed to the cache as its loader callback.
            m_jobCache = new JobCache(LoadNotes);
        }

        #region Private Members

        IJTXApplication m_ipApplication;
        bool m_bIsDirty = false;
        JobCache m_jobCache;
        bool m_bJobChanged;
        IJTXJob m_pJob;
	
        #endregion

        #region Public Methods
        public void SetJob(IJTXJob ipJob)
        {
            // Flag to indicate whether the job has changed from what we last saw.
            m_bJobChanged = false;

            // We know that the job has changed if the pointers don't match...
            if (m_pJob != ipJob)
            {
                // Yep.  We have change management to do.
                m_bJobChanged = true;
                // A different job drops any unsaved edits. Passing the same job again keeps the
                // text and the dirty flag.
                // Blank the text box...
                textBox_notes.Clear();
                // Clearing raises TextChanged, which marks the panel dirty, so the flag is
                // cleared after it.
                m_bIsDirty = false;
            }
            // Store the job pointer as the current job
            m_pJob = ipJob;

            // If we have a valid job...
            if (m_pJob != null)
            {
                // Push it into the cache and force a refresh
                m_jobCache.CachedJob = m_pJob;
                // RefreshJob does nothing while the panel is hidden. VisibleChanged refreshes it
                // later, as long as the job is still cached and nothing is unsaved.
                RefreshJob();
            }
            else
            {
                // There is no job.  Reset the panel to an empty state.
                ResetPanel();
            }
        }

        //
        // Refresh the notes associated with the current job
        //
        public void RefreshJob()
        {
            try
            {
                if (Visible)
                {
                    m_jobCache.LoadCachedJob();

                    IJTXJobHolds jobHolds = m_jobCache.CachedJob as IJTXJobHolds;
                    bool hasPriv = true;
                    // Only a job with holds needs the extra privilege for adding comments.
                    if (jobHolds.Holds.Count > 0)
                    {
                        hasPriv = ConfigurationCache.HasPrivilege(Constants.PRIV_CAN_ADD_COMMENTS_FOR_HELD_JOBS);
                    }

                    // Notes are read-only if the user can't edit the job, lacks the held-job
                    // privilege, or the job has a non-empty UnavailableBy.
                    textBox_notes.ReadOnly = ConfigurationCache.IsValidEditorOfJob(m_jobCache.CachedJob) == false || !hasPriv || !string.IsNullOrEmpty(((IJTXJob5)m_jobCache.CachedJob).UnavailableBy);
                    Enabled = true;
                }
            }
            catch (Exception)
            {
                // Leave the panel disabled after a failure and let the caller handle the
                // exception.
                Enabled = false;
                throw;
            }
        }

        public void Save()
        {
            // Get the currently cached job...
            IJTXJob ipJob;
            ipJob = m_jobCache.CachedJob;

            // Update the job's notes...
            ipJob.Notes = textBox_notes.Text;
            // The dirty flag is cleared and the notification sent only after Store returns, so a
            // failed store leaves the edits marked unsaved.
            ipJob.Store();

            // No, it's not dirty.
            m_bIsDirty = false;

            // Send a notification that the notes were updated...
            JTXUtilities.SendNotification(Constants.NOTIF_NOTES_UPDATED, m_ipApplication.CurrentDatabase, ipJob);
        }

        public void Attach(IJTXApplication ipApplication)
        {
            // Hey, we need this...
            m_ipApplication = ipApplication;
        }
        #endregion 

        #region Private Methods

        //
        // Reset the panel to its initial
        // empty state...
        //
        void ResetPanel()
        {
            Enabled = false;
            m_jobCache.CachedJob = null;
            textBox_notes.Text = "";
            m_bIsDirty = false;
        }

        void LoadNotes(IJTXJob ipJob)
        {
            try
            {
                // If the job is valid...
                if (m_pJob != null)
                {
                    // Only update from the currently cached job if 
                    // We haven't already done so...
                    if (m_bJobChanged)
                    {
                        // Notes are read only when the job changed, so a plain refresh doesn't
                        // overwrite text the user is typing.
                        textBox_notes.Text = m_pJob.Notes;
                        // Setting Text above raises TextChanged, which marks the panel dirty, so
                        // clear the flag again here.
                        m_bIsDirty = false;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, Resources.ErrorReadingNotes, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion 

        private void richTextBox_notes_TextChanged(object sender, EventArgs e)
        {
            m_bIsDirty = true;
        }

        private void ctrlNotes_VisibleChanged(object sender, EventArgs e)
        {
            // This is skipped while there are unsaved edits, so showing the panel again never
            // reloads the notes over them.
            if (Visible && !m_bIsDirty && !Disposing && m_jobCache != null && m_jobCache.IsJobCached)
            {
                RefreshJob();
            }
        }

        private void textBox_notes_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                textBox_notes.SelectedText = Environment.NewLine;
        }
    }
}
