/*
 * Provides an ArcMap command that saves the current job's history through TAMUtilities. OnCreate
 * keeps the host application and looks up two extensions: the Job Tracking extension by its
 * resource name, and the TAM extension through TAMUtilities. Enabled turns the button on only when
 * both extensions are enabled and the Job Tracking extension has a current job. OnClick asks a
 * Yes/No/Cancel question. Yes stores the history as an attachment, No stores it in the job
 * history, and Cancel does nothing. Any failure is reported in a message box rather than thrown to
 * the host.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Controls;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.DataSourcesRaster;

using ESRI.ArcGIS.GeoDatabaseExtensions;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;

namespace ESRI.ArcGIS.JTXExt
{
	/// <summary>
	/// Summary description for StoreTAHistory.
	/// </summary>
	[Guid("63273E8B-8F3A-4980-B82B-44C5D8AC40AE")]
	[ClassInterface(ClassInterfaceType.None)]
    public class StoreTAHistory : ICommand
	{
		#region class member variables

        /// <summary>
        /// Host application passed to OnCreate; used for the extension lookups and handed to each
        /// TAMUtilities call.
        /// </summary>
        private IApplication m_pApp;
        /// <summary>
        /// Kept as IExtension and cast to IJTXExtension or IExtensionConfig where needed; null
        /// until OnCreate assigns it.
        /// </summary>
        private IExtension m_pJtxExtension = null;
        /// <summary>
        /// TAM extension as returned by TAMUtilities; Enabled accepts it only if it implements
        /// IExtensionConfig and is enabled.
        /// </summary>
        private IExtension m_pTAMExtension = null;
		private System.Drawing.Bitmap m_Bitmap;
		/// <summary>
		/// GDI handle made from m_Bitmap; the Bitmap property returns it. It stays IntPtr.Zero if
		/// the resource image is null.
		/// </summary>
		private IntPtr m_hBitmap;

		#endregion

		public StoreTAHistory()
		{
			m_Bitmap = ESRI.ArcGIS.JTXExt.Properties.Resources.Store_TA_History;
			if (m_Bitmap != null)
			{
				// The colour of the top-left pixel becomes transparent before the handle is made,
				// so the icon's background colour is not drawn.
				m_Bitmap.MakeTransparent(m_Bitmap.GetPixel(0, 0));
				m_hBitmap = m_Bitmap.GetHbitmap();
			}
		}

		#region Overridden Class Methods

		/// <summary>
		/// Occurs when this command is created
		/// </summary>
		/// <param name="hook">Instance of the application</param>
		public void OnCreate(object hook)
		{
			// A failed cast or lookup is shown to the user instead of escaping to the host; fields
			// assigned before the failure keep their values.
			try
			{
                this.m_pApp = (IApplication)hook;

                this.m_pJtxExtension = this.m_pApp.FindExtensionByName(ESRI.ArcGIS.JTXExt.Properties.Resources.JobTracking);

                this.m_pTAMExtension = TAMUtilities.GetTAMExtension(this.m_pApp);
			}
			catch(Exception ex)
			{
                MessageBox.Show(ex.Message);
			}
		}

        /// <summary>
        /// Occurs when this command is clicked
        /// </summary>
        public void OnClick()
        {
            try
            {
                // Yes maps to storing as an attachment, No to storing in the job history, and
                // Cancel leaves without storing anything.
                DialogResult result = MessageBox.Show(ESRI.ArcGIS.JTXExt.Properties.Resources.TAMPromptStoreHistory,
                    ESRI.ArcGIS.JTXExt.Properties.Resources.TAMPromptStoreHistoryCaption,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                bool storeAsAttachment = false;
                if (result == DialogResult.Yes)
                {
                    storeAsAttachment = true;
                }
                else if (result == DialogResult.Cancel)
                {
                    return;
                }

                // Enabled requires a non-null job, so the button can only be clicked while a job
                // is current.
                IJTXJob pJob = ((IJTXExtension)this.m_pJtxExtension).Job;

                IJTXDatabase pJtxDatabase = ((IJTXExtension)this.m_pJtxExtension).Database;
                IJTXConfiguration pConfiguration = pJtxDatabase.ConfigurationManager;
                if (storeAsAttachment)
                {
                    // Only after this call returns without throwing is the success message shown;
                    // an exception skips it and goes to the catch below.
                    TAMUtilities.StoreAsAttachment(this.m_pApp, pJob, pConfiguration);
                    MessageBox.Show(ESRI.ArcGIS.JTXExt.Properties.Resources.TAMStoreHistoryAttachmentSuccessful);
                }
                else
                {
                    TAMUtilities.StoreInJobHistory(this.m_pApp, pJob, pConfiguration);
                    MessageBox.Show(ESRI.ArcGIS.JTXExt.Properties.Resources.TAMStoreHistorySuccessful);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the casts, the configuration lookup or either store path all end
                // here, with the exception text inserted into the resource format string.
                MessageBox.Show(string.Format(ESRI.ArcGIS.JTXExt.Properties.Resources.ErrorAttachingHistory, ex.Message));
            }
        }

        #endregion

		#region ICommand Members

        public int Bitmap
        {
            get
            {
                // Returns 0 when no bitmap was loaded, because the handle keeps its default of
                // IntPtr.Zero.
                return m_hBitmap.ToInt32();
            }
        }

        public string Caption
        {
            get
            {
                return ESRI.ArcGIS.JTXExt.Properties.Resources.TAMStoreHistoryCaption;
            }
        }

        public string Category
        {
            get
            {
                return Globals.JTX_COMMANDS_CATEGORY;
            }
        }

        public bool Checked
        {
            get
            {
                return false;
            }
        }

        public bool Enabled
        {
            get
            {
                IExtensionConfig pExtensionConfig = (IExtensionConfig)this.m_pJtxExtension;
                IExtensionConfig pTAMExconfig = this.m_pTAMExtension as IExtensionConfig;
                IJTXExtension pJobExtension = this.m_pJtxExtension as IJTXExtension;
                // Short-circuit order matters: State and Job are read only after the null check on
                // the Job Tracking extension. Example: Job Tracking is enabled and a job is open,
                // but the TAM extension is null; the `as` cast then yields null and the result is
                // false.
                bool isEnabled = (this.m_pJtxExtension != null) &&
                    ((pExtensionConfig.State == esriExtensionState.esriESEnabled) && (pJobExtension.Job != null)
                        && (pTAMExconfig != null && pTAMExconfig.State == esriExtensionState.esriESEnabled));

                return isEnabled;
            }
        }

        public int HelpContextID
        {
            get
            {
                return 0;
            }
        }

        public string HelpFile
        {
            get
            {
                return string.Empty;
            }
        }

        public string Message
        {
            get
            {
                return ESRI.ArcGIS.JTXExt.Properties.Resources.TAMStoreHistoryMessage;
            }
        }

        public string Name
        {
            get
            {
                return "ESRI.ArcGIS.JTXExt.StoreTAHistory";
            }
        }

        public string Tooltip
        {
            get
            {
                return ESRI.ArcGIS.JTXExt.Properties.Resources.TAMStoreHistoryCaption;
            }
        }

		#endregion

		#region COM Registration Function(s)
		/// <summary>
		/// Registers the command class under the MxCommands category so the host can list it; Unreg
		/// removes that entry.
		/// </summary>
		[ComRegisterFunction()]
		static void Reg( string regKey )
		{
            MxCommands.Register (regKey);
		}

		[ComUnregisterFunction()]
		static void Unreg( string regKey )
		{
            MxCommands.Unregister(regKey);
		}
		#endregion
	}
}
