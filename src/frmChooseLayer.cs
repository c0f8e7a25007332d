using System;
using System.Windows.Forms;

namespace ESRI.ArcGIS.JTXExt
{
    /// <summary>
    /// Picks the registered layer whose edits are loaded, or all of them. The caller fills
    /// cboLayer, shows the form as a dialog, then reads m_bCancelled, chkAllLayers and cboLayer.
    /// The buttons end the dialog through DialogResult, which closes a modal form without
    /// disposing it.
    /// </summary>
    public partial class frmChooseLayer : Form
    {
        /// <summary>
        /// Stays false unless Cancel is pressed; the form has no control box to close it otherwise.
        /// </summary>
        public bool m_bCancelled = false;

        public frmChooseLayer()
        {
            InitializeComponent();
        }

        private void chkAllLayers_CheckedChanged(object sender, EventArgs e)
        {
            // With all layers chosen, the single layer choice does not apply.
            cboLayer.Enabled = !chkAllLayers.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_bCancelled = false;
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_bCancelled = true;
            DialogResult = DialogResult.Cancel;
        }
    }
}
