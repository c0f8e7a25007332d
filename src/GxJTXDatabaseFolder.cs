/*
 * Registers a root node in the catalog that lists Job Tracking databases. The constructor builds
 * the children at once: a special entry for adding a new connection, then one database node for
 * each name the connection manager reports. This happens before the catalog calls Attach, so
 * Attach re-attaches every existing child to pass on the catalog. Children added later by Refresh
 * receive the catalog through AddChild. Database nodes remove themselves through DeleteChild when
 * deleted.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

using MxCommands = ESRI.ArcGIS.ADF.CATIDs.MxCommands;
using GxRootObjects = ESRI.ArcGIS.ADF.CATIDs.GxRootObjects;


namespace ESRI.ArcGIS.JTXExt
{
    [System.Runtime.InteropServices.GuidAttribute("d4da116f-6a97-4a62-9d5f-8cfcdb69113c")]
    public class GxJTXDatabaseFolder : ESRI.ArcGIS.Catalog.IGxObject, ESRI.ArcGIS.Catalog.IGxObjectContainer, ESRI.ArcGIS.Catalog.IGxObjectUI
    {
        private ESRI.ArcGIS.Catalog.IGxObject m_pGxParent;
        private ESRI.ArcGIS.Catalog.IGxCatalog m_pGxCatalog;
        private IGxObjectArray m_pGxArray;
        private System.Drawing.Bitmap m_pSmallBitmap;
        /// <summary>
        /// GDI handles for the folder icons; left at IntPtr.Zero when a resource bitmap is null.
        /// </summary>
        private System.IntPtr m_lSmallBitmap;
        private System.Drawing.Bitmap m_pLargeBitmap;
        private System.IntPtr m_lLargeBitmap;

        [System.Runtime.InteropServices.ComRegisterFunction()]
        static void Reg(string regKey)
        {
            MxCommands.Register(regKey);
            // Registration in GxRootObjects places this folder at the top level of the catalog
            // tree.
            GxRootObjects.Register(regKey);
        }

        [System.Runtime.InteropServices.ComUnregisterFunction()]
        static void Unreg(string regKey)
        {
            MxCommands.Unregister(regKey);
            GxRootObjects.Unregister(regKey);
        }

        #region Constructor/Destructor
        public GxJTXDatabaseFolder()
        {
            m_pGxArray = new GxObjectArrayClass();

            // Setup bitmaps.
            m_pSmallBitmap = Properties.Resources.Icons_SmallFolder;
            m_pLargeBitmap = Properties.Resources.Icons_LargeFolder;
            if (m_pSmallBitmap != null)
                m_lSmallBitmap = m_pSmallBitmap.GetHbitmap();
            if (m_pLargeBitmap != null)
                m_lLargeBitmap = m_pLargeBitmap.GetHbitmap();

            // Children are created here with no catalog yet; Attach supplies it afterwards.
            RefreshObjects();
        }
        #endregion

        public void RefreshObjects()
        {
            // Rebuilding starts from an empty list, so existing database nodes, connected ones
            // included, are replaced by fresh disconnected nodes.
            m_pGxArray.Empty();

            // Add special catalog object to create a new connection.
            ESRI.ArcGIS.Catalog.IGxObject pAdd = new GxAddJTXDatabase();
            this.AddChild(pAdd);

            // Refresh the database array.
            ESRI.ArcGIS.JTX.IJTXDatabaseConnectionManager pManager = new ESRI.ArcGIS.JTX.JTXDatabaseConnectionManagerClass();
            string[] strDBArray = pManager.DatabaseNames;
            int nCount = strDBArray.Length;
            // Each database name becomes one node. For example, names {"A", "B"} give three
            // children: the add entry, then A, then B.
            for (int i = 0; i < nCount; i++)
            {
                GxJTXDatabase pGxDB = new GxJTXDatabase();
                pGxDB.DatabaseAlias = strDBArray[i];
                this.AddChild(pGxDB);
            }
        }
        #region IGxObject Members
        public void Attach(ESRI.ArcGIS.Catalog.IGxObject Parent, ESRI.ArcGIS.Catalog.IGxCatalog pCatalog)
        {
            m_pGxParent = Parent;
            m_pGxCatalog = pCatalog;

            // Re-attaches the children built in the constructor, which were attached while
            // m_pGxCatalog was still null.
            for (int i = 0; i < m_pGxArray.Count; i++)
            {
                m_pGxArray.Item(i).Attach(this, m_pGxCatalog);
            }
        }
        public void Detach()
        {
            m_pGxParent = null;
            m_pGxCatalog = null;
        }

        public ESRI.ArcGIS.esriSystem.IName InternalObjectName
        {
            get { return null; }
        }

        public bool IsValid
        {
            get { return true; }
        }

        public string FullName
        {
            // Name, BaseName and FullName all return the same resource text, so this root adds no
            // path prefix.
            get { return Properties.Resources.JTXDatabases; }
        }

        public string BaseName
        {
            get { return Properties.Resources.JTXDatabases; }
        }

        public string Name
        {
            get { return Properties.Resources.JTXDatabases; }
        }

        public ESRI.ArcGIS.esriSystem.UID ClassID
        {
            get 
            { 
                ESRI.ArcGIS.esriSystem.UID pUID = new ESRI.ArcGIS.esriSystem.UIDClass();
                pUID.Value = this.GetType().GUID.ToString("B");

                return pUID;
            }
        }

        public void Refresh()
        {
            RefreshObjects();
        }

        #endregion

        #region IGxObjectUI Members

        public ESRI.ArcGIS.Catalog.IGxObject Parent
        {
            get 
            { 
                return m_pGxParent;
            }
        }

        public string Category
        {
            get 
            { 
                return Properties.Resources.JTXDatabaseFolder; 
            }
        }

        public ESRI.ArcGIS.Catalog.IEnumGxObject Children
        {
            get 
            { 
                return (IEnumGxObject) m_pGxArray;
            }
        }

        public bool HasChildren
        {
            get 
            { 
                // Always true, because the add-connection entry is present even when the manager
                // lists no databases.
                return true;
            }
        }

        public void DeleteChild(ESRI.ArcGIS.Catalog.IGxObject child)
        {
            for (int i = 0; i < m_pGxArray.Count; i++)
            {
                // Matches by reference and stops at the first match; a child not in the list is
                // ignored.
                if (m_pGxArray.Item(i) == child)
                {
                    m_pGxArray.Remove(i);
                    return;
                }
            }
        }

        public ESRI.ArcGIS.Catalog.IGxObject AddChild(ESRI.ArcGIS.Catalog.IGxObject child)
        {
            child.Attach(this, m_pGxCatalog);
            // Appending at the end keeps the add entry first and the databases in the manager's
            // order.
            m_pGxArray.Insert(m_pGxArray.Count, child);
            
            return child;
        }

        public bool AreChildrenViewable
        {
            get 
            { 
                return true;
            }
        }

        public ESRI.ArcGIS.esriSystem.UID NewMenu
        {
            get 
            { 
                return null;
            }
        }

        public int SmallImage
        {
            get 
            { 
                return (int)m_lSmallBitmap;
            }
        }

        public int LargeSelectedImage
        {
            get 
            { 
                // Selected and unselected states share the same image handle, narrowed to int for
                // the interface.
                return (int)m_lLargeBitmap;
            }
        }

        public int SmallSelectedImage
        {
            get 
            { 
                return  (int)m_lSmallBitmap;
            }
        }

        public ESRI.ArcGIS.esriSystem.UID ContextMenu
        {
            get 
            { 
                // No shortcut menu is offered for this folder.
                return null;
            }
        }

        public int LargeImage
        {
            get 
            { 
                return (int)m_lLargeBitmap;
            }
        }
        #endregion
    }
}
