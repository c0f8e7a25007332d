/*
 * Adds a command that asks the user for a job ID and then switches the JTX extension to that job.
 * OnCreate finds the extension in the hosting application. OnClick assigns the entered ID, then
 * enables the extension, shows its toolbar, changes layer versions and zooms to the area of
 * interest.
 */
using System;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.ADF.CATIDs;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTXExt
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("046FB60C-7175-4a47-A8D2-12ACC4F9A27C")]
    public class SetJobID : ICommand
    {
        private IApplication m_pApp;
        private IExtension m_pJtxExt;
        public SetJobID()
        {
        }

        #region Component Category Registration

        /// <summary>
        /// When the class is registered for COM, this adds it to the ArcMap commands component
        /// category so the application can list it; Unreg removes it again.
        /// </summary>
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

        #endregion Component Category Registration

        #region Overriden Class Methods
        ///<summary>Occurs when this command is clicked.</summary>
        public void OnClick()
        {
          using (frmSetJobId theForm = new frmSetJobId())
          {
            // Any result other than OK returns before anything changes, so cancelling keeps the
            // extension's job ID and state. The calls after the using block run only after a job
            // ID was assigned and the form disposed.
            if (theForm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
              return;
            ((IJTXExtension)m_pJtxExt).JobID = theForm.JobID;
          }

          ((IExtensionConfig)m_pJtxExt).State = esriExtensionState.esriESEnabled;
          ((IJTXExtension)m_pJtxExt).SetJTXToolbarVisible(true);
          ((IJTXExtension)m_pJtxExt).ChangeLayerVersions();
          ((IJTXExtension)m_pJtxExt).ZoomToAOI();
        }

        public string Message
        {
            get
            {
                return JTXExt.Properties.Resources.SetJobID;
            }
        }

        public int Bitmap
        {
            get
            {
                // Zero gives the command no image.
                return 0;
            }
        }

        #endregion

        #region ICommand Members

        public void OnCreate(object hook)
        {
            m_pApp = (IApplication)hook;
            m_pJtxExt = m_pApp.FindExtensionByName(JTXExt.Properties.Resources.ExtensionName);
        }

        public string Caption
        {
            get
            {
              return JTXExt.Properties.Resources.SetJobID;
            }
        }

        public string Tooltip
        {
            get
            {
              return JTXExt.Properties.Resources.SetJobID;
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
                // Fixed identifier the framework uses for this command.
                return "ESRI.ArcGIS.JTXExt.SetJobID";
            }
        }

        public bool Checked
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The command can be clicked only while the extension found in OnCreate is in the enabled
        /// state.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return ((IExtensionConfig)m_pJtxExt).State == esriExtensionState.esriESEnabled;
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
                return ESRI.ArcGIS.JTXExt.Globals.JTX_COMMANDS_CATEGORY;
            }
        }
        #endregion
    }
}
