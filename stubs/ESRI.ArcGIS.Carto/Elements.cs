// Stand-in for the mapping library's graphic elements (marker, line, polygon, group), element
// collections and graphics containers. An element draws itself on a screen display with its symbol
// (see ScreenDisplayClass, which records the calls); a group element's geometry is its only member's
// geometry, or the envelope of its members when it has several.
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
  public abstract class ElementBase : IElement, IGraphicElement, IElementProperties
  {
    protected ElementBase(string type)
    {
      Type = type;
    }

    public virtual IGeometry Geometry { get; set; }
    public ISpatialReference SpatialReference { get; set; }
    public object CustomProperty { get; set; }
    public string Type { get; set; }
    protected abstract object DrawSymbol { get; }

    /// <summary>
    /// Draws only on a screen display, and only point, multipoint, polyline, polygon and envelope
    /// geometries; any other display or geometry type draws nothing, and trackCancel is ignored,
    /// unlike the library's elements, which draw on any display.
    /// </summary>
    public virtual void Draw(IDisplay Display, object trackCancel)
    {
      IScreenDisplay display = Display as IScreenDisplay;
      IGeometry g = Geometry;
      if (display == null || g == null)
        return;
      display.SetSymbol(DrawSymbol as ISymbol);
      switch (g.GeometryType)
      {
        case esriGeometryType.esriGeometryPoint:
          display.DrawPoint(g);
          break;
        case esriGeometryType.esriGeometryMultipoint:
          IPointCollection points = (IPointCollection)g;
          for (int i = 0; i < points.PointCount; i++)
            display.DrawPoint(points.get_Point(i));
          break;
        case esriGeometryType.esriGeometryPolyline:
          display.DrawPolyline(g);
          break;
        case esriGeometryType.esriGeometryPolygon:
        case esriGeometryType.esriGeometryEnvelope:
          display.DrawPolygon(g);
          break;
      }
    }
  }

  public class MarkerElementClass : ElementBase, IMarkerElement
  {
    public MarkerElementClass() : base("Marker") { }
    public ISimpleMarkerSymbol Symbol { get; set; }
    protected override object DrawSymbol { get { return Symbol; } }
  }

  public class LineElementClass : ElementBase, ILineElement
  {
    public LineElementClass() : base("Line") { }
    public ISimpleLineSymbol Symbol { get; set; }
    protected override object DrawSymbol { get { return Symbol; } }
  }

  public class PolygonElementClass : ElementBase, IFillShapeElement
  {
    public PolygonElementClass() : base("Polygon") { }
    public IFillSymbol Symbol { get; set; }
    protected override object DrawSymbol { get { return Symbol; } }
  }

  public class GroupElementClass : ElementBase, IGroupElement
  {
    private readonly List<IElement> m_elements = new List<IElement>();

    public GroupElementClass() : base("Group") { }
    public int ElementCount { get { return m_elements.Count; } }
    protected override object DrawSymbol { get { return null; } }

    public void AddElement(IElement Element)
    {
      m_elements.Add(Element);
    }

    public IElement get_Element(int Index)
    {
      return m_elements[Index];
    }

    public override IGeometry Geometry
    {
      get
      {
        List<IGeometry> shapes = m_elements.Select(e => e.Geometry).Where(g => g != null).ToList();
        if (shapes.Count < 2)
          return shapes.FirstOrDefault();
        IGeometryCollection bag = new GeometryBagClass();
        object missing = System.Type.Missing;
        foreach (IGeometry g in shapes)
          bag.AddGeometry(g, ref missing, ref missing);
        return ((IGeometry)bag).Envelope;
      }
      set { throw new NotSupportedException("A group element's geometry comes from its elements."); }
    }

    public override void Draw(IDisplay Display, object trackCancel)
    {
      foreach (IElement e in m_elements)
        e.Draw(Display, trackCancel);
    }
  }

  public class ElementCollectionClass : IElementCollection
  {
    private readonly List<KeyValuePair<IElement, int>> m_items = new List<KeyValuePair<IElement, int>>();

    public int Count { get { return m_items.Count; } }

    public void Add(IElement Element, int zorder)
    {
      m_items.Add(new KeyValuePair<IElement, int>(Element, zorder));
    }

    public void QueryItem(int Index, out IElement Element, out int zorder)
    {
      Element = m_items[Index].Key;
      zorder = m_items[Index].Value;
    }
  }

  /// <summary>Elements in the order added; Next walks them from the last Reset.</summary>
  public abstract class GraphicsContainerBase : IGraphicsContainer
  {
    private readonly List<IElement> m_elements = new List<IElement>();
    private int m_next;

    internal IEnumerable<IElement> Elements { get { return m_elements; } }

    public void AddElement(IElement Element, int zorder)
    {
      m_elements.Add(Element);
    }

    public void Reset()
    {
      m_next = 0;
    }

    public IElement Next()
    {
      return m_next < m_elements.Count ? m_elements[m_next++] : null;
    }

    /// <summary>The elements whose geometry lies within Tolerance of the point, or null if none.</summary>
    public IEnumElement LocateElements(IPoint Point, double Tolerance)
    {
      IProximityOperator near = (IProximityOperator)Point;
      List<object> found = m_elements.Where(e => e.Geometry != null && near.ReturnDistance(e.Geometry) <= Tolerance).Cast<object>().ToList();
      return found.Count == 0 ? null : new ListEnum(found);
    }
  }

  /// <summary>An enumeration over a fixed list of layers or elements.</summary>
  internal class ListEnum : IEnumLayer, IEnumElement
  {
    private readonly List<object> m_items;
    private int m_next;

    public ListEnum(List<object> items)
    {
      m_items = items;
    }

    public void Reset()
    {
      m_next = 0;
    }

    private object Next()
    {
      return m_next < m_items.Count ? m_items[m_next++] : null;
    }

    ILayer IEnumLayer.Next()
    {
      return (ILayer)Next();
    }

    IElement IEnumElement.Next()
    {
      return (IElement)Next();
    }
  }
}
