// Stand-in for the display library's screen display and display transformation. Nothing is painted:
// every draw call between StartDrawing and FinishDrawing is recorded in Drawn (shape, geometry and
// the symbol set at the time). The transformation maps device pixels linearly onto the visible
// map bounds (pixel rows run downwards, map y upwards).
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Display
{
  public class DrawCall
  {
    public DrawCall(string shape, IGeometry geometry, ISymbol symbol)
    {
      Shape = shape;
      Geometry = geometry;
      Symbol = symbol;
    }

    /// <summary>"Point", "Polyline" or "Polygon": the draw method that was called.</summary>
    public string Shape { get; private set; }
    public IGeometry Geometry { get; private set; }
    public ISymbol Symbol { get; private set; }
  }

  public class ScreenDisplayClass : IScreenDisplay
  {
    private ISymbol m_symbol;

    public ScreenDisplayClass()
    {
      DisplayTransformation = new DisplayTransformationClass();
      Drawn = new List<DrawCall>();
    }

    public IDisplayTransformation DisplayTransformation { get; private set; }
    public List<DrawCall> Drawn { get; private set; }
    public bool IsDrawing { get; private set; }

    public void StartDrawing(int hDC, short cacheID)
    {
      IsDrawing = true;
    }

    public void FinishDrawing()
    {
      IsDrawing = false;
    }

    public void SetSymbol(ISymbol sym)
    {
      m_symbol = sym;
    }

    public void DrawPoint(IGeometry Point)
    {
      Record("Point", Point);
    }

    public void DrawPolyline(IGeometry polyline)
    {
      Record("Polyline", polyline);
    }

    public void DrawPolygon(IGeometry polygon)
    {
      Record("Polygon", polygon);
    }

    private void Record(string shape, IGeometry geometry)
    {
      if (!IsDrawing)
        throw new InvalidOperationException("Draw call outside StartDrawing/FinishDrawing");
      Drawn.Add(new DrawCall(shape, geometry, m_symbol));
    }
  }

  public class DisplayTransformationClass : IDisplayTransformation
  {
    public DisplayTransformationClass()
    {
      VisibleBounds = new EnvelopeClass();
    }

    /// <summary>The device area in pixels; the map host sets it to its map panel's client size.</summary>
    public tagRECT DeviceFrame { get; set; }
    public IEnvelope VisibleBounds { get; set; }

    public IGeometry ToMapPoint(int X, int Y)
    {
      tagRECT f = DeviceFrame;
      IPoint ul = VisibleBounds.UpperLeft, lr = VisibleBounds.LowerRight;
      double x = ul.X + (X - f.left) * (lr.X - ul.X) / (f.right - f.left);
      double y = ul.Y - (Y - f.top) * (ul.Y - lr.Y) / (f.bottom - f.top);
      return new PointClass(x, y) { SpatialReference = VisibleBounds.SpatialReference };
    }
  }
}
