// Stand-in for the desktop map application that loads the plug-in (a plain host, not a rebuilt
// product): a main window with the registered toolbars' buttons, a map view that hands mouse and key
// events to the active tool, a table of contents of the focus map's layers, a panel per registered
// dockable window and a status bar. It creates the registered extensions (plus the editor and a task
// assistant), answers what the plug-in asks of its application, and survives a plug-in part that fails
// (the failure is kept in Errors and the part shows disabled).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;

namespace Hosts
{
  public class MapApplication : IApplication, IMxApplication, IDockableWindowManager, IObjectFactory, IStatusBar, ICommandBars
  {
    /// <summary>One toolbar or menu item: the command behind an item ID, and its button.</summary>
    public class CommandItem : ICommandItem
    {
      readonly MapApplication m_app;
      internal CommandItem(MapApplication app, string id, ICommand command, bool ready) { m_app = app; ID = id; Command = command; Ready = ready; }
      public string ID { get; private set; }
      /// <summary>Null when the ID names no class that could be created as a command.</summary>
      public ICommand Command { get; private set; }
      /// <summary>False when there is no command or its OnCreate failed: the item stays disabled.</summary>
      public bool Ready { get; private set; }
      public ToolStripButton Button { get; internal set; }
      public void Execute() { m_app.Execute(this); }
    }

    public class ToolBar : ICommandBar
    {
      internal ToolBar(IToolBarDef def, ToolStrip strip) { Definition = def; Strip = strip; }
      public IToolBarDef Definition { get; private set; }
      public ToolStrip Strip { get; private set; }
      public readonly List<CommandItem> Items = new List<CommandItem>();
      public bool Visible { get; private set; }
      public void Dock(esriDockFlags flags) { Strip.Visible = Visible = flags != esriDockFlags.esriDockHide; }
    }

    public class DockableWindow : IDockableWindow
    {
      readonly TabControl m_tabs;
      internal DockableWindow(IDockableWindowDef def, TabPage page, TabControl tabs) { Definition = def; Page = page; m_tabs = tabs; }
      public IDockableWindowDef Definition { get; private set; }
      public TabPage Page { get; private set; }
      public object UserData { get { return Definition.UserData; } }
      public bool IsVisible() { return m_tabs.TabPages.Contains(Page); }

      public void Show(bool show)
      {
        if (show && !IsVisible())
          m_tabs.TabPages.Add(Page);
        else if (!show && IsVisible())
          m_tabs.TabPages.Remove(Page);
        if (show)
          m_tabs.SelectedTab = Page;
        m_tabs.Visible = m_tabs.TabPages.Count > 0;
      }
    }

    // Under mono a handle passed as an int is a cut-down 64-bit pointer, which would crash the runtime:
    // there, buttons show their caption and tools the cross cursor.
    static readonly bool s_mono = Type.GetType("Mono.Runtime") != null;
    readonly Form m_form;
    readonly MenuStrip m_menu;
    readonly Panel m_toolbarPanel = new Panel { Dock = DockStyle.Top, AutoSize = true };
    readonly TreeView m_toc = new TreeView { Dock = DockStyle.Fill };
    readonly Panel m_mapView = new Panel { Dock = DockStyle.Fill, BackColor = Color.White };
    readonly TabControl m_dockTabs = new TabControl { Dock = DockStyle.Right, Width = 380, Visible = false };
    readonly ToolStripStatusLabel m_statusLabel = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
    readonly Timer m_refreshTimer = new Timer { Interval = 500 };
    readonly Dictionary<string, CommandItem> m_commands = new Dictionary<string, CommandItem>(StringComparer.OrdinalIgnoreCase);
    readonly MapDocument m_doc;
    bool m_shutDown, m_closing;

    /// <summary>
    /// Builds the whole host without showing it: window, document from the normal template (an
    /// empty one is written there if the file is missing), extensions, toolbars and dockable
    /// windows. Call Run or Show to show it.
    /// </summary>
    public MapApplication(string normalTemplate)
    {
      AppRefClass.Running = this;
      Errors = new List<string>();
      Extensions = new List<IExtension>();
      ToolBars = new List<ToolBar>();
      DockableWindows = new List<DockableWindow>();

      normalTemplate = Path.GetFullPath(normalTemplate);
      if (!File.Exists(normalTemplate))
        MapDocument.WriteEmpty(normalTemplate);
      m_doc = new MapDocument(this, normalTemplate);
      m_doc.ContentsChanged += delegate { Guard("table of contents", RefreshContents); };
      m_doc.ActiveViewChanged += delegate { SyncDeviceFrame(); m_mapView.Invalidate(); };

      m_form = new Form { Text = "Map host", Size = new Size(1100, 750) };
      m_menu = new MenuStrip();
      var split = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
      split.Panel1.Controls.Add(m_toc);
      split.Panel2.Controls.Add(m_mapView);
      var status = new StatusStrip();
      status.Items.Add(m_statusLabel);
      m_form.Controls.Add(split);
      m_form.Controls.Add(m_dockTabs);
      m_form.Controls.Add(m_toolbarPanel);
      m_form.Controls.Add(m_menu);
      m_form.Controls.Add(status);
      m_form.MainMenuStrip = m_menu;
      m_form.PerformLayout();
      split.SplitterDistance = 220;
      m_form.FormClosing += delegate { m_closing = true; Shutdown(); };
      m_mapView.Paint += OnPaintMap;
      m_mapView.Resize += delegate { SyncDeviceFrame(); };
      SyncDeviceFrame();
      HookTool();
      m_refreshTimer.Tick += delegate { RefreshCommands(); };
      IntPtr unused = m_form.Handle;

      StartExtensions();
      Guard("new document", () => NewDocument(false, null));
      CreateToolBars();
      CreateDockableWindows();
      BuildMenu();
      RefreshCommands();
    }

    public MapDocument MapDocument { get { return m_doc; } }
    public List<IExtension> Extensions { get; private set; }
    public List<ToolBar> ToolBars { get; private set; }
    public List<DockableWindow> DockableWindows { get; private set; }
    /// <summary>What failed in the plug-in's parts (creation, OnCreate, events), one line each.</summary>
    public List<string> Errors { get; private set; }
    public ITool CurrentTool { get; private set; }

    /// <summary>Shows the window, with every dockable window open, until the host shuts down.</summary>
    public void Run()
    {
      Show();
      Application.Run(m_form);
    }

    public void Show()
    {
      foreach (DockableWindow w in DockableWindows)
        w.Show(true);
      m_refreshTimer.Start();
      m_form.Show();
    }

    internal void Guard(string what, Action action)
    {
      try
      {
        action();
      }
      catch (Exception e)
      {
        if (e is System.Reflection.TargetInvocationException && e.InnerException != null)
          e = e.InnerException;
        Errors.Add(what + ": " + e.GetType().Name + ": " + e.Message);
      }
    }

    static T Try<T>(Func<T> get, T fallback)
    {
      try { return get(); }
      catch { return fallback; }
    }

    object CreateInstance(string what, Type type)
    {
      object o = null;
      Guard(what + " " + type.FullName, () => o = Activator.CreateInstance(type));
      return o;
    }

    #region IApplication

    public IDocument Document { get { return m_doc; } }
    public int hWnd { get { return m_form.Handle.ToInt32(); } }
    public IStatusBar StatusBar { get { return this; } }
    public ITemplates Templates { get { return m_doc; } }

    public IExtension FindExtensionByName(string extensionName)
    {
      return Extensions.FirstOrDefault(e => Try(() => e.Name, null) == extensionName);
    }

    /// <summary>Closes the document and makes a new one from templatePath (the normal template if empty).</summary>
    public void NewDocument(bool selectTemplate, string templatePath)
    {
      m_doc.New(string.IsNullOrEmpty(templatePath) ? m_doc.NormalTemplate : templatePath);
      UpdateTitle();
    }

    public void OpenDocument(string path)
    {
      m_doc.Open(path);
      UpdateTitle();
    }

    /// <summary>Saves to saveAsPath, or to the document's own file when it is empty.</summary>
    public void SaveDocument(string saveAsPath)
    {
      m_doc.Save(saveAsPath);
      UpdateTitle();
    }

    /// <summary>Closes the document, destroys the dockable windows, shuts the extensions down and closes the window.</summary>
    public void Shutdown()
    {
      if (m_shutDown)
        return;
      m_shutDown = true;
      m_refreshTimer.Stop();
      m_doc.Close();
      foreach (DockableWindow w in DockableWindows)
        Guard("OnDestroy " + w.Definition.GetType().FullName, w.Definition.OnDestroy);
      foreach (IExtension e in Extensions)
        Guard("Shutdown " + e.GetType().FullName, e.Shutdown);
      if (AppRefClass.Running == this)
        AppRefClass.Running = null;
      if (!m_closing && !m_form.IsDisposed)
        m_form.Close();
    }

    void UpdateTitle()
    {
      m_form.Text = (m_doc.DocumentFilename == null ? "Untitled" : Path.GetFileName(m_doc.DocumentFilename)) + " - Map host";
    }

    #endregion

    #region Status bar, object factory, command bars, dockable windows

    public void set_Message(int pane, string Message)
    {
      if (pane == 0)
        m_statusLabel.Text = Message;
    }

    /// <summary>Creates the class with that ProgID (or full name, or {GUID}) from the loaded assemblies.</summary>
    public object Create(string progID)
    {
      return CategoryRegistry.Create(progID);
    }

    /// <summary>A toolbar (by its name, ProgID or {GUID}) or a command item (by its ID); with noCreate
    /// false a command that is on no toolbar is created.</summary>
    public object Find(object identifier, bool noRecurse, bool noCreate)
    {
      string id = UIDClass.ToID(identifier);
      if (id == null)
        return null;
      ToolBar bar = ToolBars.FirstOrDefault(t => Matches(t.Definition, Try(() => t.Definition.Name, null), id));
      if (bar != null)
        return bar;
      CommandItem item = noCreate ? ExistingCommand(id) : Command(id);
      return item != null && item.Ready ? item : null;
    }

    public IDockableWindow GetDockableWindow(UID dockWinID)
    {
      string id = UIDClass.ToID(dockWinID);
      return DockableWindows.FirstOrDefault(w => Matches(w.Definition, Try(() => w.Definition.Name, null), id));
    }

    static bool Matches(object part, string name, string id)
    {
      return string.Equals(name, id, StringComparison.OrdinalIgnoreCase) || CategoryRegistry.FindType(id) == part.GetType();
    }

    #endregion

    #region Start-up: extensions, toolbars, dockable windows, menu

    void StartExtensions()
    {
      var all = new List<IExtension> { new EditorExtension(), new TaskAssistantExtension() };
      foreach (Type t in CategoryRegistry.Types("MxExtension"))
      {
        IExtension ext = CreateInstance("extension", t) as IExtension;
        if (ext != null)
          all.Add(ext);
      }
      foreach (IExtension ext in all)
      {
        Extensions.Add(ext);
        Guard("Startup " + ext.GetType().FullName, () =>
        {
          object app = this;
          ext.Startup(ref app);
        });
      }
    }

    /// <summary>The one command item of an ID: the class it names, created and given the application once.</summary>
    CommandItem Command(string id)
    {
      CommandItem item = ExistingCommand(id);
      if (item != null)
        return item;
      ICommand cmd = null;
      bool ready = false;
      Guard("command " + id, () => cmd = CategoryRegistry.Create(id) as ICommand);
      if (cmd != null)
        Guard("OnCreate " + id, () => { cmd.OnCreate(this); ready = true; });
      return m_commands[id] = new CommandItem(this, id, cmd, ready);
    }

    /// <summary>The command item of an ID, or of another ID naming the same class.</summary>
    CommandItem ExistingCommand(string id)
    {
      CommandItem item;
      if (m_commands.TryGetValue(id, out item))
        return item;
      Type type = CategoryRegistry.FindType(id);
      return type == null ? null : m_commands.Values.FirstOrDefault(i => i.Command != null && i.Command.GetType() == type);
    }

    void CreateToolBars()
    {
      foreach (Type t in CategoryRegistry.Types("MxCommandBars"))
      {
        IToolBarDef def = CreateInstance("toolbar", t) as IToolBarDef;
        if (def == null)
          continue;
        var strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, LayoutStyle = ToolStripLayoutStyle.Flow, Dock = DockStyle.Top };
        var bar = new ToolBar(def, strip);
        strip.Items.Add(new ToolStripLabel(Try(() => def.Caption, t.Name)));
        int count = Try(() => def.ItemCount, 0);
        for (int pos = 0; pos < count; pos++)
        {
          var itemDef = new ItemDef();
          Guard("toolbar " + t.FullName + " item " + pos, () => def.GetItemInfo(pos, itemDef));
          if (string.IsNullOrEmpty(itemDef.ID))
            continue;
          if (itemDef.Group)
            strip.Items.Add(new ToolStripSeparator());
          CommandItem item = Command(itemDef.ID);
          item.Button = NewButton(item);
          strip.Items.Add(item.Button);
          bar.Items.Add(item);
        }
        bar.Dock(esriDockFlags.esriDockShow);
        ToolBars.Add(bar);
        // Below the toolbars before it, each as wide as the window, wrapping its buttons.
        m_toolbarPanel.Controls.Add(strip);
        strip.BringToFront();
      }
    }

    ToolStripButton NewButton(CommandItem item)
    {
      var button = new ToolStripButton(ShortName(item.ID)) { Enabled = false, ToolTipText = item.ID + " (not available)" };
      ICommand cmd = item.Command;
      if (cmd != null)
      {
        int hBitmap = Try(() => cmd.Bitmap, 0);
        if (hBitmap != 0 && !s_mono)
          button.Image = Try<Image>(() => Image.FromHbitmap(new IntPtr(hBitmap)), null);
        button.DisplayStyle = button.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
      }
      button.Click += delegate { item.Execute(); };
      return button;
    }

    static string ShortName(string id)
    {
      return id.Substring(id.LastIndexOf('.') + 1);
    }

    void CreateDockableWindows()
    {
      foreach (Type t in CategoryRegistry.Types("MxDockableWindows"))
      {
        IDockableWindowDef def = CreateInstance("dockable window", t) as IDockableWindowDef;
        if (def == null)
          continue;
        var page = new TabPage(Try(() => def.Caption, t.Name));
        bool created = false;
        Guard("OnCreate " + t.FullName, () => { def.OnCreate(this); created = true; });
        if (created)
          Guard("window of " + t.FullName, () =>
          {
            Control c = Control.FromHandle(new IntPtr(def.ChildHWND)) ?? def.UserData as Control;
            if (c == null)
              throw new InvalidOperationException("no control behind ChildHWND or UserData");
            c.Dock = DockStyle.Fill;
            page.Controls.Add(c);
          });
        DockableWindows.Add(new DockableWindow(def, page, m_dockTabs));
      }
    }

    void BuildMenu()
    {
      var file = new ToolStripMenuItem("File");
      file.DropDownItems.Add("New", null, delegate { Guard("New", () => NewDocument(false, null)); });
      file.DropDownItems.Add("Open...", null, delegate
      {
        using (var dlg = new OpenFileDialog())
          if (dlg.ShowDialog(m_form) == DialogResult.OK)
            Guard("Open", () => OpenDocument(dlg.FileName));
      });
      file.DropDownItems.Add("Save", null, delegate { Guard("Save", () => SaveDocument(null)); });
      file.DropDownItems.Add("Save As...", null, delegate
      {
        using (var dlg = new SaveFileDialog())
          if (dlg.ShowDialog(m_form) == DialogResult.OK)
            Guard("Save As", () => SaveDocument(dlg.FileName));
      });
      file.DropDownItems.Add("Exit", null, delegate { Shutdown(); });

      var editor = new ToolStripMenuItem("Editor");
      editor.DropDownItems.Add("Start Editing", null, delegate { Guard("Start Editing", StartEditing); });
      editor.DropDownItems.Add("Stop Editing (save)", null, delegate { Guard("Stop Editing", () => Editor.StopEditing(true)); });
      editor.DropDownItems.Add("Stop Editing (discard)", null, delegate { Guard("Stop Editing", () => Editor.StopEditing(false)); });

      var extensions = new ToolStripMenuItem("Extensions");
      foreach (IExtension ext in Extensions)
      {
        IExtensionConfig config = ext as IExtensionConfig;
        if (config == null)
          continue;
        var item = new ToolStripMenuItem(Try(() => ext.Name, ext.GetType().Name));
        item.Click += delegate
        {
          bool on = Try(() => config.State, esriExtensionState.esriESDisabled) == esriExtensionState.esriESEnabled;
          Guard("State of " + ext.GetType().FullName, () => config.State = on ? esriExtensionState.esriESDisabled : esriExtensionState.esriESEnabled);
        };
        extensions.DropDownOpening += delegate { item.Checked = Try(() => config.State, esriExtensionState.esriESDisabled) == esriExtensionState.esriESEnabled; };
        extensions.DropDownItems.Add(item);
      }

      var windows = new ToolStripMenuItem("Windows");
      foreach (DockableWindow w in DockableWindows)
      {
        var item = new ToolStripMenuItem(w.Page.Text);
        item.Click += delegate { Guard("Show " + w.Page.Text, () => w.Show(!w.IsVisible())); };
        windows.DropDownOpening += delegate { item.Checked = w.IsVisible(); };
        windows.DropDownItems.Add(item);
      }
      m_menu.Items.AddRange(new ToolStripItem[] { file, editor, extensions, windows });
    }

    #endregion

    #region Commands, tool, editing, contents

    IEditor Editor { get { return (IEditor)FindExtensionByName(EditorExtension.ExtensionName); } }

    /// <summary>Starts editing the workspace of the first feature layer of the focus map that has data.</summary>
    void StartEditing()
    {
      IWorkspace ws = MapDocument.AllLayers(m_doc.FocusMap).OfType<IFeatureLayer>()
        .Select(l => l.FeatureClass as IDataset).Where(d => d != null).Select(d => d.Workspace).FirstOrDefault(w => w != null);
      if (ws == null)
        throw new InvalidOperationException("No layer of the map has a workspace to edit.");
      Editor.StartEditing(ws);
      set_Message(0, "Editing started");
    }

    /// <summary>Reads each command's Enabled, Checked and Caption again (a getter that throws shows the item disabled).</summary>
    public void RefreshCommands()
    {
      foreach (CommandItem item in m_commands.Values.Where(i => i.Button != null && i.Command != null))
      {
        ICommand cmd = item.Command;
        item.Button.Enabled = item.Ready && Try(() => cmd.Enabled, false);
        item.Button.Checked = Try(() => cmd.Checked, false) || (CurrentTool != null && CurrentTool == cmd);
        item.Button.Text = Try(() => cmd.Caption, ShortName(item.ID));
        item.Button.ToolTipText = Try(() => cmd.Tooltip, item.Button.Text);
      }
    }

    /// <summary>Clicks a command: a tool becomes the active tool (if the previous one lets go), then OnClick runs.</summary>
    void Execute(CommandItem item)
    {
      ICommand cmd = item.Command;
      if (!item.Ready)
        return;
      ITool tool = cmd as ITool;
      if (tool != null && tool != CurrentTool)
      {
        if (CurrentTool != null && !Try(() => CurrentTool.Deactivate(), true))
          return;
        CurrentTool = tool;
        m_mapView.Cursor = s_mono ? Cursors.Cross : Try(() => new Cursor(new IntPtr(tool.Cursor)), Cursors.Cross);
      }
      Guard("OnClick " + item.ID, cmd.OnClick);
      RefreshCommands();
    }

    void HookTool()
    {
      m_mapView.MouseDown += (s, e) => ToTool("OnMouseDown", t => t.OnMouseDown(Buttons(e.Button), Shift(), e.X, e.Y));
      m_mapView.MouseMove += (s, e) => ToTool("OnMouseMove", t => t.OnMouseMove(Buttons(e.Button), Shift(), e.X, e.Y));
      m_mapView.MouseUp += (s, e) =>
      {
        ToTool("OnMouseUp", t => t.OnMouseUp(Buttons(e.Button), Shift(), e.X, e.Y));
        if (e.Button == MouseButtons.Right)
          ToTool("OnContextMenu", t => t.OnContextMenu(e.X, e.Y));
      };
      m_mapView.DoubleClick += (s, e) => ToTool("OnDblClick", t => t.OnDblClick());
      m_mapView.MouseEnter += (s, e) => m_mapView.Focus();
      m_form.KeyPreview = true;
      m_form.KeyDown += (s, e) => { if (m_mapView.Focused) ToTool("OnKeyDown", t => t.OnKeyDown(e.KeyValue, Shift())); };
      m_form.KeyUp += (s, e) => { if (m_mapView.Focused) ToTool("OnKeyUp", t => t.OnKeyUp(e.KeyValue, Shift())); };
    }

    void ToTool(string what, Action<ITool> call)
    {
      ITool tool = CurrentTool;
      if (tool != null)
        Guard(what, () => call(tool));
    }

    static int Buttons(MouseButtons b)
    {
      return ((b & MouseButtons.Left) != 0 ? 1 : 0) | ((b & MouseButtons.Right) != 0 ? 2 : 0) | ((b & MouseButtons.Middle) != 0 ? 4 : 0);
    }

    static int Shift()
    {
      Keys k = Control.ModifierKeys;
      return ((k & Keys.Shift) != 0 ? 1 : 0) | ((k & Keys.Control) != 0 ? 2 : 0) | ((k & Keys.Alt) != 0 ? 4 : 0);
    }

    /// <summary>The focus map's device frame is the map view's client area, in pixels.</summary>
    void SyncDeviceFrame()
    {
      var view = m_doc.FocusMap as IActiveView;
      var transformation = view == null ? null : view.ScreenDisplay.DisplayTransformation as DisplayTransformationClass;
      if (transformation != null)
        transformation.DeviceFrame = new tagRECT { left = 0, top = 0, right = m_mapView.ClientSize.Width, bottom = m_mapView.ClientSize.Height };
    }

    void OnPaintMap(object sender, PaintEventArgs e)
    {
      IMap map = m_doc.FocusMap;
      MapClass mc = map as MapClass;
      string text = map == null ? "" : string.Format("{0}: {1} layer(s)", mc != null ? mc.Name : "Map", Try(() => map.LayerCount, 0));
      e.Graphics.DrawString(text, m_form.Font, Brushes.Gray, 8, 8);
    }

    /// <summary>Lists the focus map's layers (group layers with their members) in the table of contents.</summary>
    void RefreshContents()
    {
      m_toc.BeginUpdate();
      m_toc.Nodes.Clear();
      IMap map = m_doc.FocusMap;
      if (map != null)
      {
        MapClass mc = map as MapClass;
        TreeNode root = m_toc.Nodes.Add(mc != null && mc.Name != null ? mc.Name : "Layers");
        for (int i = 0; i < map.LayerCount; i++)
          AddNode(root.Nodes, map.get_Layer(i));
        root.ExpandAll();
      }
      m_toc.EndUpdate();
      m_mapView.Invalidate();
    }

    static void AddNode(TreeNodeCollection nodes, ILayer layer)
    {
      TreeNode node = nodes.Add(Try(() => layer.Name, "?"));
      node.Tag = layer;
      ICompositeLayer group = layer as ICompositeLayer;
      if (group != null)
        for (int i = 0; i < group.Count; i++)
          AddNode(node.Nodes, group.get_Layer(i));
    }

    #endregion
  }
}
