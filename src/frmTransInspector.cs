/*
 * Lists the features and graphics near a map location, together with the transactions logged
 * against them, in a tree. Selecting a transaction fills the grid and labels with its before and
 * after values and draws its shapes over the map. Selecting a feature node flashes that feature's
 * shape. SetDatabase and the ActiveView setter must both run before any populate call, because the
 * transaction manager, the configuration manager and the map's spatial reference all come from
 * them. FeatureSelected fills the shared drawing collections, and AfterDraw paints them on every
 * later redraw. The context menu hides either shape or writes either state back into the edit
 * workspace through ApplyChanges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.JTX;
using System.Reflection;
using ESRI.ArcGIS.JTXExt.Properties;
using System.Security.Cryptography;
using System.Text;
using ESRI.ArcGIS.DataSourcesGDB;

namespace ESRI.ArcGIS.JTXExt
{
	public class frmTransInspector : Form
	{
		private System.Windows.Forms.TreeView treeView1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Symbols kept parallel to m_pGeomCol by index; AfterDraw gives geometry i the symbol at
		/// i, so both must be filled together and in the same order.
		/// </summary>
		private ArrayList			m_pDrawSymCol;
		/// <summary>
		/// Shapes AfterDraw paints over the map; null means nothing is drawn.
		/// </summary>
		private IGeometryCollection m_pGeomCol;
		/// <summary>
		/// Annotation elements that AfterDraw draws after the shapes; it is replaced every time
		/// m_pGeomCol is replaced, so it is never null while m_pGeomCol is set.
		/// </summary>
		private IElementCollection	m_pElementCol;
		private long				m_lSortOrder;
		private IActiveView			m_pActiveView;
		/// <summary>
		/// The map's spatial reference, captured when ActiveView is set; SetCorrectSpatRef projects
		/// transaction shapes into it.
		/// </summary>
		private ISpatialReference	m_pSpatRefMap;
		private IJTXDatabase		m_pDatabase;
		private IJTXConfiguration	m_pConfigMan;
		/// <summary>
		/// Source of logged transactions for the tree queries; set by SetDatabase.
		/// </summary>
		private IJTXTransactionManager m_pTransMan;
		/// <summary>
		/// Toggled from the context menu; the hide flags only matter for transactions that carry
		/// two shapes.
		/// </summary>
		private bool				m_bHideBefore = false;
		private bool				m_bHideAfter = false;
		private ContextMenu contextMenu1;
		private MenuItem mnuItemAfter;
		private IApplication				m_pApp;
		/// <summary>
		/// The node last right-clicked on. ApplyChanges acts on this node, which can differ from
		/// the selected node.
		/// </summary>
		private TreeNode m_pClickedNode;
		/// <summary>
		/// Keyed both by table name and by table name joined to GFID, so that repeated elements in
		/// one PopulateClosestGraphics call reuse the same layer and feature nodes.
		/// </summary>
		private Hashtable m_pTreeNodes;
		/// <summary>
		/// Maps a transaction node built from a graphic to that graphic's geometry, so
		/// FeatureSelected can flash it.
		/// </summary>
		private Hashtable m_pNodeGeometries;
        /// <summary>
        /// One delegate instance held in a field, so every subscribe and unsubscribe on a view uses
        /// the same handler.
        /// </summary>
        private ESRI.ArcGIS.Carto.IActiveViewEvents_AfterDrawEventHandler m_AfterDraw = null;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.MenuItem mnuItemBefore;
		private System.Windows.Forms.MenuItem mnuItemApplyBeforeVals;
		private System.Windows.Forms.MenuItem mnuItemApplyAfterVals;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label lblTransTypeValue;
		private System.Windows.Forms.Label lblDateValue;
		private System.Windows.Forms.Label lblLoggedByValue;
		private System.Windows.Forms.Label lblJobIDValue;
		private System.Windows.Forms.Label lblClassValue;
		private System.Windows.Forms.Label lblTransType;
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.Label lblLoggedBy;
		private System.Windows.Forms.Label lblJobID;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Label lblClass;
		private System.Windows.Forms.Panel pnlTransactionInfo;
		private System.Windows.Forms.Button bannerNoLinkProps;
		private ESRI.ArcGIS.ArcMapUI.IDocumentEvents_ActiveViewChangedEventHandler m_AVCDocument;
		public frmTransInspector()
		{
			InitializeComponent();
			m_AfterDraw = new ESRI.ArcGIS.Carto.IActiveViewEvents_AfterDrawEventHandler(AfterDraw);
		}

		/// <summary>
		/// Unhooks AfterDraw so the view stops calling into a disposed form. The empty catch
		/// absorbs the NullReferenceException raised when no view was ever set.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
            try
            {
                ((ESRI.ArcGIS.Carto.IActiveViewEvents_Event)m_pActiveView).AfterDraw -= m_AfterDraw;
            }
            catch
            {
            }
			base.Dispose( disposing );
		}

		public long SortOrder
		{
			get
			{
				return m_lSortOrder;
			}
			set
			{
				m_lSortOrder = value;
			}
		}

		public IActiveView ActiveView
		{
			get
			{
				return m_pActiveView;
			}
			// Detaches from the old view before attaching to the new one, so the overlay is not
			// drawn twice. The view must also implement IMap, or the cast that reads the spatial
			// reference throws.
			set
			{
				if (m_pActiveView != null)
					((ESRI.ArcGIS.Carto.IActiveViewEvents_Event)m_pActiveView).AfterDraw -= m_AfterDraw;
				m_pActiveView = value;
				if (m_pActiveView != null)
				{
					((ESRI.ArcGIS.Carto.IActiveViewEvents_Event)m_pActiveView).AfterDraw += m_AfterDraw;
					m_pSpatRefMap = ((IMap)m_pActiveView).SpatialReference;
				}
			}
		}

		public void LoadInspector(Hashtable pFeatures, int closestIndex, IApplication pApp)
		{
		    treeView1.Nodes.Clear();

		    for (int i = 0; i < pFeatures.Count; i++)
		    {
		    }
		}

		/// <summary>
		/// Moves the AfterDraw hook from the old view to the document's current active view and
		/// makes that view the drawing target.
		/// </summary>
		private void OnActiveViewChanged()
		{
			IMxDocument pDoc = (IMxDocument)m_pApp.Document;
			if (m_pActiveView != null)
				((ESRI.ArcGIS.Carto.IActiveViewEvents_Event)m_pActiveView).AfterDraw -= m_AfterDraw;
            ((ESRI.ArcGIS.Carto.IActiveViewEvents_Event)pDoc.ActiveView).AfterDraw += m_AfterDraw;
			m_pActiveView = pDoc.ActiveView;
		}

		/// <summary>
		/// Flips the flag and redraws the selected node, so the change shows at once.
		/// </summary>
		private void mnuItemBefore_Click(object sender, System.EventArgs e)
		{
			m_bHideBefore = !m_bHideBefore;
			FeatureSelected(treeView1.SelectedNode);
		}

		private void mnuItemAfter_Click(object sender, System.EventArgs e)
		{
			m_bHideAfter = !m_bHideAfter;
			FeatureSelected(treeView1.SelectedNode);
		}

		private void treeView1_Click(object sender, System.EventArgs e)
		{
		}

		private void treeView1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		/// <summary>
		/// True only when Convert.ToInt32 accepts the text. For example, "42" gives true, while
		/// "12.5" and "abc" give false. A null string converts to 0 and so gives true.
		/// </summary>
		private static bool IsNumeric(string sString)
		{
			try
			{
				Convert.ToInt32(sString);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Handles both node kinds. A transaction node fills the grid and labels, rebuilds the
		/// drawing collections and triggers a foreground redraw. A feature node empties the
		/// collections, hides the panel and flashes the shape kept in its tag. Any exception is
		/// shown in a message box instead of propagating.
		/// </summary>
		private void FeatureSelected(TreeNode pNode)
		{
			try
			{
				if (pNode == null)
				{
					return;
				}

				if (pNode.Tag is IJTXTransaction)
				{
					// Nulls the drawing collections first, so a redraw that happens while the grid
					// loads draws nothing stale.
					ClearDrawing();
					IJTXTransaction pTrans = (IJTXTransaction)pNode.Tag;
					IGeometryCollection pGeoms = new GeometryBagClass();

					// The grid is hidden while its data source is replaced and shown again
					// afterwards.
					dataGrid1.Visible = false;
					PopulateGridFromTransaction(pTrans);
					dataGrid1.Visible = true;
					pnlTransactionInfo.Visible = true;

					if (pTrans == null)
					{
						return;
					}
				
					m_pGeomCol = new GeometryBagClass();
					m_pDrawSymCol = new ArrayList();
					m_pElementCol = new ElementCollectionClass();

				    if (pTrans is IJTXAnnoTransaction)
				    {
				        IJTXAnnoTransaction pTransAnno = (IJTXAnnoTransaction)pTrans;
				        m_pElementCol.Add(pTransAnno.Element, 0);
				    }
				    
					// Copies the transaction's shapes into a fresh bag. The bag's spatial
					// reference is the source that SetCorrectSpatRef compares with the map's.
					pGeoms.AddGeometryCollection(pTrans.Geometry);
					IGeometry pSearchGeometry = (IGeometry)pGeoms;

					// Index 0 inserts at the front, and Missing appends. With both shapes shown,
					// the bag becomes [before, after] and the symbols become [faded, normal].
					object index = 0;
					object missing = System.Type.Missing;

					// A transaction with a single shape is always drawn unfaded and ignores both
					// hide flags.
					if (pGeoms.GeometryCount == 1)
					{
						IGeometry pGeom = SetCorrectSpatRef(pGeoms.get_Geometry(0), pSearchGeometry.SpatialReference);
						m_pGeomCol.AddGeometry(pGeom, ref index, ref missing);
						m_pDrawSymCol.Add(this.GetDrawSym(pGeom.GeometryType, pTrans.TransactionType, false));
					}
					else if (pGeoms.GeometryCount > 1)
					{
						if (!m_bHideBefore)
						{
							IGeometry pGeom = SetCorrectSpatRef(pGeoms.get_Geometry(0), pSearchGeometry.SpatialReference);
							m_pGeomCol.AddGeometry(pGeom, ref index, ref missing);
							m_pDrawSymCol.Add(this.GetDrawSym(pGeom.GeometryType, pTrans.TransactionType, true));
						}
						if (!m_bHideAfter)
						{
							IGeometry pGeom = SetCorrectSpatRef(pGeoms.get_Geometry(1), pSearchGeometry.SpatialReference);
							// The after shape is appended: after the before shape, or alone in the
							// bag when the before shape is hidden.
							m_pGeomCol.AddGeometry(pGeom, ref missing, ref missing);
							m_pDrawSymCol.Add(this.GetDrawSym(pGeom.GeometryType, pTrans.TransactionType, false));
						}
					}

					// The foreground refresh is what makes AfterDraw paint the new collections.
					m_pActiveView.PartialRefresh(esriViewDrawPhase.esriViewForeground, null, null);
					// Only PopulateClosestGraphics fills this map, so it is null until that method
					// has run once.
					if (m_pNodeGeometries != null)
					{
						if (m_pNodeGeometries.Contains(pNode))
						{
							Globals.FlashGeometry(m_pActiveView.ScreenDisplay, (IGeometry)m_pNodeGeometries[pNode]);
						}
					}

				}
				else if (pNode.Tag is IGeometry)
				{
					// Empty collections, rather than null ones, let AfterDraw return early while
					// the flash below still shows the feature.
					m_pGeomCol = new GeometryBagClass();
					m_pDrawSymCol = new ArrayList();
					m_pElementCol = new ElementCollectionClass();

					m_pActiveView.PartialRefresh(esriViewDrawPhase.esriViewForeground, null, null);
					pnlTransactionInfo.Visible = false;
					Globals.FlashGeometry(m_pActiveView.ScreenDisplay, (IGeometry)pNode.Tag);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.ToString());
			}
		}

		/// <summary>
		/// Picks a colour by transaction type and a symbol by geometry type. Adds are green
		/// (0,255,0) and deletes are red (255,0,0). A modify is (100,180,255), or the lighter
		/// (180,230,250) when bFaded marks the before shape. Geometry types other than point,
		/// polyline and polygon return null.
		/// </summary>
		private ISymbol GetDrawSym(esriGeometryType lGeomType, jtxTransactionType lTransType, bool bFaded)
		{
			IGraphicsContainer pGraphicsContainer = (IGraphicsContainer)m_pActiveView;
			IRgbColor pColor = new RgbColorClass();
			ISymbol pSymbol = null;

			switch(lTransType)
			{
				case jtxTransactionType.jtxTransactionTypeAdd:
					pColor.Green = 255;
					break;
				case jtxTransactionType.jtxTransactionTypeDelete:
					pColor.Red = 255;
					break;
				case jtxTransactionType.jtxTransactionTypeModify:
					if (bFaded)
					{
						pColor.Red = 180;
						pColor.Blue = 250;
						pColor.Green = 230;
					}
					else
					{
						pColor.Blue = 255;
						pColor.Red = 100;
						pColor.Green = 180;
					}
					break;
			}

			switch(lGeomType)
			{
				case esriGeometryType.esriGeometryPoint:
					pSymbol = this.GetPointSymbol(pColor);
					break;
				case esriGeometryType.esriGeometryPolyline:
					pSymbol = GetLineSymbol(pColor);
					break;
				case esriGeometryType.esriGeometryPolygon:
					pSymbol = GetPolySymbol(pColor);
					break;

			}

			return pSymbol;
		}

		/// <summary>
		/// The fill takes the colour, and the outline is a default simple line symbol.
		/// </summary>
		private ISymbol GetPolySymbol(IColor pColor)
		{
			ISimpleLineSymbol pSimpLineSym = new SimpleLineSymbolClass();
			ISimpleFillSymbol pSimpFillSym = new SimpleFillSymbolClass();
			pSimpFillSym.Color = pColor;
			pSimpFillSym.Outline = pSimpLineSym;
			return pSimpFillSym as ISymbol;
		}

		private ISymbol GetPointSymbol(IColor pColor)
		{
			ISimpleMarkerSymbol pSimpPointSym = new SimpleMarkerSymbolClass();
			pSimpPointSym.Color = pColor;
			pSimpPointSym.Size = 5;
			return pSimpPointSym as ISymbol;
		}

		private ISymbol GetLineSymbol(IColor pColor)
		{
			ISimpleLineSymbol pSimpLineSym = new SimpleLineSymbolClass();
			pSimpLineSym.Color = pColor;
			pSimpLineSym.Width = 2;
			return pSimpLineSym as ISymbol;
		}

		/// <summary>
		/// Returns the editor's edit workspace while an edit session is open. Otherwise it returns
		/// the data workspace of the extension's current job, looked up by that job's database ID
		/// and version. It returns null when neither applies or any step throws.
		/// </summary>
		private IWorkspace GetActiveDataWorkspace()
		{
			try
			{
				if (m_pApp != null)
				{
					IExtension pExtension = m_pApp.FindExtensionByName("ESRI Object Editor");
					if (pExtension != null)
					{
						IEditor pEd = pExtension as IEditor;
						if (pEd.EditState != esriEditState.esriStateNotEditing)
						{
							return pEd.EditWorkspace;
						}
					}
				}

				if (m_pApp != null)
				{
					IExtension pExtension = m_pApp.FindExtensionByName(Resources.ExtensionName);
					if (pExtension != null)
					{
                        IJTXExtension pJTXExten = pExtension as IJTXExtension;
                        IJTXJob2 pJob = pJTXExten.Job as IJTXJob2;
                        IJTXDatabase2 pDB = m_pDatabase as IJTXDatabase2;
                        IJTXDataWorkspaceName pDataWSName = pJob.ActiveDatabase;
						return pDB.GetDataWorkspace(pDataWSName.DatabaseID, pDataWSName.Version);
					}
				}

			     return null;
			}
			catch (System.Exception )
			{
				return null;
			}
		}

		/// <summary>
		/// Builds a three-column string table for the transaction and resolves a workspace for it.
		/// It reads the subtype of the live row, fills the labels, then adds an optional Shape row
		/// and one row per attribute. The table is bound to the grid only when the attributes, the
		/// table and its subtypes are all available; otherwise the grid stays empty, including the
		/// Shape row.
		/// </summary>
		private void PopulateGridFromTransaction(IJTXTransaction pTrans)
		{
			IJTXTransactionAttribute pAttr;
			IJTXTransactionAttributeSet pAttrSet;

			string		strAfter, strBefore = "";
			bool		bShape = false;
			int			i;

			DataTable	l_DataTable = new DataTable("Transaction Info");
			
			ClearGrid();

			if (pTrans == null)
			{
				return;
			}

			// Two shapes means both a before and an after shape exist. They are not shown as text,
			// so the Shape row holds placeholders.
			if (pTrans.Geometry.GeometryCount == 2)
			{
				bShape = true;
			}

			DataColumn l_Column = new DataColumn();
			l_Column.DataType = System.Type.GetType("System.String");
			l_Column.ColumnName = Resources.FIELD;
			l_Column.ReadOnly = true;
			l_Column.Unique = false;
			l_DataTable.Columns.Add(l_Column);

			l_Column = new DataColumn();
			l_Column.DataType = System.Type.GetType("System.String");
			l_Column.ColumnName = Resources.PREVIOUS;
			l_Column.AutoIncrement = false;
			l_Column.ReadOnly = true;
			l_Column.Unique = false;
			l_DataTable.Columns.Add(l_Column);

			l_Column = new DataColumn();
			l_Column.DataType = System.Type.GetType("System.String");
			l_Column.ColumnName = Resources.NEW;
			l_Column.ReadOnly = true;
			l_Column.Unique = false;
			l_DataTable.Columns.Add(l_Column);

		    var pTransaction2 = (IJTXTransaction2)pTrans;

            IFeatureWorkspace pFWorkspace = null;
            // A transaction that records its own data workspace ID is opened with an empty
            // version. Otherwise the workspace comes from the editor or the active job.
            string strDataWSID = pTransaction2.DataWorkspaceID;
            if (!string.IsNullOrEmpty(strDataWSID))
            {
                IJTXDatabase2 pDB2 = m_pDatabase as IJTXDatabase2;
                pFWorkspace = (IFeatureWorkspace)pDB2.GetDataWorkspace(strDataWSID, "");
            }
            else
            {
				IWorkspace pWSpace1 = GetActiveDataWorkspace();
				if (pWSpace1 != null)
				{
					pFWorkspace = pWSpace1 as IFeatureWorkspace;
				}
            }	

			ITable			pTable = null;
			ISubtypes		pSubtypes = null;
			// -1 marks an unknown subtype; subtype domains are looked up only for a code of 0 or
			// more.
			int				nSubtypeVal = -1;
					
			if (pFWorkspace != null)
			{
                pTable = pFWorkspace.OpenTable(pTrans.TableName);
				pSubtypes = (ISubtypes)pTable;
				if (pSubtypes.HasSubtype)
				{
					IField pGFIDField = pTable.Fields.get_Field(pTable.Fields.FindField(pTrans.GFIDField));

				    var pQFilter = new QueryFilterClass();

					// Text-like GFID fields are quoted with embedded quotes doubled, and numeric
					// ones go in bare. For example, a GFID of O'Neil becomes GFID = 'O''Neil'.
					if ((pGFIDField.Type == esriFieldType.esriFieldTypeString) || (pGFIDField.Type == esriFieldType.esriFieldTypeGUID) || (pGFIDField.Type == esriFieldType.esriFieldTypeGlobalID))
					{
						pQFilter.WhereClause = pTrans.GFIDField + " = '" + EscapeSqlLiteral(pTrans.GFID) + "'";
					}
					else
					{
						pQFilter.WhereClause = pTrans.GFIDField + " = " + pTrans.GFID;
					}
					
					// A recycling cursor is enough because only the first matching row's subtype
					// code is read.
					ICursor pCursor = pTable.Search(pQFilter, true);
					IRow pRow = pCursor.NextRow();
					if (pRow != null)
					{
						IRowSubtypes pRowSubtypes = (IRowSubtypes)pRow;
						nSubtypeVal = pRowSubtypes.SubtypeCode;
					}
					if (Marshal.IsComObject(pCursor))
						Marshal.ReleaseComObject(pCursor);
				}
            }

			lblClassValue.Text = pTrans.TableName;
			// Globals.NullDate marks a missing date, which is shown as a blank label.
			if (pTrans.TransactionDate != Globals.NullDate)
			{
				lblDateValue.Text = pTrans.TransactionDate.ToString();
			}
			else
			{
				lblDateValue.Text = "";
			}

			if (pTrans.JobID != 0)
			{
				lblJobIDValue.Text = pTrans.JobID.ToString();
			}
			else
			{
				lblJobIDValue.Text = "";
			}

			// The logged-by value is shown only when the caption label lblLoggedBy has text.
			if (lblLoggedBy.Text != "")
			{
				lblLoggedByValue.Text = pTrans.LoggedBy;
			}
			else
			{
				lblLoggedByValue.Text = "";
			}

			lblTransTypeValue.Text = GetTransactionName(pTrans.TransactionType);

			if (bShape)
			{
				DataRow l_row = l_DataTable.NewRow();
				l_row[Resources.FIELD] = "Shape";
				l_row[Resources.PREVIOUS] = "...";
				l_row[Resources.NEW] = "...";
				l_DataTable.Rows.Add(l_row);
			}

			pAttrSet = pTrans.Attributes;

			if ((pAttrSet != null) && (pTable != null) && (pSubtypes != null))
			{
				for (i = 0; (i <= (pAttrSet.Count - 1)); i++)
				{
					pAttr = pAttrSet.get_Item(i);

					strBefore = pAttr.PreviousValue;
					strAfter = pAttr.NewValue;

					IField pField = pTable.Fields.get_Field(pTable.Fields.FindField(pAttr.FieldName));
					IDomain pDomain = pField.Domain;
					// The field's own domain takes priority; the domain of the row's subtype is
					// the fallback.
					if (pDomain == null)
					{
						if (nSubtypeVal >= 0)
						{
							pDomain = pSubtypes.get_Domain(nSubtypeVal, pAttr.FieldName);
						}
					  }

					if (pDomain != null)
					{
						if (pDomain is ICodedValueDomain)
						{
                            var pCodedDomain = (ICodedValueDomain) pDomain;
						  int nDomainCodeVal;
						  int x;
							// Only text that parses as an integer is replaced with its coded name.
							// For example, "3" in a domain whose code 3 is named Paved becomes
							// Paved. Non-numeric text is kept as it is.
							if (int.TryParse(strBefore, out x))
							{
								nDomainCodeVal = Convert.ToInt32(strBefore);
								strBefore = DomainValue(pCodedDomain, nDomainCodeVal);
							}
							if (int.TryParse(strAfter, out x))
							{
								nDomainCodeVal = Convert.ToInt32(strAfter);
								strAfter = DomainValue(pCodedDomain, nDomainCodeVal);
							}
						}
					}

					// Adds and deletes override the resolved text with the INSERT and DELETE
					// resource markers in the side that has no state.
					if (pTrans.TransactionType == jtxTransactionType.jtxTransactionTypeAdd)
					{
						strBefore = Resources.INSERT;
					}

					if (pTrans.TransactionType == jtxTransactionType.jtxTransactionTypeDelete)
					{
						strAfter = Resources.DELETE;
					}

					DataRow l_row = l_DataTable.NewRow();
					l_row[Resources.FIELD] = pAttr.FieldName;
					l_row[Resources.PREVIOUS] = strBefore;
					l_row[Resources.NEW] = strAfter;
					l_DataTable.Rows.Add(l_row);
				}
				dataGrid1.DataSource = l_DataTable;
			}
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
		/// O'Neil becomes O''Neil. A null input is returned as null.
		/// </summary>
		private static string EscapeSqlLiteral(string sValue)
		{
			if (sValue == null)
			{
				return sValue;
			}
			return sValue.Replace("'", "''");
		}

		/// <summary>
		/// Scans the codes in order and returns the name of the first code whose integer value
		/// equals domainValue. Codes that do not convert to an integer throw and are skipped. With
		/// no match the number comes back as text, so 7 gives "7".
		/// </summary>
		private string DomainValue(ICodedValueDomain pDomain, long domainValue)
		{
			long lCode;

			for (int i = 0; i < pDomain.CodeCount; i++)
			{
                try
                {
                    lCode = Convert.ToInt32(pDomain.get_Value(i));
                    if (lCode == domainValue)
                    {
                        return pDomain.get_Name(i);
                    }
                }
                catch (System.Exception)
                {
                }
			}

			return domainValue.ToString();
		}

		private void ClearGrid()
		{
			dataGrid1.DataSource = null;
		}

		/// <summary>
		/// Runs on every AfterDraw notification of the hooked view, whatever the phase. It paints
		/// each stored shape with its paired symbol between StartDrawing and FinishDrawing, then
		/// draws each stored annotation element on the display it was given.
		/// </summary>
		private void AfterDraw(IDisplay pDisplay, esriViewDrawPhase pPhase)
		{
			// Null is the cleared state set by ClearDrawing. Because FeatureSelected always
			// replaces m_pElementCol along with m_pGeomCol, m_pElementCol is set whenever this
			// check passes.
			if (m_pGeomCol == null)
			{
				return;
			}

			if ((m_pGeomCol.GeometryCount == 0) && (m_pElementCol.Count == 0))
			{
				return;
			}

			m_pActiveView.ScreenDisplay.StartDrawing(0, -1);
			for (int i=0;i<m_pGeomCol.GeometryCount;i++)
			{
				IGeometry pGeom = m_pGeomCol.get_Geometry(i);
				m_pActiveView.ScreenDisplay.SetSymbol((ISymbol)m_pDrawSymCol[i]);
				switch(pGeom.GeometryType)
				{
					case esriGeometryType.esriGeometryPoint:
						m_pActiveView.ScreenDisplay.DrawPoint(pGeom);
						break;
					case esriGeometryType.esriGeometryPolyline:
						m_pActiveView.ScreenDisplay.DrawPolyline(pGeom);
						break;
					case esriGeometryType.esriGeometryPolygon:
						m_pActiveView.ScreenDisplay.DrawPolygon(pGeom);
						break;
				}
			}

			for (int i = 0; i < m_pElementCol.Count; i++)
			{
				IElement pEl;
				int nIndex;
				m_pElementCol.QueryItem(i, out pEl, out nIndex);

				pEl.Draw(pDisplay, null);
			}

			m_pActiveView.ScreenDisplay.FinishDrawing();
		}

	    /// <summary>
	    /// Nulls the shapes and symbols so AfterDraw stops drawing, then refreshes the foreground
	    /// to erase what was painted. It can be called before any view is set.
	    /// </summary>
	    public void ClearDrawing()
		{
			m_pGeomCol = null;
			m_pDrawSymCol = null;
			if (m_pActiveView == null)
			{
				return;
			}
			m_pActiveView.PartialRefresh(esriViewDrawPhase.esriViewForeground, null, null);
		}

		/// <summary>
		/// Returns the shape unchanged when either spatial reference is null or their names match
		/// ignoring case; for example, WGS_1984 and wgs_1984 count as the same. Otherwise it clones
		/// the shape so the transaction's own geometry stays unchanged, tags the clone with the
		/// source reference and projects it into the map's reference.
		/// </summary>
		private IGeometry SetCorrectSpatRef(IGeometry pGeom, ISpatialReference pSpatRef)
		{
			if (pSpatRef == null)
			{
				return pGeom;
			}

			if (m_pSpatRefMap == null)
			{
				return pGeom;
			}

			if (!pSpatRef.Name.Equals(m_pSpatRefMap.Name, StringComparison.OrdinalIgnoreCase))
			{
				IClone pClone = (IClone)pGeom;
				pGeom = (IGeometry)pClone.Clone();
				pGeom.SpatialReference = pSpatRef;
				pGeom.Project(m_pSpatRefMap);
			}
			return pGeom;
		}

		/// <summary>
		/// Opens the menu only for a right click on a transaction node. The check marks show which
		/// shapes are visible. Applying before values needs an open edit session and a delete or
		/// modify, since those have a before state; applying after values needs an add or modify.
		/// The node is stored for ApplyChanges.
		/// </summary>
		private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				var node = treeView1.GetNodeAt(e.X, e.Y);
				if (node != null)
				{
                    if (node.Tag is IJTXTransaction)
                    {
				        mnuItemBefore.Checked = !m_bHideBefore;
				        mnuItemAfter.Checked = !m_bHideAfter;

                        var pTrans = (IJTXTransaction)node.Tag;
                        var bModifyDel = pTrans.TransactionType == jtxTransactionType.jtxTransactionTypeDelete || pTrans.TransactionType == jtxTransactionType.jtxTransactionTypeModify;
                        var bModifyAdd = pTrans.TransactionType == jtxTransactionType.jtxTransactionTypeAdd || pTrans.TransactionType == jtxTransactionType.jtxTransactionTypeModify;
                        var pEditor = (IEditor)m_pApp.FindExtensionByName("ESRI Object Editor");
                        this.mnuItemApplyBeforeVals.Enabled = (pEditor.EditState == esriEditState.esriStateEditing) & bModifyDel;
                        this.mnuItemApplyAfterVals.Enabled = (pEditor.EditState == esriEditState.esriStateEditing) & bModifyAdd;

                        var point = new System.Drawing.Point(e.X, e.Y);

                        this.m_pClickedNode = node;

                        this.contextMenu1.Show((System.Windows.Forms.Control)sender, point);
                    }
				}
			}
		}
		/// <summary>
		/// Creates the controls and reads their text, layout and visibility from the form's
		/// resources. It also wires the tree, menu and form events to the handlers in this class.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmTransInspector));
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.mnuItemBefore = new System.Windows.Forms.MenuItem();
			this.mnuItemAfter = new System.Windows.Forms.MenuItem();
			this.mnuItemApplyBeforeVals = new System.Windows.Forms.MenuItem();
			this.mnuItemApplyAfterVals = new System.Windows.Forms.MenuItem();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.pnlTransactionInfo = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lblTransTypeValue = new System.Windows.Forms.Label();
			this.lblDateValue = new System.Windows.Forms.Label();
			this.lblLoggedByValue = new System.Windows.Forms.Label();
			this.lblJobIDValue = new System.Windows.Forms.Label();
			this.lblClassValue = new System.Windows.Forms.Label();
			this.lblTransType = new System.Windows.Forms.Label();
			this.lblDate = new System.Windows.Forms.Label();
			this.lblLoggedBy = new System.Windows.Forms.Label();
			this.lblJobID = new System.Windows.Forms.Label();
			this.lblClass = new System.Windows.Forms.Label();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.bannerNoLinkProps = new System.Windows.Forms.Button();
			this.pnlTransactionInfo.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.AccessibleDescription = resources.GetString("treeView1.AccessibleDescription");
			this.treeView1.AccessibleName = resources.GetString("treeView1.AccessibleName");
			this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("treeView1.Anchor")));
			this.treeView1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("treeView1.BackgroundImage")));
			this.treeView1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("treeView1.Dock")));
			this.treeView1.Enabled = ((bool)(resources.GetObject("treeView1.Enabled")));
			this.treeView1.Font = ((System.Drawing.Font)(resources.GetObject("treeView1.Font")));
			this.treeView1.HideSelection = false;
			this.treeView1.ImageIndex = ((int)(resources.GetObject("treeView1.ImageIndex")));
			this.treeView1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("treeView1.ImeMode")));
			this.treeView1.Indent = ((int)(resources.GetObject("treeView1.Indent")));
			this.treeView1.ItemHeight = ((int)(resources.GetObject("treeView1.ItemHeight")));
			this.treeView1.Location = ((System.Drawing.Point)(resources.GetObject("treeView1.Location")));
			this.treeView1.Name = "treeView1";
			this.treeView1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("treeView1.RightToLeft")));
			this.treeView1.SelectedImageIndex = ((int)(resources.GetObject("treeView1.SelectedImageIndex")));
			this.treeView1.Size = ((System.Drawing.Size)(resources.GetObject("treeView1.Size")));
			this.treeView1.TabIndex = ((int)(resources.GetObject("treeView1.TabIndex")));
			this.treeView1.Text = resources.GetString("treeView1.Text");
			this.treeView1.Visible = ((bool)(resources.GetObject("treeView1.Visible")));
			this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
			this.treeView1.Click += new System.EventHandler(this.treeView1_Click);
			this.treeView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyUp);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.mnuItemBefore,
																						 this.mnuItemAfter,
																						 this.mnuItemApplyBeforeVals,
																						 this.mnuItemApplyAfterVals});
			this.contextMenu1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenu1.RightToLeft")));
			// 
			// mnuItemBefore
			// 
			this.mnuItemBefore.Enabled = ((bool)(resources.GetObject("mnuItemBefore.Enabled")));
			this.mnuItemBefore.Index = 0;
			this.mnuItemBefore.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuItemBefore.Shortcut")));
			this.mnuItemBefore.ShowShortcut = ((bool)(resources.GetObject("mnuItemBefore.ShowShortcut")));
			this.mnuItemBefore.Text = resources.GetString("mnuItemBefore.Text");
			this.mnuItemBefore.Visible = ((bool)(resources.GetObject("mnuItemBefore.Visible")));
			this.mnuItemBefore.Click += new System.EventHandler(this.mnuItemBefore_Click);
			// 
			// mnuItemAfter
			// 
			this.mnuItemAfter.Enabled = ((bool)(resources.GetObject("mnuItemAfter.Enabled")));
			this.mnuItemAfter.Index = 1;
			this.mnuItemAfter.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuItemAfter.Shortcut")));
			this.mnuItemAfter.ShowShortcut = ((bool)(resources.GetObject("mnuItemAfter.ShowShortcut")));
			this.mnuItemAfter.Text = resources.GetString("mnuItemAfter.Text");
			this.mnuItemAfter.Visible = ((bool)(resources.GetObject("mnuItemAfter.Visible")));
			this.mnuItemAfter.Click += new System.EventHandler(this.mnuItemAfter_Click);
			// 
			// mnuItemApplyBeforeVals
			// 
			this.mnuItemApplyBeforeVals.Enabled = ((bool)(resources.GetObject("mnuItemApplyBeforeVals.Enabled")));
			this.mnuItemApplyBeforeVals.Index = 2;
			this.mnuItemApplyBeforeVals.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuItemApplyBeforeVals.Shortcut")));
			this.mnuItemApplyBeforeVals.ShowShortcut = ((bool)(resources.GetObject("mnuItemApplyBeforeVals.ShowShortcut")));
			this.mnuItemApplyBeforeVals.Text = resources.GetString("mnuItemApplyBeforeVals.Text");
			this.mnuItemApplyBeforeVals.Visible = ((bool)(resources.GetObject("mnuItemApplyBeforeVals.Visible")));
			this.mnuItemApplyBeforeVals.Click += new System.EventHandler(this.mnuItemApplyVals_Click);
			// 
			// mnuItemApplyAfterVals
			// 
			this.mnuItemApplyAfterVals.Enabled = ((bool)(resources.GetObject("mnuItemApplyAfterVals.Enabled")));
			this.mnuItemApplyAfterVals.Index = 3;
			this.mnuItemApplyAfterVals.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuItemApplyAfterVals.Shortcut")));
			this.mnuItemApplyAfterVals.ShowShortcut = ((bool)(resources.GetObject("mnuItemApplyAfterVals.ShowShortcut")));
			this.mnuItemApplyAfterVals.Text = resources.GetString("mnuItemApplyAfterVals.Text");
			this.mnuItemApplyAfterVals.Visible = ((bool)(resources.GetObject("mnuItemApplyAfterVals.Visible")));
			this.mnuItemApplyAfterVals.Click += new System.EventHandler(this.mnuItemApplyAfterVals_Click);
			// 
			// splitter1
			// 
			this.splitter1.AccessibleDescription = resources.GetString("splitter1.AccessibleDescription");
			this.splitter1.AccessibleName = resources.GetString("splitter1.AccessibleName");
			this.splitter1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitter1.Anchor")));
			this.splitter1.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.splitter1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitter1.BackgroundImage")));
			this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitter1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitter1.Dock")));
			this.splitter1.Enabled = ((bool)(resources.GetObject("splitter1.Enabled")));
			this.splitter1.Font = ((System.Drawing.Font)(resources.GetObject("splitter1.Font")));
			this.splitter1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitter1.ImeMode")));
			this.splitter1.Location = ((System.Drawing.Point)(resources.GetObject("splitter1.Location")));
			this.splitter1.MinExtra = ((int)(resources.GetObject("splitter1.MinExtra")));
			this.splitter1.MinSize = ((int)(resources.GetObject("splitter1.MinSize")));
			this.splitter1.Name = "splitter1";
			this.splitter1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitter1.RightToLeft")));
			this.splitter1.Size = ((System.Drawing.Size)(resources.GetObject("splitter1.Size")));
			this.splitter1.TabIndex = ((int)(resources.GetObject("splitter1.TabIndex")));
			this.splitter1.TabStop = false;
			this.splitter1.Visible = ((bool)(resources.GetObject("splitter1.Visible")));
			// 
			// pnlTransactionInfo
			// 
			this.pnlTransactionInfo.AccessibleDescription = resources.GetString("pnlTransactionInfo.AccessibleDescription");
			this.pnlTransactionInfo.AccessibleName = resources.GetString("pnlTransactionInfo.AccessibleName");
			this.pnlTransactionInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlTransactionInfo.Anchor")));
			this.pnlTransactionInfo.AutoScroll = ((bool)(resources.GetObject("pnlTransactionInfo.AutoScroll")));
			this.pnlTransactionInfo.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlTransactionInfo.AutoScrollMargin")));
			this.pnlTransactionInfo.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlTransactionInfo.AutoScrollMinSize")));
			this.pnlTransactionInfo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlTransactionInfo.BackgroundImage")));
			this.pnlTransactionInfo.Controls.Add(this.panel2);
			this.pnlTransactionInfo.Controls.Add(this.dataGrid1);
			this.pnlTransactionInfo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlTransactionInfo.Dock")));
			this.pnlTransactionInfo.Enabled = ((bool)(resources.GetObject("pnlTransactionInfo.Enabled")));
			this.pnlTransactionInfo.Font = ((System.Drawing.Font)(resources.GetObject("pnlTransactionInfo.Font")));
			this.pnlTransactionInfo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlTransactionInfo.ImeMode")));
			this.pnlTransactionInfo.Location = ((System.Drawing.Point)(resources.GetObject("pnlTransactionInfo.Location")));
			this.pnlTransactionInfo.Name = "pnlTransactionInfo";
			this.pnlTransactionInfo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlTransactionInfo.RightToLeft")));
			this.pnlTransactionInfo.Size = ((System.Drawing.Size)(resources.GetObject("pnlTransactionInfo.Size")));
			this.pnlTransactionInfo.TabIndex = ((int)(resources.GetObject("pnlTransactionInfo.TabIndex")));
			this.pnlTransactionInfo.Text = resources.GetString("pnlTransactionInfo.Text");
			this.pnlTransactionInfo.Visible = ((bool)(resources.GetObject("pnlTransactionInfo.Visible")));
			// 
			// panel2
			// 
			this.panel2.AccessibleDescription = resources.GetString("panel2.AccessibleDescription");
			this.panel2.AccessibleName = resources.GetString("panel2.AccessibleName");
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel2.Anchor")));
			this.panel2.AutoScroll = ((bool)(resources.GetObject("panel2.AutoScroll")));
			this.panel2.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel2.AutoScrollMargin")));
			this.panel2.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel2.AutoScrollMinSize")));
			this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel2.Controls.Add(this.lblTransTypeValue);
			this.panel2.Controls.Add(this.lblDateValue);
			this.panel2.Controls.Add(this.lblLoggedByValue);
			this.panel2.Controls.Add(this.lblJobIDValue);
			this.panel2.Controls.Add(this.lblClassValue);
			this.panel2.Controls.Add(this.lblTransType);
			this.panel2.Controls.Add(this.lblDate);
			this.panel2.Controls.Add(this.lblLoggedBy);
			this.panel2.Controls.Add(this.lblJobID);
			this.panel2.Controls.Add(this.lblClass);
			this.panel2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel2.Dock")));
			this.panel2.Enabled = ((bool)(resources.GetObject("panel2.Enabled")));
			this.panel2.Font = ((System.Drawing.Font)(resources.GetObject("panel2.Font")));
			this.panel2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel2.ImeMode")));
			this.panel2.Location = ((System.Drawing.Point)(resources.GetObject("panel2.Location")));
			this.panel2.Name = "panel2";
			this.panel2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel2.RightToLeft")));
			this.panel2.Size = ((System.Drawing.Size)(resources.GetObject("panel2.Size")));
			this.panel2.TabIndex = ((int)(resources.GetObject("panel2.TabIndex")));
			this.panel2.Text = resources.GetString("panel2.Text");
			this.panel2.Visible = ((bool)(resources.GetObject("panel2.Visible")));
			// 
			// lblTransTypeValue
			// 
			this.lblTransTypeValue.AccessibleDescription = resources.GetString("lblTransTypeValue.AccessibleDescription");
			this.lblTransTypeValue.AccessibleName = resources.GetString("lblTransTypeValue.AccessibleName");
			this.lblTransTypeValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTransTypeValue.Anchor")));
			this.lblTransTypeValue.AutoSize = ((bool)(resources.GetObject("lblTransTypeValue.AutoSize")));
			this.lblTransTypeValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTransTypeValue.Dock")));
			this.lblTransTypeValue.Enabled = ((bool)(resources.GetObject("lblTransTypeValue.Enabled")));
			this.lblTransTypeValue.Font = ((System.Drawing.Font)(resources.GetObject("lblTransTypeValue.Font")));
			this.lblTransTypeValue.Image = ((System.Drawing.Image)(resources.GetObject("lblTransTypeValue.Image")));
			this.lblTransTypeValue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTransTypeValue.ImageAlign")));
			this.lblTransTypeValue.ImageIndex = ((int)(resources.GetObject("lblTransTypeValue.ImageIndex")));
			this.lblTransTypeValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTransTypeValue.ImeMode")));
			this.lblTransTypeValue.Location = ((System.Drawing.Point)(resources.GetObject("lblTransTypeValue.Location")));
			this.lblTransTypeValue.Name = "lblTransTypeValue";
			this.lblTransTypeValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTransTypeValue.RightToLeft")));
			this.lblTransTypeValue.Size = ((System.Drawing.Size)(resources.GetObject("lblTransTypeValue.Size")));
			this.lblTransTypeValue.TabIndex = ((int)(resources.GetObject("lblTransTypeValue.TabIndex")));
			this.lblTransTypeValue.Text = resources.GetString("lblTransTypeValue.Text");
			this.lblTransTypeValue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTransTypeValue.TextAlign")));
			this.lblTransTypeValue.Visible = ((bool)(resources.GetObject("lblTransTypeValue.Visible")));
			// 
			// lblDateValue
			// 
			this.lblDateValue.AccessibleDescription = resources.GetString("lblDateValue.AccessibleDescription");
			this.lblDateValue.AccessibleName = resources.GetString("lblDateValue.AccessibleName");
			this.lblDateValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblDateValue.Anchor")));
			this.lblDateValue.AutoSize = ((bool)(resources.GetObject("lblDateValue.AutoSize")));
			this.lblDateValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblDateValue.Dock")));
			this.lblDateValue.Enabled = ((bool)(resources.GetObject("lblDateValue.Enabled")));
			this.lblDateValue.Font = ((System.Drawing.Font)(resources.GetObject("lblDateValue.Font")));
			this.lblDateValue.Image = ((System.Drawing.Image)(resources.GetObject("lblDateValue.Image")));
			this.lblDateValue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDateValue.ImageAlign")));
			this.lblDateValue.ImageIndex = ((int)(resources.GetObject("lblDateValue.ImageIndex")));
			this.lblDateValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblDateValue.ImeMode")));
			this.lblDateValue.Location = ((System.Drawing.Point)(resources.GetObject("lblDateValue.Location")));
			this.lblDateValue.Name = "lblDateValue";
			this.lblDateValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblDateValue.RightToLeft")));
			this.lblDateValue.Size = ((System.Drawing.Size)(resources.GetObject("lblDateValue.Size")));
			this.lblDateValue.TabIndex = ((int)(resources.GetObject("lblDateValue.TabIndex")));
			this.lblDateValue.Text = resources.GetString("lblDateValue.Text");
			this.lblDateValue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDateValue.TextAlign")));
			this.lblDateValue.Visible = ((bool)(resources.GetObject("lblDateValue.Visible")));
			// 
			// lblLoggedByValue
			// 
			this.lblLoggedByValue.AccessibleDescription = resources.GetString("lblLoggedByValue.AccessibleDescription");
			this.lblLoggedByValue.AccessibleName = resources.GetString("lblLoggedByValue.AccessibleName");
			this.lblLoggedByValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblLoggedByValue.Anchor")));
			this.lblLoggedByValue.AutoSize = ((bool)(resources.GetObject("lblLoggedByValue.AutoSize")));
			this.lblLoggedByValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblLoggedByValue.Dock")));
			this.lblLoggedByValue.Enabled = ((bool)(resources.GetObject("lblLoggedByValue.Enabled")));
			this.lblLoggedByValue.Font = ((System.Drawing.Font)(resources.GetObject("lblLoggedByValue.Font")));
			this.lblLoggedByValue.Image = ((System.Drawing.Image)(resources.GetObject("lblLoggedByValue.Image")));
			this.lblLoggedByValue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLoggedByValue.ImageAlign")));
			this.lblLoggedByValue.ImageIndex = ((int)(resources.GetObject("lblLoggedByValue.ImageIndex")));
			this.lblLoggedByValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblLoggedByValue.ImeMode")));
			this.lblLoggedByValue.Location = ((System.Drawing.Point)(resources.GetObject("lblLoggedByValue.Location")));
			this.lblLoggedByValue.Name = "lblLoggedByValue";
			this.lblLoggedByValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblLoggedByValue.RightToLeft")));
			this.lblLoggedByValue.Size = ((System.Drawing.Size)(resources.GetObject("lblLoggedByValue.Size")));
			this.lblLoggedByValue.TabIndex = ((int)(resources.GetObject("lblLoggedByValue.TabIndex")));
			this.lblLoggedByValue.Text = resources.GetString("lblLoggedByValue.Text");
			this.lblLoggedByValue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLoggedByValue.TextAlign")));
			this.lblLoggedByValue.Visible = ((bool)(resources.GetObject("lblLoggedByValue.Visible")));
			// 
			// lblJobIDValue
			// 
			this.lblJobIDValue.AccessibleDescription = resources.GetString("lblJobIDValue.AccessibleDescription");
			this.lblJobIDValue.AccessibleName = resources.GetString("lblJobIDValue.AccessibleName");
			this.lblJobIDValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblJobIDValue.Anchor")));
			this.lblJobIDValue.AutoSize = ((bool)(resources.GetObject("lblJobIDValue.AutoSize")));
			this.lblJobIDValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblJobIDValue.Dock")));
			this.lblJobIDValue.Enabled = ((bool)(resources.GetObject("lblJobIDValue.Enabled")));
			this.lblJobIDValue.Font = ((System.Drawing.Font)(resources.GetObject("lblJobIDValue.Font")));
			this.lblJobIDValue.Image = ((System.Drawing.Image)(resources.GetObject("lblJobIDValue.Image")));
			this.lblJobIDValue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblJobIDValue.ImageAlign")));
			this.lblJobIDValue.ImageIndex = ((int)(resources.GetObject("lblJobIDValue.ImageIndex")));
			this.lblJobIDValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblJobIDValue.ImeMode")));
			this.lblJobIDValue.Location = ((System.Drawing.Point)(resources.GetObject("lblJobIDValue.Location")));
			this.lblJobIDValue.Name = "lblJobIDValue";
			this.lblJobIDValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblJobIDValue.RightToLeft")));
			this.lblJobIDValue.Size = ((System.Drawing.Size)(resources.GetObject("lblJobIDValue.Size")));
			this.lblJobIDValue.TabIndex = ((int)(resources.GetObject("lblJobIDValue.TabIndex")));
			this.lblJobIDValue.Text = resources.GetString("lblJobIDValue.Text");
			this.lblJobIDValue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblJobIDValue.TextAlign")));
			this.lblJobIDValue.Visible = ((bool)(resources.GetObject("lblJobIDValue.Visible")));
			// 
			// lblClassValue
			// 
			this.lblClassValue.AccessibleDescription = resources.GetString("lblClassValue.AccessibleDescription");
			this.lblClassValue.AccessibleName = resources.GetString("lblClassValue.AccessibleName");
			this.lblClassValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblClassValue.Anchor")));
			this.lblClassValue.AutoSize = ((bool)(resources.GetObject("lblClassValue.AutoSize")));
			this.lblClassValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblClassValue.Dock")));
			this.lblClassValue.Enabled = ((bool)(resources.GetObject("lblClassValue.Enabled")));
			this.lblClassValue.Font = ((System.Drawing.Font)(resources.GetObject("lblClassValue.Font")));
			this.lblClassValue.Image = ((System.Drawing.Image)(resources.GetObject("lblClassValue.Image")));
			this.lblClassValue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblClassValue.ImageAlign")));
			this.lblClassValue.ImageIndex = ((int)(resources.GetObject("lblClassValue.ImageIndex")));
			this.lblClassValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblClassValue.ImeMode")));
			this.lblClassValue.Location = ((System.Drawing.Point)(resources.GetObject("lblClassValue.Location")));
			this.lblClassValue.Name = "lblClassValue";
			this.lblClassValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblClassValue.RightToLeft")));
			this.lblClassValue.Size = ((System.Drawing.Size)(resources.GetObject("lblClassValue.Size")));
			this.lblClassValue.TabIndex = ((int)(resources.GetObject("lblClassValue.TabIndex")));
			this.lblClassValue.Text = resources.GetString("lblClassValue.Text");
			this.lblClassValue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblClassValue.TextAlign")));
			this.lblClassValue.Visible = ((bool)(resources.GetObject("lblClassValue.Visible")));
			// 
			// lblTransType
			// 
			this.lblTransType.AccessibleDescription = resources.GetString("lblTransType.AccessibleDescription");
			this.lblTransType.AccessibleName = resources.GetString("lblTransType.AccessibleName");
			this.lblTransType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTransType.Anchor")));
			this.lblTransType.AutoSize = ((bool)(resources.GetObject("lblTransType.AutoSize")));
			this.lblTransType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTransType.Dock")));
			this.lblTransType.Enabled = ((bool)(resources.GetObject("lblTransType.Enabled")));
			this.lblTransType.Font = ((System.Drawing.Font)(resources.GetObject("lblTransType.Font")));
			this.lblTransType.Image = ((System.Drawing.Image)(resources.GetObject("lblTransType.Image")));
			this.lblTransType.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTransType.ImageAlign")));
			this.lblTransType.ImageIndex = ((int)(resources.GetObject("lblTransType.ImageIndex")));
			this.lblTransType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTransType.ImeMode")));
			this.lblTransType.Location = ((System.Drawing.Point)(resources.GetObject("lblTransType.Location")));
			this.lblTransType.Name = "lblTransType";
			this.lblTransType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTransType.RightToLeft")));
			this.lblTransType.Size = ((System.Drawing.Size)(resources.GetObject("lblTransType.Size")));
			this.lblTransType.TabIndex = ((int)(resources.GetObject("lblTransType.TabIndex")));
			this.lblTransType.Text = resources.GetString("lblTransType.Text");
			this.lblTransType.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTransType.TextAlign")));
			this.lblTransType.Visible = ((bool)(resources.GetObject("lblTransType.Visible")));
			// 
			// lblDate
			// 
			this.lblDate.AccessibleDescription = resources.GetString("lblDate.AccessibleDescription");
			this.lblDate.AccessibleName = resources.GetString("lblDate.AccessibleName");
			this.lblDate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblDate.Anchor")));
			this.lblDate.AutoSize = ((bool)(resources.GetObject("lblDate.AutoSize")));
			this.lblDate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblDate.Dock")));
			this.lblDate.Enabled = ((bool)(resources.GetObject("lblDate.Enabled")));
			this.lblDate.Font = ((System.Drawing.Font)(resources.GetObject("lblDate.Font")));
			this.lblDate.Image = ((System.Drawing.Image)(resources.GetObject("lblDate.Image")));
			this.lblDate.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDate.ImageAlign")));
			this.lblDate.ImageIndex = ((int)(resources.GetObject("lblDate.ImageIndex")));
			this.lblDate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblDate.ImeMode")));
			this.lblDate.Location = ((System.Drawing.Point)(resources.GetObject("lblDate.Location")));
			this.lblDate.Name = "lblDate";
			this.lblDate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblDate.RightToLeft")));
			this.lblDate.Size = ((System.Drawing.Size)(resources.GetObject("lblDate.Size")));
			this.lblDate.TabIndex = ((int)(resources.GetObject("lblDate.TabIndex")));
			this.lblDate.Text = resources.GetString("lblDate.Text");
			this.lblDate.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDate.TextAlign")));
			this.lblDate.Visible = ((bool)(resources.GetObject("lblDate.Visible")));
			// 
			// lblLoggedBy
			// 
			this.lblLoggedBy.AccessibleDescription = resources.GetString("lblLoggedBy.AccessibleDescription");
			this.lblLoggedBy.AccessibleName = resources.GetString("lblLoggedBy.AccessibleName");
			this.lblLoggedBy.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblLoggedBy.Anchor")));
			this.lblLoggedBy.AutoSize = ((bool)(resources.GetObject("lblLoggedBy.AutoSize")));
			this.lblLoggedBy.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblLoggedBy.Dock")));
			this.lblLoggedBy.Enabled = ((bool)(resources.GetObject("lblLoggedBy.Enabled")));
			this.lblLoggedBy.Font = ((System.Drawing.Font)(resources.GetObject("lblLoggedBy.Font")));
			this.lblLoggedBy.Image = ((System.Drawing.Image)(resources.GetObject("lblLoggedBy.Image")));
			this.lblLoggedBy.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLoggedBy.ImageAlign")));
			this.lblLoggedBy.ImageIndex = ((int)(resources.GetObject("lblLoggedBy.ImageIndex")));
			this.lblLoggedBy.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblLoggedBy.ImeMode")));
			this.lblLoggedBy.Location = ((System.Drawing.Point)(resources.GetObject("lblLoggedBy.Location")));
			this.lblLoggedBy.Name = "lblLoggedBy";
			this.lblLoggedBy.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblLoggedBy.RightToLeft")));
			this.lblLoggedBy.Size = ((System.Drawing.Size)(resources.GetObject("lblLoggedBy.Size")));
			this.lblLoggedBy.TabIndex = ((int)(resources.GetObject("lblLoggedBy.TabIndex")));
			this.lblLoggedBy.Text = resources.GetString("lblLoggedBy.Text");
			this.lblLoggedBy.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLoggedBy.TextAlign")));
			this.lblLoggedBy.Visible = ((bool)(resources.GetObject("lblLoggedBy.Visible")));
			// 
			// lblJobID
			// 
			this.lblJobID.AccessibleDescription = resources.GetString("lblJobID.AccessibleDescription");
			this.lblJobID.AccessibleName = resources.GetString("lblJobID.AccessibleName");
			this.lblJobID.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblJobID.Anchor")));
			this.lblJobID.AutoSize = ((bool)(resources.GetObject("lblJobID.AutoSize")));
			this.lblJobID.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblJobID.Dock")));
			this.lblJobID.Enabled = ((bool)(resources.GetObject("lblJobID.Enabled")));
			this.lblJobID.Font = ((System.Drawing.Font)(resources.GetObject("lblJobID.Font")));
			this.lblJobID.Image = ((System.Drawing.Image)(resources.GetObject("lblJobID.Image")));
			this.lblJobID.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblJobID.ImageAlign")));
			this.lblJobID.ImageIndex = ((int)(resources.GetObject("lblJobID.ImageIndex")));
			this.lblJobID.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblJobID.ImeMode")));
			this.lblJobID.Location = ((System.Drawing.Point)(resources.GetObject("lblJobID.Location")));
			this.lblJobID.Name = "lblJobID";
			this.lblJobID.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblJobID.RightToLeft")));
			this.lblJobID.Size = ((System.Drawing.Size)(resources.GetObject("lblJobID.Size")));
			this.lblJobID.TabIndex = ((int)(resources.GetObject("lblJobID.TabIndex")));
			this.lblJobID.Text = resources.GetString("lblJobID.Text");
			this.lblJobID.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblJobID.TextAlign")));
			this.lblJobID.Visible = ((bool)(resources.GetObject("lblJobID.Visible")));
			// 
			// lblClass
			// 
			this.lblClass.AccessibleDescription = resources.GetString("lblClass.AccessibleDescription");
			this.lblClass.AccessibleName = resources.GetString("lblClass.AccessibleName");
			this.lblClass.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblClass.Anchor")));
			this.lblClass.AutoSize = ((bool)(resources.GetObject("lblClass.AutoSize")));
			this.lblClass.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblClass.Dock")));
			this.lblClass.Enabled = ((bool)(resources.GetObject("lblClass.Enabled")));
			this.lblClass.Font = ((System.Drawing.Font)(resources.GetObject("lblClass.Font")));
			this.lblClass.Image = ((System.Drawing.Image)(resources.GetObject("lblClass.Image")));
			this.lblClass.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblClass.ImageAlign")));
			this.lblClass.ImageIndex = ((int)(resources.GetObject("lblClass.ImageIndex")));
			this.lblClass.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblClass.ImeMode")));
			this.lblClass.Location = ((System.Drawing.Point)(resources.GetObject("lblClass.Location")));
			this.lblClass.Name = "lblClass";
			this.lblClass.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblClass.RightToLeft")));
			this.lblClass.Size = ((System.Drawing.Size)(resources.GetObject("lblClass.Size")));
			this.lblClass.TabIndex = ((int)(resources.GetObject("lblClass.TabIndex")));
			this.lblClass.Text = resources.GetString("lblClass.Text");
			this.lblClass.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblClass.TextAlign")));
			this.lblClass.Visible = ((bool)(resources.GetObject("lblClass.Visible")));
			// 
			// dataGrid1
			// 
			this.dataGrid1.AccessibleDescription = resources.GetString("dataGrid1.AccessibleDescription");
			this.dataGrid1.AccessibleName = resources.GetString("dataGrid1.AccessibleName");
			this.dataGrid1.AllowNavigation = false;
			this.dataGrid1.AllowSorting = false;
			this.dataGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dataGrid1.Anchor")));
			this.dataGrid1.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGrid1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dataGrid1.BackgroundImage")));
			this.dataGrid1.CaptionBackColor = System.Drawing.SystemColors.Window;
			this.dataGrid1.CaptionFont = ((System.Drawing.Font)(resources.GetObject("dataGrid1.CaptionFont")));
			this.dataGrid1.CaptionForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.CaptionText = resources.GetString("dataGrid1.CaptionText");
			this.dataGrid1.CaptionVisible = false;
			this.dataGrid1.DataMember = "";
			this.dataGrid1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dataGrid1.Dock")));
			this.dataGrid1.Enabled = ((bool)(resources.GetObject("dataGrid1.Enabled")));
			this.dataGrid1.Font = ((System.Drawing.Font)(resources.GetObject("dataGrid1.Font")));
			this.dataGrid1.GridLineColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dataGrid1.ImeMode")));
			this.dataGrid1.Location = ((System.Drawing.Point)(resources.GetObject("dataGrid1.Location")));
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.ParentRowsVisible = false;
			this.dataGrid1.ReadOnly = true;
			this.dataGrid1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dataGrid1.RightToLeft")));
			this.dataGrid1.RowHeadersVisible = false;
			this.dataGrid1.Size = ((System.Drawing.Size)(resources.GetObject("dataGrid1.Size")));
			this.dataGrid1.TabIndex = ((int)(resources.GetObject("dataGrid1.TabIndex")));
			this.dataGrid1.Visible = ((bool)(resources.GetObject("dataGrid1.Visible")));
			// 
			// bannerNoLinkProps
			// 
			this.bannerNoLinkProps.AccessibleDescription = resources.GetString("bannerNoLinkProps.AccessibleDescription");
			this.bannerNoLinkProps.AccessibleName = resources.GetString("bannerNoLinkProps.AccessibleName");
			this.bannerNoLinkProps.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bannerNoLinkProps.Anchor")));
			this.bannerNoLinkProps.BackColor = System.Drawing.Color.Beige;
			this.bannerNoLinkProps.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bannerNoLinkProps.BackgroundImage")));
			this.bannerNoLinkProps.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bannerNoLinkProps.Dock")));
			this.bannerNoLinkProps.Enabled = ((bool)(resources.GetObject("bannerNoLinkProps.Enabled")));
			this.bannerNoLinkProps.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bannerNoLinkProps.FlatStyle")));
			this.bannerNoLinkProps.Font = ((System.Drawing.Font)(resources.GetObject("bannerNoLinkProps.Font")));
			this.bannerNoLinkProps.Image = ((System.Drawing.Image)(resources.GetObject("bannerNoLinkProps.Image")));
			this.bannerNoLinkProps.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bannerNoLinkProps.ImageAlign")));
			this.bannerNoLinkProps.ImageIndex = ((int)(resources.GetObject("bannerNoLinkProps.ImageIndex")));
			this.bannerNoLinkProps.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bannerNoLinkProps.ImeMode")));
			this.bannerNoLinkProps.Location = ((System.Drawing.Point)(resources.GetObject("bannerNoLinkProps.Location")));
			this.bannerNoLinkProps.Name = "bannerNoLinkProps";
			this.bannerNoLinkProps.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bannerNoLinkProps.RightToLeft")));
			this.bannerNoLinkProps.Size = ((System.Drawing.Size)(resources.GetObject("bannerNoLinkProps.Size")));
			this.bannerNoLinkProps.TabIndex = ((int)(resources.GetObject("bannerNoLinkProps.TabIndex")));
			this.bannerNoLinkProps.Text = resources.GetString("bannerNoLinkProps.Text");
			this.bannerNoLinkProps.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bannerNoLinkProps.TextAlign")));
			this.bannerNoLinkProps.Visible = ((bool)(resources.GetObject("bannerNoLinkProps.Visible")));
			// 
			// frmTransInspector
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.pnlTransactionInfo);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.treeView1);
			this.Controls.Add(this.bannerNoLinkProps);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "frmTransInspector";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Resize += new System.EventHandler(this.frmTransInspector_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmTransInspector_Closing);
			this.pnlTransactionInfo.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#region Private Functions
		private void frmTransInspector_Resize(object sender, System.EventArgs e)
		{
		}
		#endregion		

		/// <summary>
		/// Cancels the close and hides the form instead, so the same instance can be shown again;
		/// the overlay is cleared so no shapes stay on the map.
		/// </summary>
		private void frmTransInspector_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
			this.Hide();
			this.ClearDrawing();
		}

		/// <summary>
		/// Also fires when the populate methods set SelectedNode in code, which is how their last
		/// node gets drawn.
		/// </summary>
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			this.FeatureSelected(e.Node);
		}

		/// <summary>
		/// Loads children on first expansion for nodes whose tag text is GFID, and only when they
		/// have no children or a blank first child. Each logged transaction for that GFID becomes a
		/// child showing its date and job.
		/// </summary>
		private void treeView1_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			if (e.Node.Tag.ToString() == "GFID")
			{
				if ((e.Node.Nodes.Count == 0) || (e.Node.Nodes[0].Text == ""))
				{
					string strGFID = e.Node.Text.ToString();
					string strWhereClause = "GFID = '" + EscapeSqlLiteral(strGFID) + "'";
					IQueryFilter pWhereFilter = new QueryFilterClass();
					pWhereFilter.WhereClause = strWhereClause;
					IJTXTransactionSet pSet = m_pTransMan.GetLoggedTransactions(pWhereFilter);
					e.Node.Nodes.Clear();
					for (int i=0;i<pSet.Count;i++)
					{
						IJTXTransaction pTrans = pSet[i];
						string sIndexString = pTrans.TransactionDate + " - Job " + pTrans.JobID.ToString();
						TreeNode pLogNode = e.Node.Nodes.Add(sIndexString);
						pLogNode.Tag = pTrans;
					}
				}
			}
		}

		/// <summary>
		/// Searches visible feature layers whose dataset has a registered GFID column and a known
		/// spatial reference, using an intersect query. A layer node tagged with the dataset name
		/// is added only if a feature matches, and each feature becomes a child named by its GFID
		/// holding a copy of its shape. A clause for every feature is appended to the shared where
		/// clause.
		/// </summary>
		private void PopulateFeaturesInLayer(ILayer pLayer, IGeometry pSearchGeometry, ref string strWhereClause)
		{
			if (!(pLayer is IFeatureLayer))
			{
				return;
			}
			
			IFeatureLayer pFeatLayer = (IFeatureLayer)pLayer;
			IFeatureClass pFeatureClass = pFeatLayer.FeatureClass;

		    var pIDataset = (IDataset)pFeatureClass;
		    var pIGeoDataset = (IGeoDataset)pFeatureClass;

		    var pgfidField = GetGFIDColumn(pIDataset);

		    if (!string.IsNullOrEmpty(pgfidField))
		    {
		        if (pFeatLayer.Visible)
		        {
		            if (pFeatureClass != null)
		            {
		                if (!pIGeoDataset.SpatialReference.Name.Equals("unknown",
		                                                               StringComparison.OrdinalIgnoreCase))
		                {
		                    var pSpatFilter = new SpatialFilterClass();
		                    pSpatFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
		                    pSpatFilter.GeometryField = pFeatureClass.ShapeFieldName;
		                    // The search shape is projected into the feature class's reference
		                    // only when the names differ. It is cloned first, so the caller's
		                    // geometry is left as it was.
		                    if (!pIGeoDataset.SpatialReference.Name.Equals(pSearchGeometry.SpatialReference.Name,
		                                                                    StringComparison.OrdinalIgnoreCase))
		                    {
		                        var pClone = (IClone) pSearchGeometry;
		                        var pGeom = (IGeometry) pClone.Clone();
		                        pGeom.Project(pIGeoDataset.SpatialReference);
		                        pSpatFilter.Geometry = pGeom;
		                    }
		                    else
		                    {
		                        pSpatFilter.Geometry = pSearchGeometry;
		                    }

		                    var pCursor = pFeatureClass.Search(pSpatFilter, false);
		                    var pFeat = pCursor.NextFeature();
		                    TreeNode pLayNode = null;
		                    if (pFeat != null)
		                    {
		                        pLayNode = treeView1.Nodes.Add(pLayer.Name);
		                        pLayNode.Tag = pIDataset.Name;
		                    }

		                    while (pFeat != null)
		                    {
		                        var strGFID = pFeat.get_Value(pFeat.Fields.FindField(pgfidField)).ToString();
		                        if (strWhereClause != "")
		                        {
		                            strWhereClause = strWhereClause + " OR ";
		                        }
		                        // Matches are case-insensitive on both table and GFID. For GFIDs
		                        // 10 and 11 in Roads, the clause becomes (UPPER(TABLENAME) =
		                        // UPPER('Roads') AND UPPER(GFID) = UPPER('10')) OR the same for
		                        // 11.
		                        strWhereClause = strWhereClause +
		                                         "(UPPER(TABLENAME) = UPPER('" + EscapeSqlLiteral(pIDataset.Name) + "') AND UPPER(GFID) = UPPER('" +
		                                         EscapeSqlLiteral(strGFID) + "'))";

		                        var pNode = pLayNode.Nodes.Add(strGFID);
		                        pNode.Tag = pFeat.ShapeCopy;
		                        pFeat = pCursor.NextFeature();
		                    }
		                    if (Marshal.IsComObject(pCursor))
		                        Marshal.ReleaseComObject(pCursor);
		                }
		            }
		        }
		    }
		}

		/// <summary>
		/// Reads transactions stored on graphic elements of composite graphics layers near the
		/// search area. The search geometry must be an envelope, or the cast throws;
		/// PopulateClosestGraphics converts points first. Each found element is a group element
		/// whose first member carries the transaction in its custom property. The method builds
		/// table, feature and transaction nodes, then selects the last transaction node it added.
		/// </summary>
		private void PopulateGraphicsInLayer(ILayer pLayer, IGeometry pSearchGeometry, ref string strWhereClause)
		{
			if (!(pLayer is ICompositeGraphicsLayer))
			{
				return;
			}

			IGraphicsContainer pGraphicsContainer = (IGraphicsContainer)pLayer;
			pGraphicsContainer.Reset();

			IEnvelope pSearchEnv = (IEnvelope)pSearchGeometry;
			IClone pClone = (IClone)pSearchEnv.UpperLeft;
			IPoint pCenter = (IPoint)pClone.Clone();
			// The centre is the midpoint of the corners, and the locate tolerance is half the
			// width. For example, an envelope from (0,0) to (10,10) is searched from (5,5) with
			// tolerance 5.
			pCenter.X = (pSearchEnv.UpperLeft.X + pSearchEnv.LowerRight.X)/2;
			pCenter.Y = (pSearchEnv.UpperLeft.Y + pSearchEnv.LowerRight.Y)/2;

			IEnumElement pEnumElement = pGraphicsContainer.LocateElements(pCenter, (pSearchEnv.Width/2));
			if (pEnumElement == null)
			{
				return;
			}

			pEnumElement.Reset();
			IElement pEl = pEnumElement.Next();
			IElementProperties pElProps;
			IJTXTransaction pTrans;

			TreeNode pLayNode = null;
			TreeNode pLastTransNode = null;

			IRelationalOperator pRelOp = (IRelationalOperator)pSearchEnv;

			while (pEl != null)
			{

				IGroupElement pGEl = (IGroupElement)pEl;

				pElProps = (IElementProperties)pGEl.get_Element(0);
				if ((pEl.Geometry.GeometryType == esriGeometryType.esriGeometryPoint) && (!pRelOp.Contains(pEl.Geometry)))
				{
					pEl = pEnumElement.Next();
    
					// It was within the tolerance, but weren't actually in the 
					// visible area
				}
				else
				{

					pTrans = (IJTXTransaction)pElProps.CustomProperty;

					if (m_pTreeNodes.ContainsKey(pTrans.TableName))
					{
						pLayNode = (TreeNode)m_pTreeNodes[pTrans.TableName];
					}
					else
					{
						pLayNode = treeView1.Nodes.Add(pTrans.TableName);
						pLayNode.Tag = pTrans.TableName;
						m_pTreeNodes.Add(pTrans.TableName, pLayNode);
					}

					if (strWhereClause != "")
					{
						strWhereClause = strWhereClause + " OR ";
					}

					strWhereClause = strWhereClause + "(TABLENAME = '" + EscapeSqlLiteral(pTrans.TableName) + "' AND GFID = '" + EscapeSqlLiteral(pTrans.GFID) + "')";

					TreeNode pFeatNode = null;
					// The feature key joins table name and GFID directly; for example, Roads and
					// 12 give Roads12.
					string sGFIDKey = pTrans.TableName+pTrans.GFID;

					if (m_pTreeNodes.ContainsKey(sGFIDKey))
					{
						pFeatNode = (TreeNode)m_pTreeNodes[sGFIDKey];
					}
					else
					{
						pFeatNode = pLayNode.Nodes.Add(pTrans.GFID);
						pFeatNode.Tag = pEl.Geometry;
						m_pTreeNodes.Add(sGFIDKey, pFeatNode);
					}

					string strItemText = "";

					// The item text, date and job, is filled only when LoggedBy is non-empty;
					// otherwise the node text is blank.
					if (pTrans.LoggedBy != null)
					{
						if (pTrans.LoggedBy != "")
						{
							strItemText = pTrans.TransactionDate + " - " + Resources.Job + " " + pTrans.JobID.ToString();
						}
					}

                    var bFound = false;
                    for (var j = 0; j < pFeatNode.Nodes.Count; j++)
                    {
                        var tn = pFeatNode.Nodes[j];
                        var pChildTrans = tn.Tag as IJTXTransaction;
                        // Duplicate transactions are detected by ID, and an ID of 0 never counts
                        // as a duplicate.
                        if (pChildTrans != null && ((pTrans.ID != 0) && (pTrans.ID == pChildTrans.ID)))
                        {
                            bFound = true;
                            break;                               
                        }
                    }

                    if (!bFound)
                    {
                        var pItem = pFeatNode.Nodes.Add(strItemText);
                        pItem.Tag = pTrans;

                        m_pNodeGeometries.Add(pItem, pEl.Geometry);

                        if (pItem != null)
                        {
                            pLastTransNode = pItem;
                        }
                    }

					pEl = pEnumElement.Next();
				}
			}

			// Selecting the node fires AfterSelect, which draws and shows that transaction.
			if (pLastTransNode != null)
			{
				treeView1.SelectedNode = pLastTransNode;
			}
			else
			{
				pnlTransactionInfo.Visible = false;
			}

		}

		/// <summary>
		/// Clears the tree and turns a point into a search square. It collects nearby registered
		/// features from every searchable layer, then loads the transactions logged against them in
		/// one query. Each transaction is inserted, sorted by date, under the feature node with the
		/// same GFID and table. The last child of the first feature node to receive a transaction
		/// is selected.
		/// </summary>
		public void PopulateClosestFeatures(IMap pMap,
			IGeometry pSearchGeometry, double searchRadius, IApplication pApp)
		{
			m_pApp = pApp;

			treeView1.Nodes.Clear();

			// The square's side, not its half-width, is searchRadius. A point at (100,200) with
			// radius 10 gives x from 95 to 105 and y from 195 to 205.
			if (pSearchGeometry is IPoint)
			{
				IPoint pPoint = (IPoint)pSearchGeometry;
				IEnvelope pEnvelope = pPoint.Envelope;

				pEnvelope.Width = searchRadius;
				pEnvelope.Height = searchRadius;
				pEnvelope.CenterAt(pPoint);

				pSearchGeometry = pEnvelope;
			}

			// The true flag makes the enumeration recursive, so layers nested in groups are
			// visited on their own.
			IEnumLayer pEnumLayer = pMap.get_Layers(null, true);
			pEnumLayer.Reset();
			ILayer pCurLayer;
			ICompositeLayer pCompLayer;
			string strWhereClause = "";

			pCurLayer = pEnumLayer.Next();
			while (pCurLayer != null)
			{
				// Annotation layers are composite as well, but they are searched as a single layer
				// rather than by their sub-layers. A group layer's children come next in the
				// recursive enumeration, so they are not searched here a second time.
				if (pCurLayer is IAnnotationLayer)
				{
					this.PopulateFeaturesInLayer(pCurLayer, pSearchGeometry, ref strWhereClause);
				}
				else if ((pCurLayer is ICompositeLayer) && !(pCurLayer is IGroupLayer))
				{
					pCompLayer = (ICompositeLayer)pCurLayer;
					for (int i=0;i<pCompLayer.Count;i++)
					{
						pCurLayer = pCompLayer.get_Layer(i);
						this.PopulateFeaturesInLayer(pCurLayer, pSearchGeometry, ref strWhereClause);
					}
				}
				else
				{
					this.PopulateFeaturesInLayer(pCurLayer, pSearchGeometry, ref strWhereClause);
				}

				pCurLayer = pEnumLayer.Next();
			}

			// If we did not match any features, go ahead and quit
			if (strWhereClause == "")
			{
				return;
			}

			// Find the corresponding transactions
			IQueryFilter pQFilter = new QueryFilterClass();
			pQFilter.WhereClause = strWhereClause;

			IJTXTransactionSet pSet = m_pTransMan.GetLoggedTransactions(pQFilter);
			TreeNode pLastFeatNode = null;

            // Remembers messages already shown, so a failure that repeats for many transactions
            // pops up only once.
            var errs = new List<string>();

			for (int i=0;i<pSet.Count;i++)
			{
			    try
			    {
                    // These transactions should go into proper order here
                    IJTXTransaction pTrans = pSet[i];

                    for (var j = 0; j < treeView1.Nodes.Count; j++)
                    {
                        TreeNode pLayerNode = treeView1.Nodes[j];

                        for (var k = 0; k < pLayerNode.Nodes.Count; k++)
                        {
                            TreeNode pGFIDNode = pLayerNode.Nodes[k];
                            // Both comparisons ignore case, matching the UPPER comparisons in the
                            // where clause.
                            if (pGFIDNode.Text.ToString().Equals(pTrans.GFID, StringComparison.OrdinalIgnoreCase) &&
                                pGFIDNode.Parent.Tag.ToString().Equals(pTrans.TableName, StringComparison.OrdinalIgnoreCase))
                            {
                                // Where does this go in the list?
                                var m = 0;
                                // Inserts before the first child dated later, so equal dates keep
                                // query order. For example, with children dated 1 and 3, a
                                // transaction dated 2 goes to index 1.
                                for (; m < pGFIDNode.Nodes.Count; m++)
                                {
                                    var pChildTrans = (IJTXTransaction) pGFIDNode.Nodes[m].Tag;
                                    if (pTrans.TransactionDate < pChildTrans.TransactionDate)
                                        break;
                                }

                                var strItemText = pTrans.TransactionDate + " - " + Resources.Job + " " +
                                                  pTrans.JobID.ToString();
                                var pNewNode = new TreeNode(strItemText);
                                pNewNode.Tag = pTrans;

                                if (pLastFeatNode == null)
                                {
                                    pLastFeatNode = pGFIDNode;
                                }
                                pGFIDNode.Nodes.Insert(m, pNewNode);
                            }
                        }
                    }
			    }
                catch (Exception ex)
                {
                    if (!errs.Contains(ex.Message))
                    {
                        errs.Add(ex.Message);
                        MessageBox.Show(this, ex.Message, Resources.Error,MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
			}

			// Highlight the last item
			if (pLastFeatNode != null)
			{
				if (pLastFeatNode.Nodes.Count > 0)
				{
					treeView1.SelectedNode = pLastFeatNode.Nodes[pLastFeatNode.Nodes.Count-1];
				}
			}
			else
			{
				pnlTransactionInfo.Visible = false;
			}
		}

		/// <summary>
		/// Must run before any populate method, because the transaction and configuration managers
		/// come from this database.
		/// </summary>
		public void SetDatabase(IJTXDatabase pDB)
		{
			m_pDatabase = pDB;
			m_pConfigMan = m_pDatabase.ConfigurationManager;
			m_pTransMan = m_pDatabase.TransactionManager;
		}

		/// <summary>
		/// Divides the visible map width by the device frame's pixel width. For example, 500 map
		/// units over 1000 pixels is 0.5 per pixel, so 10 pixels become 5 map units.
		/// </summary>
		private double ConvertPixelsToMapUnits(IActiveView pActiveView, double pixelUnits)
		{
            var pixelExtent = pActiveView.ScreenDisplay.DisplayTransformation.DeviceFrame.right - pActiveView.ScreenDisplay.DisplayTransformation.DeviceFrame.left;
		    var realWorldDisplayExtent = pActiveView.ScreenDisplay.DisplayTransformation.VisibleBounds.Width;
            var sizeOfOnePixel = realWorldDisplayExtent/pixelExtent;
			return pixelUnits * sizeOfOnePixel;
		}

		/// <summary>
		/// An empty string means the dataset is null or not registered, and PopulateFeaturesInLayer
		/// skips such layers.
		/// </summary>
		private string GetGFIDColumn(IDataset pDataset)
		{
			if (pDataset != null)
			{
				if (m_pConfigMan.IsLayerRegistered(pDataset.Name))
				{
                    return m_pConfigMan.GetGFIDColumn(pDataset.Name);
				}
			}
			return "";
		}

		/// <summary>
		/// Types other than add, modify and delete give an empty label.
		/// </summary>
		private string GetTransactionName(jtxTransactionType transType)
		{
			switch (transType)
			{
				case jtxTransactionType.jtxTransactionTypeAdd:
					return Resources.TransTypeAdd;
				case jtxTransactionType.jtxTransactionTypeModify:
					return Resources.TransTypeModify;
				case jtxTransactionType.jtxTransactionTypeDelete:
					return Resources.TransTypeDelete;
				default:
                    return "";
            }
		}

		/// <summary>
		/// Writes the before or after state of the right-clicked transaction into the editor's
		/// workspace within one edit operation. The table is found by case-insensitive name among
		/// the datasets and their direct subsets, and the row by the same GFID filter the grid
		/// uses. If no table matches, nothing is written and no message appears.
		/// </summary>
		private void ApplyChanges(bool bBefore)
		{
			if (m_pClickedNode == null)
			{
				return;
			}

            var pTrans = m_pClickedNode.Tag as IJTXTransaction;
		    if (pTrans == null)
		    {
		        return;
		    }

		    var pEditor = (IEditor)m_pApp.FindExtensionByName("ESRI Object Editor");
		    var pWksp = pEditor.EditWorkspace;
            var pEnumDS = pWksp.get_DatasetNames(esriDatasetType.esriDTAny);
            pEnumDS.Reset();
            var bFound = false;
            ITable pTable = null;
            var pDS = pEnumDS.Next();

            while (pDS != null)
            {
                if (pDS.Name.Equals(pTrans.TableName, StringComparison.OrdinalIgnoreCase))
                {
                    bFound = true;
                    var pName = (IName)pDS;
                    pTable = (ITable)pName.Open();
                    break;
                }
                else
                {
                    var pEnumSubDS = pDS.SubsetNames;
                    if (pEnumSubDS != null)
                    {
                        var pSubDS = pEnumSubDS.Next();
                        while (pSubDS != null)
                        {
                            if (pSubDS.Name.Equals(pTrans.TableName, StringComparison.OrdinalIgnoreCase))
                            {
                                bFound = true;
                                var pName = (IName)pSubDS;
                                pTable = (ITable)pName.Open();
                                break;
                            }
                            pSubDS = pEnumSubDS.Next();
                        }
                    }
                }

                if (bFound) 
                    break;

                pDS = pEnumDS.Next();
            }

            if (bFound)
            {
				IQueryFilter pQFilter = new QueryFilterClass();
				IField pFld = pTable.Fields.get_Field(pTable.Fields.FindField(pTrans.GFIDField));

				if ((pFld.Type == esriFieldType.esriFieldTypeString) || (pFld.Type == esriFieldType.esriFieldTypeGUID) || (pFld.Type == esriFieldType.esriFieldTypeGlobalID))
				{
					pQFilter.WhereClause = pTrans.GFIDField + " = '" + EscapeSqlLiteral(pTrans.GFID) + "'";
				}
				else
				{
					pQFilter.WhereClause = pTrans.GFIDField + " = " + pTrans.GFID;
				}

				var pWksEd = (IWorkspaceEdit)pWksp;
				pWksEd.StartEditOperation();

                var pCursor = pTable.Update(pQFilter, true);
				try
				{
					var pRow = pCursor.NextRow();

					// Applying before values to a missing row creates a new one, which covers
					// restoring a deleted feature. Applying after values to a missing row writes
					// nothing but still stops the edit operation.
					if ((pRow == null) && bBefore)
					{
						pRow = pTable.CreateRow();
					}

					if (pRow != null)
					{
						if (pRow is IFeature)
						{
							IFeature pFeat = (IFeature)pRow;
							// A single shape is written for either direction; with two shapes,
							// index 0 is the before shape and index 1 is the after shape.
							if (pTrans.Geometry.GeometryCount == 1)
							{
								pFeat.Shape = pTrans.Geometry.get_Geometry(0);
							}
							else if (pTrans.Geometry.GeometryCount == 2)
							{
								if (bBefore)
								{
									pFeat.Shape = pTrans.Geometry.get_Geometry(0);
								}
								else
								{
									pFeat.Shape = pTrans.Geometry.get_Geometry(1);
								}
							}
						}

						// The shape is stored first, and the attributes are set and stored
						// afterwards.
						pRow.Store();

						for (int i = 0; i < pTrans.Attributes.Count; i++)
						{
							var pAttr = pTrans.Attributes[i];

						    var index = pTable.FindField(pAttr.FieldName);
						    pFld = pTable.Fields.get_Field(index);

							if (pFld.Editable && (pFld.Type != esriFieldType.esriFieldTypeGeometry))
							{
								if (bBefore)
								{
									// Empty text becomes a database null only on nullable fields;
									// otherwise it goes through ConvertValueToType. For example,
									// empty text for a non-nullable integer field throws there, so
									// the whole operation is aborted.
									if (!(pAttr.PreviousValue == "") || !pFld.IsNullable)
									{
										pRow.set_Value(index, ConvertValueToType(pFld, pAttr.PreviousValue));
									}
									else
									{
										pRow.set_Value(index, System.DBNull.Value);
									}
								}
								else
								{
									if (!(pAttr.NewValue == "") || !pFld.IsNullable)
									{
										pRow.set_Value(index, ConvertValueToType(pFld, pAttr.NewValue));
									}
									else
									{
										pRow.set_Value(index, System.DBNull.Value);
									}
								}
							}
						}

						pRow.Store();

						MessageBox.Show(Resources.ChangesApplied, Resources.ApplyChanges, 
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					}

					pWksEd.StopEditOperation();
				}
				catch (Exception e)
				{
					// A value that cannot be converted or written undoes the whole operation, so no
					// row is left half applied, and the error is shown instead.
					pWksEd.AbortEditOperation();
					MessageBox.Show(e.Message, Resources.ApplyChanges, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

				// The update cursor is released explicitly so the COM object is not held until
				// finalization; a cursor that is not a COM object has nothing to release.
				if (Marshal.IsComObject(pCursor))
					Marshal.ReleaseComObject(pCursor);
			}
		}

		/// <summary>
		/// Bound to the apply-before-values menu item and applies the before state.
		/// </summary>
		private void mnuItemApplyVals_Click(object sender, System.EventArgs e)
		{
			this.ApplyChanges(true);
		}

		private void mnuItemApplyAfterVals_Click(object sender, System.EventArgs e)
		{
			this.ApplyChanges(false);
		}
		/// <summary>
		/// String and GUID fields get the text unchanged. Double and single fields get a double,
		/// integer and small integer fields get the Int32 value widened to a long, and date fields
		/// get a parsed DateTime. Any other field type, GlobalID included, yields null.
		/// </summary>
		private object ConvertValueToType(IField pField, string sValue)
		{
			if ((pField.Type == esriFieldType.esriFieldTypeString) || (pField.Type == esriFieldType.esriFieldTypeGUID))
			{
				return sValue;
			}

			// A numeric text that fails to convert throws, naming the field and the text, so no
			// null is written in its place.
			if ((pField.Type == esriFieldType.esriFieldTypeDouble) || (pField.Type == esriFieldType.esriFieldTypeSingle))
			{
				try
				{
					double dVal = Convert.ToDouble(sValue);
					return dVal;
				}
				catch(Exception e)
				{
					throw new FormatException(pField.Name + ": " + sValue, e);
				}
			}

			if ((pField.Type == esriFieldType.esriFieldTypeInteger) || (pField.Type == esriFieldType.esriFieldTypeSmallInteger))
			{
				try
				{
					// Text such as 3.5 fails Int32 conversion; for a field named Width, the thrown
					// message reads "Width: 3.5".
					long lVal = Convert.ToInt32(sValue);
					return lVal;
				}
				catch(Exception e)
				{
					throw new FormatException(pField.Name + ": " + sValue, e);
				}
			}

			if (pField.Type == esriFieldType.esriFieldTypeDate)
			{
				// DateTime.Parse throws on text it cannot read; the caller aborts the edit operation.
				DateTime dTimeVal = DateTime.Parse(sValue);
				return dTimeVal;
			}

			return null;
		}

		/// <summary>
		/// Resets both node maps, because PopulateGraphicsInLayer reads and adds to them. It turns
		/// a point into a search square the same way PopulateClosestFeatures does, then passes each
		/// composite layer's direct children to PopulateGraphicsInLayer, which ignores any that are
		/// not composite graphics layers.
		/// </summary>
		public void PopulateClosestGraphics(IMap pMap, IGeometry pSearchGeometry,
			double searchRadius, IApplication pApp)
		{
			m_pApp = pApp;
			treeView1.Nodes.Clear();

			if (m_pTreeNodes == null)
			{
				m_pTreeNodes = new Hashtable();
			}
			else
			{
				m_pTreeNodes.Clear();
			}

			if (m_pNodeGeometries == null)
			{
				m_pNodeGeometries = new Hashtable();
			}
			else
			{
				m_pNodeGeometries.Clear();
			}

			if (pSearchGeometry is IPoint)
			{
				IPoint pPoint = (IPoint)pSearchGeometry;
				IEnvelope pEnvelope = pPoint.Envelope;

				pEnvelope.Width = searchRadius;
				pEnvelope.Height = searchRadius;
				pEnvelope.CenterAt(pPoint);

				pSearchGeometry = pEnvelope;
			}

			IEnumLayer pEnumLayer = pMap.get_Layers(null, true);
			pEnumLayer.Reset();
			ILayer pCurLayer;
			ICompositeLayer pCompLayer;
			string strWhereClause = "";

			pCurLayer = pEnumLayer.Next();
			while (pCurLayer != null)
			{
				if (pCurLayer is ICompositeLayer)
				{
					pCompLayer = (ICompositeLayer)pCurLayer;
					for (int i=0;i<pCompLayer.Count;i++)
					{
						pCurLayer = pCompLayer.get_Layer(i);
						this.PopulateGraphicsInLayer(pCurLayer, pSearchGeometry, ref strWhereClause);
					}
				}
				pCurLayer = pEnumLayer.Next();
			}
		}
	}
}
