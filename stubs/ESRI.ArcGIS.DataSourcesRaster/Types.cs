// Stand-in for ESRI.ArcGIS.DataSourcesRaster: src only imports this namespace.
namespace ESRI.ArcGIS.DataSourcesRaster
{
  internal static class NamespaceMarker { }
}
