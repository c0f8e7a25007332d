// Stand-in for the geometry library's interfaces and enums (the members the plug-in and the other
// stand-ins use). The classes are in Geometries.cs; the geometric work is done by NetTopologySuite.

namespace ESRI.ArcGIS.Geometry
{
  /// <summary>
  /// Members number from 0 in declaration order here, so integer values differ from the library's,
  /// where esriGeometryMultipoint is 2, esriGeometryPolygon 4, esriGeometryEnvelope 5 and
  /// esriGeometryBag 17.
  /// </summary>
  public enum esriGeometryType
  {
    esriGeometryMultipoint,
    esriGeometryPoint,
    esriGeometryPolygon,
    esriGeometryPolyline,
    esriGeometryEnvelope,
    esriGeometryBag,
  }

  public enum esriSegmentExtension
  {
    esriExtendTangents,
  }

  public interface IEnvelope : IGeometry
  {
    double Height { set; }
    IPoint LowerRight { get; }
    IPoint UpperLeft { get; }
    double Width { get; set; }
    void CenterAt(IPoint p);
    void Expand(double dx, double dy, bool asRatio);
  }

  public interface IGeometry
  {
    IEnvelope Envelope { get; }
    esriGeometryType GeometryType { get; }
    bool IsEmpty { get; }
    ISpatialReference SpatialReference { get; set; }
    void Project(ISpatialReference newReferenceSystem);
  }

  public interface IGeometryCollection
  {
    int GeometryCount { get; }
    void AddGeometry(IGeometry inGeometry, ref object before, ref object after);
    void AddGeometryCollection(IGeometryCollection newGeometries);
    IGeometry get_Geometry(int Index);
  }

  public interface IPoint : IGeometry
  {
    double X { get; set; }
    double Y { get; set; }
  }

  public interface IPointCollection
  {
    int PointCount { get; }
    IPoint get_Point(int i);
  }

  public interface IPolygon : IGeometry
  {
  }

  public interface IPolyline : IGeometry
  {
    IPoint FromPoint { get; }
    IPoint ToPoint { get; }
    void QueryPoint(esriSegmentExtension extension, double DistanceAlongCurve, bool asRatio, IPoint outPoint);
  }

  public interface IProximityOperator
  {
    double ReturnDistance(IGeometry other);
  }

  public interface IRelationalOperator
  {
    bool Contains(IGeometry other);
  }

  public interface ISpatialReference
  {
    string Name { get; }
  }
}
