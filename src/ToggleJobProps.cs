/*
 * Provides an ArcMap command that shows or hides a dockable job information window identified by a
 * fixed UID. OnClick and Checked both fetch that window from the host's dockable window manager
 * the first time they run, then reuse the cached reference. Hiding only calls Show(false). Showing
 * first casts the window's UserData to JobPropsDockWin and calls Init, writes debug messages to
 * the Job Tracking database log between those steps, and then calls Show(true). Enabled requires
 * the Job Tracking extension to be enabled with a current job.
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
using ESRI.ArcGIS.JTXUI;

namespace ESRI.ArcGIS.JTXExt
{
	/// <summary>
	/// Summary description for ToggleJobProps.
	/// </summary>
	[Guid("008a9585-a9fd-46ec-bd1b-f7c719f37a3e")]
	[ClassInterface(ClassInterfaceType.None)]
    public class ToggleJobProps : ICommand
	{
		#region class member variables

        private IApplication m_pApp;
        private IJTXExtension m_pJTXExtension = null;

		private System.Drawing.Bitmap m_Bitmap;
        private IntPtr m_hBitmap;

        /// <summary>
        /// Cached dockable window; filled by whichever of OnClick or Checked runs first, then
        /// reused by both.
        /// </summary>
        private IDockableWindow m_pDockWin = null;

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

        public ToggleJobProps()
		{
			try
			{
				m_Bitmap = ESRI.ArcGIS.JTXExt.Properties.Resources.JobInformation16;
				if (m_Bitmap != null)
				{
					m_Bitmap.MakeTransparent(m_Bitmap.GetPixel(0, 0));
					m_hBitmap = m_Bitmap.GetHbitmap();
				}
			}
			catch (Exception ex)
			{
                MessageBox.Show("3_" + ex.Message);
			}
		}


        public void OnClick()
        {
            if (this.m_pDockWin == null)
            {
                // The host application object is cast to its dockable window manager to look the
                // window up by UID.
                IDockableWindowManager pDockWinMan = (IDockableWindowManager)this.m_pApp;
                UID pUID = new UIDClass();
                pUID.Value = "{df1322af-d5b3-4900-b8c4-16b50f4c1d17}";
                this.m_pDockWin = pDockWinMan.GetDockableWindow(pUID);
            }

            // Visible means the click hides the window; otherwise it is prepared and shown.
            if (this.m_pDockWin.IsVisible())
            {
                this.m_pDockWin.Show(false);
            }
            else
            {
                // Debug-level entries are written to the database log before the cast, before Init
                // and before Show, so the log shows how far the show path got.
                this.m_pJTXExtension.Database.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 1000, "Invisible 1");
                JobPropsDockWin jobPropsWin = (JobPropsDockWin)this.m_pDockWin.UserData;
                this.m_pJTXExtension.Database.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 1000, "Invisible 2");
                // Init runs on every show, before Show(true) makes the window visible.
                jobPropsWin.Init();
                this.m_pJTXExtension.Database.LogMessage((int)WorkflowMessageType.esriWorkflowMessageDebug, 1000, "Invisible 3");
                this.m_pDockWin.Show(true);
            }
        }

		#endregion

		#region ICommand Members

        public string Message
        {
            get
            {
                return ESRI.ArcGIS.JTXExt.Properties.Resources.JobInformationWindowMessage;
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

            m_pJTXExtension = (IJTXExtension)m_pApp.FindExtensionByName(
                ESRI.ArcGIS.JTXExt.Properties.Resources.ExtensionName);
        }

        public string Caption
        {
            get
            {
                return ESRI.ArcGIS.JTXExt.Properties.Resources.JobInformationWindowCaption;
            }
        }

        public string Tooltip
        {
            get
            {
                return ESRI.ArcGIS.JTXExt.Properties.Resources.JobInformationWindowCaption;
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
                return "ESRI.ArcGIS.JTXExt.ToggleJobProps";
            }
        }

		public bool Checked
		{
			get
			{
                // The host may query Checked before any click, so the same lookup is done here to
                // fill the cache.
                if (this.m_pDockWin == null)
                {
                    IDockableWindowManager pDockWinMan = (IDockableWindowManager)this.m_pApp;
                    UID pUID = new UIDClass();
                    pUID.Value = "{df1322af-d5b3-4900-b8c4-16b50f4c1d17}";
                    this.m_pDockWin = pDockWinMan.GetDockableWindow(pUID);
                }

                return m_pDockWin.IsVisible();
            }
		}

		public bool Enabled
		{
			get
			{
                IExtensionConfig pExtensionConfig = (IExtensionConfig)this.m_pJTXExtension;
                // Short-circuit evaluation reads State and Job only when the extension is
                // non-null; an enabled extension with no current job still gives false.
                bool isEnabled = ((this.m_pJTXExtension != null) &&
                    (pExtensionConfig.State == esriExtensionState.esriESEnabled
                      && this.m_pJTXExtension.Job != null));

                return isEnabled;
			}
		}

        public string HelpFile
		{
			get
			{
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
