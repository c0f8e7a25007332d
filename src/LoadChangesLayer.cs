/*
 * ArcMap command that works during an edit session. It lets the user pick one registered layer
 * present in the map, or all of them. It then gathers the job-tracking transactions between the
 * edit version and its parent for those classes and adds a generated transaction layer to the map.
 * OnCreate must run first to cache the application, editor and extension that OnClick and Enabled
 * read. DatasetIsInLayer searches the layer tree to decide which registered layers the dialog
 * offers. Any exception in OnClick ends in one message box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTXExt
{
	
	/// <summary>
	/// NOTE: LoadChangesLayer will:
	///			1) show the user the differences between 2 versions of a dataset
	///			2) list any transaction which has an effect (insert, update or delete) on the specified dataset.
	/// </summary>

	[Guid("a3767d1a-1529-4169-8164-f2dd1515c760")]
	[ClassInterface(ClassInterfaceType.None)]
	
	public class LoadChangesLayer : ESRI.ArcGIS.SystemUI.ICommand
	{
		#region Class Constructor
		/// <summary>
		/// Loads the icon, makes the colour at pixel [1,1] transparent and keeps a GDI handle for
		/// the Bitmap property. Errors are swallowed so the command still loads; m_hBitmap then
		/// stays IntPtr.Zero.
		/// </summary>
		public LoadChangesLayer()
		{
			try
			{
				m_Bitmap = JTXExt.Properties.Resources.LoadChanges16;
				if (m_Bitmap != null)
				{
					//make white transparent: use [1,1] because [0,0] doesn't always carry the background color
					m_Bitmap.MakeTransparent(m_Bitmap.GetPixel(1,1));
					//create GDI handle
					m_hBitmap = m_Bitmap.GetHbitmap();
				}
			}
			catch
			{
			}
		}
		#endregion

		#region COM Registration Function(s)
		/// <summary>
		/// Adds the class to the ArcMap commands component category when the assembly is registered
		/// for COM, so it can be placed on toolbars. UnregisterFunction reverses this.
		/// </summary>
		[ComRegisterFunction]
		[ComVisible(false)]
		static void RegisterFunction(string regKey)
		{
			MxCommands.Register(regKey);
		}

		[ComUnregisterFunction]
		[ComVisible(false)]
		static void UnregisterFunction(string regKey)
		{
			MxCommands.Unregister(regKey);
		}
		#endregion

		#region Overriden Class Methods

		public void OnClick()
		{
			try
			{
				IJTXDatabase jtxDatabase = m_pJtxExtension.Database;
				
				// get the parent version of the database
				IWorkspace pWorkspace = m_pEditor.EditWorkspace;
				// The edit workspace is treated as a version, and its parent is looked up by name
				// from VersionInfo.Parent. If the workspace is not versioned or has no parent, a
				// null reference follows and the outer catch reports it.
				IVersion pBranchVersion = pWorkspace as IVersion;
				IVersionedWorkspace pVerWs = pBranchVersion as IVersionedWorkspace;
				IVersionedWorkspace pParentVerWS = pVerWs.FindVersion(pBranchVersion.VersionInfo.Parent.VersionName) as IVersionedWorkspace;
				
				frmChooseLayer frmLayerSel = new frmChooseLayer();
                IJTXRegisteredLayerInfoSet regDatasets = jtxDatabase.ConfigurationManager.RegisteredLayerInfos;
				// Stops before any dialog is shown when the job database has no registered layers.
				if (regDatasets.Count == 0)
				{
					MessageBox.Show(JTXExt.Properties.Resources.NoLayersRegistererd, JTXExt.Properties.Resources.NoLayersRegistererd, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				// The first entry is a separator. If the user leaves it selected, no registered
				// name equals it, objectsToLoad stays empty and the command ends with the
				// no-matching-transactions message.
				frmLayerSel.cboLayer.Items.Add("==========");
				IMap pMap = m_pEditor.Map;
				// Offers a registered layer only when some map layer, searched through nested
				// groups, holds its dataset. The inner loop stops at the first top-level layer
				// that yields a match.
				for (int idx = 0; idx < regDatasets.Count; idx++)
				{
                    IJTXRegisteredLayerInfo ri = regDatasets[idx];
                    IJTXRegisteredLayerInfo2 ri2 = ri as IJTXRegisteredLayerInfo2;

					// only add to the list if a corresponding feature layer exists
					bool bLayerExists = false;
					int cLayers = pMap.LayerCount;
					ILayer pLayer = null;
					for (int i = 0; !bLayerExists && i < cLayers; i++)
                        if ((pLayer = DatasetIsInLayer(pMap.get_Layer(i), ri.LongName, ri2.UseForAllDataWorkspaces)) != null)
                            bLayerExists = true;
					
					if (bLayerExists)
					{
						IFeatureLayer pFLayer = pLayer as IFeatureLayer;
						if (pFLayer != null)
						{
                            string layerName = "";
                            // For registrations used across all data workspaces, the listed name
                            // is rebuilt as the map dataset's qualifier plus the registered short
                            // name. Example: dataset "GIS.Roads" with short name "Roads" gives
                            // qualifier "GIS." and the name "GIS.Roads". With no dot, LastIndexOf
                            // returns -1, the qualifier is empty and just the short name is
                            // listed.
                            if (ri2.UseForAllDataWorkspaces)
                            {
                                IDataset dataset = pFLayer.FeatureClass as IDataset;
                                string name = dataset.Name;
                                string qualifier = name.Substring(0, name.LastIndexOf('.') + 1);
                                layerName = qualifier + ri.ShortName;
                            }
                            else
                            {
                                layerName = ri.LongName;
                            }

                            frmLayerSel.cboLayer.Items.Add(layerName);
						}
					}
					// Re-selects entry 0, the separator, after every registration, so the dialog
					// always opens on it.
					if (frmLayerSel.cboLayer.Items.Count > 0)
						frmLayerSel.cboLayer.SelectedIndex = 0;
				}
				frmLayerSel.ShowDialog();
				// m_bCancelled is set by the form. On cancel the form is disposed and nothing is
				// loaded.
				if (frmLayerSel.m_bCancelled)
				{
					frmLayerSel.Dispose();
					return;
				}

				List<IObjectClass> objectsToLoad = new List<IObjectClass>();
				string tblName = "";

				// Single-layer path: stops at the first registration whose name equals the chosen
				// entry. The comparison is exact and case-sensitive. With UseForAllDataWorkspaces
				// only the text after the last dot is compared, so the entry "GIS.Roads" matches a
				// registration "SDE.Roads".
				if (!frmLayerSel.chkAllLayers.Checked)
				{
					IFeatureWorkspace pFWs = pWorkspace as IFeatureWorkspace;
					// try to find the dataset to which the user wants to compare the database edits to
                    for (int i = 0, iMax = regDatasets.Count; objectsToLoad.Count == 0 && i < iMax; i++)
					{
                        IJTXRegisteredLayerInfo ri = regDatasets[i];
                        IJTXRegisteredLayerInfo2 ri2 = ri as IJTXRegisteredLayerInfo2;
                        // if short name - compare last portion (after dot)
                        string ln = ri.LongName;
                        string fln = frmLayerSel.cboLayer.Items[frmLayerSel.cboLayer.SelectedIndex].ToString();
                        if (ri2.UseForAllDataWorkspaces)
                        {
                            ln = ln.Substring(ln.LastIndexOf('.') + 1);
                            fln = fln.Substring(fln.LastIndexOf('.') + 1);
                        }
                        if (ln == fln)
                        {
							tblName = string.Format(JTXExt.Properties.Resources.CurrentTransactionsFor, ri.ShortName);
							// The class is opened from the edit workspace using the full text of
							// the combo entry, including the qualifier built above.
							objectsToLoad.Add(pFWs.OpenTable(frmLayerSel.cboLayer.Items[frmLayerSel.cboLayer.SelectedIndex].ToString()) as IObjectClass);
						}
					}
				}
                else
                {
                    // All-layers path: compares every combo entry, the separator included, with
                    // every registration and opens a class for each pair that matches.
                    IFeatureWorkspace pFWs = pWorkspace as IFeatureWorkspace;
                    for (int i = 0, iMax = regDatasets.Count; i < iMax; i++)
                    {
                        IJTXRegisteredLayerInfo ri = regDatasets[i];
                        IJTXRegisteredLayerInfo2 ri2 = ri as IJTXRegisteredLayerInfo2;
                        string ln0 = ri.LongName;
                        // iterate through registered layer names and add each one with matching name
                        for (int j = 0, jMax = frmLayerSel.cboLayer.Items.Count; j < jMax; j++)
                        {
                            string ln1 = frmLayerSel.cboLayer.Items[j].ToString();
                            if (ri2.UseForAllDataWorkspaces)
                            {
                                ln0 = ln0.Substring(ln0.LastIndexOf('.') + 1);
                                ln1 = ln1.Substring(ln1.LastIndexOf('.') + 1);
                            }
                            if (ln0 == ln1)
                                objectsToLoad.Add(pFWs.OpenTable(frmLayerSel.cboLayer.Items[j].ToString()) as IObjectClass);
                        }
                    }
                    tblName = JTXExt.Properties.Resources.CurrentTransactions;
                }
                // The form is disposed only after all combo entries have been read.
                frmLayerSel.Dispose();

                IJTXTransactionManager tMgr = jtxDatabase.TransactionManager;
				List<IJTXTransactionSet> tSets = new List<IJTXTransactionSet>();
				// use JTXTransactionManager to get log of the transactions for a specific dataset/job
				foreach (IObjectClass obj in objectsToLoad)
                {
                    // For each chosen class, requests all transaction types between the edit
                    // version and its parent, limited to the current job. Reset moves the set to
                    // its start before the layer builder reads it.
                    IJTXTransactionSet tSet = tMgr.GetTransactions(pVerWs, pParentVerWS, jtxTransactionType.jtxTransactionTypeAll, m_pJtxExtension.JobID, obj, false, false, false); 
                    tSet.Reset();
                    tSets.Add(tSet);
                }
				string caption = JTXExt.Properties.Resources.LoadJTXTransactions;
				// tSets holds one set per opened class, so it is empty only when no entry matched
				// a registration.
				if (tSets.Count == 0)
				{
					MessageBox.Show(JTXExt.Properties.Resources.NoMatchingTransactions, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
		
				// generate the layer for the filtered transaction set
				IMxDocument pMxDocument = m_pApp.Document as IMxDocument;
				// A null layer is reported as having no spatial transactions, and nothing is added
				// to the map.
				ILayer lyr = Globals.GenerateTransactionLayer(tblName, tSets);
				if (lyr == null)
				{
					MessageBox.Show(JTXExt.Properties.Resources.NoSpatialTransactions, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				// The layer goes into the editor's map, the same one searched above. The table of
				// contents and the view are then refreshed.
				pMap.AddLayer(lyr);
				pMxDocument.UpdateContents();
				pMxDocument.ActiveView.Refresh();
				 
			}
			catch (Exception ex)
			{
				MessageBox.Show(JTXExt.Properties.Resources.CannotDetectDifferences + " " + ex.Message);
			}
		}
        /// <summary>
        /// Recursive search that returns the first feature layer whose dataset name equals
        /// regdataset, ignoring case. With useShortName only the text after the last dot of each
        /// name is compared. Group layers are searched depth-first in their order. A feature layer
        /// without a dataset, and any other layer type, gives null.
        /// </summary>
        private ILayer DatasetIsInLayer(ILayer layer, string regdataset, bool useShortName)
        {
            if (layer is IFeatureLayer)
            {
                // find layer where its feature class is regdataset
                IFeatureLayer flyr = (IFeatureLayer)layer;
                IDataset ds = (IDataset)flyr.FeatureClass;
                if (ds != null)
                {
                    string dsn = ds.Name;
                    string regds = regdataset;
                    if (useShortName)
                    {
                        dsn = dsn.Substring(dsn.LastIndexOf('.') + 1);
                        regds = regds.Substring(regds.LastIndexOf('.') + 1);
                    }
                    if (dsn.Equals(regds, StringComparison.OrdinalIgnoreCase))
                        return layer; // found match
                }
            }
            else if (layer is IGroupLayer)
            {
                // for group layer we have to search through all layers (including nested groups)
                ICompositeLayer clyr = (ICompositeLayer)layer;
                int cnt = clyr.Count;
                for (int i = 0; i < cnt; i++)
                {
                    ILayer lyr = DatasetIsInLayer(clyr.get_Layer(i), regdataset, useShortName);
                    if (lyr != null)
                        return lyr;
                }
                return null;
            }
            return null;
        }
		#endregion
		
		#region Class Properties
		public string Message
		{
			get{return JTXExt.Properties.Resources.LoadChangesLayer;} 
		}
		public int Bitmap 
		{
			// Returns the GDI handle made in the constructor; it is zero when the icon could not
			// be loaded.
			get{return m_hBitmap.ToInt32();} 
		}

		/// <summary>
		/// hook is the ArcMap application. The editor is found by its extension name and the
		/// job-tracking extension by a resource name. The "as" cast leaves m_pJtxExtension null if
		/// that extension is not found.
		/// </summary>
		public void OnCreate(object hook)
		{
			m_pApp = (IApplication)hook;
			m_pEditor = (IEditor)m_pApp.FindExtensionByName("ESRI Object Editor");
			m_pJtxExtension = m_pApp.FindExtensionByName(JTXExt.Properties.Resources.ExtensionName) as IJTXExtension;
		}

		public string Caption
		{
			get{return JTXExt.Properties.Resources.LoadChangesLayer;} 
		}
		public string Tooltip
		{
			get{return JTXExt.Properties.Resources.LoadChangesLayerToolTip;}
		}

		public int HelpContextID
		{ 
			get {return 0;}
		}

		public string Name
		{
			get
			{
				return "ESRI.ArcGIS.JTXExt.LoadChangesLayer";
			}
		}

		public bool Checked
		{
			get
			{
				return false;
			}
		}

		//only enable the command when the extension is enabled and an edit session is active
		public bool Enabled
		{
			get 
			{
                if (((IExtensionConfig)m_pJtxExtension).State != esriExtensionState.esriESEnabled)
					return false;
				if (m_pEditor.EditState != esriEditState.esriStateEditing)
					return false;
				
				IWorkspace pWorkspace = m_pEditor.EditWorkspace;
				IVersion pVer = pWorkspace as IVersion;
				IVersionedWorkspace verWorkSpace = pWorkspace as IVersionedWorkspace;
				if (m_pEditor.EditState != esriEditState.esriStateEditing)
					return false;
				return true;
			}
		}

		public string HelpFile
		{
			get{ return null;}
		}

		public string Category 
		{ 
			get { return Globals.JTX_COMMANDS_CATEGORY;}
		}
		#endregion
      
		#region variables
		/// <summary>
		/// Set only in OnCreate and read by OnClick and Enabled.
		/// </summary>
		private IApplication m_pApp;
		private IEditor m_pEditor;
		
		/// <summary>
		/// The Bitmap is kept in a field next to the GDI handle created from it.
		/// </summary>
		private System.Drawing.Bitmap m_Bitmap;
		private System.IntPtr m_hBitmap;
		private IJTXExtension m_pJtxExtension;
		#endregion variables

    }
}
