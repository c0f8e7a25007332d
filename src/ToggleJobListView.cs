/*
 * Provides an ArcMap command that shows or hides a job list form. The form is created on the first
 * click and then reused. Each click hides it if it is visible. Otherwise the click reloads the job
 * list and shows the form only when LoadJobList reports success. Checked mirrors the form's
 * visibility, and Enabled needs only the Job Tracking extension to be enabled, not a current job.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;

using ESRI.ArcGIS.JTX;

namespace ESRI.ArcGIS.JTXExt
{
	/// <summary>
	/// Summary description for ToggleJobListView.
	/// </summary>
	[Guid("EC3C8789-1A89-428f-96B7-91ABA11A0B6D")]
	[ClassInterface(ClassInterfaceType.None)]
    public class ToggleJobListView : ICommand
	{
		#region class member variables

        private IApplication m_pApp;
        /// <summary>
        /// Found by name in OnCreate with a direct cast; Enabled treats null as disabled.
        /// </summary>
        private IJTXExtension m_pJTXExtension = null;

		private System.Drawing.Bitmap m_Bitmap;
        private IntPtr m_hBitmap;

        /// <summary>
        /// Null until the first click; hiding keeps this instance so later clicks reuse it.
        /// </summary>
        private frmJobListView jobListview = null;

		#endregion

		#region COM Registration Function(s)
		[ComRegisterFunction()]
		static void Reg(string regKey)
		{
            MxCommands.Register(regKey);
		}

		[ComUnregisterFunction()]
		static void Unreg(string regKey)
		{
            MxCommands.Unregister(regKey);
		}
		#endregion

		#region Overridden Class Methods

		public ToggleJobListView()
		{
			try
			{
				m_Bitmap = ESRI.ArcGIS.JTXExt.Properties.Resources.JobList16;
				if (m_Bitmap != null)
				{
					m_Bitmap.MakeTransparent(m_Bitmap.GetPixel(0, 0));
					// Without a loaded image the handle stays zero, and Bitmap returns 0.
					m_hBitmap = m_Bitmap.GetHbitmap();
				}
			}
			catch (Exception ex)
			{
                MessageBox.Show("4_" + ex.Message);
			}
		}

        public void OnClick()
        {
            // Lazy creation means Checked reports false until the first click.
            if (this.jobListview == null)
                this.jobListview = new frmJobListView();

            if (this.jobListview.Visible)
            {
                this.jobListview.Hide();
            }
            else
            {
                // If LoadJobList returns false the form stays hidden; when shown, it is passed the
                // NativeWindow found for the host's window handle as its owner.
                if (this.jobListview.LoadJobList(m_pApp))
                    this.jobListview.Show(System.Windows.Forms.NativeWindow.FromHandle(new System.IntPtr(m_pApp.hWnd)));
            }
        }

		#endregion

		#region ICommand Members

        public string Message
        {
            get
            {
                return ESRI.ArcGIS.JTXExt.Properties.Resources.JobListMessage;
            }
        }

        public int Bitmap
        {
            get
            {
                return m_hBitmap.ToInt32();
            }
        }

        public void OnCreate(object hook)
        {
            m_pApp = (IApplication)hook;

            // Unlike an `as` cast, this direct cast throws if the found extension does not
            // implement IJTXExtension.
            m_pJTXExtension = (IJTXExtension)m_pApp.FindExtensionByName(
                ESRI.ArcGIS.JTXExt.Properties.Resources.ExtensionName);
        }

        public string Caption
        {
            get
            {
                return ESRI.ArcGIS.JTXExt.Properties.Resources.JobListCaption;
            }
        }

        public string Tooltip
        {
            get
            {
                return ESRI.ArcGIS.JTXExt.Properties.Resources.JobListCaption;
            }
        }

        public int HelpContextID
        {
            get
            {
                return 0;
            }
        }

        public string Name
        {
            get
            {
                return "ESRI.ArcGIS.JTXExt.ToggleJobListView";
            }
        }

		public bool Checked
		{
			get
			{
                return (this.jobListview != null && jobListview.Visible);				
			}
		}

		public bool Enabled
		{
			get
			{
                IExtensionConfig pExtensionConfig = (IExtensionConfig)this.m_pJTXExtension;
                // The null check runs first, so State is read only when the extension was found.
                bool isEnabled = ((this.m_pJTXExtension != null) &&
                    ((pExtensionConfig.State == esriExtensionState.esriESEnabled)));

                return isEnabled;
			}
		}

        public string HelpFile
		{
			get
			{
                // Null means no help file is given for this command.
                return null;
			}
		}

        public string Category
        {
            get
            {
                return Globals.JTX_COMMANDS_CATEGORY;
            }
        }

        #endregion
    }
}
