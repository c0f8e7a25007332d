// Stand-in for the catalog host program: a main window with a tree of the registered root objects,
// their children, images, selection, context menus (registered menu definitions, items resolved by
// ProgID or {GUID}), double-click, rename and delete, and the registered catalog extensions.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;

namespace CatalogHost
{
  public class CatalogApplication : IGxApplication, IApplication, IStatusBar
  {
    readonly GxCatalog m_catalog = new GxCatalog();
    readonly List<IExtension> m_extensions = new List<IExtension>();
    readonly List<IGxObject> m_roots = new List<IGxObject>();
    readonly Dictionary<string, ICommand> m_commands = new Dictionary<string, ICommand>(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<int, int> m_imageIndex = new Dictionary<int, int>();
    readonly ImageList m_images = new ImageList();
    readonly ToolStripStatusLabel m_status = new ToolStripStatusLabel();

    public Form MainForm { get; private set; }
    public TreeView Tree { get; private set; }
    public IList<IGxObject> RootObjects { get { return m_roots; } }
    public IList<IExtension> Extensions { get { return m_extensions; } }

    /// <summary>Builds the window, starts the registered catalog extensions and creates the registered root objects, without showing anything.</summary>
    public CatalogApplication()
    {
      AppRefClass.Running = this;
      MainForm = new Form { Text = "Catalog", Size = new Size(480, 600) };
      Tree = new TreeView { Dock = DockStyle.Fill, LabelEdit = true, HideSelection = false };
      var statusStrip = new StatusStrip();
      statusStrip.Items.Add(m_status);
      MainForm.Controls.Add(Tree);
      MainForm.Controls.Add(statusStrip);
      if (s_handleImages)
      {
        m_images.ColorDepth = ColorDepth.Depth32Bit;
        m_images.Images.Add(new Bitmap(16, 16));
        Tree.ImageList = m_images;
      }

      Tree.BeforeExpand += (s, e) => Populate(e.Node);
      Tree.AfterSelect += (s, e) => m_catalog.SelectedObject = e.Node.Tag as IGxObject;
      Tree.NodeMouseClick += OnNodeMouseClick;
      Tree.NodeMouseDoubleClick += (s, e) => InvokeObject(e.Node.Tag as IGxObject);
      Tree.BeforeLabelEdit += (s, e) => e.CancelEdit = !CanRename(e.Node.Tag as IGxObject);
      Tree.AfterLabelEdit += OnAfterLabelEdit;
      Tree.KeyDown += OnKeyDown;
      MainForm.FormClosed += (s, e) => ShutdownExtensions();

      m_catalog.Added += OnObjectAdded;
      m_catalog.Changed += obj => { foreach (TreeNode n in NodesOf(obj)) ShowObject(n); };
      m_catalog.Deleted += obj => { foreach (TreeNode n in NodesOf(obj)) n.Remove(); };
      m_catalog.Refreshed += obj => { foreach (TreeNode n in NodesOf(obj)) RefreshNode(n); };

      foreach (Type t in CategoryRegistry.Types("GxExtensions"))
      {
        try
        {
          var ext = (IExtension)Activator.CreateInstance(t);
          object init = this;
          ext.Startup(ref init);
          m_extensions.Add(ext);
        }
        catch (Exception e) { Report("extension " + t.FullName, e); }
      }

      foreach (Type t in CategoryRegistry.Types("GxRootObjects"))
      {
        try
        {
          var root = (IGxObject)Activator.CreateInstance(t);
          root.Attach(null, m_catalog);
          m_roots.Add(root);
          Tree.Nodes.Add(NewNode(root));
        }
        catch (Exception e) { Report("root object " + t.FullName, e); }
      }
    }

    /// <summary>Shows the window with the root objects expanded.</summary>
    public void Show()
    {
      foreach (TreeNode root in Tree.Nodes)
        root.Expand();
      MainForm.Show();
    }

    public void Run()
    {
      Show();
      Application.Run(MainForm);
    }

    #region Tree

    /// <summary>The catalog's selected node; setting it expands the way to the node and selects it in the tree.</summary>
    public IGxObject SelectedObject
    {
      get { return m_catalog.SelectedObject; }
      set
      {
        TreeNode node = value == null ? null : FindNode(value);
        if (value != null && node == null)
          throw new ArgumentException("The object is not in the catalog tree.");
        Tree.SelectedNode = node;
        m_catalog.SelectedObject = value;
      }
    }

    /// <summary>The tree node of a catalog object, creating the nodes of its parents' children as needed.</summary>
    public TreeNode FindNode(IGxObject obj)
    {
      IGxObject parent = Try(() => obj.Parent, null, "Parent");
      TreeNodeCollection nodes = Tree.Nodes;
      if (parent != null)
      {
        TreeNode parentNode = FindNode(parent);
        if (parentNode == null)
          return null;
        Populate(parentNode);
        nodes = parentNode.Nodes;
      }
      return nodes.Cast<TreeNode>().FirstOrDefault(n => n.Tag == obj);
    }

    /// <summary>The objects an object's container lists now.</summary>
    public IList<IGxObject> Children(IGxObject obj)
    {
      var list = new List<IGxObject>();
      var container = obj as IGxObjectContainer;
      IEnumGxObject children = container == null ? null : Try(() => container.Children, null, obj.Name + " children");
      if (children == null)
        return list;
      children.Reset();
      for (IGxObject child = children.Next(); child != null; child = children.Next())
        list.Add(child);
      return list;
    }

    TreeNode NewNode(IGxObject obj)
    {
      var node = new TreeNode { Tag = obj };
      ShowObject(node);
      SetPlaceholder(node);
      return node;
    }

    void ShowObject(TreeNode node)
    {
      var obj = (IGxObject)node.Tag;
      node.Text = Try(() => obj.Name, "?", "Name");
      var ui = obj as IGxObjectUI;
      if (ui == null)
        return;
      node.ImageIndex = ImageOf(Try(() => ui.SmallImage, 0, node.Text + " image"));
      node.SelectedImageIndex = ImageOf(Try(() => ui.SmallSelectedImage, 0, node.Text + " image"));
    }

    // Under mono an hBitmap is a GDI+ image pointer, which an int cuts short (reading it crashes the
    // runtime), so nodes show images only where hBitmaps are real handles.
    static readonly bool s_handleImages = Type.GetType("Mono.Runtime") == null;

    int ImageOf(int hBitmap)
    {
      int index;
      if (hBitmap == 0 || !s_handleImages)
        return 0;
      if (!m_imageIndex.TryGetValue(hBitmap, out index))
      {
        index = Try(() => { m_images.Images.Add(Image.FromHbitmap(new IntPtr(hBitmap))); return m_images.Images.Count - 1; }, 0, "image");
        m_imageIndex[hBitmap] = index;
      }
      return index;
    }

    // A node whose children are not read yet holds one empty node, so that it shows as expandable.
    void SetPlaceholder(TreeNode node)
    {
      node.Nodes.Clear();
      var container = node.Tag as IGxObjectContainer;
      if (container != null && Try(() => container.HasChildren && container.AreChildrenViewable, false, node.Text + " HasChildren"))
        node.Nodes.Add(new TreeNode());
    }

    static bool IsPopulated(TreeNode node)
    {
      return !(node.Nodes.Count == 1 && node.Nodes[0].Tag == null);
    }

    void Populate(TreeNode node)
    {
      if (IsPopulated(node))
        return;
      node.Nodes.Clear();
      foreach (IGxObject child in Children((IGxObject)node.Tag))
        node.Nodes.Add(NewNode(child));
    }

    void RefreshNode(TreeNode node)
    {
      ShowObject(node);
      bool reread = IsPopulated(node) && node.Nodes.Count > 0;
      bool expanded = node.IsExpanded;
      SetPlaceholder(node);
      if (reread && node.Nodes.Count > 0)
      {
        Populate(node);
        if (expanded)
          node.Expand();
      }
    }

    void OnObjectAdded(IGxObject obj)
    {
      IGxObject parent = Try(() => obj.Parent, null, "Parent");
      TreeNode parentNode = parent == null ? null : FindNode(parent);
      if (parentNode != null && IsPopulated(parentNode) && !NodesOf(obj).Any())
        parentNode.Nodes.Add(NewNode(obj));
    }

    IEnumerable<TreeNode> NodesOf(IGxObject obj)
    {
      return AllNodes(Tree.Nodes).Where(n => n.Tag == obj).ToList();
    }

    static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
    {
      foreach (TreeNode n in nodes)
      {
        yield return n;
        foreach (TreeNode c in AllNodes(n.Nodes))
          yield return c;
      }
    }

    #endregion

    #region Context menus and commands

    /// <summary>The items of the context menu an object names (IGxObjectUI.ContextMenu), in order; empty if it names none.</summary>
    List<ItemDef> MenuItems(IGxObject obj)
    {
      var items = new List<ItemDef>();
      var ui = obj as IGxObjectUI;
      UID uid = ui == null ? null : Try(() => ui.ContextMenu, null, obj.Name + " ContextMenu");
      string id = uid == null ? null : UIDClass.ToID(uid);
      if (id == null)
        return items;
      Type t = CategoryRegistry.FindType(id);
      if (t == null || !typeof(IMenuDef).IsAssignableFrom(t) || !CategoryRegistry.Types("GxCommandBars").Contains(t))
      {
        Console.Error.WriteLine("catalog host: no registered menu " + id);
        return items;
      }
      try
      {
        var menu = (IMenuDef)Activator.CreateInstance(t);
        for (int i = 0; i < menu.ItemCount; i++)
        {
          var item = new ItemDef();
          menu.GetItemInfo(i, item);
          items.Add(item);
        }
      }
      catch (Exception e) { Report("menu " + id, e); }
      return items;
    }

    /// <summary>The command an item ID (ProgID or {GUID}) names, created once and given this application; null if it cannot be resolved or created.</summary>
    public ICommand GetCommand(string id)
    {
      ICommand command;
      if (!m_commands.TryGetValue(id, out command))
        m_commands[id] = command = Try(() =>
        {
          var c = (ICommand)CategoryRegistry.Create(id);
          c.OnCreate(this);
          return c;
        }, null, "command " + id);
      return command;
    }

    /// <summary>The object's context menu as shown: captions, Enabled as the commands say now, unresolved IDs disabled; each item's Name is its ID.</summary>
    public ContextMenuStrip BuildContextMenu(IGxObject obj)
    {
      var strip = new ContextMenuStrip();
      foreach (ItemDef item in MenuItems(obj))
      {
        if (item.Group && strip.Items.Count > 0)
          strip.Items.Add(new ToolStripSeparator());
        ICommand command = item.ID == null ? null : GetCommand(item.ID);
        var menuItem = new ToolStripMenuItem { Name = item.ID, Text = item.ID, Enabled = false };
        if (command != null)
        {
          menuItem.Text = Try(() => command.Caption, item.ID, item.ID + " Caption");
          menuItem.Enabled = Try(() => command.Enabled, false, item.ID + " Enabled");
          menuItem.Click += (s, e) => Run(() => command.OnClick(), item.ID + " OnClick");
        }
        strip.Items.Add(menuItem);
      }
      return strip;
    }

    void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      if (e.Button != MouseButtons.Right)
        return;
      Tree.SelectedNode = e.Node;
      m_catalog.SelectedObject = e.Node.Tag as IGxObject;
      ContextMenuStrip strip = BuildContextMenu(m_catalog.SelectedObject);
      if (strip.Items.Count > 0)
        strip.Show(Tree, e.Location);
    }

    #endregion

    #region Wizard, rename, delete

    /// <summary>Double-click: IGxObjectWizard.Invoke with the main window's handle. False if the object has no wizard or it failed.</summary>
    public bool InvokeObject(IGxObject obj)
    {
      var wizard = obj as IGxObjectWizard;
      return wizard != null && Run(() => wizard.Invoke(hWnd), obj.Name + " Invoke");
    }

    bool CanRename(IGxObject obj)
    {
      var edit = obj as IGxObjectEdit;
      return edit != null && Try(() => edit.CanRename(), false, "CanRename");
    }

    /// <summary>Renames through IGxObjectEdit if the object allows it, then shows its new name.</summary>
    public bool RenameObject(IGxObject obj, string newName)
    {
      if (!CanRename(obj) || !Run(() => ((IGxObjectEdit)obj).Rename(newName), obj.Name + " Rename"))
        return false;
      foreach (TreeNode n in NodesOf(obj))
        ShowObject(n);
      return true;
    }

    /// <summary>Deletes through IGxObjectEdit if the object allows it (the object tells the catalog, which removes its node).</summary>
    public bool DeleteObject(IGxObject obj)
    {
      var edit = obj as IGxObjectEdit;
      return edit != null && Try(() => edit.CanDelete(), false, "CanDelete") && Run(() => edit.Delete(), obj.Name + " Delete");
    }

    /// <summary>Starts editing the label of the object's node (the Rename menu item).</summary>
    public void BeginRename(IGxObject obj)
    {
      TreeNode node = FindNode(obj);
      if (node != null && CanRename(obj))
        node.BeginEdit();
    }

    void OnAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
    {
      if (string.IsNullOrEmpty(e.Label))
        return;
      e.CancelEdit = true;
      RenameObject((IGxObject)e.Node.Tag, e.Label);
    }

    void OnKeyDown(object sender, KeyEventArgs e)
    {
      var obj = Tree.SelectedNode == null ? null : Tree.SelectedNode.Tag as IGxObject;
      if (obj == null)
        return;
      if (e.KeyCode == Keys.Delete)
        DeleteObject(obj);
      else if (e.KeyCode == Keys.F2)
        BeginRename(obj);
      else if (e.KeyCode == Keys.Enter)
        InvokeObject(obj);
    }

    #endregion

    #region IGxApplication, IApplication

    public IGxCatalog Catalog { get { return m_catalog; } }
    public int hWnd { get { return MainForm.Handle.ToInt32(); } }
    public IStatusBar StatusBar { get { return this; } }
    public void set_Message(int pane, string Message) { m_status.Text = Message; }

    /// <summary>The catalog host has no document or templates.</summary>
    public IDocument Document { get { return null; } }
    public ITemplates Templates { get { return null; } }
    public void NewDocument(bool selectTemplate, string templatePath) { throw new NotSupportedException("The catalog host has no documents."); }
    public void OpenDocument(string path) { throw new NotSupportedException("The catalog host has no documents."); }
    public void SaveDocument(string saveAsPath) { throw new NotSupportedException("The catalog host has no documents."); }

    public IExtension FindExtensionByName(string extensionName)
    {
      return m_extensions.FirstOrDefault(e => Try(() => e.Name, null, "extension Name") == extensionName);
    }

    public void Shutdown() { MainForm.Close(); }

    void ShutdownExtensions()
    {
      foreach (IExtension ext in m_extensions)
        Run(() => ext.Shutdown(), "extension Shutdown");
      m_extensions.Clear();
    }

    #endregion

    static T Try<T>(Func<T> f, T fallback, string what)
    {
      try { return f(); }
      catch (Exception e) { Report(what, e); return fallback; }
    }

    static bool Run(Action a, string what)
    {
      return Try(() => { a(); return true; }, false, what);
    }

    static void Report(string what, Exception e)
    {
      Console.Error.WriteLine("catalog host: " + what + ": " + e.GetBaseException().GetType().Name + ": " + e.GetBaseException().Message);
    }
  }
}
