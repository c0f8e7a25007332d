// Stand-in for ESRI.ArcGIS.Controls: src only imports this namespace.
namespace ESRI.ArcGIS.Controls
{
  internal static class NamespaceMarker { }
}
