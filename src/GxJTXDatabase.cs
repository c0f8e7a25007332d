/*
 * Provides two catalog pieces for Job Tracking databases: a command that connects the selected
 * database node, and the node itself, which stands for one named connection. A node starts
 * disconnected and holds only its alias. The first read of DatabaseConnection opens the connection
 * through the connection manager and adds a data workspace folder as a child, and Disconnect shuts
 * the connection down and clears the children. The icons are chosen on each draw from two facts:
 * whether a connection is held, and whether the alias is the manager's active database. Rename and
 * Delete act on the connection file and the manager, then report the change to the catalog.
 */
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.JTXExt
{
    /// <summary>
    /// Command listed on the database shortcut menu by its Name. It acts only on the catalog's
    /// current selection and depends on OnCreate having stored the catalog.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("55ae1a23-7998-4505-ad1f-2ac3b4b939ae")]
    public class GxConnectJTXDatabaseMenuItem: ICommand
    {
        private IGxCatalog m_pGxCatalog;
        /// <summary>
        /// Job Tracking extension found by name in OnCreate; Enabled requires it to be non-null and
        /// enabled.
        /// </summary>
        private ESRI.ArcGIS.esriSystem.IExtensionConfig m_extConfig;

        public GxConnectJTXDatabaseMenuItem()
        {
        }

        public void OnClick()
        {
            // The hard cast has no check of its own; Enabled tests for this same type, so the cast
            // holds whenever the command is enabled.
            IGxObject pGxObject = m_pGxCatalog.SelectedObject;
            GxJTXDatabase pGxJTXDatabase = (GxJTXDatabase)pGxObject;
            pGxJTXDatabase.Connect();
        }

        public string Message
        {
            get 
            { 
                return Properties.Resources.Connect;
            }
        }

        public int Bitmap
        {
            get 
            { 
                return 0;
            }
        }

        public void OnCreate(object hook)
        {
            // Only a catalog application hook is handled; for any other hook both fields stay
            // null.
            if (hook is IGxApplication)
            {
                IGxApplication pApp = (IGxApplication)hook;
                m_pGxCatalog = pApp.Catalog;
                ESRI.ArcGIS.Framework.IApplication iFApplication = pApp as ESRI.ArcGIS.Framework.IApplication;
                // The extension is looked up by its resource name. If it is not found, m_extConfig
                // stays null and Enabled is false.
                m_extConfig = iFApplication.FindExtensionByName(Properties.Resources.JobTracking) as ESRI.ArcGIS.esriSystem.IExtensionConfig;
            }
        }

        public string Caption
        {
            get 
            { 
                return Properties.Resources.Connect;
            }
        }

        public string Tooltip
        {
            get 
            { 
                return Properties.Resources.Connect;
            }
        }

        public int HelpContextID
        {
            get 
            { 
                return 0;
            }
        }

        public string Name
        {
            get 
            { 
                return "ESRI.ArcGIS.JTXExt.GxConnectJTXDatabaseMenuItem";
            }
        }

        public bool Checked
        { 
            get
            {
                return false;
            }
        }

        public bool Enabled
        {
            get 
            { 
                // Enabled is polled by the framework on every UI update, whatever is selected.
                IGxObject pGxObject = m_pGxCatalog.SelectedObject;
                GxJTXDatabase pGxJTXDatabase = pGxObject as GxJTXDatabase;

                // All four conditions must hold: a database node is selected, it is not yet
                // connected, the extension was found, and the extension's state is enabled. For
                // example, selecting a node that is already connected greys the command out.
                return pGxJTXDatabase != null && !pGxJTXDatabase.Connected && m_extConfig != null && m_extConfig.State == ESRI.ArcGIS.esriSystem.esriExtensionState.esriESEnabled;
            }
        }

        public string HelpFile
        {
            get
            {
                return null;
            }
        }

        public string Category
        {
            get
            {
                return Globals.JTX_COMMANDS_CATEGORY;
            }
        }
    }

	/// <summary>
	/// One Job Tracking database connection in the catalog, identified by m_strAlias;
	/// GxJTXDatabaseFolder creates one for each name the connection manager lists.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("ce58cc4b-9cde-48f0-9af4-fec5eef4e303")]
    public class GxJTXDatabase: IGxObject, IGxObjectUI, IGxObjectWizard, IGxObjectContainer, IGxObjectEdit
    {
        private IGxObject m_pGxParent;
        private IGxCatalog m_pGxCatalog;
        private IGxObjectArray m_pGxArray;
        /// <summary>
        /// Null while disconnected; Connected, the images, BaseName and Name all branch on it.
        /// </summary>
        private ESRI.ArcGIS.JTX.IJTXDatabaseConnection m_pDBConn;
        /// <summary>
        /// Alias of the connection. It names the .jtc connection file and the manager's entry, and
        /// is compared case-insensitively with the active database name.
        /// </summary>
        private string m_strAlias = "";

        public GxJTXDatabase()
        {
            // The bitmaps in Globals are shared by all database nodes, so the first node
            // constructed loads them and later ones skip the load.
            if (!Globals.LoadedBitmaps)
            {
                Globals.LoadBitmaps();
            }

            m_pGxArray = new GxObjectArrayClass();
        }

        ~GxJTXDatabase()
        {
        }

        private bool DefaultDB()
        {
            // A new manager is created on each call, and the image properties call this on every
            // draw, so the active database name is read fresh each time. The match ignores case,
            // so "PROD" equals "prod".
            ESRI.ArcGIS.JTX.IJTXDatabaseConnectionManager pDBManager = new ESRI.ArcGIS.JTX.JTXDatabaseConnectionManagerClass();

            if (pDBManager.ActiveDatabaseName.Equals(m_strAlias, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        public string DatabaseAlias
        {
            get 
            { 
                return m_strAlias;
            }
            set
            {
                m_strAlias = value;
            }
        }

        #region IGxObject Members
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

        public ESRI.ArcGIS.esriSystem.IName InternalObjectName
        {
            get 
            { 
                return null;
            }
        }

        public bool IsValid
        {
            get 
            { 
                return true;
            }
        }

        public string FullName
        {
            get 
            { 
                // Uses the stored alias rather than the connection's alias, so once connected it
                // can differ from Name.
                return m_pGxParent.FullName + @"\" + m_strAlias;
            }
        }

        public string BaseName
        {
            get 
            { 
                // Once connected, the connection's own alias is shown; before that, the stored
                // alias.
                if (m_pDBConn != null)
                {
                    return m_pDBConn.Alias;
                }

                return m_strAlias;
            }
        }

        public string Name
        {
            get 
            { 
                if (m_pDBConn != null)
                {
                    return m_pDBConn.Alias;
                }

                return m_strAlias;
            }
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
        }
        #endregion

        #region IGxObjectUI Members
        public IGxObject Parent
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
                return Properties.Resources.JTXDatabase;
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
                // Picks one of four shared icons: connected or not, crossed with whether this is
                // the active database. For example, a disconnected active database gets
                // SmallBitmapDisconnectedDefault.
                if (Connected)
                {
                    if (DefaultDB())
                    {
                        return (int)Globals.SmallBitmapConnectedDefault;
                    }
                    return (int)Globals.SmallBitmapConnected;
                }
                else
                {
                    if (DefaultDB())
                    {
                        return (int)Globals.SmallBitmapDisconnectedDefault;
                    }

                    return (int)Globals.SmallBitmapDisconnected;
                }
            }
        }
        public int LargeSelectedImage
        {
            get 
            {
                if (Connected)
                {
                    if (DefaultDB())
                    {
                        return (int)Globals.LargeBitmapConnectedDefault;
                    }
                    return (int)Globals.LargeBitmapConnected; 
                }
                else
                {
                    if (DefaultDB())
                    {
                        return (int)Globals.LargeBitmapDisconnectedDefault;
                    }

                    return (int)Globals.LargeBitmapDisconnected;
                }
            }
        }
        public int SmallSelectedImage
        {
            get 
            {
                if (Connected)
                {
                    if (DefaultDB())
                    {
                        return (int)Globals.SmallBitmapConnectedDefault;
                    }
                    return (int)Globals.SmallBitmapConnected;
                }
                else
                {
                    if (DefaultDB())
                    {
                        return (int)Globals.SmallBitmapDisconnectedDefault;
                    }

                    return (int)Globals.SmallBitmapDisconnected;
                }
            }
        }

        public ESRI.ArcGIS.esriSystem.UID ContextMenu
        {
            get 
            { 
                ESRI.ArcGIS.esriSystem.UID pUID = new ESRI.ArcGIS.esriSystem.UIDClass();
                // Matches the GUID declared by GxJTXDatabaseContextMenu, which supplies this
                // node's shortcut menu.
                pUID.Value = "{243535d9-902f-4b24-ab8a-be21c7dfed6e}";

                return pUID;
            }
        }

        /// <summary>
        /// Unlike the other image properties, this ignores whether the database is the active one
        /// and chooses only by connection state.
        /// </summary>
        public int LargeImage
        {
            get 
            {
                if (Connected)
                {
                    return (int)Globals.LargeBitmapConnected;
                }
                else
                {
                    return (int)Globals.LargeBitmapDisconnected;
                }
            }
        }

        public void Invoke(int hParentWnd)
        {
            // A zero window handle returns without connecting. Otherwise errors from Connect are
            // shown in a message box instead of reaching the catalog.
            if (hParentWnd == 0)
            { 
                return; 
            }

            try
            {
                Connect();
            }
            catch(Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region IGxObjectContainer Members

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
                // The data workspace folder is added on connect, so a node that has never
                // connected reports no children.
                return m_pGxArray.Count > 0;
            }
        }

        public void DeleteChild(IGxObject child)
        {
        }

        public IGxObject AddChild(IGxObject child)
        {
            // Attaches the child to this node and the current catalog, then appends it at the end
            // of the list.
            child.Attach(this, m_pGxCatalog);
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
        #endregion

        public void Disconnect()
        {
            // A held connection is shut down through its shutdown interface before the reference
            // is dropped.
            if (m_pDBConn != null)
            {
                ((ESRI.ArcGIS.JTX.IJTXDatabaseConnectionShutdown)m_pDBConn).Shutdown() ;
            }

            m_pDBConn = null;
            for (int i = 0; i < m_pGxArray.Count ; i++)
            {
                m_pGxArray.Remove(i);               
            }

            // Tells the catalog this node changed so its icon and children are redrawn.
            m_pGxCatalog.ObjectRefreshed(this);
        }

        public void Connect()
        {
            ESRI.ArcGIS.esriSystem.IAoInitialize aoInit = new ESRI.ArcGIS.esriSystem.AoInitializeClass();
            // Connecting proceeds only when the JTX license extension is checked out. Reading
            // DatabaseConnection then opens the connection and adds the child folder as a side
            // effect.
            if( aoInit.IsExtensionCheckedOut(ESRI.ArcGIS.esriSystem.esriLicenseExtensionCode.esriLicenseExtensionCodeJTX)) {
                ESRI.ArcGIS.JTX.IJTXDatabaseConnection pDBConn = this.DatabaseConnection;
            }
        }

        public ESRI.ArcGIS.JTX.IJTXDatabaseConnection DatabaseConnection
        {
            get 
            { 
                // The connection is opened on first read: a new manager is asked for the
                // connection named by the alias, the connection is wrapped in a data workspace
                // folder child, and the catalog is notified. Later reads return the cached
                // connection.
                if (m_pDBConn == null)
                {
                    ESRI.ArcGIS.JTX.IJTXDatabaseConnectionManager pManager = new ESRI.ArcGIS.JTX.JTXDatabaseConnectionManagerClass();
                    m_pDBConn = pManager.GetConnection(m_strAlias);

                    IGxObject pFolder = new GxJTXDataWorkspaceFolder(m_pDBConn);
                    pFolder.Attach(this, m_pGxCatalog);
                    this.AddChild(pFolder);
                    this.Refresh();
                    m_pGxCatalog.ObjectRefreshed(this);
                }

                return m_pDBConn;
            }
        }

        public bool Connected
        {
            get 
            { 
                return (m_pDBConn != null);
            }
        }

        #region IGxObjectWizard Members

        public bool CanRename()
        {
            return true;
        }

        public void EditProperties(int hParent)
        {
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

        /// <summary>
        /// Renames the connection by moving its .jtc file in the connection directory. When this is
        /// the default database, the default-database environment variable is pointed at the new
        /// name first, and set back if the move fails.
        /// </summary>
        public void Rename(string newShortName)
        {
            try
            {
                // Connection files live in the JTX connection directory as <alias>.jtc. For
                // example, renaming "Prod" to "Test" moves Prod.jtc to Test.jtc in that directory.
                string connFilesDir = ESRI.ArcGIS.JTX.CommonUtilities.JTXUtilities.GetJTXConnectionDirectory();
                string oldName = System.IO.Path.Combine(connFilesDir, (m_strAlias + ".jtc"));
                string newName = System.IO.Path.Combine(connFilesDir, (newShortName + ".jtc"));

                // The current default is read before any change so that both failure paths can set
                // it back.
                string curDB = System.Environment.GetEnvironmentVariable(Properties.Resources.EnvVarDefaultJTXDB);
                if (string.Equals(curDB, m_strAlias, StringComparison.OrdinalIgnoreCase))
                    ESRI.ArcGIS.JTX.CommonUtilities.SystemUtilities.ChangeEnvironmentVariable(Properties.Resources.EnvVarDefaultJTXDB, newShortName);
                try
                {
                    // If the old file exists, rename it.  This check is to protect us against getting an orphaned
                    // JTXDatabaseConnection object.
                    if (System.IO.File.Exists(oldName))
                    {
                        // If the target name is taken, only a message is shown and nothing changes.
                        if (System.IO.File.Exists(newName))
                        {
                            System.Windows.Forms.MessageBox.Show(Properties.Resources.DatabaseAliasAlreadyExists);
                            ESRI.ArcGIS.JTX.CommonUtilities.SystemUtilities.ChangeEnvironmentVariable(Properties.Resources.EnvVarDefaultJTXDB, curDB);
                            return;
                        }
                        else
                        {
                            System.IO.File.Move(oldName, newName);
                        }
                    }
                }
                catch (System.Exception)
                {
                    // Change the default DB back if we were not successful with the rename.
                    ESRI.ArcGIS.JTX.CommonUtilities.SystemUtilities.ChangeEnvironmentVariable(Properties.Resources.EnvVarDefaultJTXDB, curDB);
                    throw;
                }
                // The alias changes after a successful move, and also when no old file existed; a
                // name clash returns earlier and keeps the old alias.
                m_strAlias = newShortName;
                m_pGxCatalog.ObjectChanged(this);
            }
            catch (System.Exception ex)
            {
                // Errors rethrown from the inner block, and any raised while building the paths,
                // end here as a message box.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        public void Delete()
        {
            // Check if this is the active db, if not, proceed to delete.
            ESRI.ArcGIS.JTX.IJTXDatabaseConnectionManager pManager = new ESRI.ArcGIS.JTX.JTXDatabaseConnectionManagerClass();
            // Deleting the active database is refused while another process in this session holds
            // either named mutex.
            if (string.Equals(pManager.ActiveDatabaseName, m_strAlias, StringComparison.OrdinalIgnoreCase))
            {
                bool firstCreated = false;

                // The mutex is opened only to test whether the name already exists: firstCreated
                // false means another process created it. The handle is closed right away, so the
                // check holds no lock.
                System.Threading.Mutex mutex = new System.Threading.Mutex(false, "Local\\JTX.exe", out firstCreated);
                mutex.Close();

                if (!firstCreated)
                {
                    MessageBox.Show(
                        Properties.Resources.InstanceRunning,
                        Properties.Resources.CannotDeleteDB,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                    return;
                }

                mutex = new System.Threading.Mutex(false, "Local\\JTXAdmin.exe", out firstCreated);
                mutex.Close();

                if (!firstCreated)
                {
                    MessageBox.Show(
                        Properties.Resources.InstanceRunning,
                        Properties.Resources.CannotDeleteDB,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                    return;
                }
            }

            // An open connection is shut down before the connection is removed.
            if (Connected)
                Disconnect();
            // The manager entry is removed by alias, then this node is taken out of its parent,
            // which must be an object container such as GxJTXDatabaseFolder.
            pManager.RemoveConnection(m_strAlias);
            IGxObjectContainer pCont = (IGxObjectContainer)m_pGxParent;
            pCont.DeleteChild(this);

            // The deletion is reported first, then the parent is reported refreshed so its view
            // rebuilds without this node.
            m_pGxCatalog.ObjectDeleted(this);
            m_pGxCatalog.ObjectRefreshed(m_pGxParent);
        }
        #endregion
    }
}
