/*
 * Shows or hides the workflow dockable window when the command is clicked, and reports the
 * window's visibility as its checked state. OnCreate keeps the application and the job extension,
 * and later calls depend on them. GetDockWin looks the window up through the application's
 * dockable window manager by the window class's GUID on first use, then reuses it for OnClick and
 * Checked. Enabled requires an enabled extension with a current job. The constructor prepares the
 * image handle that Bitmap returns.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;

using ESRI.ArcGIS.JTX;

namespace ESRI.ArcGIS.JTXExt
{
    /// <summary>
    /// Shows and hides the job workflow dockable window.
    /// </summary>
    [Guid("0de02fa8-7820-4ee6-a04b-4ba9fa9977db")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ToggleWorkflow : ICommand
    {
        #region class member variables

        private IApplication m_pApp;
        private IJTXExtension m_pJTXExtension = null;

        private System.Drawing.Bitmap m_Bitmap;
        private IntPtr m_hBitmap;

        /// <summary>
        /// Filled the first time GetDockWin runs, then reused for every later toggle and Checked
        /// query.
        /// </summary>
        private IDockableWindow m_pDockWin = null;

        #endregion

        #region COM Registration Function(s)
        /// <summary>
        /// Registers the command under the map application's command category; Unreg undoes this.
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
        #endregion

        #region Overridden Class Methods

        public ToggleWorkflow()
        {
            try
            {
                m_Bitmap = ESRI.ArcGIS.JTXExt.Properties.Resources.workflow;
                if (m_Bitmap != null)
                {
                    // The colour of the top-left pixel becomes transparent throughout the icon.
                    m_Bitmap.MakeTransparent(m_Bitmap.GetPixel(0, 0));
                    m_hBitmap = m_Bitmap.GetHbitmap();
                }
            }
            catch
            {
                // Without its image the command is still created, with a zero image handle.
            }
        }

        public void OnClick()
        {
            IDockableWindow dockWin = GetDockWin();
            // Reverses the current state: a visible window is hidden and a hidden one is shown.
            dockWin.Show(!dockWin.IsVisible());
        }

        /// <summary>
        /// The workflow window is found by its class GUID, which its registration records.
        /// </summary>
        private IDockableWindow GetDockWin()
        {
            // The lookup needs the application that OnCreate keeps, so it cannot run before
            // OnCreate.
            if (this.m_pDockWin == null)
            {
                IDockableWindowManager pDockWinMan = (IDockableWindowManager)this.m_pApp;
                UID pUID = new UIDClass();
                // The "B" format writes the GUID in braces, as
                // {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}, which is the form this lookup is given.
                pUID.Value = typeof(DockableWindows.WorkflowWindow).GUID.ToString("B");
                this.m_pDockWin = pDockWinMan.GetDockableWindow(pUID);
            }
            return this.m_pDockWin;
        }

        #endregion

        #region ICommand Members

        public string Message
        {
            get { return ESRI.ArcGIS.JTXExt.Properties.Resources.JobWorkflowMessage; }
        }

        public int Bitmap
        {
            // Returns zero when the constructor could not load the image.
            get { return m_hBitmap.ToInt32(); }
        }

        public void OnCreate(object hook)
        {
            m_pApp = (IApplication)hook;

            m_pJTXExtension = (IJTXExtension)m_pApp.FindExtensionByName(
                ESRI.ArcGIS.JTXExt.Properties.Resources.ExtensionName);
        }

        public string Caption
        {
            get { return ESRI.ArcGIS.JTXExt.Properties.Resources.JobWorkflowCaption; }
        }

        public string Tooltip
        {
            get { return ESRI.ArcGIS.JTXExt.Properties.Resources.JobWorkflowCaption; }
        }

        public int HelpContextID
        {
            get { return 0; }
        }

        public string Name
        {
            get { return "ESRI.ArcGIS.JTXExt.ToggleWorkflow"; }
        }

        public bool Checked
        {
            // Reports whether the window is visible, so the button looks pressed while the window
            // is shown; this also triggers the first lookup if none has happened.
            get { return GetDockWin().IsVisible(); }
        }

        public bool Enabled
        {
            get
            {
                // Like the job information toggle, needs a current job as well as an enabled
                // extension.
                return (this.m_pJTXExtension != null) &&
                    ((IExtensionConfig)this.m_pJTXExtension).State == esriExtensionState.esriESEnabled &&
                    this.m_pJTXExtension.Job != null;
            }
        }

        public string HelpFile
        {
            get { return null; }
        }

        public string Category
        {
            // Shares one category with the extension's other commands.
            get { return Globals.JTX_COMMANDS_CATEGORY; }
        }
        #endregion
    }
}
