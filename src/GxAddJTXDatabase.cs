/*
 * Catalog node that acts as a wizard for adding a job tracking database connection rather than
 * standing for a dataset. The catalog attaches it to a parent, reads its names and icon handles,
 * and calls Invoke when it is activated. Invoke checks the job tracking extension and runs the
 * connection form. It may make the new connection active, and it refreshes the parent so the new
 * connection appears. The node reports itself as not valid and has no internal name, menus or
 * category.
 */
namespace ESRI.ArcGIS.JTXExt
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using ESRI.ArcGIS.Catalog;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.JTX;
    using ESRI.ArcGIS.JTXUI;
    using ESRI.ArcGIS.JTXUI.Forms;

    using JTXExt.Properties;

    /// <summary>
    /// The GxAddJTXDatabase class allows for a JTX Database 
    /// connection to be setup within the ArcCatalog explorer.  The only
    /// time this will show up is when it is attached to a GxJTXFolder as a
    /// child object.  It shows up as the first node beneath such a folder.
    /// </summary>
    [
    Guid("CD82964C-F20B-4dd1-A160-4536249664AB")
    ]
    public class GxAddJTXDatabase : IGxObject, IGxObjectUI, IGxObjectWizard, IGxBasicObject, IGxObjectSortAlwaysOnTop
    {
        public GxAddJTXDatabase()
        {
            m_pSmallBitmap = Resources.Icons_AddConnectionSmall;
            m_pLargeBitmap = Resources.Icons_AddConnectionLarge;

            // Each bitmap is converted once to a GDI bitmap handle, which the image properties
            // hand to the catalog as an integer. A missing resource leaves its handle at
            // IntPtr.Zero.
            if (m_pSmallBitmap != null)
                m_lSmallBitmap = m_pSmallBitmap.GetHbitmap();

            if (m_pLargeBitmap != null)
                m_lLargeBitmap = m_pLargeBitmap.GetHbitmap();
        }

        #region Private Variables

        private IGxObject m_pGxParent;
        private IGxCatalog m_pGxCatalog;
        private Bitmap m_pSmallBitmap;
        private IntPtr m_lSmallBitmap;
        private Bitmap m_pLargeBitmap;
        private IntPtr m_lLargeBitmap;

        #endregion

        #region "IGxObject Impl."

        public void Attach(IGxObject Parent, IGxCatalog pCatalog)
        {
            m_pGxParent = Parent;
            m_pGxCatalog = pCatalog;
        }

        public void Detach()
        {
            m_pGxParent = null;
            m_pGxCatalog = null;
        }

        public IName InternalObjectName
        {
            get { return null; }
        }
        
        public bool IsValid
        {
            get { return false; }
        }

        public string FullName
        {
            // Needs Attach to have run, because with no parent this throws NullReferenceException.
            // The result is the parent's full name, a backslash and the resource caption.
            get { return this.m_pGxParent.FullName + @"\" + Resources.AddJTXDB; }
        }
        
        public string BaseName
        {
            get { return Resources.AddJTXDB; }
        }
        
        public string Name
        {
            get { return Resources.AddJTXDB; }
        }
        
        public UID ClassID
        {
            get
            {
                UID clsid = new UIDClass();
                // The "B" format gives the class GUID in braces, for example
                // {cd82964c-f20b-4dd1-a160-4536249664ab}.
                clsid.Value = this.GetType().GUID.ToString("B");
                return clsid;
            }
        }
        
        public void Refresh()
        {
        }
      
        public IGxObject Parent
        {
            get { return this.m_pGxParent; }
        }
        public string Category
        {
            get { return ""; }
        }

        #endregion

        #region IGxObjectUI Impl.

        public UID NewMenu
        {
            get { return null; }
        }
        
        public int SmallImage
        {
            get { return m_lSmallBitmap.ToInt32(); }
        }
        
        public int LargeSelectedImage
        {
            get { return m_lLargeBitmap.ToInt32(); }
        }
        
        public int SmallSelectedImage
        {
            get { return m_lSmallBitmap.ToInt32(); }
        }
        
        public UID ContextMenu
        {
            get { return null; }
        }

        public int LargeImage
        {
            get { return m_lLargeBitmap.ToInt32(); }
        }

        #endregion

        #region IGxObjectWizard Impl.

        public void Invoke(int hParentWnd)
        {
            // A zero window handle ends the call without showing anything.
            if (hParentWnd == 0)
                return;

            // We want to invoke the Add Connection wizard and save the
            // connection in the Catalog Tree.
            IApplication pApp = new AppRefClass() as IApplication;

            IExtensionConfig pExtConfig = null;
            if (pApp != null)
                pExtConfig = pApp.FindExtensionByName(Resources.JobTracking) as IExtensionConfig;

            // Two outcomes stop here with a warning: the extension cannot be found, or it is found
            // but not enabled. The connection form opens only when it is enabled.
            if (pExtConfig != null)
            {
                if (pExtConfig.State != esriExtensionState.esriESEnabled)
                {
                    MessageBox.Show(Resources.ExtensionNotEnabled, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            else
            {
                MessageBox.Show(Resources.ExtensionNotLoad, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            frmJTXConnection pForm = new frmJTXConnection();

            IJTXDatabaseConnection pConn;
            IPropertySet pPropSet;
            if (pForm.AddDatabase(out pConn, out pPropSet) == true)
            {
                IJTXDatabaseConnectionManager pDBConnMgr = new JTXDatabaseConnectionManagerClass();
                // The new alias becomes active when no database is active yet or when it is the
                // only connection. For example, the first connection ever added leaves
                // DatabaseNames with one entry and is made active, while a third connection leaves
                // the current choice alone.
                if (pDBConnMgr.ActiveDatabaseName == "" || pDBConnMgr.DatabaseNames.Length == 1)
                    pDBConnMgr.SetActiveDatabase(pConn.Alias);

                // Refreshed to get the new connection to display...
                m_pGxParent.Refresh();
                // The parent is refreshed first so its children include the new connection before
                // the catalog is notified.
                m_pGxCatalog.ObjectRefreshed(m_pGxParent);
            }
        }

        #endregion IGxObjectWizard Impl.

        #region IGxObjectSortAlwaysOnTop Impl.

        public bool SortEnabled
        {
            get { return false; }
            // The setter ignores the value, so sorting always stays reported as off.
            set
            {
            }
        }

        #endregion
    }
}
