// Stand-in for the job library's map-document utilities: repoints the feature layers of the maps to
// the job's data workspace (its version), reopening each feature class by name there.
using System.Collections;
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.JTX.CommonUtilities
{
  public static class MXDUtilities
  {
    /// <summary>pMaps is one IMap or an enumeration of them. Every feature layer on pDataWorkspace's
    /// database (any version) is reopened from pDataWorkspace; workspaces carry no user, so changeUser
    /// alone repoints too. fireEvents refreshes each changed map.</summary>
    public static void RepointAllSources(IJTXDatabase2 pDatabase, IJTXJobType pJobType, IWorkspace pDataWorkspace, object pMaps, bool changeVersion, bool changeUser, bool fireEvents)
    {
      GdbStore target = Store(pDataWorkspace);
      if ((!changeVersion && !changeUser) || target == null)
        return;
      IFeatureWorkspace featureWorkspace = (IFeatureWorkspace)pDataWorkspace;
      foreach (IMap map in Maps(pMaps))
      {
        bool changed = false;
        IEnumLayer layers = map.get_Layers(null, true);
        ILayer layer;
        while ((layer = layers.Next()) != null)
        {
          FeatureLayerClass featureLayer = layer as FeatureLayerClass;
          IDataset dataset = featureLayer == null ? null : featureLayer.FeatureClass as IDataset;
          if (dataset == null || Store(dataset.Workspace) != target)
            continue;
          featureLayer.FeatureClass = featureWorkspace.OpenFeatureClass(dataset.Name);
          pDatabase.LogMessage(5, 1000, "Repointed layer " + layer.Name + " to " + ((IVersion)pDataWorkspace).VersionName);
          changed = true;
        }
        IActiveView view = map as IActiveView;
        if (changed && fireEvents && view != null)
          view.Refresh();
      }
    }

    static IEnumerable<IMap> Maps(object pMaps)
    {
      IMap single = pMaps as IMap;
      if (single != null)
        return new[] { single };
      var maps = new List<IMap>();
      IEnumerable many = pMaps as IEnumerable;
      if (many != null)
        foreach (object o in many)
          if (o is IMap)
            maps.Add((IMap)o);
      return maps;
    }

    static GdbStore Store(IWorkspace workspace)
    {
      GdbWorkspace gdb = workspace as GdbWorkspace;
      return gdb == null ? null : gdb.Store;
    }
  }
}
