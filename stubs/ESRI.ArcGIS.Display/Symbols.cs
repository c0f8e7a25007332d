// Stand-in for the display library's colours and symbols: plain holders of what was set on them,
// read back by whoever draws (the recording screen display, the map host).

namespace ESRI.ArcGIS.Display
{
  public class RgbColorClass : IRgbColor
  {
    public int Red { get; set; }
    public int Green { get; set; }
    public int Blue { get; set; }

    public override string ToString()
    {
      return "RGB(" + Red + "," + Green + "," + Blue + ")";
    }
  }

  public abstract class SymbolBase : ISymbol
  {
    public esriRasterOpCode ROP2 { get; set; }
    public IColor Color { get; set; }
  }

  public class SimpleMarkerSymbolClass : SymbolBase, ISimpleMarkerSymbol
  {
    public bool Outline { get; set; }
    public double Size { get; set; }
    public esriSimpleMarkerStyle Style { get; set; }
  }

  public class SimpleLineSymbolClass : SymbolBase, ISimpleLineSymbol
  {
    public double Width { get; set; }
  }

  public class SimpleFillSymbolClass : SymbolBase, ISimpleFillSymbol
  {
    public ISimpleLineSymbol Outline { get; set; }
  }

  public class LineFillSymbolClass : SymbolBase, ILineFillSymbol
  {
    public double Angle { get; set; }
  }
}
