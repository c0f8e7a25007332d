// Stand-in for the catalog library's interfaces: the catalog's nodes (IGxObject and its companions, which
// the plug-in's classes implement), the object arrays and the catalog itself.
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Catalog
{
  public interface IEnumGxObject
  {
    IGxObject Next();
    void Reset();
  }

  public interface IGxBasicObject
  {
  }

  public interface IGxCatalog
  {
    IGxObject SelectedObject { get; }
    void ObjectAdded(IGxObject @object);
    void ObjectChanged(IGxObject @object);
    void ObjectDeleted(IGxObject @object);
    void ObjectRefreshed(IGxObject @object);
  }

  public interface IGxObject
  {
    string BaseName { get; }
    string Category { get; }
    UID ClassID { get; }
    string FullName { get; }
    IName InternalObjectName { get; }
    bool IsValid { get; }
    string Name { get; }
    IGxObject Parent { get; }
    void Attach(IGxObject Parent, IGxCatalog pCatalog);
    void Detach();
    void Refresh();
  }

  public interface IGxObjectArray
  {
    int Count { get; }
    void Empty();
    IGxObject get_Item(int Index);
    void Insert(int Index, IGxObject @object);
    IGxObject Item(int Index);
    void Remove(int Index);
  }

  public interface IGxObjectContainer
  {
    bool AreChildrenViewable { get; }
    IEnumGxObject Children { get; }
    bool HasChildren { get; }
    IGxObject AddChild(IGxObject child);
    void DeleteChild(IGxObject child);
  }

  public interface IGxObjectEdit
  {
    bool CanCopy();
    bool CanDelete();
    bool CanRename();
    void Delete();
    void EditProperties(int hParent);
    void Rename(string newShortName);
  }

  public interface IGxObjectSortAlwaysOnTop
  {
    bool SortEnabled { get; set; }
  }

  public interface IGxObjectUI
  {
    UID ContextMenu { get; }
    int LargeImage { get; }
    int LargeSelectedImage { get; }
    UID NewMenu { get; }
    int SmallImage { get; }
    int SmallSelectedImage { get; }
  }

  public interface IGxObjectWizard
  {
    void Invoke(int hParentWnd);
  }

}
