/*
 * An ArcMap tool that, when the mouse is released over the map, turns the click into a map point,
 * sizes a 16-pixel search tolerance in map units and asks the inspector form to list the features
 * found there. OnCreate must run first: it stores the application, hooks the document's
 * active-view event, creates the form and finds the JTX extension, which Enabled, OnMouseUp and
 * Dispose all rely on. The JTX database is read on the first click and handed to the form once.
 * The form is hidden when the tool deactivates or the active view changes. Private helpers gather
 * features from registered, visible feature layers into a hashtable and pick the nearest one,
 * preferring points, then lines, then polygons.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.JTX;
using System.Collections;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.DataSourcesGDB;

namespace ESRI.ArcGIS.JTXExt
{
    [Guid("FF501722-4653-48ef-A3D5-0DEDD9FE9F0F")]
    [ClassInterface(ClassInterfaceType.None)]
    public class TransactionInspector : ESRI.ArcGIS.SystemUI.ICommand, ESRI.ArcGIS.SystemUI.ITool, IDisposable
    {
		/// <summary>
		/// Win32 window-long index for a window's owner, used in OnMouseUp to make the ArcMap
		/// window own the inspector form.
		/// </summary>
		private const int GWL_HWNDPARENT = (-8);

		/// <summary>
		/// When this is set, GetMap returns it instead of the document's focus map.
		/// </summary>
		private IMap m_pMap;
		private IApplication m_pApp;
        /// <summary>
        /// Kept in a field so that Dispose can remove the same delegate it added in OnCreate.
        /// </summary>
        private IDocumentEvents_ActiveViewChangedEventHandler m_AVCDocument;
        private Bitmap m_Bitmap;
        /// <summary>
        /// GDI handle made from the resource image and returned by Bitmap as the button image; it
        /// stays zero if loading fails.
        /// </summary>
        private System.IntPtr m_hBitmap;
        /// <summary>
        /// Null until the first mouse-up, which reads it from the extension and passes it to the
        /// form.
        /// </summary>
        private IJTXDatabase m_pDatabase;
		private frmTransInspector m_frmInspector;
		private IJTXExtension m_pJtxExtension;

		[DllImport("user32", EntryPoint = "SetParent")]
		private static extern System.IntPtr SetParent(System.IntPtr hWndChild, System.IntPtr hWndNewParent);

        #region Class Constructor

        public TransactionInspector()
        {
            try
            {
                // The colour of the top-left pixel is treated as the background and made
                // transparent; the empty catch leaves the handle at zero on any failure.
                m_Bitmap = Properties.Resources.IdentifyTransactions16;
                if (m_Bitmap != null)
                {
                    m_Bitmap.MakeTransparent(m_Bitmap.GetPixel(0, 0));
                    m_hBitmap = m_Bitmap.GetHbitmap();
                }
            }
            catch { }
        }

        #endregion

		#region Component Category Registration

		/// <summary>
		/// Adds the class to the ArcMap commands component category so it can be placed on
		/// toolbars.
		/// </summary>
		[ComRegisterFunction()]
		static void Reg(string regKey)
		{
			MxCommands.Register(regKey);
		}
		
		[ComUnregisterFunction()]
		static void Unreg(string regKey)
		{
			MxCommands.Unregister(regKey);
		}

		#endregion

      #region Overriden Class Methods

        /// <summary>
        /// The form's active view is cleared before the form is disposed, and the handler is
        /// detached so the document stops calling OnActiveViewChanged.
        /// </summary>
        public void Dispose()
        {
			m_frmInspector.ActiveView = null;
			m_frmInspector.Dispose();
			m_frmInspector = null;
            if (m_pApp != null)
                ((IDocumentEvents_Event)m_pApp.Document).ActiveViewChanged -= m_AVCDocument;
            m_pMap = null;
            m_pApp = null;

            m_AVCDocument = null;
        }

        public void OnClick() { }

        /// <summary>
        /// The message shown in the status bar for this tool
        /// </summary>
        public string Message
        {
            get { return Properties.Resources.TransInspectorMessage; }
        }

        /// <summary>
        /// The bitmap image displayed on the tool's button
        /// </summary>
        public int Bitmap
        {
            get { return (int)m_hBitmap; }
        }

        /// <summary>
        /// Occurs when the tool is created
        /// </summary>
        public void OnCreate(object hook)
        {
            // Only an IApplication hook sets the tool up; any other hook leaves every field null.
            if (hook is IApplication)
            {
                m_pApp = hook as IApplication;
                m_AVCDocument = new IDocumentEvents_ActiveViewChangedEventHandler(OnActiveViewChanged);
                ((IDocumentEvents_Event)m_pApp.Document).ActiveViewChanged += m_AVCDocument;

                m_frmInspector = new frmTransInspector();
				m_frmInspector.TopMost = true;

				// The as cast yields null when no extension of that name is loaded.
				m_pJtxExtension = m_pApp.FindExtensionByName(Properties.Resources.ExtensionName) as IJTXExtension;	
            }
        }

        /// <summary>
        /// The caption (e.g. menu item text) of the tool's button
        /// </summary>

		public string Caption
		{
			get { return Properties.Resources.TransInspector; }
        }

        /// <summary>
        /// The text that shows in the tool's tooltip
        /// </summary>
        public string Tooltip
        {
            get { return Properties.Resources.TransInspectorToolTip; }
        }

        /// <summary>
        /// The help context ID to identify the item's location in the help file
        /// </summary>
        public int HelpContextID
        {
            get { return 0; }
        }

		public string Name
		{
			get { return "ESRI.ArcGIS.JTXExt.TransactionInspector"; }
        }

        /// <summary>
        /// Specifies whether to check (display as "pushed") the tool's button
        /// </summary>
        public bool Checked
        {
            get
            {
                IMap map = this.GetMap();
                return false;
            }
        }

        /// <summary>
        /// Specifies whether atleast one layer exists in TOC, otherwise tool is disabled
        /// </summary>
        public bool Enabled
        {
            get 
            {
				// The tool stays disabled unless the extension is in the enabled state, a map
				// exists and that map has at least one layer.
				if (((IExtensionConfig)m_pJtxExtension).State != esriExtensionState.esriESEnabled)
					return false;
                if (this.GetMap() == null) return false;
                return (this.GetMap().LayerCount > 0);

            }
        }

        /// <summary>
        /// The path to the help file used by this tool.
        /// </summary>
        public string HelpFile
        {
            get { return null; }
        }

        public string Category
        {
			get { return Globals.JTX_COMMANDS_CATEGORY; }
        }

        public void OnMouseDown(int button, int shift, int x, int y) { }

        public void OnMouseUp(int button, int shift, int x, int y)
        {
			try
			{
				// The database is fetched and given to the form only once, so later clicks reuse
				// the same object.
				if (m_pDatabase == null)
				{
					m_pDatabase = m_pJtxExtension.Database;
					m_frmInspector.SetDatabase(m_pDatabase);
				}
				m_pApp.StatusBar.set_Message(0, "");
				IGeometry pSearchGeometry;
				IActiveView pActiveView;

				// The cursor is switched to the wait cursor for the search and restored afterwards
				// only when SetCursor returned a previous handle.
				IntPtr waitCursor = LoadCursor(IntPtr.Zero, (IntPtr)IDC_WAIT);
				IntPtr prevCursor = SetCursor(waitCursor);

				// Screen pixel coordinates become a map point, and the map's spatial reference is
				// set on it so that later comparisons by spatial-reference name line up.
				IMap pMap = this.GetMap();
				pActiveView = (IActiveView)pMap;
				pSearchGeometry = pActiveView.ScreenDisplay.DisplayTransformation.ToMapPoint(x, y);
				pSearchGeometry.SpatialReference = pMap.SpatialReference;
				// Sixteen pixels expressed in map units, e.g. 32 units when 1000 map units fill
				// 500 pixels.
				double pTolerance = this.ConvertPixelsToMapUnits((IActiveView)GetMap(), 16);

				// Making the ArcMap window the owner keeps the form grouped with ArcMap's windows.
				SetWindowLong(m_frmInspector.Handle.ToInt32(), GWL_HWNDPARENT, m_pApp.hWnd);
				// The active view is set before the features are listed, and the form is only
				// shown afterwards.
				m_frmInspector.ActiveView = (IActiveView)GetMap();
				m_frmInspector.PopulateClosestFeatures(GetMap(), pSearchGeometry, pTolerance, m_pApp);
				m_frmInspector.Visible = true;

				// The previous cursor is restored only when SetCursor returned one; if an
				// exception is thrown, the catch does not restore it.
				if (prevCursor != IntPtr.Zero)
				{
					IntPtr retCursor = SetCursor(prevCursor);
				}
			}
			catch (Exception e)
			{
				// Any failure is shown to the user as the exception's full text and is not
				// rethrown.
				MessageBox.Show(e.ToString());
			}
        }

        public void OnKeyDown(int keyCode, int shift) { }

        public void OnKeyUp(int keyCode, int shift) { }

        public void OnMouseMove(int button, int shift, int x, int y) { }

        [DllImport("user32.dll")]
        public static extern IntPtr SetCursor(IntPtr hCursor);
        [DllImport("user32.dll")]
        public static extern IntPtr LoadCursor(IntPtr hInstance, IntPtr lpCursorName);

        [DllImport("USER32.DLL")]
        public static extern int SetWindowLong (int hwnd, int attr, int lVal);

        /// <summary>
        /// Standard Win32 identifier for the wait cursor, loaded from the system by passing a zero
        /// instance handle.
        /// </summary>
        public long IDC_WAIT = 32514;

        public int Cursor
        {
            get
            {
                // The shared cursors and bitmaps are loaded only on first use.
                if (!Globals.LoadedBitmaps) Globals.LoadBitmaps();
                return (int)Globals.IdentifyCursor;
            }
        }

        public bool OnContextMenu(int x, int y) { return false; }

        /// <summary>
        /// Hiding the form and clearing its drawing on deactivation removes any highlight left from
        /// the last click; returning true lets the switch go ahead.
        /// </summary>
        public bool Deactivate()
        {
            m_frmInspector.Hide();
            m_frmInspector.ClearDrawing();
            return true;
        }

        public void Refresh(int hdc) { }

        public void OnDblClick() { }
        #endregion


        /// <summary>
        /// Returns the GFID column configured for the dataset's name, or an empty string when the
        /// dataset is null or its name is not registered with JTX.
        /// </summary>
        private string GetGFIDColumn(IDataset pDataset)
        {
            IWorkspaceFactory pWSFact = new SdeWorkspaceFactoryClass();
            IWorkspace pWS;
            IQueryFilter pQF = new QueryFilterClass();
            IJTXDatabase pJTXDB;

			pJTXDB = m_pJtxExtension.Database;
            pWS = pJTXDB.JTXWorkspace;
            IJTXConfiguration pJTXConfig = pJTXDB.ConfigurationManager;

            if ((pDataset != null) && pJTXConfig.IsLayerRegistered(pDataset.Name))
            {
                return pJTXConfig.GetGFIDColumn(pDataset.Name);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// A negative field index or a null value yields an empty string instead of an ID.
        /// </summary>
        private string GetFeatureID(IFeature pFeature, long lIDField)
        {
            if (lIDField >= 0)
            {
                object pValue = pFeature.get_Value((int)lIDField);
                if (pValue != null)
                {
                    return pValue.ToString();
                }
            }
            return "";
        }

		/// <summary>
		/// The out index refers to the order of the hashtable's values, and it stays -1 when
		/// nothing is found.
		/// </summary>
		private void GetClosestFeatures(IGeometry pSearchGeometry, out Hashtable pHashTable, out int index)
		{
			index = -1;

			IPoint pSearchPoint;
			pHashTable = new Hashtable();
			// A point search is widened to a square envelope 16 pixels wide centred on the point;
			// any other geometry is searched as it is, with no search point, and distances are then
			// measured from that geometry.
			if (pSearchGeometry is IPoint)
			{
				// The envelope is 16 pixels wide in map units and centred on the click, so it
				// covers 8 pixels on each side.
				pSearchPoint = (IPoint)pSearchGeometry;
				IEnvelope pEnv = pSearchPoint.Envelope;
				double pixelTolerance = 16;
				pixelTolerance = ConvertPixelsToMapUnits((IActiveView)GetMap(), pixelTolerance);
				pEnv.Width = pixelTolerance;
				pEnv.Height = pixelTolerance;
				pEnv.CenterAt(pSearchPoint);
				pSearchGeometry = pEnv;
			}
			else
			{
				pSearchPoint = null;
			}

			// Passing true walks the layer tree recursively, so a group layer's children come next on
			// their own; only the children of other composite layers are searched one by one here.
			IEnumLayer pEnmLyr = GetMap().get_Layers(null, true);
			pEnmLyr.Reset();
			ILayer pLayer = pEnmLyr.Next();
			while (pLayer != null)
			{
				// Annotation layers are searched as single layers even if they are also composite.
				if (pLayer is IAnnotationLayer)
				{
					FindFeaturesInLayer(pLayer, ref pHashTable, pSearchGeometry);
				}
				else if ((pLayer is ICompositeLayer) && !(pLayer is IGroupLayer))
				{
					ICompositeLayer pCompLyr = (ICompositeLayer)pLayer;
					for (var lyrIndex = 0; lyrIndex < pCompLyr.Count; lyrIndex++)
					{
						// Reassigning pLayer to a child does not disturb the walk, because the
						// next layer always comes from the enumerator.
						pLayer = pCompLyr.get_Layer(lyrIndex);
						FindFeaturesInLayer(pLayer, ref pHashTable, pSearchGeometry);
					}
				}
				else
				{
					FindFeaturesInLayer(pLayer, ref pHashTable, pSearchGeometry);
				}
				pLayer = pEnmLyr.Next();
			}

			// With no hits, index stays -1 and no distances are computed.
			if (pHashTable.Count == 0)
			{
				return;
			}

			int pointIndex = -1;
			int polylineIndex = -1;
			int polygonIndex = -1;
			double dblPointDist = -1;
			double dblPolylineDist = -1;
			double dblPolygonDist = -1;
			double pDist = 0;
			IFeature pFeature;
			IGeometry pShape;
			// The table is keyed by "layer name/GFID value", so its features are indexed through a
			// list of its values.
			ArrayList pFeatures = new ArrayList(pHashTable.Values);
			// Distances are measured from the original click point rather than the widened
			// envelope, or from the geometry itself when no point was given.
			IProximityOperator pProx = (IProximityOperator)(pSearchPoint ?? pSearchGeometry);

			for (var fIndex = 0; fIndex < pHashTable.Count; fIndex++)
			{
				pFeature = (IFeature)(pFeatures[fIndex]);
				// ShapeCopy is used so that projecting the shape never changes the stored
				// feature's geometry.
				pShape = pFeature.ShapeCopy;
				// Spatial references are compared by name, and a shape whose name differs is
				// projected into the search geometry's reference before it is measured.
				if (pShape.SpatialReference.Name != pSearchGeometry.SpatialReference.Name)
				{
					pShape.Project(pSearchGeometry.SpatialReference);
					pDist = pProx.ReturnDistance(pShape);
				}
				else
				{
					pDist = pProx.ReturnDistance(pShape);
				}

				// The nearest feature is tracked separately for each of the three types; a
				// distance of -1 means none has been seen yet, so the first feature of a type
				// seeds the minimum, and other geometry types are ignored.
				switch (pShape.GeometryType)
				{
					case esriGeometryType.esriGeometryPoint:
						if (dblPointDist < 0)
						{
							dblPointDist = pDist;
							pointIndex = fIndex;
						}
						if (pDist < dblPointDist)
						{
							dblPointDist = pDist;
							pointIndex = fIndex;
						}
						break;

					case esriGeometryType.esriGeometryPolyline:
						if (dblPolylineDist < 0)
						{
							dblPolylineDist = pDist;
							polylineIndex = fIndex;
						}
						if (pDist < dblPolylineDist)
						{
							dblPolylineDist = pDist;
							polylineIndex = fIndex;
						}
						break;

					case esriGeometryType.esriGeometryPolygon:
						if (dblPolygonDist < 0)
						{
							dblPolygonDist = pDist;
							polygonIndex = fIndex;
						}
						if (pDist < dblPolygonDist)
						{
							dblPolygonDist = pDist;
							polygonIndex = fIndex;
						}
						break;
				}
			}

			// Type outranks distance: with points at 5 and 3 and a polygon at 0, the point at 3 is
			// chosen.
			index = -1;

			if (pointIndex != -1)
			{
				index = pointIndex;
			}
			else if (polylineIndex != -1)
			{
				index = polylineIndex;
			}
			else if (polygonIndex != -1)
			{
				index = polygonIndex;
			}
		}
  
		/// <summary>
		/// Scales by the ratio of visible map width to device width in pixels: a 500-pixel frame
		/// showing 1000 units gives 2 units per pixel, so 16 pixels become 32 units.
		/// </summary>
		private double ConvertPixelsToMapUnits(IActiveView pActiveView, double pixelUnits)
		{
			int iDevWidth;
			double dblMapExtentWidth;
			double dblPixelsToMapRatio;
			iDevWidth = pActiveView.ScreenDisplay.DisplayTransformation.DeviceFrame.right - pActiveView.ScreenDisplay.DisplayTransformation.DeviceFrame.left;
			dblMapExtentWidth = pActiveView.ScreenDisplay.DisplayTransformation.VisibleBounds.Width;
			dblPixelsToMapRatio = dblMapExtentWidth / iDevWidth;
			return pixelUnits * dblPixelsToMapRatio;
		}

        /// <summary>
        /// m_pMap takes priority, then the document's focus map; null is returned only when there
        /// is no application.
        /// </summary>
        private IMap GetMap()
        {
            IMap pMap;

            if (m_pMap != null)
            {
                return m_pMap;
            }
            else if (m_pApp != null)
            {
                IMxDocument pDoc = (IMxDocument)m_pApp.Document;
                pMap = pDoc.FocusMap;
                return pMap;
            }
            return null;
        }

        /// <summary>
        /// Only visible feature layers with a GFID column and a spatial reference not named
        /// "unknown" are searched; hits are added under the key "layer name/GFID value".
        /// </summary>
        private void FindFeaturesInLayer(ILayer pLayer, ref Hashtable colIn, IGeometry pSearchGeometry)
        {
            if (pLayer is IFeatureLayer)
            {
                IFeatureLayer pFeatureLayer = (IFeatureLayer)pLayer;
                IFeatureClass pFClass = pFeatureLayer.FeatureClass;
                IGeoDataset pGeoDataset = (IGeoDataset)pFClass;
                String gfidColumn;

                gfidColumn = GetGFIDColumn((IDataset)pGeoDataset);

                if ((gfidColumn != "") && pFeatureLayer.Visible)
                {
                    if ((pFClass != null) && (!pGeoDataset.SpatialReference.Name.Equals("unknown", System.StringComparison.OrdinalIgnoreCase)))
                    {
						ISpatialFilter pSF = new SpatialFilterClass();
						pSF.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                        pSF.GeometryField = pFClass.ShapeFieldName;
                        // The search geometry is cloned before being projected, so the caller's
                        // geometry keeps its own reference for the layers searched after this one.
                        if (!(pGeoDataset.SpatialReference.Name.Equals(pSearchGeometry.SpatialReference.Name, System.StringComparison.OrdinalIgnoreCase)))
                        {
                            IClone pClone = (IClone)pSearchGeometry;
                            IGeometry pGeom = (IGeometry)pClone.Clone();
                            pGeom.Project(pGeoDataset.SpatialReference);
                            pSF.Geometry = pGeom;
                        }
                        else
                        {
                            pSF.Geometry = pSearchGeometry;
                        }
                        // With recycling off, each NextFeature returns a separate object, which
                        // matters because the features are kept in the table after the cursor
                        // moves on.
                        IFeatureCursor pcursor = pFClass.Search(pSF, false);
                        IFeature pFeature = pcursor.NextFeature();
                        while (pFeature != null)
                        {
                            String lFeatureID = pFeature.get_Value(pFeature.Fields.FindField(gfidColumn)).ToString();
                            // Hashtable.Add throws on a duplicate key, for example when two layers
                            // with the same name hold the same GFID value.
                            colIn.Add((pLayer.Name + "/" + lFeatureID), pFeature);
                            pFeature = pcursor.NextFeature();
                        }
                        // The cursor is released straight away rather than left for garbage
                        // collection.
                        if (Marshal.IsComObject(pcursor))
                            Marshal.ReleaseComObject(pcursor);
                    }
                }
            }
        }

        /// <summary>
        /// Hides the inspector window when the active view has changed.
        /// </summary>
        void OnActiveViewChanged()
        {
			// The form is null before OnCreate and after Dispose, so the event is ignored then.
			if (m_frmInspector == null)
				return;
            if (m_frmInspector.Visible)
            {
                m_frmInspector.Hide();
            }
        }
    } /* end of class TransactionInspector */
} /* end of namespace */
