// Stand-in for the geodatabase library's database-server workspace factory: the connection names a
// workspace file ("DATABASE") and a version ("VERSION", DEFAULT when absent); Open gives that
// version's workspace (one object per file and version).
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.DataSourcesGDB
{
  public class SdeWorkspaceFactoryClass : IWorkspaceFactory
  {
    public IWorkspace Open(IPropertySet ConnectionProperties, int hWnd)
    {
      string database = Convert.ToString(ConnectionProperties.GetProperty("DATABASE"));
      if (string.IsNullOrEmpty(database) || !System.IO.File.Exists(database))
        throw new COMException("No workspace file at DATABASE: " + database);
      return GdbWorkspace.Open(GdbStore.Open(database), Convert.ToString(ConnectionProperties.GetProperty("VERSION")));
    }
  }
}
