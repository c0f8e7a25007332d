// Stand-in for the mapping library's map: an active view (an extent shown on a recording screen
// display, ScreenDisplayClass; its own graphics; a refresh that redraws the graphics of its graphics
// layers, bottom layer first, then its own, and raises AfterDraw) holding its layers (a new layer goes
// on top, index 0), spatial reference and clip shape.
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
  public class MapClass : GraphicsContainerBase, IActiveView, IActiveViewEvents_Event, IMap, Map
  {
    private readonly List<ILayer> m_layers = new List<ILayer>();
    private readonly ScreenDisplayClass m_display = new ScreenDisplayClass();

    public event IActiveViewEvents_AfterDrawEventHandler AfterDraw;

    public IScreenDisplay ScreenDisplay { get { return m_display; } }

    /// <summary>The visible map bounds; copies go in and out.</summary>
    public IEnvelope Extent
    {
      get { return Copy(Transformation.VisibleBounds); }
      set { Transformation.VisibleBounds = Copy(value); }
    }

    private DisplayTransformationClass Transformation
    {
      get { return (DisplayTransformationClass)m_display.DisplayTransformation; }
    }

    private static IEnvelope Copy(IEnvelope envelope)
    {
      return envelope == null ? new EnvelopeClass() : (IEnvelope)((IClone)envelope).Clone();
    }

    public void Refresh()
    {
      Redraw(esriViewDrawPhase.esriViewForeground);
    }

    public void PartialRefresh(esriViewDrawPhase phase, object Data, object envelope)
    {
      Redraw(phase);
    }

    private void Redraw(esriViewDrawPhase phase)
    {
      m_display.Drawn.Clear();
      m_display.StartDrawing(0, 0);
      foreach (GraphicsContainerBase graphics in GraphicsToDraw())
        foreach (IElement element in graphics.Elements)
          element.Draw(m_display, null);
      m_display.FinishDrawing();
      if (AfterDraw != null)
        AfterDraw(m_display, phase);
    }

    public string Name { get; set; }
    public ISpatialReference SpatialReference { get; set; }
    public IGeometry ClipGeometry { get; set; }
    public int LayerCount { get { return m_layers.Count; } }

    /// <summary>Adds the layer on top; a map without a spatial reference takes its feature class's.</summary>
    public void AddLayer(ILayer Layer)
    {
      m_layers.Insert(0, Layer);
      IFeatureLayer featureLayer = Layer as IFeatureLayer;
      if (SpatialReference == null && featureLayer != null && featureLayer.FeatureClass is Geodatabase.IGeoDataset)
        SpatialReference = ((Geodatabase.IGeoDataset)featureLayer.FeatureClass).SpatialReference;
    }

    public void DeleteLayer(ILayer Layer)
    {
      m_layers.Remove(Layer);
    }

    public ILayer get_Layer(int Index)
    {
      return m_layers[Index];
    }

    /// <summary>All layers top to bottom; with recursive, each composite layer is followed by its
    /// layers. The uid filter is not supported: every layer is listed.</summary>
    public IEnumLayer get_Layers(object uid, bool recursive)
    {
      List<object> all = new List<object>();
      Collect(m_layers, recursive, all);
      return new ListEnum(all);
    }

    private static void Collect(IEnumerable<ILayer> layers, bool recursive, List<object> into)
    {
      foreach (ILayer layer in layers)
      {
        into.Add(layer);
        ICompositeLayer composite = layer as ICompositeLayer;
        if (recursive && composite != null)
          Collect(Enumerable.Range(0, composite.Count).Select(composite.get_Layer), true, into);
      }
    }

    /// <summary>The graphics of the graphics layers, bottom layer first, then the map's own.</summary>
    private IEnumerable<GraphicsContainerBase> GraphicsToDraw()
    {
      List<object> all = new List<object>();
      Collect(m_layers, true, all);
      all.Reverse();
      return all.OfType<GraphicsContainerBase>().Concat(new[] { this });
    }
  }
}
