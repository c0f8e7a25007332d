// Stand-in for the geometry library's shapes: points, multipoints, polylines, polygons, envelopes and
// geometry bags. Relations, distances, envelopes and buffers are computed by NetTopologySuite.
// Spatial references are known by name only and nothing is reprojected: Project to a reference of
// the same name does nothing; to another name it keeps the coordinates and just stamps the new
// reference on the geometry.
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using Nts = NetTopologySuite.Geometries;

namespace ESRI.ArcGIS.Geometry
{
  public abstract class GeometryBase : IGeometry, IClone, IRelationalOperator, IProximityOperator
  {
    public abstract esriGeometryType GeometryType { get; }
    public virtual ISpatialReference SpatialReference { get; set; }
    public virtual bool IsEmpty { get { return ToNts().IsEmpty; } }

    internal abstract Nts.Geometry ToNts();

    public IEnvelope Envelope
    {
      get
      {
        Nts.Envelope e = ToNts().EnvelopeInternal;
        EnvelopeClass env = e.IsNull ? new EnvelopeClass() : new EnvelopeClass(e.MinX, e.MinY, e.MaxX, e.MaxY);
        env.SpatialReference = SpatialReference;
        return env;
      }
    }

    public void Project(ISpatialReference newReferenceSystem)
    {
      if (newReferenceSystem == null || (SpatialReference != null && SpatialReference.Name == newReferenceSystem.Name))
        return;
      SpatialReference = newReferenceSystem;
    }

    public virtual object Clone()
    {
      return MemberwiseClone();
    }

    public bool Contains(IGeometry other)
    {
      return ToNts().Contains(GeometryOps.ToNts(other));
    }

    public double ReturnDistance(IGeometry other)
    {
      return ToNts().Distance(GeometryOps.ToNts(other));
    }

    public override string ToString()
    {
      // ToString gives WKT in this stub, unlike the ArcObjects geometry classes, whose ToString
      // does not return WKT.
      return GeometryWkt.ToWkt(this);
    }
  }

  public class PointClass : GeometryBase, IPoint
  {
    public PointClass()
    {
      X = double.NaN;
      Y = double.NaN;
    }

    public PointClass(double x, double y)
    {
      X = x;
      Y = y;
    }

    public double X { get; set; }
    public double Y { get; set; }
    public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryPoint; } }
    public override bool IsEmpty { get { return double.IsNaN(X) || double.IsNaN(Y); } }

    internal override Nts.Geometry ToNts()
    {
      return IsEmpty ? GeometryOps.Factory.CreatePoint() : GeometryOps.Factory.CreatePoint(new Nts.Coordinate(X, Y));
    }
  }

  public class EnvelopeClass : GeometryBase, IEnvelope
  {
    public EnvelopeClass() : this(double.NaN, double.NaN, double.NaN, double.NaN)
    {
    }

    public EnvelopeClass(double xMin, double yMin, double xMax, double yMax)
    {
      XMin = Math.Min(xMin, xMax);
      YMin = Math.Min(yMin, yMax);
      XMax = Math.Max(xMin, xMax);
      YMax = Math.Max(yMin, yMax);
    }

    public double XMin { get; set; }
    public double YMin { get; set; }
    public double XMax { get; set; }
    public double YMax { get; set; }
    public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryEnvelope; } }
    public override bool IsEmpty { get { return double.IsNaN(XMin) || double.IsNaN(YMin); } }

    public double Width
    {
      get { return XMax - XMin; }
      set { XMax = XMin + value; }
    }

    public double Height
    {
      get { return YMax - YMin; }
      set { YMax = YMin + value; }
    }

    public IPoint UpperLeft { get { return Corner(XMin, YMax); } }
    public IPoint LowerRight { get { return Corner(XMax, YMin); } }

    private IPoint Corner(double x, double y)
    {
      return new PointClass(x, y) { SpatialReference = SpatialReference };
    }

    public void CenterAt(IPoint p)
    {
      double dx = p.X - (XMin + XMax) / 2, dy = p.Y - (YMin + YMax) / 2;
      XMin += dx;
      XMax += dx;
      YMin += dy;
      YMax += dy;
    }

    /// <summary>With asRatio the width and height are multiplied about the centre; otherwise each
    /// side moves out by dx or dy.</summary>
    public void Expand(double dx, double dy, bool asRatio)
    {
      if (asRatio)
      {
        dx = Width * (dx - 1) / 2;
        dy = Height * (dy - 1) / 2;
      }
      XMin -= dx;
      XMax += dx;
      YMin -= dy;
      YMax += dy;
    }

    internal override Nts.Geometry ToNts()
    {
      return GeometryOps.Factory.ToGeometry(IsEmpty ? new Nts.Envelope() : new Nts.Envelope(XMin, XMax, YMin, YMax));
    }
  }

  /// <summary>A shape held as a NetTopologySuite geometry, which is never changed in place.</summary>
  public abstract class NtsShape : GeometryBase, IPointCollection
  {
    internal Nts.Geometry Shape;

    internal override Nts.Geometry ToNts()
    {
      return Shape;
    }

    public int PointCount { get { return Shape.NumPoints; } }

    public IPoint get_Point(int i)
    {
      return MakePoint(Shape.Coordinates[i]);
    }

    internal IPoint MakePoint(Nts.Coordinate c)
    {
      return new PointClass(c.X, c.Y) { SpatialReference = SpatialReference };
    }
  }

  public class MultipointClass : NtsShape
  {
    public MultipointClass()
    {
      Shape = GeometryOps.Factory.CreateMultiPoint();
    }

    public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryMultipoint; } }
  }

  public class PolygonClass : NtsShape, IPolygon
  {
    public PolygonClass()
    {
      Shape = GeometryOps.Factory.CreatePolygon();
    }

    public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryPolygon; } }
  }

  public class PolylineClass : NtsShape, IPolyline
  {
    public PolylineClass()
    {
      Shape = GeometryOps.Factory.CreateLineString();
    }

    public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryPolyline; } }
    public IPoint FromPoint { get { return IsEmpty ? new PointClass() : MakePoint(Shape.Coordinates[0]); } }
    public IPoint ToPoint { get { return IsEmpty ? new PointClass() : MakePoint(Shape.Coordinates[Shape.NumPoints - 1]); } }

    /// <summary>The point at a distance (or ratio of the length) along the line; beyond either end
    /// it continues along the tangent of the end segment.</summary>
    public void QueryPoint(esriSegmentExtension extension, double DistanceAlongCurve, bool asRatio, IPoint outPoint)
    {
      outPoint.SpatialReference = SpatialReference;
      if (IsEmpty)
      {
        outPoint.X = outPoint.Y = double.NaN;
        return;
      }
      double length = Shape.Length;
      double d = asRatio ? DistanceAlongCurve * length : DistanceAlongCurve;
      Nts.Coordinate c;
      if (d >= 0 && d <= length)
      {
        c = new NetTopologySuite.LinearReferencing.LengthIndexedLine(Shape).ExtractPoint(d);
      }
      else
      {
        Nts.Coordinate[] cs = Shape.Coordinates;
        int n = cs.Length;
        Nts.Coordinate a = d < 0 ? cs[1] : cs[n - 2], b = d < 0 ? cs[0] : cs[n - 1];
        double over = d < 0 ? -d : d - length, seg = a.Distance(b);
        c = seg == 0 ? b : new Nts.Coordinate(b.X + (b.X - a.X) * over / seg, b.Y + (b.Y - a.Y) * over / seg);
      }
      outPoint.X = c.X;
      outPoint.Y = c.Y;
    }
  }

  public class GeometryBagClass : GeometryBase, IGeometryCollection
  {
    private List<IGeometry> m_items = new List<IGeometry>();
    private ISpatialReference m_spatialReference;

    public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryBag; } }

    /// <summary>The bag's own reference, or its first member's while it has none; setting it stamps
    /// every member.</summary>
    public override ISpatialReference SpatialReference
    {
      get { return m_spatialReference ?? (m_items.Count > 0 ? m_items[0].SpatialReference : null); }
      set
      {
        m_spatialReference = value;
        foreach (IGeometry g in m_items)
          g.Project(value);
      }
    }

    public int GeometryCount { get { return m_items.Count; } }

    public IGeometry get_Geometry(int Index)
    {
      return m_items[Index];
    }

    /// <summary>Inserts before the index given as before, or after the one given as after, or at the
    /// end when both are missing; an index past the end is refused.</summary>
    public void AddGeometry(IGeometry inGeometry, ref object before, ref object after)
    {
      int at = m_items.Count;
      if (before is int)
        at = (int)before;
      else if (after is int)
        at = (int)after + 1;
      if (at < 0 || at > m_items.Count)
        throw new ArgumentOutOfRangeException("before", "The index is out of range.");
      if (m_spatialReference != null)
        inGeometry.Project(m_spatialReference);
      m_items.Insert(at, inGeometry);
    }

    public void AddGeometryCollection(IGeometryCollection newGeometries)
    {
      if (newGeometries == null)
        return;
      object missing = Type.Missing;
      for (int i = 0; i < newGeometries.GeometryCount; i++)
        AddGeometry(newGeometries.get_Geometry(i), ref missing, ref missing);
    }

    public override object Clone()
    {
      GeometryBagClass bag = (GeometryBagClass)base.Clone();
      bag.m_items = m_items.Select(g => (IGeometry)((IClone)g).Clone()).ToList();
      return bag;
    }

    internal override Nts.Geometry ToNts()
    {
      return GeometryOps.Factory.CreateGeometryCollection(m_items.Select(GeometryOps.ToNts).ToArray());
    }
  }
}
