// Stand-in for the catalog UI library: the catalog application as its commands and nodes see it.
using ESRI.ArcGIS.Catalog;

namespace ESRI.ArcGIS.CatalogUI
{
  public interface IGxApplication
  {
    IGxCatalog Catalog { get; }
  }
}
