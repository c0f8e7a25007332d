// Stand-in for the catalog host's own context-menu commands that the plug-in's menus name by ProgID
// (esriCatalogUI.*): each acts on the catalog's selected node through IGxObjectEdit or Refresh.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;

namespace CatalogHost
{
  public abstract class HostCommand : ICommand
  {
    protected object m_hook;

    protected IGxObject Selected
    {
      get
      {
        var app = m_hook as IGxApplication;
        return app == null ? null : app.Catalog.SelectedObject;
      }
    }

    protected IGxObjectEdit SelectedEdit { get { return Selected as IGxObjectEdit; } }

    public abstract string Caption { get; }
    public abstract bool Enabled { get; }
    public abstract void OnClick();

    public void OnCreate(object hook) { m_hook = hook; }
    public int Bitmap { get { return 0; } }
    public string Category { get { return "Catalog host"; } }
    public bool Checked { get { return false; } }
    public int HelpContextID { get { return 0; } }
    public string HelpFile { get { return null; } }
    public string Message { get { return Caption; } }
    public string Name { get { return CategoryRegistry.ProgID(GetType()); } }
    public string Tooltip { get { return Caption; } }
  }

  [ProgId("esriCatalogUI.RenameMenuItem")]
  public class RenameMenuItem : HostCommand
  {
    public override string Caption { get { return "Rename"; } }
    public override bool Enabled { get { return SelectedEdit != null && SelectedEdit.CanRename(); } }

    public override void OnClick()
    {
      var app = m_hook as CatalogApplication;
      if (app != null)
        app.BeginRename(Selected);
    }
  }

  [ProgId("esriCatalogUI.DeleteMenuItem")]
  public class DeleteMenuItem : HostCommand
  {
    public override string Caption { get { return "Delete"; } }
    public override bool Enabled { get { return SelectedEdit != null && SelectedEdit.CanDelete(); } }
    public override void OnClick() { SelectedEdit.Delete(); }
  }

  [ProgId("esriCatalogUI.RefreshMenuItem")]
  public class RefreshMenuItem : HostCommand
  {
    public override string Caption { get { return "Refresh"; } }
    public override bool Enabled { get { return Selected != null; } }

    public override void OnClick()
    {
      IGxObject obj = Selected;
      obj.Refresh();
      ((IGxApplication)m_hook).Catalog.ObjectRefreshed(obj);
    }
  }

  [ProgId("esriCatalogUI.PropertiesMenuItem")]
  public class PropertiesMenuItem : HostCommand
  {
    public override string Caption { get { return "Properties..."; } }
    public override bool Enabled { get { return SelectedEdit != null; } }
    public override void OnClick() { SelectedEdit.EditProperties(((IApplication)m_hook).hWnd); }
  }

  /// <summary>The host keeps no clipboard of catalog nodes, so Copy and Paste stay disabled.</summary>
  [ProgId("esriCatalogUI.CopyMenuItem")]
  public class CopyMenuItem : HostCommand
  {
    public override string Caption { get { return "Copy"; } }
    public override bool Enabled { get { return false; } }
    public override void OnClick() { }
  }

  [ProgId("esriCatalogUI.PasteMenuItem")]
  public class PasteMenuItem : HostCommand
  {
    public override string Caption { get { return "Paste"; } }
    public override bool Enabled { get { return false; } }
    public override void OnClick() { }
  }
}
