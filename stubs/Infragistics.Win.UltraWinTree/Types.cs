// Stand-in for the Infragistics tree control (Infragistics.Win.UltraWinTree): an UltraTree is a
// Control hosting a Windows Forms TreeView; each UltraTreeNode wraps one TreeNode, its left images
// go through the tree's ImageList, and a nodes collection may keep its nodes sorted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
  public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);

  public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

  public enum NodeConnectorStyle
  {
    Default,
    None,
  }

  /// <summary>
  /// Only None and Ascending exist in this stub; the Infragistics SortType also has Default and
  /// Descending.
  /// </summary>
  public enum SortType
  {
    None,
    Ascending,
  }

  public class ImagesCollection
  {
    readonly UltraTreeNode m_node;
    readonly List<object> m_images = new List<object>();

    internal ImagesCollection(UltraTreeNode node)
    {
      m_node = node;
    }

    /// <summary>
    /// Only the first image, and only if it is an Image, reaches the node in this stub;
    /// Infragistics shows every image in LeftImages to the left of the node text.
    /// </summary>
    internal object First { get { return m_images.Count > 0 ? m_images[0] : null; } }

    public int Add(object image)
    {
      m_images.Add(image);
      m_node.UpdateImage();
      return m_images.Count - 1;
    }

    public void Clear()
    {
      m_images.Clear();
      m_node.UpdateImage();
    }
  }

  public class NodeEventArgs : EventArgs
  {
    public NodeEventArgs(UltraTreeNode node)
    {
      TreeNode = node;
    }

    public UltraTreeNode TreeNode { get; private set; }
  }

  public class Override
  {
    public SortType Sort { get; set; }
    public IComparer SortComparer { get; set; }
  }

  /// <summary>
  /// This stub's collection holds at most one node, because the wrapped TreeView selects only one;
  /// the Infragistics tree can report several selected nodes.
  /// </summary>
  public class SelectedNodesCollection
  {
    readonly List<UltraTreeNode> m_nodes = new List<UltraTreeNode>();

    internal SelectedNodesCollection(UltraTreeNode node)
    {
      if (node != null)
        m_nodes.Add(node);
    }

    public int Count { get { return m_nodes.Count; } }

    public UltraTreeNode this[int index] { get { return m_nodes[index]; } }
  }

  public class SelectEventArgs : EventArgs
  {
    public SelectEventArgs(SelectedNodesCollection newSelections)
    {
      NewSelections = newSelections;
    }

    public SelectedNodesCollection NewSelections { get; private set; }
  }

  public class TreeNodesCollection
  {
    readonly UltraTree m_tree;
    readonly UltraTreeNode m_parent;
    readonly List<UltraTreeNode> m_nodes = new List<UltraTreeNode>();

    internal TreeNodesCollection(UltraTree tree, UltraTreeNode parent)
    {
      m_tree = tree;
      m_parent = parent;
      Override = new Override();
    }

    TreeNodeCollection Inner
    {
      get { return m_parent != null ? m_parent.Inner.Nodes : m_tree.Inner.Nodes; }
    }

    public Override Override { get; private set; }

    public int Count { get { return m_nodes.Count; } }

    public UltraTreeNode this[int index] { get { return m_nodes[index]; } }

    public UltraTreeNode Add(UltraTreeNode node)
    {
      int index = m_nodes.Count;
      if (Override.Sort == SortType.Ascending)
      {
        IComparer comparer = Override.SortComparer;
        index = 0;
        while (index < m_nodes.Count && (comparer != null ? comparer.Compare(m_nodes[index], node) : string.Compare(m_nodes[index].Text, node.Text, StringComparison.CurrentCulture)) <= 0)
          index++;
      }
      m_nodes.Insert(index, node);
      Inner.Insert(index, node.Inner);
      node.Attach(m_parent != null ? m_parent.Tree : m_tree);
      return node;
    }

    public void Clear()
    {
      m_nodes.Clear();
      Inner.Clear();
    }
  }

  public class UltraTree : Control, ISupportInitialize
  {
    readonly TreeView m_view = new TreeView();
    readonly ImageList m_images = new ImageList();

    public UltraTree()
    {
      m_view.Dock = DockStyle.Fill;
      m_view.ImageList = m_images;
      m_view.AfterSelect += (s, e) =>
      {
        if (AfterSelect != null)
          AfterSelect(this, new SelectEventArgs(new SelectedNodesCollection(UltraTreeNode.From(e.Node))));
      };
      m_view.AfterExpand += (s, e) =>
      {
        if (AfterExpand != null)
          AfterExpand(this, new NodeEventArgs(UltraTreeNode.From(e.Node)));
      };
      m_view.AfterCollapse += (s, e) =>
      {
        if (AfterCollapse != null)
          AfterCollapse(this, new NodeEventArgs(UltraTreeNode.From(e.Node)));
      };
      Controls.Add(m_view);
      Nodes = new TreeNodesCollection(this, null);
      ColumnSettings = new UltraTreeColumnSettings();
    }

    internal TreeView Inner { get { return m_view; } }

    public void BeginInit() { m_view.BeginUpdate(); }
    public void EndInit() { m_view.EndUpdate(); }

    public UltraTreeColumnSettings ColumnSettings { get; private set; }
    public TreeNodesCollection Nodes { get; private set; }
    public bool HideSelection { get { return m_view.HideSelection; } set { m_view.HideSelection = value; } }
    public bool ShowLines { get { return m_view.ShowLines; } set { m_view.ShowLines = value; } }

    public NodeConnectorStyle NodeConnectorStyle
    {
      get { return m_view.ShowLines ? NodeConnectorStyle.Default : NodeConnectorStyle.None; }
      set { m_view.ShowLines = value != NodeConnectorStyle.None; }
    }

    /// <summary>The selected node; setting it selects the node (null: none) and raises AfterSelect.</summary>
    public UltraTreeNode ActiveNode
    {
      get { return UltraTreeNode.From(m_view.SelectedNode); }
      set
      {
        m_view.SelectedNode = value == null ? null : value.Inner;
        if (value == null && AfterSelect != null)
          AfterSelect(this, new SelectEventArgs(new SelectedNodesCollection(null)));
      }
    }

    internal int ImageIndex(object image)
    {
      Image img = image as Image;
      if (img == null)
        return -1;
      for (int i = 0; i < m_images.Images.Count; i++)
        if (ReferenceEquals(m_images.Images[i].Tag, img))
          return i;
      Image copy = (Image)img.Clone();
      copy.Tag = img;
      m_images.Images.Add(copy);
      return m_images.Images.Count - 1;
    }

    public event AfterNodeChangedEventHandler AfterCollapse;
    public event AfterNodeChangedEventHandler AfterExpand;
    public event AfterNodeSelectEventHandler AfterSelect;

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        m_images.Dispose();
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// This stub's column set is empty and RootColumnSet changes nothing on screen, unlike
  /// Infragistics, where a column set defines the columns the tree shows.
  /// </summary>
  public class UltraTreeColumnSet
  {
  }

  public class UltraTreeColumnSettings
  {
    public UltraTreeColumnSet RootColumnSet { get; set; }
  }

  public class UltraTreeNode
  {
    readonly TreeNode m_node = new TreeNode();

    public UltraTreeNode()
    {
      m_node.Tag = this;
      LeftImages = new ImagesCollection(this);
      Nodes = new TreeNodesCollection(null, this);
    }

    internal static UltraTreeNode From(TreeNode node)
    {
      return node == null ? null : node.Tag as UltraTreeNode;
    }

    internal TreeNode Inner { get { return m_node; } }
    internal UltraTree Tree { get; private set; }

    public string Text { get { return m_node.Text; } set { m_node.Text = value; } }
    public object Tag { get; set; }
    public ImagesCollection LeftImages { get; private set; }
    public TreeNodesCollection Nodes { get; private set; }

    public bool Expanded
    {
      get { return m_node.IsExpanded; }
      set
      {
        if (value)
          m_node.Expand();
        else
          m_node.Collapse();
      }
    }

    internal void Attach(UltraTree tree)
    {
      Tree = tree;
      UpdateImage();
      for (int i = 0; i < Nodes.Count; i++)
        Nodes[i].Attach(tree);
    }

    internal void UpdateImage()
    {
      if (Tree == null)
        return;
      int index = Tree.ImageIndex(LeftImages.First);
      m_node.ImageIndex = index;
      m_node.SelectedImageIndex = index;
    }
  }
}
