// Stand-in helpers of the geometry library: geometries to and from well-known text, which is how the
// geodatabase stand-in stores shapes (WKT beside the spatial reference's name), and the geometric
// operations other stand-ins need (buffer, intersects), all done by NetTopologySuite.
using System;
using NetTopologySuite.IO;
using Nts = NetTopologySuite.Geometries;

namespace ESRI.ArcGIS.Geometry
{
  public static class GeometryWkt
  {
    /// <summary>Null for null; an envelope is written as a polygon.</summary>
    public static string ToWkt(IGeometry geometry)
    {
      return geometry == null ? null : new WKTWriter().Write(GeometryOps.ToNts(geometry));
    }

    /// <summary>Null for null or blank text; the result carries the given spatial reference.</summary>
    public static IGeometry FromWkt(string wkt, ISpatialReference spatialReference)
    {
      if (string.IsNullOrWhiteSpace(wkt))
        return null;
      return GeometryOps.FromNts(new WKTReader().Read(wkt), spatialReference);
    }
  }

  public static class GeometryOps
  {
    internal static readonly Nts.GeometryFactory Factory = new Nts.GeometryFactory();

    /// <summary>The area within distance of the geometry (in its own units), as a polygon.</summary>
    public static IGeometry Buffer(IGeometry geometry, double distance)
    {
      return FromNts(ToNts(geometry).Buffer(distance), geometry.SpatialReference);
    }

    public static bool Intersects(IGeometry a, IGeometry b)
    {
      return ToNts(a).Intersects(ToNts(b));
    }

    internal static Nts.Geometry ToNts(IGeometry geometry)
    {
      GeometryBase g = geometry as GeometryBase;
      if (g == null)
        throw new ArgumentException("not a geometry of this library", "geometry");
      return g.ToNts();
    }

    internal static IGeometry FromNts(Nts.Geometry g, ISpatialReference spatialReference)
    {
      GeometryBase result;
      if (g is Nts.Point)
        result = g.IsEmpty ? new PointClass() : new PointClass(((Nts.Point)g).X, ((Nts.Point)g).Y);
      else if (g is Nts.MultiPoint)
        result = new MultipointClass { Shape = g };
      else if (g is Nts.ILineal)
        result = new PolylineClass { Shape = g };
      else if (g is Nts.IPolygonal)
        result = new PolygonClass { Shape = g };
      else
      {
        GeometryBagClass bag = new GeometryBagClass();
        object missing = Type.Missing;
        for (int i = 0; i < g.NumGeometries; i++)
          bag.AddGeometry(FromNts(g.GetGeometryN(i), spatialReference), ref missing, ref missing);
        result = bag;
      }
      result.SpatialReference = spatialReference;
      return result;
    }
  }

  /// <summary>A spatial reference known by its name only.</summary>
  public class SpatialReferenceClass : ISpatialReference
  {
    public SpatialReferenceClass(string name) { Name = name; }
    public string Name { get; private set; }
  }
}
