// Stand-in for ESRI.ArcGIS.Geometry (generated skeleton).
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

namespace ESRI.ArcGIS.Geometry
{
  public enum esriGeometryType
  {
    esriGeometryMultipoint,
    esriGeometryPoint,
    esriGeometryPolygon,
    esriGeometryPolyline,
  }

  public enum esriSegmentExtension
  {
    esriExtendTangents,
  }

  public partial class GeometryBagClass : IGeometryCollection
  {
    public int GeometryCount { get { throw new NotImplementedException(); } }
    public void AddGeometry(IGeometry inGeometry, ref object before, ref object after) { throw new NotImplementedException(); }
    public void AddGeometryCollection(IGeometryCollection newGeometries) { throw new NotImplementedException(); }
    public IGeometry get_Geometry(int Index) { throw new NotImplementedException(); }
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

  public partial class PointClass : IPoint
  {
    public double X { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    public double Y { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    public IEnvelope Envelope { get { throw new NotImplementedException(); } }
    public esriGeometryType GeometryType { get { throw new NotImplementedException(); } }
    public ISpatialReference SpatialReference { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    public void Project(ISpatialReference newReferenceSystem) { throw new NotImplementedException(); }
  }

}
