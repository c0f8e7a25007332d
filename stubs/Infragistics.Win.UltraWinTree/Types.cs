// Stand-in for Infragistics.Win.UltraWinTree (generated skeleton).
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

namespace Infragistics.Win.UltraWinTree
{
  public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);

  public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

  public partial class ImagesCollection
  {
    public int Add(object image) { throw new NotImplementedException(); }
    public void Clear() { throw new NotImplementedException(); }
  }

  public enum NodeConnectorStyle
  {
    None,
  }

  public partial class NodeEventArgs : EventArgs
  {
    public UltraTreeNode TreeNode { get { throw new NotImplementedException(); } }
  }

  public partial class Override
  {
    public SortType Sort { set { throw new NotImplementedException(); } }
    public System.Collections.IComparer SortComparer { set { throw new NotImplementedException(); } }
  }

  public partial class SelectedNodesCollection
  {
    public UltraTreeNode this[int index] { get { throw new NotImplementedException(); } }
  }

  public partial class SelectEventArgs : EventArgs
  {
    public SelectedNodesCollection NewSelections { get { throw new NotImplementedException(); } }
  }

  public enum SortType
  {
    Ascending,
  }

  public partial class TreeNodesCollection
  {
    public Override Override { get { throw new NotImplementedException(); } }
    public UltraTreeNode Add(UltraTreeNode node) { throw new NotImplementedException(); }
    public void Clear() { throw new NotImplementedException(); }
  }

  public partial class UltraTree : Control, ISupportInitialize
  {
    public void BeginInit() { }
    public void EndInit() { }
    public UltraTreeColumnSettings ColumnSettings { get { throw new NotImplementedException(); } }
    public bool HideSelection { set { throw new NotImplementedException(); } }
    public NodeConnectorStyle NodeConnectorStyle { set { throw new NotImplementedException(); } }
    public TreeNodesCollection Nodes { get { throw new NotImplementedException(); } }
    public bool ShowLines { set { throw new NotImplementedException(); } }
    public event AfterNodeChangedEventHandler AfterCollapse;
    public event AfterNodeChangedEventHandler AfterExpand;
    public event AfterNodeSelectEventHandler AfterSelect;
  }

  public partial class UltraTreeColumnSet
  {
  }

  public partial class UltraTreeColumnSettings
  {
    public UltraTreeColumnSet RootColumnSet { set { throw new NotImplementedException(); } }
  }

  public partial class UltraTreeNode
  {
    public bool Expanded { set { throw new NotImplementedException(); } }
    public ImagesCollection LeftImages { get { throw new NotImplementedException(); } }
    public TreeNodesCollection Nodes { get { throw new NotImplementedException(); } }
    public object Tag { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    public string Text { set { throw new NotImplementedException(); } }
  }

}
