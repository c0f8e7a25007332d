// Stand-in for the display library's interfaces and enums (the members the plug-in uses). Colours
// and symbols are in Symbols.cs, the recording screen display in ScreenDisplay.cs.
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Display
{
  /// <summary>
  /// The values here are 0 and 1, whereas the library's values follow the Windows ROP2 codes, so
  /// only the names carry over.
  /// </summary>
  public enum esriRasterOpCode
  {
    esriROPCopyPen,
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

  public interface IScreenDisplay : IDisplay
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

  public struct tagRECT
  {
    public int left;
    public int top;
    public int right;
    public int bottom;
  }
}
