/*
 * Presents a catalog folder node whose children are one node per data workspace of a job database
 * connection. The constructor loads two icons and builds the children through Refresh. The catalog
 * then calls Attach, which gives the folder its parent and catalog and passes them on to every
 * existing child. Refresh and AddChild share the child array that backs Children, so rebuilding it
 * changes what the catalog lists. The node's context menu is picked by a class ID that matches the
 * folder menu class.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXExt.Properties;

namespace ESRI.ArcGIS.JTXExt
{
    class GxJTXDataWorkspaceFolder : ESRI.ArcGIS.Catalog.IGxObject,
                                     ESRI.ArcGIS.Catalog.IGxObjectUI,
                                     ESRI.ArcGIS.Catalog.IGxObjectWizard,
                                     ESRI.ArcGIS.Catalog.IGxObjectContainer
    {
        private ESRI.ArcGIS.Catalog.IGxObject m_pGxParent;
        private ESRI.ArcGIS.Catalog.IGxCatalog m_pGxCatalog;
        private ESRI.ArcGIS.Catalog.IGxObjectArray m_pGxArray;
        internal IJTXDatabaseConnection m_pDBConn;

        private Bitmap m_BitmapLarge = null;
        private IntPtr m_hBitmapLarge = new IntPtr(0);
        private Bitmap m_BitmapSmall = null;
        private IntPtr m_hBitmapSmall = new IntPtr(0);

        public GxJTXDataWorkspaceFolder(IJTXDatabaseConnection pDBConn)
        {
            // Any failure while loading icons is swallowed and leaves the matching handle at zero,
            // which the image properties then return.
            try
            {
                m_BitmapLarge = Resources.DataWorkspaceFolderLarge;
                if (m_BitmapLarge != null)
                {
                    // The color at pixel (1,1) is made transparent, which drops the icon's
                    // background color. GetHbitmap then makes the handle that the image properties
                    // hand to the catalog.
                    m_BitmapLarge.MakeTransparent(m_BitmapLarge.GetPixel(1, 1));
                    m_hBitmapLarge = m_BitmapLarge.GetHbitmap();
                }

                m_BitmapSmall = Resources.DataWorkspaceFolderSmall;
                if (m_BitmapSmall != null)
                {
                    m_BitmapSmall.MakeTransparent(m_BitmapSmall.GetPixel(1, 1));
                    m_hBitmapSmall = m_BitmapSmall.GetHbitmap();
                }
            }
            catch
            {
            }

            // Initialize an empty gx object array.
            m_pGxArray = new GxObjectArray();
            m_pDBConn = pDBConn;
            // Refresh runs before Attach, so the children are first attached with a null catalog;
            // Attach later re-attaches them with the real one.
            this.Refresh();
        }

        #region Members of IGxObject
        public void Attach(ESRI.ArcGIS.Catalog.IGxObject Parent, ESRI.ArcGIS.Catalog.IGxCatalog pCatalog)
        {
            m_pGxParent = Parent;
            m_pGxCatalog = pCatalog;

            // Attach our children to this folder (our parent) and the catalog.
            for (int i = 0; i < m_pGxArray.Count; i++)
                m_pGxArray.get_Item(i).Attach(this, m_pGxCatalog);
        }

        /// <summary>
        /// Only this node's references are cleared; the children keep the parent and catalog they
        /// were attached with.
        /// </summary>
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
            get { return true; }
        }

        public string FullName
        {
            // Reads the parent's FullName, so it needs Attach to have run first.
            get { return (m_pGxParent.FullName + "\\" + Resources.DataWorkspaces); }
        }

        public string BaseName
        {
            get { return Resources.DataWorkspaces; }
        }

        public string Name
        {
            get { return Resources.DataWorkspaces; }
        }

        public UID ClassID
        {
            get
            {
                UID pUid = new UIDClass();
                // The class ID is this type's GUID in brace form, the "B" format.
                pUid.Value = this.GetType().GUID.ToString("B");
                return pUid;
            }
        }

        public void Refresh()
        {
            // Empty all of our children and start over
            m_pGxArray.Empty();

            // Add all of the data workspaces
            int iCount = m_pDBConn.DataWorkspaceCount;
            // Children are appended in the connection's data workspace order, from index 0 to
            // DataWorkspaceCount - 1.
            for (int i = 0; i < iCount; i++)
            {
                IJTXWorkspaceConfiguration pConfig = m_pDBConn.get_DataWorkspace(i);
                GxJTXDataWorkspace newDataWorkspace = new GxJTXDataWorkspace(m_pDBConn, pConfig);
                this.AddChild(newDataWorkspace);
            }
        }

        public ESRI.ArcGIS.Catalog.IGxObject Parent
        {
            get { return m_pGxParent; }
        }

        public string Category
        {
            get { return Resources.JTXDataWorkspace; }
        }

        public UID NewMenu
        {
            get { return null; }
        }

        public int SmallImage
        {
            get { return m_hBitmapSmall.ToInt32(); }
        }

        public int LargeSelectedImage
        {
            get { return m_hBitmapLarge.ToInt32(); }
        }
        #endregion

        #region Members of IGxObjectUI
        public int SmallSelectedImage
        {
            get { return m_hBitmapSmall.ToInt32(); }
        }

        public UID ContextMenu
        {
            get 
            {
                UID pUid = new UIDClass();
                // This value matches the Guid attribute on the folder context menu class, which is
                // how the catalog finds that menu for this node.
                pUid.Value = "{C11E1697-6279-4938-B041-F8CE3D0B5DE9}";

                return pUid;
            }
        }

        public int LargeImage
        {
            get { return m_hBitmapLarge.ToInt32(); }
        }
        #endregion

        #region Members of IGxObjectWizard
        public void Invoke(int hParentWnd)
        {
        }
        #endregion

        #region Members of IGxObjectContainer
        public ESRI.ArcGIS.Catalog.IEnumGxObject Children
        {
            get { return (ESRI.ArcGIS.Catalog.IEnumGxObject)m_pGxArray; }
        }

        public bool HasChildren
        {
            // Reported as true even when the connection has no data workspaces.
            get { return true; }
        }

        public void DeleteChild(ESRI.ArcGIS.Catalog.IGxObject child)
        {
        }

        public ESRI.ArcGIS.Catalog.IGxObject AddChild(ESRI.ArcGIS.Catalog.IGxObject child)
        {
            // When we add a child make sure it is attached with our GxCatalog
            child.Attach(this, m_pGxCatalog);
            // Inserting at Count appends, which keeps the workspace order that Refresh builds.
            m_pGxArray.Insert(m_pGxArray.Count, child);

            return child;
        }

        public bool AreChildrenViewable
        {
            get { return true; }
        }
        #endregion


    }
}
