// Stand-in for ESRI.ArcGIS.Framework: the desktop application framework's interfaces (application,
// document, command bars, dockable windows, status bar, progress dialog, property pages). The hosts in
// stubs/MapHost and the catalog host implement the application side.
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Framework
{
  public enum esriDockFlags
  {
    esriDockShow,
    esriDockHide,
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
    /// <summary>The command bar (ICommandBar) or command item (ICommandItem) with that UID; null if none.</summary>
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
    esriProgressAnimationTypes Animation { get; set; }
    string Description { get; set; }
    string Title { get; set; }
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
}
