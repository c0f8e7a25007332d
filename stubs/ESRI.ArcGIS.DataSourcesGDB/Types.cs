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
      object names, values;
      ConnectionProperties.GetAllProperties(out names, out values);
      string database = null, version = null;
      var n = (Array)names;
      var v = (Array)values;
      for (int i = 0; i < n.Length; i++)
      {
        string key = Convert.ToString(n.GetValue(i));
        if (string.Equals(key, "DATABASE", StringComparison.OrdinalIgnoreCase))
          database = Convert.ToString(v.GetValue(i));
        else if (string.Equals(key, "VERSION", StringComparison.OrdinalIgnoreCase))
          version = Convert.ToString(v.GetValue(i));
      }
      if (string.IsNullOrEmpty(database) || !System.IO.File.Exists(database))
        throw new COMException("No workspace file at DATABASE: " + database);
      return GdbWorkspace.Open(GdbStore.Open(database), version);
    }
  }
}
