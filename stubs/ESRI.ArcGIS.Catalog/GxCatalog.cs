// Stand-in for the catalog object a catalog host hands to its nodes: it keeps the selected node and
// passes the nodes' change notices on to whoever shows them (the host's tree).
using System;

namespace ESRI.ArcGIS.Catalog
{
  public class GxCatalog : IGxCatalog
  {
    public IGxObject SelectedObject { get; set; }

    public event Action<IGxObject> Added, Changed, Deleted, Refreshed;

    public void ObjectAdded(IGxObject @object) { Added?.Invoke(@object); }
    public void ObjectChanged(IGxObject @object) { Changed?.Invoke(@object); }
    public void ObjectRefreshed(IGxObject @object) { Refreshed?.Invoke(@object); }

    public void ObjectDeleted(IGxObject @object)
    {
      if (SelectedObject == @object)
        SelectedObject = null;
      Deleted?.Invoke(@object);
    }
  }
}
