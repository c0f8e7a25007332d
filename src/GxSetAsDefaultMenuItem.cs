/*
 * Catalog command that makes the selected job database connection the active one in the connection
 * manager. OnCreate stores the catalog and looks up the extension that Enabled checks. Checked
 * marks the item when the selected node is already active. OnClick refuses to switch while either
 * of the named processes is running; otherwise it sets the active database and refreshes the
 * parent node.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXExt.Properties;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.JTXExt
{
    [Guid("7fffae2e-c1c3-4470-9f2e-93bc42948890")]
    public class GxSetAsDefaultMenuItem : ESRI.ArcGIS.SystemUI.ICommand
    {
        IJTXDatabaseConnectionManager m_pDBConnMan;
        IGxCatalog m_pGxCatalog;
        IExtensionConfig m_extConfig;
        
        #region GxSetAsDefaultMenuItem
        public GxSetAsDefaultMenuItem()
        {
            // One connection manager per command, shared by OnClick and Checked.
            m_pDBConnMan = new JTXDatabaseConnectionManagerClass();            
        }
        #endregion

        #region Members of ICommand

        public void OnClick()
        {
            Process[] jtxProcesses = Process.GetProcessesByName("JTX");
            Process[] jtxConfigProcesses = Process.GetProcessesByName("JTXConfigManager");

            // A running instance of either named process blocks the switch, and the user gets a
            // warning instead.
            if (jtxProcesses.Length != 0 || jtxConfigProcesses.Length != 0)
            {
                MessageBox.Show(Resources.CannotChangeDB, Resources.SetAsDefault, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;            
            }


            IGxObject pGxObject = m_pGxCatalog.SelectedObject;
            // The direct cast throws if the selected node is not a database connection node, so
            // the command needs such a node selected.
            GxJTXDatabase pGxDBConn = (GxJTXDatabase)pGxObject;

            m_pDBConnMan.SetActiveDatabase(pGxDBConn.DatabaseAlias);

            // We need to refresh the parent DBServer to reflect the switch to a new default
            m_pGxCatalog.ObjectRefreshed(pGxObject.Parent);
        }

        public string Message
        {
            get { return Resources.SetAsDefault; }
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
                // Without a catalog application hook, m_pGxCatalog stays null and OnClick and
                // Checked cannot read the selection.
                m_pGxCatalog = pGxApp.Catalog;
                
                // FindExtensionByName may return null, or a non-IExtensionConfig. Either leaves
                // m_extConfig null and Enabled then returns false.
                IApplication pApp = pGxApp as IApplication;
                // Default is off - enabled when Job Tracking is loaded
               m_extConfig = pApp.FindExtensionByName(ESRI.ArcGIS.JTXExt.Properties.Resources.JobTracking) as IExtensionConfig; 
            }
        }

        public string Caption
        {
            get { return Resources.SetAsDefault; }
        }

        public string Tooltip
        {
            get { return Resources.SetAsDefault; }
        }

        public int HelpContextID
        {
            get { return 0; }
        }

        public string Name
        {
            get { return "ESRI.ArcGIS.JTXExt.GxSetAsDefaultMenuItem"; }
        }

        public bool Checked
        {
            get
            {
                IGxObject pGxObject = m_pGxCatalog.SelectedObject;
                GxJTXDatabase pGxDBConn = pGxObject as GxJTXDatabase;

                // The comparison ignores case, so an alias of "Prod" matches an active name of
                // "PROD". With any other kind of node selected, the item is unchecked.
                return pGxDBConn != null && m_pDBConnMan.ActiveDatabaseName.Equals(pGxDBConn.DatabaseAlias, StringComparison.OrdinalIgnoreCase);
            }
        }

        public bool Enabled
        {
            // Enabled only when OnCreate found the extension and it is currently in the enabled
            // state.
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
