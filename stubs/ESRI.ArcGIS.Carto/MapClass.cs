// Stand-in for the mapping library's map: its layers, extent, spatial reference and graphics.
using System;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
  public partial class MapClass : IMap, IActiveView, Map
  {
    public string Name { get; set; }
    public ISpatialReference SpatialReference { get; set; }
    public IGeometry ClipGeometry { get; set; }
    public int LayerCount { get { throw new NotImplementedException(); } }
    public void AddLayer(ILayer Layer) { throw new NotImplementedException(); }
    public void DeleteLayer(ILayer Layer) { throw new NotImplementedException(); }
    public ILayer get_Layer(int Index) { throw new NotImplementedException(); }
    public IEnumLayer get_Layers(object uid, bool recursive) { throw new NotImplementedException(); }
    public IEnvelope Extent { get; set; }
    public IScreenDisplay ScreenDisplay { get { throw new NotImplementedException(); } }
    public void PartialRefresh(esriViewDrawPhase phase, object Data, object envelope) { throw new NotImplementedException(); }
    public void Refresh() { throw new NotImplementedException(); }
  }
}
