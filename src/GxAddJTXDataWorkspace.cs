/*
 * ArcCatalog command that adds a data workspace under the selected data workspace folder. OnCreate
 * keeps the catalog from an IGxApplication hook. OnClick reads the folder's database connection
 * and runs the workspace dialog. On success it wraps the new configuration in a catalog node,
 * attaches it to the folder and tells the catalog. OnClick depends on OnCreate having stored the
 * catalog; otherwise reading the selection fails.
 */
namespace ESRI.ArcGIS.JTXExt
{
    using System;
    using System.Runtime.InteropServices;

    using ESRI.ArcGIS.Catalog;
    using ESRI.ArcGIS.CatalogUI;
    using ESRI.ArcGIS.JTX;
    using ESRI.ArcGIS.JTXUI.Forms;
    using ESRI.ArcGIS.SystemUI;

    using JTXExt.Properties;

    /// <summary>
    /// The GxAddJTXDataWorkspace provides the mechanism for setting up the
    /// connection to a JTX managed data workspace.  It simply starts up the 
    /// JTX UI Add Data Workspace wizard.  
    /// </summary>
    [
    Guid("25FC707F-B1E2-4609-BCC2-F512B7BEAEDC")
    ]
    public class GxAddJTXDataWorkspace : ICommand
    {
        public GxAddJTXDataWorkspace() { }

        private IGxCatalog m_pGxCatalog;

        #region ICommand Implementation

        public void OnClick()
        {
            // This command is only active only on instances of GxJTXDataWorkspaceFolder.  
            // Get a reference to this instance from the catalog.
            IGxObject pFolder = m_pGxCatalog.SelectedObject;
            // The cast throws InvalidCastException if the selected object is of any other type.
            GxJTXDataWorkspaceFolder pDataWorkspaceFolder = (GxJTXDataWorkspaceFolder)pFolder;

            var pForm = new WorkspaceProperties();
            IJTXWorkspaceConfiguration pWSConfig;
            // When AddWorkspace returns false, nothing is added and the catalog is not notified.
            if (pForm.AddWorkspace(pDataWorkspaceFolder.m_pDBConn, out pWSConfig))
            {
                var pDataWorkspace = new GxJTXDataWorkspace(pDataWorkspaceFolder.m_pDBConn, pWSConfig);
                pDataWorkspaceFolder.AddChild(pDataWorkspace);

                // The folder refresh and the catalog notification run only on success, after the
                // new child has been attached.
                pDataWorkspaceFolder.Refresh();

                m_pGxCatalog.ObjectAdded(pDataWorkspace);
            }
        }
        
        public string Message
        {
            get { return Resources.AddDataWorkspace; }
        }
        
        public int Bitmap
        {
            get { return 0; }
        }
        
        public void OnCreate(object hook)
        {
            if (hook is IGxApplication)
            {
                var pGxApp = (IGxApplication)hook;
                m_pGxCatalog = pGxApp.Catalog;
            }
        }
        
        public string Caption
        {
            get { return Resources.AddDataWorkspace; }
        }
        
        public string Tooltip
        {
            get { return Resources.AddDataWorkspace; }
        }
        
        public int HelpContextID
        {
            get { return 0; }
        }
        
        public string Name
        {
            get { return "ESRI.ArcGIS.JTXExt.GxAddJTXDataWorkspace"; }
        }
        
        public bool Checked
        {
            get { return false; }
        }
        
        /// <summary>
        /// Always true, so the command is clickable whatever is selected; the cast in OnClick is
        /// the only type check.
        /// </summary>
        public bool Enabled
        {
            get { return true; }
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
