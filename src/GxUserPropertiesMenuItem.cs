/*
 * Catalog command that opens a properties dialog on the system workspace of the selected job
 * database connection. OnCreate stores the catalog and the extension lookup, and Enabled depends
 * on that extension being enabled. OnClick needs a database connection node selected and shows
 * failures from the dialog in a message box.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXExt.Properties;
using ESRI.ArcGIS.JTXUI.Forms;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.JTXExt
{
    [Guid("ce102dd6-58f2-40ab-9958-fd354814b52b")]
    public class GxUserPropertiesMenuItem : ESRI.ArcGIS.SystemUI.ICommand
    {
        IGxCatalog m_pGxCatalog;
        IExtensionConfig m_extConfig;

        #region GxUserPropertiesMenuItem
        /// <summary>
        /// Nothing is set up here: the catalog and extension come from OnCreate, which must run
        /// before OnClick or Enabled.
        /// </summary>
        public GxUserPropertiesMenuItem()
        {
                     
        }
        #endregion

        #region Members of ICommand

        public void OnClick()
        {
            IGxObject pGxObject = m_pGxCatalog.SelectedObject;
            // This cast sits outside the try, so a wrong node type throws instead of reaching the
            // message box.
            GxJTXDatabase pGxDBConn = (GxJTXDatabase)pGxObject;
            WorkspaceProperties dlg = new WorkspaceProperties();
            
            try
            {
                IJTXWorkspaceConfiguration pWSConfig = pGxDBConn.DatabaseConnection.JTXSystemWorkspace;
                // The system workspace is passed by ref, so the dialog may replace the reference
                // held in pWSConfig. Errors while reading or showing it are shown as a message
                // box rather than thrown.
                dlg.ViewWorkspace(pGxDBConn.DatabaseConnection, ref pWSConfig, true, false, Resources.JTXSystemWorkspace);
            }

            catch (Exception exc)
            {
                // Only the message is shown; the exception type and stack trace are dropped.
                MessageBox.Show(exc.Message);
            }

        }

        public string Message
        {
            get { return Resources.UserProperties; }
        }

        public int Bitmap
        {
            get { return 0; }
        }

        public void OnCreate(object hook)
        {
            if (hook is IGxApplication)
            {
                IGxApplication pGxApp = (IGxApplication)hook;
                // Without a catalog application hook, the catalog reference stays null and OnClick
                // cannot read the selection.
                m_pGxCatalog = pGxApp.Catalog;

                // If the extension is not found, m_extConfig stays null and Enabled is false.
                IApplication pApp = pGxApp as IApplication;
                // Default is off - enabled when Job Tracking is loaded
                m_extConfig = pApp.FindExtensionByName(ESRI.ArcGIS.JTXExt.Properties.Resources.JobTracking) as IExtensionConfig; 
            }
        }

        public string Caption
        {
            get { return Resources.UserProperties; }
        }

        public string Tooltip
        {
            get { return Resources.UserProperties; }
        }

        public int HelpContextID
        {
            get { return 0; }
        }

        public string Name
        {
            get { return "ESRI.ArcGIS.JTXExt.GxUserPropertiesMenuItem"; }
        }

        public bool Checked
        {
            // Never checked, so the item works as a plain action.
            get { return false; }
        }

        public bool Enabled
        {
            // True only when the extension was found and its state is enabled, the same rule the
            // set-as-default command uses.
            get { return (m_extConfig != null && m_extConfig.State == esriExtensionState.esriESEnabled); }
        }

        public string HelpFile
        {
            get { return null; }
        }

        public string Category
        {
            get { return Globals.JTX_COMMANDS_CATEGORY; }
        }
        #endregion
    }
}
