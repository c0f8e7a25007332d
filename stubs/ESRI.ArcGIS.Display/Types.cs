// Stand-in for ESRI.ArcGIS.Display (generated skeleton).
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

namespace ESRI.ArcGIS.Display
{
  public enum esriRasterOpCode
  {
    esriROPNotXOrPen,
  }

  public enum esriScreenCache
  {
    esriNoScreenCache,
  }

  public enum esriSimpleMarkerStyle
  {
    esriSMSCircle,
  }

  public interface IColor
  {
  }

  public interface IDisplay
  {
  }

  public interface IDisplayTransformation
  {
    tagRECT DeviceFrame { get; }
    IEnvelope VisibleBounds { get; }
    IGeometry ToMapPoint(int X, int Y);
  }

  public interface IFillSymbol
  {
  }

  public interface ILineFillSymbol : IFillSymbol
  {
    double Angle { set; }
    IColor Color { set; }
  }

  public interface IRgbColor : IColor
  {
    int Blue { set; }
    int Green { set; }
    int Red { set; }
  }

  public interface IScreenDisplay
  {
    IDisplayTransformation DisplayTransformation { get; }
    void DrawPoint(IGeometry Point);
    void DrawPolygon(IGeometry polygon);
    void DrawPolyline(IGeometry polyline);
    void FinishDrawing();
    void SetSymbol(ISymbol sym);
    void StartDrawing(int hDC, short cacheID);
  }

  public interface ISimpleFillSymbol : IFillSymbol
  {
    IColor Color { set; }
    ISimpleLineSymbol Outline { set; }
  }

  public interface ISimpleLineSymbol
  {
    IColor Color { set; }
    double Width { set; }
  }

  public interface ISimpleMarkerSymbol
  {
    IColor Color { set; }
    bool Outline { set; }
    double Size { set; }
    esriSimpleMarkerStyle Style { set; }
  }

  public interface ISymbol
  {
    esriRasterOpCode ROP2 { set; }
  }

  public partial class LineFillSymbolClass : ILineFillSymbol
  {
    public double Angle { set { throw new NotImplementedException(); } }
    public IColor Color { set { throw new NotImplementedException(); } }
  }

  public partial class RgbColorClass : IRgbColor
  {
    public int Blue { set { throw new NotImplementedException(); } }
    public int Green { set { throw new NotImplementedException(); } }
    public int Red { set { throw new NotImplementedException(); } }
  }

  public partial class SimpleFillSymbolClass : ISimpleFillSymbol, ISymbol
  {
    public IColor Color { set { throw new NotImplementedException(); } }
    public ISimpleLineSymbol Outline { set { throw new NotImplementedException(); } }
    public esriRasterOpCode ROP2 { set { throw new NotImplementedException(); } }
  }

  public partial class SimpleLineSymbolClass : ISimpleLineSymbol, ISymbol
  {
    public IColor Color { set { throw new NotImplementedException(); } }
    public double Width { set { throw new NotImplementedException(); } }
    public esriRasterOpCode ROP2 { set { throw new NotImplementedException(); } }
  }

  public partial class SimpleMarkerSymbolClass : ISimpleMarkerSymbol, ISymbol
  {
    public IColor Color { set { throw new NotImplementedException(); } }
    public bool Outline { set { throw new NotImplementedException(); } }
    public double Size { set { throw new NotImplementedException(); } }
    public esriSimpleMarkerStyle Style { set { throw new NotImplementedException(); } }
    public esriRasterOpCode ROP2 { set { throw new NotImplementedException(); } }
  }

  public struct tagRECT
  {
    public int left;
    public int right;
  }

}
