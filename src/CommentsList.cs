using System;
using ESRI.ArcGIS.JTX;

namespace ESRI.ArcGIS.JTXExt
{
	#region Event Handling
	/// <summary>
	/// Delegates for comment, job step and definition query change events.
	/// </summary>
	public delegate void OnCommentAddedEventHandler(object sender, CommentAddedArgs e);
	public delegate void OnJobStepUpdatedEventHandler(object sender, JobStepUpdatedEventArgs e);
    public delegate void OnQueryChangedEventHandler(object sender, QueryChangedArgs e);
	#endregion

	#region Event Data Classes...
	/// <summary>
	/// This is the EventArgs class that is used to pass the information that a
	/// new comment has been added.
	/// </summary>
	public class CommentAddedArgs : EventArgs
	{
		/// <summary>
		/// Null until the raiser sets it.
		/// </summary>
		IJTXComment m_pComment = null;

		/// <summary>
		/// Accessor for the Comment.
		/// </summary>
		public IJTXComment Comment
		{
			get { return m_pComment; }
			set { m_pComment = value; }
		}
	}
	#endregion

    #region Event Data Classes...
    /// <summary>
    /// This is the EventArgs class that is used to pass the job step
    /// that has been updated.
    /// </summary>
    public class JobStepUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Null until the raiser sets it.
        /// </summary>
        IJTXJobStep m_pStep = null;
        public IJTXJobStep Step
        {
            get { return m_pStep; }
            set { m_pStep = value; }
        }
    }
    #endregion
}
