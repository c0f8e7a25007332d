// Stand-in for the mapping library's feature layer: a named, visible layer over a feature class.
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
  public class FeatureLayerClass : IFeatureLayer
  {
    public FeatureLayerClass()
    {
      Visible = true;
    }

    public string Name { get; set; }
    public ISpatialReference SpatialReference { get; set; }
    public IFeatureClass FeatureClass { get; set; }
    public bool Visible { get; set; }
  }
}
