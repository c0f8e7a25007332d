using System;
using System.Windows.Forms;

namespace ESRI.ArcGIS.JTXExt
{
    /// <summary>
    /// Asks for the ID of the job to load. JobID is 0 unless OK was pressed with a whole number
    /// above zero, and the extension ignores 0.
    /// </summary>
    public partial class frmSetJobId : Form
    {
        public frmSetJobId()
        {
            InitializeComponent();
        }

        public int JobID
        {
            get
            {
                int jobID;
                if (DialogResult == DialogResult.OK && int.TryParse(txtJobID.Text.Trim(), out jobID) && jobID > 0)
                    return jobID;
                return 0;
            }
        }

        private void txtJobID_TextChanged(object sender, EventArgs e)
        {
            int jobID;
            btnOK.Enabled = int.TryParse(txtJobID.Text.Trim(), out jobID) && jobID > 0;
        }
    }
}
