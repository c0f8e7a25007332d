// Stand-in for ESRI.ArcGIS.Framework (generated skeleton).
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

namespace ESRI.ArcGIS.Framework
{
  public partial class AppRefClass
  {
  }

  public partial class ComPropertyPageSiteClass : IPropertyPageSiteConfig, IPropertyPageSite
  {
    public int hWnd { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    public IPropertyPage Page { set { throw new NotImplementedException(); } }
  }

  public enum esriDockFlags
  {
    esriDockHide,
    esriDockShow,
  }

  public enum esriProgressAnimationTypes
  {
    esriProgressSpiral,
  }

  public interface IApplication
  {
    IDocument Document { get; }
    int hWnd { get; }
    IStatusBar StatusBar { get; }
    ITemplates Templates { get; }
    IExtension FindExtensionByName(string extensionName);
    void NewDocument(bool selectTemplate, string templatePath);
    void OpenDocument(string path);
    void SaveDocument(string saveAsPath);
    void Shutdown();
  }

  public interface ICommandBar
  {
    void Dock(esriDockFlags flags);
  }

  public interface ICommandBars
  {
    object Find(object identifier, bool noRecurse, bool noCreate);
  }

  public interface ICommandItem
  {
    void Execute();
  }

  public interface IDockableWindow
  {
    object UserData { get; }
    bool IsVisible();
    void Show(bool Show);
  }

  public interface IDockableWindowDef
  {
    string Caption { get; }
    int ChildHWND { get; }
    string Name { get; }
    object UserData { get; }
    void OnCreate(object hook);
    void OnDestroy();
  }

  public interface IDockableWindowImageDef
  {
    int Bitmap { get; }
  }

  public interface IDockableWindowManager
  {
    IDockableWindow GetDockableWindow(UID dockWinID);
  }

  public interface IDocument
  {
    ICommandBars CommandBars { get; }
  }

  public interface IMouseCursor
  {
    void SetCursor(object cursor);
  }

  public interface IObjectFactory
  {
    object Create(string progID);
  }

  public interface IProgressDialog2
  {
    esriProgressAnimationTypes Animation { set; }
    string Description { set; }
    string Title { set; }
    void HideDialog();
    void ShowDialog();
  }

  public interface IProgressDialogFactory
  {
    object Create(object trackCancel, int parentWindow);
  }

  public interface IPropertyPage
  {
    void SetPageSite(IPropertyPageSite pPageSite);
  }

  public interface IPropertyPageSite
  {
  }

  public interface IPropertyPageSiteConfig
  {
    int hWnd { get; set; }
    IPropertyPage Page { set; }
  }

  public interface IShortcutMenu
  {
  }

  public interface IStatusBar
  {
    void set_Message(int pane, string Message);
  }

  public interface ITemplates
  {
    int Count { get; }
    string this[int index] { get; }
  }

  public partial class MouseCursorClass : IMouseCursor
  {
    public void SetCursor(object cursor) { throw new NotImplementedException(); }
  }

  public partial class ProgressDialogFactoryClass : IProgressDialogFactory
  {
    public object Create(object trackCancel, int parentWindow) { throw new NotImplementedException(); }
  }

}
