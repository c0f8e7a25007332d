// Stand-in for ESRI.ArcGIS.Carto (generated skeleton).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.GeoDatabaseUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.CommonUtilities;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTXUI.Forms;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;
using Infragistics.Win.UltraWinTree;

namespace ESRI.ArcGIS.Carto
{
  public partial class CompositeGraphicsLayerClass : ILayer
  {
    public string Name { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    public ISpatialReference SpatialReference { set { throw new NotImplementedException(); } }
  }

  public partial class ElementCollectionClass : IElementCollection
  {
    public int Count { get { throw new NotImplementedException(); } }
    public void Add(IElement Element, int zorder) { throw new NotImplementedException(); }
    public void QueryItem(int Index, out IElement Element, out int zorder) { throw new NotImplementedException(); }
  }

  public enum esriViewDrawPhase
  {
    esriViewForeground,
  }

  public partial class GroupElementClass : IGroupElement
  {
    public int ElementCount { get { throw new NotImplementedException(); } }
    public void AddElement(IElement Element) { throw new NotImplementedException(); }
    public IElement get_Element(int Index) { throw new NotImplementedException(); }
  }

  public partial class GroupLayerClass : IGroupLayer
  {
    public string Name { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    public void Add(ILayer Layer) { throw new NotImplementedException(); }
    public ISpatialReference SpatialReference { set { throw new NotImplementedException(); } }
  }

  public interface IActiveView
  {
    IEnvelope Extent { set; }
    IScreenDisplay ScreenDisplay { get; }
    void PartialRefresh(esriViewDrawPhase phase, object Data, object envelope);
    void Refresh();
  }

  public delegate void IActiveViewEvents_AfterDrawEventHandler(Display.IDisplay Display, esriViewDrawPhase phase);

  public interface IActiveViewEvents_Event
  {
    event IActiveViewEvents_AfterDrawEventHandler AfterDraw;
  }

  public interface IAnnotationLayer
  {
  }

  public interface ICompositeGraphicsLayer
  {
  }

  public interface ICompositeLayer
  {
    int Count { get; }
    ILayer get_Layer(int Index);
  }

  public interface IElement
  {
    IGeometry Geometry { get; set; }
    void Draw(IDisplay Display, object trackCancel);
  }

  public interface IElementCollection
  {
    int Count { get; }
    void Add(IElement Element, int zorder);
    void QueryItem(int Index, out IElement Element, out int zorder);
  }

  public interface IElementProperties
  {
    object CustomProperty { get; set; }
    string Type { set; }
  }

  public interface IEnumElement
  {
    IElement Next();
    void Reset();
  }

  public interface IEnumLayer
  {
    ILayer Next();
    void Reset();
  }

  public interface IFeatureLayer : ILayer
  {
    IFeatureClass FeatureClass { get; }
    bool Visible { get; }
  }

  public interface IFillShapeElement
  {
    IFillSymbol Symbol { set; }
  }

  public interface IGraphicElement
  {
    ISpatialReference SpatialReference { set; }
  }

  public interface IGraphicsContainer
  {
    void AddElement(IElement Element, int zorder);
    IEnumElement LocateElements(IPoint Point, double Tolerance);
    void Reset();
  }

  public interface IGroupElement
  {
    int ElementCount { get; }
    void AddElement(IElement Element);
    IElement get_Element(int Index);
  }

  public interface IGroupLayer : ILayer
  {
    string Name { set; }
    void Add(ILayer Layer);
  }

  public interface ILayer
  {
    string Name { get; set; }
    ISpatialReference SpatialReference { set; }
  }

  public interface ILineElement
  {
    ISimpleLineSymbol Symbol { set; }
  }

  public interface IMap
  {
    IGeometry ClipGeometry { set; }
    int LayerCount { get; }
    ISpatialReference SpatialReference { get; }
    void AddLayer(ILayer Layer);
    void DeleteLayer(ILayer Layer);
    ILayer get_Layer(int Index);
    IEnumLayer get_Layers(object uid, bool recursive);
  }

  public interface IMapDocument
  {
    string DocumentFilename { get; }
  }

  public interface IMarkerElement
  {
    ISimpleMarkerSymbol Symbol { set; }
  }

  public partial class LineElementClass : ILineElement
  {
    public ISimpleLineSymbol Symbol { set { throw new NotImplementedException(); } }
  }

  public interface Map
  {
  }

  public partial class MarkerElementClass : IMarkerElement
  {
    public ISimpleMarkerSymbol Symbol { set { throw new NotImplementedException(); } }
  }

  public interface PageLayout
  {
  }

  public partial class PolygonElementClass : IFillShapeElement
  {
    public IFillSymbol Symbol { set { throw new NotImplementedException(); } }
  }

}
