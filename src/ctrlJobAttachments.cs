/*
 * Shows a job's attachments in a list view and lets an editor add a linked file, a stored file or
 * a URL, and open or remove the selected entry. Attach stores the application, and SetJob sets the
 * job, works out edit rights and fills the list. Each add and remove reloads the whole list from
 * the job afterwards. Each reload ends in UpdateButtons, which ties the Open, Remove and Add
 * buttons to the selection, the edit right and the reference text. Each list item's Tag holds its
 * attachment object, which SelectedAttachment reads back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXExt.Properties;
using ESRI.ArcGIS.JTXUI;

namespace ESRI.ArcGIS.JTXExt
{
    /// <summary>
    /// The attachments tab: lists the job's attachments, and adds a file as a link or stored in
    /// the database, or a URL; opens and removes the selected one.
    /// </summary>
    public partial class ctrlJobAttachments : UserControl
    {
        IJTXApplication m_ipApplication;
        IJTXJob m_pJob;
        bool m_bCanEdit;

        public ctrlJobAttachments()
        {
            InitializeComponent();
        }

        #region Public Methods
        public void Attach(IJTXApplication ipApplication)
        {
            m_ipApplication = ipApplication;
        }

        /// <summary>
        /// Loads the list at once. Adding and removing need the user to be able to edit the job,
        /// like the notes tab.
        /// </summary>
        public void SetJob(IJTXJob pJob)
        {
            m_pJob = pJob;
            // Reset first, so any exception in the check below leaves editing off, since the catch
            // swallows it.
            m_bCanEdit = false;
            try
            {
                // Editing needs a job, a valid editor, and an empty UnavailableBy. A job that is
                // not an IJTXJob5 makes the cast throw, which is caught and leaves editing off.
                m_bCanEdit = m_pJob != null && ConfigurationCache.IsValidEditorOfJob(m_pJob)
                    && string.IsNullOrEmpty(((IJTXJob5)m_pJob).UnavailableBy);
            }
            catch (Exception)
            {
            }
            grpAdd.Enabled = m_bCanEdit;
            LoadAttachments();
        }
        #endregion

        #region Private Methods
        private IJTXJobAttachments JobAttachments
        {
            get { return m_pJob as IJTXJobAttachments; }
        }

        private void LoadAttachments()
        {
            // Cleared before the try, so a failed load, or a job without attachments, shows an
            // empty list rather than the previous job's entries.
            lvAttachments.Items.Clear();
            try
            {
                IJTXJobAttachments pAttachments = JobAttachments;
                if (pAttachments == null)
                    return;

                IJTXAttachmentSet pSet = pAttachments.Attachments;
                for (int i = 0; i < pSet.Count; i++)
                {
                    IJTXAttachment pAttachment = pSet[i];
                    ListViewItem item = new ListViewItem(pAttachment.FileReference);
                    item.SubItems.Add(StorageTypeText(pAttachment.StorageType));
                    item.Tag = pAttachment;
                    lvAttachments.Items.Add(item);
                }
            }
            catch (Exception e)
            {
                ShowError(e.Message);
            }
            finally
            {
                // Runs on the early return and on errors too, so the buttons always match the list
                // just built.
                UpdateButtons();
            }
        }

        private static string StorageTypeText(jtxFileStorageType storageType)
        {
            switch (storageType)
            {
                case jtxFileStorageType.jtxStoreAsURL:
                    return Resources.AsURL;
                case jtxFileStorageType.jtxStoreInDB:
                    return Resources.InDB;
                // Any storage type other than URL or stored-in-database is shown as a link.
                default:
                    return Resources.AsLink;
            }
        }

        private IJTXAttachment SelectedAttachment
        {
            get
            {
                // Null unless exactly one item is selected, so Open and Remove are disabled with
                // none or several selected.
                return lvAttachments.SelectedItems.Count == 1 ? (IJTXAttachment)lvAttachments.SelectedItems[0].Tag : null;
            }
        }

        private void UpdateButtons()
        {
            btnOpen.Enabled = SelectedAttachment != null;
            btnRemove.Enabled = SelectedAttachment != null && m_bCanEdit;
            // Add depends only on non-blank text; for example, "   " trims to length 0 and
            // disables it.
            btnAdd.Enabled = txtReference.Text.Trim().Length > 0;
        }

        private void ShowError(string message)
        {
            MessageBox.Show(this, message, Resources.ManageAttachments, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Shows the missing-file message and returns false when a linked or stored file is gone.
        /// </summary>
        private bool CheckFileExists(string path)
        {
            if (File.Exists(path))
                return true;
            ShowError(Resources.AttachmentNotExist + Environment.NewLine + path);
            return false;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Title = Resources.BrowseToAttachment;
                    dlg.Filter = Resources.AllFileFilter;
                    dlg.CheckFileExists = true;
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        txtReference.Text = dlg.FileName;
                        // A browsed file is never a URL.
                        if (rdoURL.Checked)
                            rdoLink.Checked = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string reference = txtReference.Text.Trim();
            // The URL choice wins, then stored-in-database; otherwise the file is added as a link.
            jtxFileStorageType storageType = rdoURL.Checked ? jtxFileStorageType.jtxStoreAsURL :
                (rdoInDB.Checked ? jtxFileStorageType.jtxStoreInDB : jtxFileStorageType.jtxStoreAsLink);

            // A URL is not checked on disk, but a link or stored file must exist at the trimmed
            // path, or the message is shown and nothing is added.
            if (storageType != jtxFileStorageType.jtxStoreAsURL && !CheckFileExists(reference))
                return;
            try
            {
                JobAttachments.AddAttachment(reference, storageType);
                // Cleared only on success, so a failed add keeps the input, while the list is
                // reloaded either way.
                txtReference.Clear();
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }
            LoadAttachments();
        }

        /// <summary>
        /// A stored file is first written to the temporary folder under its own name, then opened
        /// like a linked file with the program the system gives it (without a Windows shell, the
        /// desktop's opener, xdg-open).
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            IJTXAttachment pAttachment = SelectedAttachment;
            if (pAttachment == null)
                return;
            try
            {
                string target = pAttachment.FileReference;
                if (pAttachment.StorageType == jtxFileStorageType.jtxStoreInDB)
                {
                    // One folder per attachment ID, e.g. ID 42 with report.pdf gives
                    // <temp>/JobAttachment_42/report.pdf, so same-named files of different
                    // attachments do not overwrite each other.
                    string folder = Path.Combine(Path.GetTempPath(), "JobAttachment_" + pAttachment.ID);
                    Directory.CreateDirectory(folder);
                    target = Path.Combine(folder, Path.GetFileName(target));
                    pAttachment.RetrieveFile(target);
                }
                // Checked after retrieval, so both a missing link target and a file that was not
                // written give the missing-file message; URLs skip the check.
                if (pAttachment.StorageType != jtxFileStorageType.jtxStoreAsURL && !CheckFileExists(target))
                    return;
                // The path is quoted so that spaces keep it as one argument to xdg-open.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    Process.Start(new ProcessStartInfo("xdg-open", "\"" + target + "\"") { UseShellExecute = false });
                else
                    Process.Start(target);
            }
            catch (Exception ex)
            {
                ShowError(Resources.AttachmentError + Environment.NewLine + ex.Message);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            IJTXAttachment pAttachment = SelectedAttachment;
            if (pAttachment == null)
                return;
            try
            {
                // Removed by the attachment's ID, and the list is reloaded even on failure so it
                // shows the job's actual state.
                JobAttachments.DeleteAttachment(pAttachment.ID);
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }
            LoadAttachments();
        }

        private void lvAttachments_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void lvAttachments_DoubleClick(object sender, EventArgs e)
        {
            // A double-click goes through the same single-selection check and opening steps as the
            // Open button.
            btnOpen_Click(sender, e);
        }

        private void txtReference_TextChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }
        #endregion
    }
}
