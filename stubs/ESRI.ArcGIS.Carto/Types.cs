// Stand-in for the mapping library's interfaces, enums and delegates (the members the plug-in uses,
// plus Next on IGraphicsContainer for the tests). Classes: MapClass.cs,
// Layers.cs, Elements.cs.
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
  public enum esriViewDrawPhase
  {
    /// <summary>
    /// The value here is 0, whereas in the library this is one bit flag among several draw phases
    /// (esriViewForeground is 32), so numeric phase values do not carry over.
    /// </summary>
    esriViewForeground,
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
    IFeatureClass FeatureClass { get; set; }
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
    IElement Next();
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

  public interface Map
  {
  }

  public interface PageLayout
  {
  }
}
