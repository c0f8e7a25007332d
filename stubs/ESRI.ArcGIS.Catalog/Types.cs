// Stand-in for ESRI.ArcGIS.Catalog (generated skeleton).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.GeoDatabaseUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.CommonUtilities;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTXUI.Forms;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;
using Infragistics.Win.UltraWinTree;

namespace ESRI.ArcGIS.Catalog
{
  public partial class GxObjectArray : IGxObjectArray
  {
    public int Count { get { throw new NotImplementedException(); } }
    public void Empty() { throw new NotImplementedException(); }
    public IGxObject get_Item(int Index) { throw new NotImplementedException(); }
    public void Insert(int Index, IGxObject @object) { throw new NotImplementedException(); }
    public IGxObject Item(int Index) { throw new NotImplementedException(); }
    public void Remove(int Index) { throw new NotImplementedException(); }
  }

  public partial class GxObjectArrayClass : GxObjectArray, IGxObjectArray, IEnumGxObject
  {
    public int Count { get { throw new NotImplementedException(); } }
    public void Empty() { throw new NotImplementedException(); }
    public IGxObject get_Item(int Index) { throw new NotImplementedException(); }
    public void Insert(int Index, IGxObject @object) { throw new NotImplementedException(); }
    public IGxObject Item(int Index) { throw new NotImplementedException(); }
    public void Remove(int Index) { throw new NotImplementedException(); }
  }

  public interface IEnumGxObject
  {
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
