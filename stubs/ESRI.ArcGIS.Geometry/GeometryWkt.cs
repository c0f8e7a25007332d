// Stand-in helper of the geometry library: geometries to and from well-known text, which is how the
// geodatabase stand-in stores shapes (WKT beside the spatial reference's name).
using System;

namespace ESRI.ArcGIS.Geometry
{
  public static class GeometryWkt
  {
    public static string ToWkt(IGeometry geometry) { throw new NotImplementedException(); }
    public static IGeometry FromWkt(string wkt, ISpatialReference spatialReference) { throw new NotImplementedException(); }
  }

  /// <summary>A spatial reference known by its name only.</summary>
  public class SpatialReferenceClass : ISpatialReference
  {
    public SpatialReferenceClass(string name) { Name = name; }
    public string Name { get; private set; }
  }
}
