// Stand-in for the catalog library's object array: an ordered list of catalog nodes that also
// enumerates them (the plug-in hands it out as a container's Children).
using System.Collections.Generic;

namespace ESRI.ArcGIS.Catalog
{
  public class GxObjectArray : IGxObjectArray, IEnumGxObject
  {
    readonly List<IGxObject> m_items = new List<IGxObject>();
    int m_next;

    public int Count { get { return m_items.Count; } }
    public void Empty() { m_items.Clear(); m_next = 0; }
    public IGxObject get_Item(int Index) { return m_items[Index]; }
    public IGxObject Item(int Index) { return m_items[Index]; }
    public void Insert(int Index, IGxObject @object) { m_items.Insert(Index, @object); }
    public void Remove(int Index) { m_items.RemoveAt(Index); }

    public IGxObject Next()
    {
      return m_next < m_items.Count ? m_items[m_next++] : null;
    }

    public void Reset() { m_next = 0; }
  }

  public class GxObjectArrayClass : GxObjectArray
  {
  }
}
