/*
 * Adds an ArcCatalog command that edits the connection properties of the selected Workflow Manager
 * database node. OnCreate takes the catalog and the Job Tracking extension from the hook. OnClick
 * reads the basic connection properties by the node's name, lets the user edit them in
 * frmJTXConnection, then applies the name returned to the node and tells the catalog that the node
 * changed. Enabled depends on the extension state.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;
using System.Windows.Forms;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.JTXExt
{
	/// <summary>
	/// Summary description for GxBasicPropertiesMenuItem.
	/// </summary>
	[Guid("3d9c21cf-eb45-48ff-bafd-64fc07e2a12c")]
	public class GxBasicPropertiesMenuItem: ICommand
	{
		/// <summary>
		/// Both fields are set only when OnCreate receives an IGxApplication hook; otherwise both
		/// stay null and Enabled returns false.
		/// </summary>
		private IGxCatalog m_pGxCatalog;
		private IExtensionConfig m_extConfig;


		public GxBasicPropertiesMenuItem()
		{
		}

		#region ICommand Members

		public void OnClick()
		{
			IGxObject pGxObj = m_pGxCatalog.SelectedObject;
			// The selected catalog object is cast directly to GxJTXDatabase, so another kind of
			// node throws InvalidCastException.
			GxJTXDatabase pGxJtxDB = (GxJTXDatabase)pGxObj;
			IJTXDatabaseConnection pJtxDBConn = null;

			// Any exception from the connection manager or the form ends the command with its
			// message.
			try
			{
				IJTXDatabaseConnectionManager pMgr = new ESRI.ArcGIS.JTX.JTXDatabaseConnectionManager();
				IPropertySet pProps = pMgr.GetBasicConnectionProps(pGxJtxDB.Name);
				frmJTXConnection frm = new ESRI.ArcGIS.JTXUI.Forms.frmJTXConnection();
				string sConnName = pGxJtxDB.Name;
				frm.EditProperties (ref sConnName, ref pProps);
				// The dialog may rename the connection: the node follows it.
				pGxJtxDB.DatabaseAlias = sConnName;
				m_pGxCatalog.ObjectChanged(pGxJtxDB);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		public string Message
		{
			get
			{
				return ESRI.ArcGIS.JTXExt.Properties.Resources.ConnProperties;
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
			if (hook is IGxApplication)
			{
				IGxApplication pGxApp = (IGxApplication)hook;
				m_pGxCatalog = pGxApp.Catalog;
				IApplication pApp = (IApplication)pGxApp;
				m_extConfig = pApp.FindExtensionByName(ESRI.ArcGIS.JTXExt.Properties.Resources.JobTracking) as IExtensionConfig;
			}
		}

		public string Caption
		{
			get
			{
				return ESRI.ArcGIS.JTXExt.Properties.Resources.ConnProperties;
			}
		}

		public string Tooltip
		{
			get
			{
				return ESRI.ArcGIS.JTXExt.Properties.Resources.ConnProperties;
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
				return "ESRI.ArcGIS.JTXExt.GxBasicPropertiesMenuItem";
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
				// The command is enabled only while the Job Tracking extension is found and
				// enabled. Relies on m_extConfig from OnCreate.
				return m_extConfig != null && m_extConfig.State == esriExtensionState.esriESEnabled;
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
		#endregion
	}
}
