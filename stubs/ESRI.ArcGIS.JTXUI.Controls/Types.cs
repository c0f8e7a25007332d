// Stand-in for ESRI.ArcGIS.JTXUI.Controls: src only imports this namespace.
namespace ESRI.ArcGIS.JTXUI.Controls
{
  internal static class NamespaceMarker { }
}
