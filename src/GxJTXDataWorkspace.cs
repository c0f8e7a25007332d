/*
 * Presents one data workspace configuration of a JTX database connection as an item in the ArcGIS
 * catalog tree, with its own icons, a shortcut menu, and delete, rename and properties actions.
 * The catalog calls Attach first to hand it a parent and the catalog, and FullName, Delete and the
 * refresh notifications rely on those references. The connection and configuration given to the
 * constructor are kept for the object's life. Names are read from the configuration, and Delete
 * removes the matching entry from the connection's list of data workspaces.
 */
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;


namespace ESRI.ArcGIS.JTXExt
{
    class GxJTXDataWorkspace: IGxObject, IGxObjectUI, IGxObjectEdit
    {
        #region Private Members
        /// <summary>
        /// Set by Attach and null until then, so FullName and Delete need Attach to have run first.
        /// </summary>
        private IGxObject m_pGxParent = null;
        private IGxCatalog m_pGxCatalog = null;
        private IGxObjectArray m_pGxArray = null;
        private ESRI.ArcGIS.JTX.IJTXWorkspaceConfiguration m_pWSConfig = null;
        private ESRI.ArcGIS.JTX.IJTXDatabaseConnection m_pDBConn = null;
        private System.Drawing.Bitmap m_BitmapLarge = null;
        /// <summary>
        /// GDI handle made from the large bitmap, returned by LargeImage and LargeSelectedImage; it
        /// stays IntPtr.Zero when the resource is null or loading fails.
        /// </summary>
        private System.IntPtr m_hBitmapLarge = System.IntPtr.Zero;
        private System.Drawing.Bitmap m_BitmapSmall = null;
        private System.IntPtr m_hBitmapSmall = System.IntPtr.Zero;
        #endregion

        #region Constructors
        public GxJTXDataWorkspace(ESRI.ArcGIS.JTX.IJTXDatabaseConnection pDBConn, ESRI.ArcGIS.JTX.IJTXWorkspaceConfiguration pWSConfig)
        {
            // Set images.
            try
            {
                // Any failure in this block is swallowed, leaving the image handles at zero; the
                // configuration and connection are still stored below.
                m_BitmapLarge = Properties.Resources.DataWorkspaceLarge;
                if (m_BitmapLarge != null)
                {
                    // The colour of pixel (1,1) is treated as background and made transparent
                    // before the handle is created, so the handle carries the transparency.
                    m_BitmapLarge.MakeTransparent(m_BitmapLarge.GetPixel(1, 1));
                    m_hBitmapLarge = m_BitmapLarge.GetHbitmap();
                }

                m_BitmapSmall = Properties.Resources.DataWorkspaceSmall;
                if (m_BitmapSmall != null)
                {
                    m_BitmapSmall.MakeTransparent(m_BitmapSmall.GetPixel(1, 1));
                    m_hBitmapSmall = m_BitmapSmall.GetHbitmap();
                }
            }
            catch { }

            m_pWSConfig = pWSConfig;
            m_pDBConn = pDBConn;
        }
        #endregion

        #region Properties
        internal ESRI.ArcGIS.JTX.IJTXWorkspaceConfiguration DataWorkspaceConfiguration
        {
            get { return m_pWSConfig; }
        }
        #endregion

        #region IGxObject Members
        public void Attach(IGxObject Parent, IGxCatalog pCatalog)
        {
            m_pGxParent = Parent;
			m_pGxCatalog = pCatalog;
        }

        public string BaseName
        {
            get { return m_pWSConfig.Name; }
        }

        public string Category
        {
            get { return Properties.Resources.JTXDataWorkspace; }
        }

        public ESRI.ArcGIS.esriSystem.UID ClassID
        {
            get 
            { 
                ESRI.ArcGIS.esriSystem.UID pUID = new ESRI.ArcGIS.esriSystem.UIDClass();
                // The type's GUID formatted with "B", that is, in braced registry form.
                pUID.Value = this.GetType().GUID.ToString("B");

                return pUID;
            }
        }

        public void Detach()
        {
            throw new Exception(Properties.Resources.MethodNotImplemented);
        }

        public string FullName
        {
            // Joins the parent's full name and the configuration name with a backslash; for
            // example, parent "Databases\Prod" and workspace "Edits" give "Databases\Prod\Edits".
            get { return m_pGxParent.FullName + @"\" +  m_pWSConfig.Name; }
        }

        public ESRI.ArcGIS.esriSystem.IName InternalObjectName
        {
            get { return null; }
        }

        public bool IsValid
        {
            get { return true; }
        }

        public string Name
        {
            get { return m_pWSConfig.Name; }
        }

        public ESRI.ArcGIS.Catalog.IGxObject Parent
        {
            get { return m_pGxParent; }
        }

        public void Refresh()
        {}

        #endregion

        #region IGxObjectUI Members

        public ESRI.ArcGIS.esriSystem.UID ContextMenu
        {
            get 
            {
                ESRI.ArcGIS.esriSystem.UID pUID = new ESRI.ArcGIS.esriSystem.UIDClass();
                // Identifies the shortcut menu by the GUID that GxJTXDataWorkspaceContextMenu
                // declares, so that menu is shown for this item.
                pUID.Value = "{BF9516BC-1666-4f06-8A43-6E9F63338033}";

                return pUID;
            }
        }

        public int LargeImage
        {
            // The GDI handle is narrowed to int for the interface; the selected and unselected
            // states share one image.
            get { return (int)m_hBitmapLarge; }
        }

        public int LargeSelectedImage
        {
            get { return (int)m_hBitmapLarge; }
        }

        public ESRI.ArcGIS.esriSystem.UID NewMenu
        {
            get 
            { 
                throw new Exception(Properties.Resources.MethodNotImplemented);
            }
        }

        public int SmallImage
        {
            get { return (int)m_hBitmapSmall; }
        }

        public int SmallSelectedImage
        {
            get { return (int)m_hBitmapSmall; }
        }

        #endregion

        #region IGxObjectEdit Members
        public bool CanCopy()
        {
            return false;
        }

        public bool CanDelete()
        {
            return true;
        }

        public bool CanRename()
        {
            return true;
        }

        public void Delete()
        {
            // Scans the connection's data workspaces for the entry equal to this configuration. On
            // a match the entry is removed, the catalog is told this object is gone, and the
            // parent is refreshed and reported refreshed so the tree rebuilds.
            for ( int i = 0; i < m_pDBConn.DataWorkspaceCount; i++ )
            {
                // Check if the connection is the same.
                if (m_pDBConn.get_DataWorkspace(i).Equals(m_pWSConfig))
                {
                    m_pDBConn.RemoveDataWorkspace(i);

                    m_pGxCatalog.ObjectDeleted(this);
                    m_pGxParent.Refresh();
                    m_pGxCatalog.ObjectRefreshed(m_pGxParent);
                }
            }
        }

        public void EditProperties(int hParent)
        {
            JTXUI.Forms.WorkspaceProperties dlg = new JTXUI.Forms.WorkspaceProperties();

            // The configuration is passed by ref, so if the dialog replaces it, later calls to
            // Name, Rename and Delete use the new object.
            dlg.ViewWorkspace(m_pDBConn, ref m_pWSConfig, true, true, "");

        }

        public void Rename(string newShortName)
        {
            // Store is called after setting the name so the change is written back through the
            // configuration.
            m_pWSConfig.Name = newShortName;
            m_pWSConfig.Store();
        }

        #endregion
    }
}
