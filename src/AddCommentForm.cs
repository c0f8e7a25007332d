using System;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXExt.Properties;
using ESRI.ArcGIS.JTXUI;

namespace ESRI.ArcGIS.JTXExt
{
    /// <summary>
    /// Adds the typed comment to the job's history as a comment activity, then raises
    /// OnCommentAdded so the history view reloads.
    /// </summary>
    public partial class AddCommentForm : Form
    {
        /// <summary>
        /// The activity type the job database records comments under.
        /// </summary>
        private const string ACTTYPE_COMMENT = "Comment";

        private IJTXJob m_pJob;

        public event OnCommentAddedEventHandler OnCommentAdded;

        public AddCommentForm(IJTXJob pJob)
        {
            InitializeComponent();
            m_pJob = pJob;
        }

        private void txtComment_TextChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = txtComment.Text.Trim().Length > 0;
        }

        /// <summary>
        /// The form stays open when the comment cannot be logged, so the text is not lost.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                IJTXActivityType actType = ConfigurationCache.GetActivityType(ACTTYPE_COMMENT);
                if (actType == null)
                    throw new InvalidOperationException(ACTTYPE_COMMENT);

                string comment = txtComment.Text.Trim();
                m_pJob.LogJobAction(actType, null, comment);

                if (OnCommentAdded != null)
                {
                    CommentAddedArgs args = new CommentAddedArgs();
                    args.Comment = new JobComment(comment);
                    OnCommentAdded(this, args);
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, Resources.JobHistoryError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The comment as handed to OnCommentAdded.
        /// </summary>
        private class JobComment : IJTXComment
        {
            public readonly string Text;

            public JobComment(string text)
            {
                Text = text;
            }

            public override string ToString()
            {
                return Text;
            }
        }
    }
}
