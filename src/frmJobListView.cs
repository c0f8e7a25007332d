using System;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.CommonUtilities;
using ESRI.ArcGIS.JTXExt.Properties;
using ESRI.ArcGIS.JTXUI;

namespace ESRI.ArcGIS.JTXExt
{
    /// <summary>
    /// Lists the jobs that a job query selects. The query is picked with the queryList form, shown
    /// beside this one, whose OnQueryChanged fills the list; double-clicking a job (or Open) loads
    /// it in the extension.
    /// The columns are the job fields named in QueryFieldNames, headed by QueryFieldDescriptions.
    /// </summary>
    public partial class frmJobListView : Form
    {
        private IJTXExtension m_pJTXExt = null;
        private queryList m_frmQueryList = null;
        private IJTXApplication m_ipApplication = null;
        private IJTXJobQuery m_ipQuery = null;
        private string[] m_fieldNames;

        public frmJobListView()
        {
            InitializeComponent();
            lblQueryName.Left = lblQuery.Right + 6;

            m_fieldNames = Resources.QueryFieldNames.Split(',');
            string[] descriptions = Resources.QueryFieldDescriptions.Split(',');
            for (int i = 0; i < m_fieldNames.Length; i++)
            {
                m_fieldNames[i] = m_fieldNames[i].Trim();
                string header = i < descriptions.Length ? descriptions[i].Trim() : m_fieldNames[i];
                lvJobs.Columns.Add(m_fieldNames[i], header, 100);
            }
        }

        /// <summary>
        /// Returns false, and the form is not shown, when the extension or its database cannot be
        /// reached. Otherwise the query tree is reloaded and the current query run again.
        /// </summary>
        public bool LoadJobList(IApplication pApp)
        {
            m_pJTXExt = pApp.FindExtensionByName(Resources.ExtensionName) as IJTXExtension;
            if (m_pJTXExt == null)
                return false;

            IJTXDatabase pDatabase;
            try
            {
                pDatabase = m_pJTXExt.Database;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Resources.JobListCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (pDatabase == null)
                return false;

            m_ipApplication = JTXArcMapApplication.GetInstance(pDatabase);
            if (m_frmQueryList != null && !m_frmQueryList.IsDisposed)
                m_frmQueryList.LoadJobQueries(m_ipApplication);

            RefreshJobList();
            return true;
        }

        private void queryList_OnQueryChanged(object sender, QueryChangedArgs e)
        {
            m_ipQuery = e.Query;
            lblQueryName.Text = m_ipQuery.Name;
            RefreshJobList();
        }

        /// <summary>
        /// Runs the current query again. A query the job database rejects leaves the list empty.
        /// </summary>
        private void RefreshJobList()
        {
            lvJobs.Items.Clear();
            btnOpen.Enabled = false;
            if (m_ipQuery == null)
                return;

            IJTXJobSet pJobs;
            try
            {
                pJobs = ((IJTXJobManager2)m_pJTXExt.Database.JobManager).ExecuteQuery(m_ipQuery);
            }
            catch (Exception e)
            {
                MessageBox.Show(this, Resources.InvalidQuery + Environment.NewLine + e.Message, Resources.InvalidQueryCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            lvJobs.BeginUpdate();
            for (int i = 0; i < pJobs.Count; i++)
            {
                IJTXJob pJob = pJobs[i];
                ListViewItem item = new ListViewItem(JobFieldValue(pJob, m_fieldNames[0]));
                for (int j = 1; j < m_fieldNames.Length; j++)
                    item.SubItems.Add(JobFieldValue(pJob, m_fieldNames[j]));
                item.Tag = pJob.ID;
                lvJobs.Items.Add(item);
            }
            lvJobs.EndUpdate();
        }

        /// <summary>
        /// Reads a job field by its column name in the jobs table (a table prefix is ignored).
        /// Unknown fields and empty dates show blank.
        /// </summary>
        private static string JobFieldValue(IJTXJob pJob, string fieldName)
        {
            object value = null;
            switch (fieldName.Substring(fieldName.LastIndexOf('.') + 1).ToUpperInvariant())
            {
                case "JOB_ID":
                    value = pJob.ID;
                    break;
                case "JOB_NAME":
                    value = pJob.Name;
                    break;
                case "JOB_TYPE":
                    value = pJob.JobType == null ? null : pJob.JobType.Name;
                    break;
                case "ASSIGNED_TO":
                    value = pJob.AssignedTo;
                    break;
                case "STATUS":
                    value = pJob.Status == null ? null : pJob.Status.Name;
                    break;
                case "DUE_DATE":
                    value = pJob.DueDate;
                    break;
            }
            if (value is DateTime && (DateTime)value == Constants.NullDate)
                return "";
            return value == null ? "" : value.ToString();
        }

        private void OpenSelectedJob()
        {
            if (lvJobs.SelectedItems.Count == 1)
                m_pJTXExt.JobID = (int)lvJobs.SelectedItems[0].Tag;
        }

        /// <summary>
        /// The query form is not modal: its OK raises OnQueryChanged and hides it for the next
        /// pick. Closing it disposes it, so a new one is made then.
        /// </summary>
        private void btnSelectQuery_Click(object sender, EventArgs e)
        {
            if (m_frmQueryList == null || m_frmQueryList.IsDisposed)
            {
                m_frmQueryList = new queryList();
                m_frmQueryList.OnQueryChanged += new OnQueryChangedEventHandler(this.queryList_OnQueryChanged);
                m_frmQueryList.LoadJobQueries(m_ipApplication);
            }
            if (m_frmQueryList.Visible)
                m_frmQueryList.Activate();
            else
                m_frmQueryList.Show(this);
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshJobList();
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            OpenSelectedJob();
        }

        private void lvJobs_DoubleClick(object sender, EventArgs e)
        {
            OpenSelectedJob();
        }

        private void lvJobs_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnOpen.Enabled = lvJobs.SelectedItems.Count == 1;
        }

        /// <summary>
        /// Closing only hides the form, so the toggle command can show the same instance again.
        /// </summary>
        private void frmJobListView_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
