/*
 * Context menu command that disconnects the job tracking database selected in the catalog.
 * OnCreate stores the catalog and looks up the job tracking extension. Enabled allows the command
 * only for a connected database node while that extension is enabled, and OnClick then casts the
 * selection and calls its Disconnect. OnClick does no type check of its own, so it relies on
 * Enabled having been checked first.
 */
namespace ESRI.ArcGIS.JTXExt
{
    using System;
    using System.Runtime.InteropServices;

    using ESRI.ArcGIS.Catalog;
    using ESRI.ArcGIS.CatalogUI;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.JTX;
    using ESRI.ArcGIS.SystemUI;

    using JTXExt.Properties;

    /// <summary>
    /// The GxDisconnectJTXDatabaseMenuItem provides a handler for the context 
    /// menu that is only activated when the specific folder is clicked on
    /// (right-clicked).  The context menu is passed in a reference to the 
    /// selected folder and this command can be cast down to 
    /// it's appropriate type.
    /// </summary>
    [
    Guid("F23FE3E6-7AD8-4f86-BBE1-E5BC16B5A240")
    ]
    public class GxDisconnectJTXDatabaseMenuItem : ICommand
    {
        public GxDisconnectJTXDatabaseMenuItem() { }

        public void OnClick()
        {
            IGxObject pGxObject = m_pGxCatalog.SelectedObject;
            // Throws InvalidCastException if reached with another object selected; Enabled returns
            // false for any other type.
            GxJTXDatabase pDB = (GxJTXDatabase)pGxObject;
            pDB.Disconnect();
        }

        private IGxCatalog m_pGxCatalog;
        private IExtensionConfig m_extConfig;
        
        public string Message
        {
            get { return Resources.Disconnect; }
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
                m_pGxCatalog = pGxApp.Catalog;
                IApplication pApp = pGxApp as IApplication;
                // The extension is looked up once here, but its State is read afresh on every
                // Enabled call, so enabling the extension later is noticed.
                m_extConfig = pApp.FindExtensionByName(Resources.JobTracking) as IExtensionConfig;
            }
        }
        
        public string Caption
        {
            get { return Resources.Disconnect; }
        }
        
        public string Tooltip
        {
            get { return Resources.Disconnect; }
        }
        
        public int HelpContextID
        {
            get { return 0; }
        }
        
        public string Name
        {
            get { return "ESRI.ArcGIS.JTXExt.GxDisconnectJTXDatabaseMenuItem"; }
        }
        
        public bool Checked
        {
            get { return false; }
        }
        
        public bool Enabled
        {
            get
            {
                IGxObject pGxObject = m_pGxCatalog.SelectedObject;
                GxJTXDatabase pDB = pGxObject as GxJTXDatabase;

                // The as cast yields null for any other selection, and the conditions
                // short-circuit left to right. Connected is therefore read only on a database
                // node, and all four must hold: a database node, connected, the extension found,
                // and enabled.
                return pDB != null && pDB.Connected && m_extConfig != null && m_extConfig.State == esriExtensionState.esriESEnabled;
            }
        }
        
        public string HelpFile
        {
            get { return null; }
        }

        public string Category
        {
            get { return Globals.JTX_COMMANDS_CATEGORY; }
        }
    }
}
