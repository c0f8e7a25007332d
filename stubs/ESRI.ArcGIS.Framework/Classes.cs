// Stand-in for the application framework's small classes: the reference to the running application,
// the property page site, the mouse cursor and the progress dialog.
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Framework
{
  /// <summary>
  /// Answers every call as the running host application, which each host sets in Running when it
  /// starts.
  /// </summary>
  public class AppRefClass : IApplication, IMxApplication, IDockableWindowManager, IObjectFactory
  {
    public static IApplication Running { get; set; }

    static IApplication App
    {
      get
      {
        if (Running == null)
          throw new InvalidOperationException("No host application is running.");
        return Running;
      }
    }

    public IDocument Document { get { return App.Document; } }
    public int hWnd { get { return App.hWnd; } }
    public IStatusBar StatusBar { get { return App.StatusBar; } }
    public ITemplates Templates { get { return App.Templates; } }
    public IExtension FindExtensionByName(string extensionName) { return App.FindExtensionByName(extensionName); }
    public void NewDocument(bool selectTemplate, string templatePath) { App.NewDocument(selectTemplate, templatePath); }
    public void OpenDocument(string path) { App.OpenDocument(path); }
    public void SaveDocument(string saveAsPath) { App.SaveDocument(saveAsPath); }
    public void Shutdown() { App.Shutdown(); }
    public IDockableWindow GetDockableWindow(UID dockWinID) { return ((IDockableWindowManager)App).GetDockableWindow(dockWinID); }
    public object Create(string progID) { return ((IObjectFactory)App).Create(progID); }
  }

  /// <summary>The site of a property page: the panel (by its window handle) that the page fills.</summary>
  public class ComPropertyPageSiteClass : IPropertyPageSiteConfig, IPropertyPageSite
  {
    public int hWnd { get; set; }
    public IPropertyPage Page { get; set; }
  }

  /// <summary>Sets the mouse cursor: 0 the arrow, 2 the wait cursor, or a Cursor.</summary>
  public class MouseCursorClass : IMouseCursor
  {
    public void SetCursor(object cursor)
    {
      Cursor c = cursor as Cursor;
      if (c == null)
        c = Convert.ToInt32(cursor) == 2 ? Cursors.WaitCursor : Cursors.Default;
      Cursor.Current = c;
    }
  }

  public class ProgressDialogFactoryClass : IProgressDialogFactory
  {
    public object Create(object trackCancel, int parentWindow) { return new ProgressDialog(); }
  }

  /// <summary>A progress dialog that keeps its title, text and step position; Visible tells if it is shown.</summary>
  public class ProgressDialog : IProgressDialog2, IStepProgressor
  {
    public esriProgressAnimationTypes Animation { get; set; }
    public string Description { get; set; }
    public string Title { get; set; }
    public bool Visible { get; private set; }
    public void ShowDialog() { Visible = true; }
    public void HideDialog() { Visible = false; }

    public int MinRange { get; set; }
    public int MaxRange { get; set; }
    public int StepValue { get; set; }
    public int Position { get; set; }
    public string Message { get; set; }
    public void Step() { Position = Math.Min(MaxRange, Position + StepValue); }
  }
}
