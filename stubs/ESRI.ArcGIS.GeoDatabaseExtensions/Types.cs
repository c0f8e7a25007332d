// Stand-in for ESRI.ArcGIS.GeoDatabaseExtensions: src only imports this namespace.
namespace ESRI.ArcGIS.GeoDatabaseExtensions
{
  internal static class NamespaceMarker { }
}
