/*
 * Zooms the map to the current job's area of interest when the command is clicked. OnCreate keeps
 * the application and finds the job extension by its resource name, and OnClick hands the work to
 * that extension's ZoomToAOI. Enabled requires an enabled extension with a current job, so the
 * click only happens when both are present. Registration places the command in the map
 * application's command category. The constructor prepares the image handle that Bitmap returns.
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
    /// Zooms the map to the current job's area of interest through the extension.
    /// </summary>
    [Guid("ef7311a3-5245-489a-a504-30d373bdd9b3")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ZoomToAOI : ICommand
    {
        #region class member variables

        private IApplication m_pApp;
        private IJTXExtension m_pJTXExtension = null;

        private System.Drawing.Bitmap m_Bitmap;
        private IntPtr m_hBitmap;

        #endregion

        #region COM Registration Function(s)
        /// <summary>
        /// Registers the command with the map application's command category; Unreg undoes this.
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

        /// <summary>
        /// Loads the icon, makes its background transparent and keeps a GDI handle; any failure
        /// leaves the handle at zero.
        /// </summary>
        public ZoomToAOI()
        {
            try
            {
                m_Bitmap = ESRI.ArcGIS.JTXExt.Properties.Resources.ZoomToAOI16;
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
            // A job without an area of interest leaves the map where it is.
            this.m_pJTXExtension.ZoomToAOI();
        }

        #endregion

        #region ICommand Members

        public string Message
        {
            get { return ESRI.ArcGIS.JTXExt.Properties.Resources.ZoomToAOIMessage; }
        }

        public int Bitmap
        {
            // Returns zero when the constructor could not load the image.
            get { return m_hBitmap.ToInt32(); }
        }

        public void OnCreate(object hook)
        {
            // The hook is the application that is kept for the extension lookup.
            m_pApp = (IApplication)hook;

            // If the lookup returns null, Enabled keeps the command disabled, so OnClick is not
            // reached.
            m_pJTXExtension = (IJTXExtension)m_pApp.FindExtensionByName(
                ESRI.ArcGIS.JTXExt.Properties.Resources.ExtensionName);
        }

        public string Caption
        {
            get { return ESRI.ArcGIS.JTXExt.Properties.Resources.ZoomToAOICaption; }
        }

        public string Tooltip
        {
            get { return ESRI.ArcGIS.JTXExt.Properties.Resources.ZoomToAOICaption; }
        }

        public int HelpContextID
        {
            get { return 0; }
        }

        public string Name
        {
            get { return "ESRI.ArcGIS.JTXExt.ZoomToAOI"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get
            {
                // Needs a current job as well as an enabled extension.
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
