using System;
using System.Windows.Forms;

namespace ESRI.ArcGIS.JTXExt
{
    /// <summary>
    /// Picks the registered layer whose edits are loaded, or all of them. The caller fills
    /// cboLayer, shows the form, then reads m_bCancelled, chkAllLayers and cboLayer after it hides.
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
            Hide();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_bCancelled = true;
            Hide();
        }
    }
}
