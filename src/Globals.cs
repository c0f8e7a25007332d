/*
 * Holds static helpers shared by the Workflow Manager extension: property-set lookups, loading of
 * toolbar bitmaps and a cursor into native handles, word wrapping, briefly flashing a geometry on
 * the screen, and building a map layer from transaction sets. GenerateTransactionLayer sorts each
 * transaction's shapes into add, modify and delete groups. It builds every graphic through
 * CreateNewGraphic and the Get*Element helpers, then copies each group into its own composite
 * graphics layer under one group layer. LoadBitmaps must run before the IntPtr handle fields are
 * read, and LoadedBitmaps tells callers whether it has.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTXExt 
{
	/// <summary>
	/// Summary description for Globals.
	/// </summary>
	public class Globals
	{
		private const string InstallTypeKey = "InstallType";
		private const string InstallTypeStandard = "STANDARD";
		public static DateTime NullDate = new DateTime(1899, 12, 30);
		public static String JTX_COMMANDS_CATEGORY = "Workflow Manager Tools";
		private static bool m_bAdminVersion = false;

		public static string JTXKey = JTX.CommonUtilities.Constants.LOCALMACHINE_JTX_KEY;

		//This holds the bitmaps for ToolbarJTXLogout
		public static bool LoadedBitmaps = false;
		/// <summary>
		/// Native GDI bitmap handles made by LoadBitmaps with GetHbitmap; each stays IntPtr.Zero
		/// until LoadBitmaps runs, and also when its resource comes back null.
		/// </summary>
		public static IntPtr SmallBitmapDisconnected;
		public static IntPtr LargeBitmapDisconnected;
		public static IntPtr SmallBitmapConnected;
		public static IntPtr LargeBitmapConnected;
		public static IntPtr SmallBitmapDisconnectedDefault;
		public static IntPtr LargeBitmapDisconnectedDefault;
		public static IntPtr SmallBitmapConnectedDefault;
		public static IntPtr LargeBitmapConnectedDefault;
		/// <summary>
		/// Handle of the cursor object kept in m_pIdentifyCursor; the handle is only usable while
		/// that object is alive, which is why the object is held in a static field.
		/// </summary>
		public static IntPtr IdentifyCursor;


		/// <summary>
		/// Managed bitmaps kept next to the handles made from them.
		/// </summary>
		private static System.Drawing.Bitmap m_pSmallBitmapDisconnected = null;
		private static System.Drawing.Bitmap m_pLargeBitmapDisconnected = null;
		private static System.Drawing.Bitmap m_pSmallBitmapConnected = null;
		private static System.Drawing.Bitmap m_pLargeBitmapConnected = null;
		private static System.Drawing.Bitmap m_pSmallBitmapDisconnectedDefault = null;
		private static System.Drawing.Bitmap m_pLargeBitmapDisconnectedDefault = null;
		private static System.Drawing.Bitmap m_pSmallBitmapConnectedDefault = null;
		private static System.Drawing.Bitmap m_pLargeBitmapConnectedDefault = null;
		private static System.Windows.Forms.Cursor m_pIdentifyCursor = null;

		/// <summary>
		/// Checks the name against the key array from GetAllProperties before reading it, and
		/// returns "" when the name is absent; the match is exact and case-sensitive. A stored null
		/// comes back as null, and a stored non-string value makes the cast throw
		/// InvalidCastException.
		/// </summary>
		internal static string GetStringProperty(IPropertySet pProps, string sPropName)
		{
			object unk;
			object val;
			pProps.GetAllProperties (out unk, out val);
			string[] keys = (string[])unk;
			foreach (string str in keys)
			{

				if (str == sPropName)
				{
					return (string) pProps.GetProperty(sPropName);
				}					
			}
			return "";	
		}

		/// <summary>
		/// Same key scan as GetStringProperty, but returns the raw value and null for an absent
		/// name, so a caller cannot tell an absent name from a stored null.
		/// </summary>
		internal static object GetObjectProperty (IPropertySet pProps, string sPropName)
		{
			object unk;
			object val;
			pProps.GetAllProperties (out unk, out val);
			string[] keys = (string[])unk;
			foreach (string str in keys)
			{

				if (str == sPropName)
				{
					return pProps.GetProperty(sPropName);
				}					
			}
			return null;

		}

		/// <summary>
		/// Fills the handle fields from the project's resources and sets LoadedBitmaps only as its
		/// last step, so a true flag means every load ran. A cursor failure is shown in a message
		/// box and loading goes on. A failure reading a bitmap resource is not caught and leaves
		/// the flag unchanged. Each call makes a new set of GDI handles.
		/// </summary>
		public static void LoadBitmaps()
		{
			//Load then handle the cursor...
			try
			{
				// The cursor is an embedded manifest resource, so this name must match the
				// assembly's resource path exactly.
				System.IO.Stream curStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("ESRI.ArcGIS.JTXExt.Cursors.Identify.cur");
				
				m_pIdentifyCursor = new Cursor(curStream);
				if (m_pIdentifyCursor != null)
					IdentifyCursor = m_pIdentifyCursor.Handle;
			
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("2_" + ex.Message);
			}

			// Four pairs are loaded in the same way, small and large: disconnected, connected, and
			// the Default form of each.
			m_pSmallBitmapDisconnected = ESRI.ArcGIS.JTXExt.Properties.Resources.Icons_SmallDBDisconnected;
			m_pLargeBitmapDisconnected = ESRI.ArcGIS.JTXExt.Properties.Resources.Icons_LargeDBDisconnected;

			if (m_pSmallBitmapDisconnected != null)
				SmallBitmapDisconnected = m_pSmallBitmapDisconnected.GetHbitmap();
			if (m_pLargeBitmapDisconnected != null)
				LargeBitmapDisconnected = m_pLargeBitmapDisconnected.GetHbitmap();

			m_pSmallBitmapConnected = ESRI.ArcGIS.JTXExt.Properties.Resources.Icons_SmallDBConnected;
			m_pLargeBitmapConnected = ESRI.ArcGIS.JTXExt.Properties.Resources.Icons_LargeDBConnected;
			if (m_pSmallBitmapConnected != null)
				SmallBitmapConnected = m_pSmallBitmapConnected.GetHbitmap();
			if (m_pLargeBitmapConnected != null)
				LargeBitmapConnected = m_pLargeBitmapConnected.GetHbitmap();

			m_pSmallBitmapDisconnectedDefault = ESRI.ArcGIS.JTXExt.Properties.Resources.Icons_SmallDBDisconnectedDefault;
			m_pLargeBitmapDisconnectedDefault = ESRI.ArcGIS.JTXExt.Properties.Resources.Icons_LargeDBDisconnectedDefault;
			if (m_pSmallBitmapDisconnectedDefault != null)
				SmallBitmapDisconnectedDefault = m_pSmallBitmapDisconnectedDefault.GetHbitmap();
			if (m_pLargeBitmapDisconnectedDefault != null)
				LargeBitmapDisconnectedDefault = m_pLargeBitmapDisconnectedDefault.GetHbitmap();

			m_pSmallBitmapConnectedDefault = ESRI.ArcGIS.JTXExt.Properties.Resources.Icons_SmallDBConnectedDefault;
			m_pLargeBitmapConnectedDefault = ESRI.ArcGIS.JTXExt.Properties.Resources.Icons_LargeDBConnectedDefault;
			if (m_pSmallBitmapConnectedDefault != null)
				SmallBitmapConnectedDefault = m_pSmallBitmapConnectedDefault.GetHbitmap();
			if (m_pLargeBitmapConnectedDefault != null)
				LargeBitmapConnectedDefault = m_pLargeBitmapConnectedDefault.GetHbitmap();

			LoadedBitmaps = true;
		}

		/// <summary>
		/// Breaks text into lines joined by "\n", placing words on a line while the running count
		/// stays under maxLength. The result has no trailing newline.
		/// </summary>
		public static string Wrap(string text, int maxLength)
		{
			// Splitting on single spaces yields empty items for runs of spaces; these are skipped,
			// so repeated spaces collapse into one.
			string[] originalLines = text.Split(new char[] { ' ' });
			int charcount = 0;
			// maxLength must not be zero, because it divides text.Length to set the list's
			// starting capacity.
			ArrayList rows = new ArrayList(text.Length / maxLength);
			string itemLine = "";
			bool atHTMLTag = false;
			string wrappedText = "";
			
			foreach(string item in originalLines)
			{
				if (item.Length > 0)
				{
					// A word starting with "<" starts tag mode, which ends at the first word
					// containing ">", possibly the same word. In tag mode words join the current
					// line without updating charcount, so a tag never breaks a line or counts
					// toward its length. The joining space is left out when the line ends with
					// ".".
					if (item.Substring(0,1) == "<")
					{
						atHTMLTag = true;
					}
					if (atHTMLTag)
					{
						if (itemLine.EndsWith("."))
						{
							itemLine += item;
						}
						else
						{
							itemLine += " " + item;
						}
						if (item.IndexOf(">") > -1)
						{
							atHTMLTag = false;
						}
					}
					else 
					{
						// The +1 is counted even for a line's first word, and the test is strict.
						// Example with maxLength 6 on "aa bb cc": aa (0+2+1=3) and bb (2+2+1=5)
						// fit, but cc (5+2+1=8) does not, so the result is "aa bb\ncc".
						if (charcount + item.Length + 1 < maxLength)
						{
							if (itemLine == "")
							{
								itemLine += item;
								charcount += item.Length;
							}
							else
							{
								itemLine += " " + item;
								charcount += item.Length + 1;
							}
						}
						else
						{
							// A word that does not fit closes the current line and starts the
							// next, even when the word alone is longer than maxLength. If it is
							// the very first word, the closed line is empty and the result begins
							// with "\n".
							rows.Add(itemLine);
							wrappedText += itemLine + "\n";
							itemLine = item;
							charcount = item.Length;
						}
					}
				}
			}
			if (itemLine != "")
			{
				rows.Add(itemLine);
				wrappedText += itemLine;
			}

			string[] lines = new string[rows.Count];
			rows.CopyTo(lines, 0);
			return wrappedText;
		}

		/// <summary>
		/// Returns true on every call.
		/// </summary>
		public static bool IsAdminVersion()
		{
			return true;
		}

		/// <summary>
		/// Draws the shape and then erases it between StartDrawing, with no screen cache, and
		/// FinishDrawing. Only polylines, polygons and points are flashed; any other geometry type
		/// draws nothing. The calling thread is blocked for about 300 ms.
		/// </summary>
		public static void FlashGeometry(IScreenDisplay pScreenDisplay, IGeometry pGeom)
		{
			pScreenDisplay.StartDrawing(0,(short)esriScreenCache.esriNoScreenCache);

			switch (pGeom.GeometryType)
			{
				case esriGeometryType.esriGeometryPolyline:
					FlashLine(pScreenDisplay,(IPolyline) pGeom);
					break;
				case esriGeometryType.esriGeometryPolygon:
					FlashPolygon(pScreenDisplay,(IPolygon) pGeom);
					break;
				case esriGeometryType.esriGeometryPoint:
					FlashPoint(pScreenDisplay,(IPoint) pGeom);
					break;
			}

			pScreenDisplay.FinishDrawing();
		}

		private static void FlashPoint(IScreenDisplay pScreenDisplay, IPoint pPoint)
		{
			ISimpleMarkerSymbol pMarkerSymbol = new SimpleMarkerSymbolClass();

			pMarkerSymbol.Style = esriSimpleMarkerStyle.esriSMSCircle;
 
			IRgbColor pRed = new RgbColorClass();
			pRed.Green = 128;            
            
			ISymbol pSymbol = (ISymbol) pMarkerSymbol;
			// The second draw with the not-XOR-pen raster op undoes the first: NOT(NOT(d XOR p)
			// XOR p) equals d. After the pause, the screen is back to its prior pixels.
			pSymbol.ROP2 = esriRasterOpCode.esriROPNotXOrPen;
			pScreenDisplay.SetSymbol(pSymbol);
			pScreenDisplay.DrawPoint(pPoint);
			System.Threading.Thread.Sleep (300);
			pScreenDisplay.DrawPoint(pPoint);
		}
		/// <summary>
		/// Same draw, wait and redraw pattern as FlashPoint, with the outline removed so that only
		/// the interior flashes.
		/// </summary>
		private static void FlashPolygon(IScreenDisplay pScreenDisplay, IPolygon pPolygon)
		{

			ISimpleFillSymbol pFillSymbol = new SimpleFillSymbolClass();

			pFillSymbol.Outline = null;
			
			IRgbColor pRed = new RgbColorClass();
			pRed.Green = 128;            
            
			ISymbol pSymbol = (ISymbol) pFillSymbol;
			pSymbol.ROP2 = esriRasterOpCode.esriROPNotXOrPen;
			pScreenDisplay.SetSymbol(pSymbol);
			pScreenDisplay.DrawPolygon(pPolygon);
			System.Threading.Thread.Sleep (300);
			pScreenDisplay.DrawPolygon(pPolygon);
		}

		/// <summary>
		/// Same pattern as FlashPoint, with a line symbol 4 wide.
		/// </summary>
		private static void FlashLine(IScreenDisplay pScreenDisplay, IPolyline pPolyline)
		{
			ISimpleLineSymbol pLineSymbol = new SimpleLineSymbolClass();
			pLineSymbol.Width = 4;
 
			IRgbColor pRed = new RgbColorClass();
			pRed.Green = 128;            
            
			ISymbol pSymbol = (ISymbol) pLineSymbol;
			pSymbol.ROP2 = esriRasterOpCode.esriROPNotXOrPen;
			pScreenDisplay.SetSymbol(pSymbol);
			pScreenDisplay.DrawPolyline(pPolyline);
			System.Threading.Thread.Sleep (300);
			pScreenDisplay.DrawPolyline(pPolyline);
		}

		/// <summary>
		/// Calls the full overload and drops its bExceptions flag; a null return still means no
		/// transaction had a shape.
		/// </summary>
		public static ILayer GenerateTransactionLayer(string sLayerName, List<IJTXTransactionSet> transSetList)
		{
			bool bExceptions;
			return GenerateTransactionLayer(sLayerName, transSetList, out bExceptions);
		}

		/// <summary>
		/// Builds a group layer named sLayerName holding three composite graphics layers, added as
		/// Adds, Modifys, Deletes. A transaction whose indexer throws, or whose shape has no graphic
		/// (see CreateNewGraphic), is skipped and sets bExceptions. A transaction with no geometry
		/// is skipped.
		/// </summary>
		public static ILayer GenerateTransactionLayer(string sLayerName, List<IJTXTransactionSet> transSetList, out bool bExceptions)
		{
			IGroupElement pAdds = new GroupElementClass();
			IGroupElement pModifys = new GroupElementClass();
			IGroupElement pDeletes = new GroupElementClass();
			IGroupElement pCurrent = null;
			IElementCollection pElements = new ElementCollectionClass();
			IElement pElement;
			IElementProperties pElementProps = null;
			bool bMatches = false;
			bExceptions = false;

			// Transactions from all sets are pooled into the same three groups, in list order.
			foreach (IJTXTransactionSet curSet in transSetList)
			{
				for (int i = 0; i < curSet.Count; i++)
				{
					IJTXTransaction thisTrans = null;
					try { thisTrans = curSet[i]; }
					catch (Exception)
					{
						bExceptions = true;
						continue;
					}
				
					// At most the first two geometries are used. One geometry gives a single
					// graphic. Two or more give a faded "before" graphic from index 0 and an
					// "after" graphic from index 1.
					ESRI.ArcGIS.Geometry.IGeometryCollection pGeomCol = thisTrans.Geometry;
					if (pGeomCol == null) continue;
					if (pGeomCol.GeometryCount == 0) continue;
					// This is set as soon as any transaction has a geometry, before its graphic is
					// built. If every graphic then fails, the group layer is still returned, with
					// three empty sublayers.
					bMatches = true;
					switch (thisTrans.TransactionType)
					{
						case jtxTransactionType.jtxTransactionTypeInsert:
							pCurrent = pAdds;
							break;
						case jtxTransactionType.jtxTransactionTypeDelete:
							pCurrent = pDeletes;
							break;
						case jtxTransactionType.jtxTransactionTypeUpdate:
							pCurrent = pModifys;
							break;
					}
					if (pGeomCol.GeometryCount == 1)
					{
						pElement = CreateNewGraphic(pGeomCol.get_Geometry(0),thisTrans.TransactionType, false);
						if (pElement == null) { bExceptions = true; continue; }
						pElementProps = (IElementProperties)pElement;
						// The transaction itself is stored on the graphic. Only single-geometry
						// inserts and deletes get a Type; a single-geometry update gets none.
						pElementProps.CustomProperty = thisTrans;
						if (thisTrans.TransactionType == jtxTransactionType.jtxTransactionTypeInsert)
							pElementProps.Type = "INSERT";
						else if (thisTrans.TransactionType == jtxTransactionType.jtxTransactionTypeDelete)
							pElementProps.Type = "DELETE";
						pCurrent.AddElement(pElement);
					}
					else if (pGeomCol.GeometryCount > 1)
					{				
						// bFaded is true only for the before graphic, and it changes the color
						// only for updates.
						pElement = CreateNewGraphic(pGeomCol.get_Geometry(0),thisTrans.TransactionType, true);
						if (pElement == null) { bExceptions = true; continue; }
						pElementProps = (IElementProperties)pElement;
						pElementProps.CustomProperty = thisTrans;
						pElementProps.Type = Properties.Resources.Before;
						pCurrent.AddElement(pElement);

						// If the after graphic fails, the before graphic already added stays in
						// its group; only the after graphic is skipped.
						pElement = CreateNewGraphic(pGeomCol.get_Geometry(1),thisTrans.TransactionType, false);
						if (pElement == null) { bExceptions = true; continue; }
						pElementProps = (IElementProperties)pElement;
						pElementProps.CustomProperty = thisTrans;
						pElementProps.Type = Properties.Resources.After;						
						pCurrent.AddElement(pElement);
						
					}
					
				}
			}
			// No transaction had a shape to draw: the callers report that for a null layer.
			if (!bMatches)
				return null;

			IGroupLayer pFDOGroupLayer = new GroupLayerClass();
			pFDOGroupLayer.Name = sLayerName;

			// Hook-up the group elements in CompositeGraphicsLayers so that they will move in the order
			// we want (on top). Also rename them so that they are cleaner names for the end-user to see
			// in the TOC.

			ILayer pNewLayer;

			pNewLayer = new CompositeGraphicsLayerClass();
			IGraphicsContainer pGraphicsContainer = (IGraphicsContainer) pNewLayer;
			// Each element is wrapped in its own group element and added at z-order 0 of its
			// composite layer; the modify and delete loops below do the same.
			for (int i = 0; i < pAdds.ElementCount; i++)
			{
				IGroupElement pNewGroupElement = new GroupElementClass();
				pNewGroupElement.AddElement(pAdds.get_Element(i));
				pGraphicsContainer.AddElement((IElement)pNewGroupElement, 0);
			}
			pNewLayer.Name = Properties.Resources.Adds;
			pFDOGroupLayer.Add(pNewLayer);

			pNewLayer = new CompositeGraphicsLayerClass();
			pGraphicsContainer = (IGraphicsContainer)pNewLayer;
			for (int i = 0; i < pModifys.ElementCount; i++)
			{
				IGroupElement pNewGroupElement = new GroupElementClass();
				pNewGroupElement.AddElement(pModifys.get_Element(i));
				pGraphicsContainer.AddElement((IElement)pNewGroupElement, 0);
			}
			pNewLayer.Name = Properties.Resources.Modifys;
			pFDOGroupLayer.Add(pNewLayer);

			pNewLayer = new CompositeGraphicsLayerClass();
			pGraphicsContainer = (IGraphicsContainer)pNewLayer;
			for (int i = 0; i < pDeletes.ElementCount; i++)
			{
				IGroupElement pNewGroupElement = new GroupElementClass();
				pNewGroupElement.AddElement(pDeletes.get_Element(i));
				pGraphicsContainer.AddElement((IElement)pNewGroupElement, 0);
			}
			pNewLayer.Name = Properties.Resources.Deletes;
			pFDOGroupLayer.Add(pNewLayer);

			return pFDOGroupLayer;
		}
		
		/// <summary>
		/// Picks a color for the transaction type, then builds a marker, line or fill element with
		/// it. Other geometry types, such as multipoints, return null, which
		/// GenerateTransactionLayer counts as an exception. Inserts set Green 255 and deletes set
		/// Red 255. Updates set all three channels: R180 G230 B250 for the faded before shape and
		/// R100 G180 B180 otherwise.
		/// </summary>
		private static IElement CreateNewGraphic(IGeometry pGeometry, jtxTransactionType lTransType, bool bFaded)
		{
			IElement pReturnElement;
			IRgbColor pColor = new RgbColorClass();
			switch (lTransType)
			{
				case jtxTransactionType.jtxTransactionTypeInsert:
					pColor.Green = 255;
					break;
				case jtxTransactionType.jtxTransactionTypeDelete:
					pColor.Red = 255;
					break;
				case jtxTransactionType.jtxTransactionTypeUpdate:
					if (bFaded)
					{
						pColor.Red = 180;
						pColor.Blue = 250;
						pColor.Green = 230;
					}
					else
					{
						pColor.Blue = 180;
						pColor.Red = 100;
						pColor.Green = 180;
					}
					break; 
					
			}
			
			switch (pGeometry.GeometryType)
			{
				case esriGeometryType.esriGeometryPoint:
					pReturnElement = GetPointElement((IPoint)pGeometry, pColor);
					break;
				case esriGeometryType.esriGeometryPolyline:
					pReturnElement = GetLineElement(pGeometry, pColor);
					break;
				case esriGeometryType.esriGeometryPolygon:
					pReturnElement = GetPolyElement((IPolygon)pGeometry, pColor);
					break;
				default:
					pReturnElement = null;
					break;
			}
			return pReturnElement;
		}

		/// <summary>
		/// Fills with pColor and gives the fill a new default simple line as its outline. Like the
		/// other Get*Element helpers, it sets the symbol, then the geometry, then copies the
		/// geometry's spatial reference onto the element.
		/// </summary>
		private static IElement GetPolyElement(IPolygon pPolygon, IColor pColor)
		{
			IFillShapeElement pNewElement = new PolygonElementClass();
			ISimpleFillSymbol newSymbol = new SimpleFillSymbolClass();
			ISimpleLineSymbol pLineSym = new SimpleLineSymbolClass();
			newSymbol.Color = pColor;
			newSymbol.Outline = pLineSym;
			pNewElement.Symbol = newSymbol;
			IElement pNewElement2 = (IElement)pNewElement;
			pNewElement2.Geometry = pPolygon;
			IGraphicElement pGraphicElement = (IGraphicElement)pNewElement2;
			pGraphicElement.SpatialReference = pPolygon.SpatialReference;
			return pNewElement2;
		}
		/// <summary>
		/// Draws the point as a simple marker of size 5 in pColor.
		/// </summary>
		private static IElement GetPointElement(IPoint pPoint, IColor pColor)
		{
			IMarkerElement pNewElement = new MarkerElementClass();
			ISimpleMarkerSymbol newSymbol = new SimpleMarkerSymbolClass();
			newSymbol.Color = pColor;
			newSymbol.Size = 5;
			pNewElement.Symbol = newSymbol;
			IElement pNewElement2 = (IElement)pNewElement;
			pNewElement2.Geometry =pPoint;
			IGraphicElement pGraphicElement = (IGraphicElement)pNewElement2;
			pGraphicElement.SpatialReference = pPoint.SpatialReference;
			return pNewElement2;
		}
		private static IElement GetLineElement(IGeometry pGeometry, IColor pColor)
		{
			IPoint pPoint = new PointClass();
			((IPolyline)pGeometry).QueryPoint(esriSegmentExtension.esriExtendTangents, .5, true, pPoint);
			IPoint pFromPoint = ((IPolyline)pGeometry).FromPoint;
			IPoint pToPoint = ((IPolyline)pGeometry).ToPoint;
			// Create a new element.
			ILineElement pNewElement = new LineElementClass();
			ISimpleLineSymbol newSymbol = new SimpleLineSymbolClass();
			newSymbol.Color = pColor;
			newSymbol.Width = 2;
			pNewElement.Symbol = newSymbol;
			IElement pNewElement2 = (IElement)pNewElement;
			pNewElement2.Geometry = pGeometry;
			IGraphicElement pGraphicElement = (IGraphicElement)pNewElement2;
			pGraphicElement.SpatialReference = pGeometry.SpatialReference;

			return pNewElement2;
		}

		/// <summary>
		/// Converts an actual dimension in pixels to its corresponding dimension in
		/// map units (such as feet or meters) for the current screen resolution and 
		/// zoom level. This is a convenience method for when you are generating geo-
		/// metries to draw in the map in response to a screen event.
		/// </summary>
		/// <param name="pActiveView"></param>
		/// <param name="pixelUnits"> the dimension in pixels to be converted </param>
		/// <returns> the dimension expressed as a value in map units </returns>
		public static double ConvertPixelsToMapUnits(IActiveView pActiveView, double pixelUnits)
		{
			// uses the current display transformation to calculate how large a pixel is in map units.
			double realWorldDisplayExtent;
			// Example: a device frame from 0 to 800 pixels showing bounds 4000 map units wide
			// gives 5 units per pixel, so 3 pixels convert to 15. A zero-width frame makes the
			// double division yield infinity or NaN.
			int pixelExtent = pActiveView.ScreenDisplay.DisplayTransformation.DeviceFrame.right - pActiveView.ScreenDisplay.DisplayTransformation.DeviceFrame.left;
       		realWorldDisplayExtent = pActiveView.ScreenDisplay.DisplayTransformation.VisibleBounds.Width;
       		double sizeOfOnePixel = realWorldDisplayExtent / pixelExtent;

			return pixelUnits * sizeOfOnePixel;
		}
	}
}
