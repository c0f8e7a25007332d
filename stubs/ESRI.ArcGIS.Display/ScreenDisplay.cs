// Stand-in for the display library's screen display and display transformation. Nothing is painted:
// every draw call between StartDrawing and FinishDrawing is recorded in Drawn (the geometry and the
// symbol set at the time). The transformation maps device pixels linearly onto the visible
// map bounds (pixel rows run downwards, map y upwards).
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Display
{
  public class DrawCall
  {
    public DrawCall(IGeometry geometry, ISymbol symbol)
    {
      Geometry = geometry;
      Symbol = symbol;
    }

    public IGeometry Geometry { get; private set; }
    public ISymbol Symbol { get; private set; }
  }

  public class ScreenDisplayClass : IScreenDisplay
  {
    private ISymbol m_symbol;
    private bool m_drawing;

    public ScreenDisplayClass()
    {
      DisplayTransformation = new DisplayTransformationClass();
      Drawn = new List<DrawCall>();
    }

    public IDisplayTransformation DisplayTransformation { get; private set; }
    public List<DrawCall> Drawn { get; private set; }

    public void StartDrawing(int hDC, short cacheID)
    {
      m_drawing = true;
    }

    public void FinishDrawing()
    {
      m_drawing = false;
    }

    public void SetSymbol(ISymbol sym)
    {
      m_symbol = sym;
    }

    public void DrawPoint(IGeometry Point)
    {
      Record(Point);
    }

    public void DrawPolyline(IGeometry polyline)
    {
      Record(polyline);
    }

    public void DrawPolygon(IGeometry polygon)
    {
      Record(polygon);
    }

    private void Record(IGeometry geometry)
    {
      if (!m_drawing)
        throw new InvalidOperationException("Draw call outside StartDrawing/FinishDrawing");
      Drawn.Add(new DrawCall(geometry, m_symbol));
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
