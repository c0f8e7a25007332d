/*
 * ArcMap command that reads logged job transactions from the job database's transactions table,
 * filtered by a where clause the user enters, and adds a map layer that draws them. OnClick shows
 * the query dialog until a layer name is given and switches to a wait cursor through user32 calls.
 * It then queries the transaction manager, builds the layer with Globals.GenerateTransactionLayer
 * and adds it to the focus map, logging a debug message at each step. OnCreate caches the
 * application and extension that OnClick and Enabled use. A failure during loading is logged, then
 * rethrown as a generic message that the outer handler shows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI.Controls;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTXExt
{
	
	/// <summary>
	/// NOTE: LoadTransactions will:
	///			1) load all transactions stored in the JTXExt database (for each major stage during a jobs life)
	/// </summary>

	[Guid("399CFA47-DA59-458e-A481-09CDCE82CDF9")]
	[ClassInterface(ClassInterfaceType.None)]
	
	public class LoadTransactions : ESRI.ArcGIS.SystemUI.ICommand
	{
		#region class Constructor
		/// <summary>
		/// Same icon setup as the other commands. Errors are swallowed, leaving m_hBitmap at
		/// IntPtr.Zero.
		/// </summary>
		public LoadTransactions()
		{			
			try
			{
				m_Bitmap = JTXExt.Properties.Resources.LoadTrans16;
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
        /// <summary>
		/// Occurs when this command is clicked
		/// </summary>
		/// <remarks>
		/// Reads all transactions stored in the JTXTransactions table and filtered using the provided where clause.
		/// The resulting set of transactions is visualized by generating a spatial
		/// layer which can draw all spatial transactions.
		/// </remarks>
        
		public void OnClick()
		{
			// Clears status bar pane 0 before the command starts.
			m_pApp.StatusBar.set_Message(0, "");
			IntPtr hWaitCursor;
			// oldCursor starts at zero, so the restore calls made before the wait cursor is set do
			// nothing.
			IntPtr oldCursor = IntPtr.Zero;

			string caption = JTXExt.Properties.Resources.LoadJTXTransactions;

			try
			{

				IJTXDatabase jtxDb = m_pJtxExtension.Database;
				IFeatureWorkspace pFWS = jtxDb.JTXWorkspace as IFeatureWorkspace;
				// The table name is qualified for the job database before it is opened from the
				// job workspace.
				ITable pTable = pFWS.OpenTable(jtxDb.QualifyDatasetName("JTX_TRANSACTIONS"));
		
				// can't do anything without JTXTransactions table
				if(pTable == null) 
				{
					MessageBox.Show(JTXExt.Properties.Resources.TransactionsTableMissing, JTXExt.Properties.Resources.ExportJTXTransactions, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				
				// show UI form for user to provide where clause for the transactions he wants to load from the store
				frmTransQuery queryForm = new frmTransQuery(pTable);
				string layerName = "";
				string initialFilter = "";
				// Reopens the dialog until a layer name is entered, keeping the last where clause.
				// Example: the user enters "JOB_ID = 5" with no name, sees the warning, and the
				// dialog returns with that filter filled in.
				while (layerName == "")
				{
					queryForm.Filter = initialFilter;
					queryForm.ShowDialog();
					if (queryForm.Cancelled)
					{
						// On cancel the wait cursor has not been set yet, so oldCursor is zero and
						// only the form is disposed.
						if (oldCursor != IntPtr.Zero) hWaitCursor = SetCursor(oldCursor);
						queryForm.Dispose();
						return;
					}

					initialFilter = queryForm.QueryFilter.WhereClause;
					// give user feedback if no layer name was provided
					layerName = queryForm.txtLayerName.Text;
					if (layerName == "")
						MessageBox.Show(JTXExt.Properties.Resources.SpecifyLayerName, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

				}
                // The filter is taken before the form is closed and disposed.
                IQueryFilter filter = queryForm.QueryFilter;
				queryForm.Close();
				queryForm.Dispose();
				// clean up table held by the UI form - we can't handle having 2 instances open at the same time
				pTable = null;
                // change cursor to hour glass
                hWaitCursor = LoadCursor(IntPtr.Zero, (IntPtr)IDC_WAIT);
                // Each exit path after this calls SetCursor(oldCursor) when oldCursor is a handle,
                // to put the previous cursor back.
                oldCursor = SetCursor(hWaitCursor);

				// The inner try makes sure the previous cursor is restored on every error before
				// the generic exception is thrown.
				try
				{
					// Each step writes a debug message to the job database log, so the log shows
					// how far a failed load got.
					jtxDb.LogMessage((int)esriJTXLogMessageType.esriJTXLogMessageTypeDebug, 1000, "JTXExt: LoadTransactions is trying to load the transactions..");
					IJTXTransactionManager pTransactionManager = jtxDb.TransactionManager;
					jtxDb.LogMessage((int)esriJTXLogMessageType.esriJTXLogMessageTypeDebug, 1000, "JTXExt: LoadTransactions retrieved the TransactionsManager..");

					IJTXTransactionSet pTransactionSet = pTransactionManager.GetLoggedTransactions(filter);
					jtxDb.LogMessage((int)esriJTXLogMessageType.esriJTXLogMessageTypeDebug, 1000, "JTXExt: LoadTransactions retrieved the Transactions set using the query filter (WHERE clause = " + filter.WhereClause + ")");

					// A null or empty set gives a warning; the cursor is restored and the command
					// returns.
					if((pTransactionSet == null) || (pTransactionSet.Count == 0))
					{
						jtxDb.LogMessage((int)esriJTXLogMessageType.esriJTXLogMessageTypeDebug, 1000, "JTXExt: LoadTransactions found no matching transactions..");
						MessageBox.Show(JTXExt.Properties.Resources.NoMatchingTransactions, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						if (oldCursor != IntPtr.Zero) hWaitCursor = SetCursor(oldCursor);
						return;
					}

					// get the currently active map
					IMxDocument pMxDocument = m_pApp.Document as IMxDocument;
					IMap pMap = pMxDocument.FocusMap;
					jtxDb.LogMessage((int)esriJTXLogMessageType.esriJTXLogMessageTypeDebug, 1000, "JTXExt: LoadTransactions retrieved the MxDoc (is " + (pMxDocument == null ? "null" : "not null") + "and the FocusMap (is "+(pMap == null ? "null" : "not null")+"..");

					// The single set is wrapped in a list because the layer builder takes a list
					// of sets.
					List<IJTXTransactionSet> pTranSets = new List<IJTXTransactionSet>();
					pTranSets.Add(pTransactionSet);
				
					// generate a layer containing the transactions that meet the filter criteria
					bool transactionExceptions;
					jtxDb.LogMessage((int)esriJTXLogMessageType.esriJTXLogMessageTypeDebug, 1000, "JTXExt: LoadTransactions generating the TransactionLayer..");
					// This overload also sets transactionExceptions. When it is true a warning is
					// shown, but the layer is still added if one was built.
					ILayer pLayer = Globals.GenerateTransactionLayer(layerName,pTranSets, out transactionExceptions);
					if (transactionExceptions)
					{
						MessageBox.Show(JTXExt.Properties.Resources.TransactionExceptions, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					if (pLayer == null)
					{
						jtxDb.LogMessage((int)esriJTXLogMessageType.esriJTXLogMessageTypeDebug, 1000, "JTXExt: LoadTransactions found no spatial transactions..");
						MessageBox.Show(JTXExt.Properties.Resources.NoSpatialTransactions, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						if(oldCursor != IntPtr.Zero) hWaitCursor = SetCursor(oldCursor);
						return;
					}
					jtxDb.LogMessage((int)esriJTXLogMessageType.esriJTXLogMessageTypeDebug, 1000, "JTXExt: LoadTransactions generated the ILayer TransactionLayer..");
					pMap.AddLayer(pLayer);
					jtxDb.LogMessage((int)esriJTXLogMessageType.esriJTXLogMessageTypeDebug, 1000, "JTXExt: LoadTransactions added the TransactionLayer to the FocusMap..");
					pMxDocument.UpdateContents();
					jtxDb.LogMessage((int)esriJTXLogMessageType.esriJTXLogMessageTypeDebug, 1000, "JTXExt: LoadTransactions updated the MxDoc contents..");
					pMxDocument.ActiveView.Refresh();
					jtxDb.LogMessage((int)esriJTXLogMessageType.esriJTXLogMessageTypeDebug, 1000, "JTXExt: LoadTransactions refreshed the MxDoc ActiveView..");
					if (oldCursor != IntPtr.Zero) hWaitCursor = SetCursor(oldCursor);
				}
				catch (Exception ex)
				{
					jtxDb.LogMessage((int)esriJTXLogMessageType.esriJTXLogMessageTypeDebug, 1000, "JTXExt: LoadTransactions caught exception = "+ex.Message);
					if (oldCursor != IntPtr.Zero) hWaitCursor = SetCursor(oldCursor);
					// The original exception text goes only to the log; the user sees the generic
					// resource message.
					throw (new Exception(JTXExt.Properties.Resources.UnableToLoadTransactions));
				}
			}
			catch(Exception ex)
			{
				// Shows errors from opening the table or the dialog, and the message rethrown from
				// the inner handler.
				MessageBox.Show(ex.Message);
			}
		}
		#endregion

		#region Class Properties
		public string Message
		{
			get{return JTXExt.Properties.Resources.LoadJobTransLayer;} 
		}
		public int Bitmap 
		{
			get{return m_hBitmap.ToInt32();} 
		}

		public void OnCreate(object hook)
		{
			m_pApp = (IApplication)hook;
			m_pJtxExtension = m_pApp.FindExtensionByName( JTXExt.Properties.Resources.ExtensionName ) as IJTXExtension;
		}

		public string Caption
		{
			get{return JTXExt.Properties.Resources.LoadJobTransLayer;} 
		}
		public string Tooltip
		{
			get{return JTXExt.Properties.Resources.LoadJobTransLayerToolTip;}
		}

		public int HelpContextID
		{ 
			get {return 0;}
		}

		public string Name
		{
			get
			{
				return "ESRI.ArcGIS.JTXExt.LoadTransactions";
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
                // Unlike LoadChangesLayer, this needs no edit session, only the extension in the
                // enabled state.
                return ((IExtensionConfig)m_pJtxExtension).State == esriExtensionState.esriESEnabled;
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

		#region Win32 API
        /// <summary>
        /// SetCursor returns the handle of the previous cursor, which is how oldCursor saves it for
        /// restoring.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "SetCursor")]
        static extern IntPtr SetCursor(IntPtr hCursor);

        /// <summary>
        /// With a zero instance handle and a system cursor ID, LoadCursor returns a stock system
        /// cursor.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "LoadCursor")]
        static extern IntPtr LoadCursor(IntPtr hInstance, IntPtr lpCursorName);

		/// <summary>
		/// Win32 system ID of the wait (hourglass) cursor, passed to LoadCursor cast to IntPtr.
		/// </summary>
		private long IDC_WAIT = 32514;
		#endregion

		#region variables
		/// <summary>
		/// Set in OnCreate and read by OnClick.
		/// </summary>
		private IApplication m_pApp;

		private System.Drawing.Bitmap m_Bitmap;
		private System.IntPtr m_hBitmap;
		private IJTXExtension m_pJtxExtension;
		#endregion variables
  }
}
