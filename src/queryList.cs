/*
 * Shows the public job queries and the current user's job queries as a tree of folders, and lets
 * the user pick one query to pass on. LoadJobQueries builds the tree from the current database's
 * configuration, recursing through containers to add subcontainers and then queries. Each node's
 * Tag holds the container or query it stands for. Selecting a query node enables OK only while
 * something subscribes to OnQueryChanged. OK raises that event with the remembered query and hides
 * the form rather than closing it, so it can be shown again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI;
using Infragistics.Win.UltraWinTree;

namespace ESRI.ArcGIS.JTXExt
{
  public class queryList : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components;

    public event OnQueryChangedEventHandler OnQueryChanged;
      private UltraTree m_tree;
      private Button okButton;
      private IJTXApplication m_ipApplication = null;
      /// <summary>
      /// Query from the latest selection of a query node; it is read only when OK is clicked.
      /// </summary>
      private IJTXJobQuery m_ipLastQueryExecuted = null;
      private Bitmap m_iconQuery;
      private Bitmap m_iconClosedFolder;
      private Bitmap m_iconOpenFolder;

    public queryList()
    {
      InitializeComponent();
      okButton.Enabled = false;

      //load icons
      m_iconClosedFolder = ESRI.ArcGIS.JTXExt.Properties.Resources.CloseFolderBitmap;
      m_iconOpenFolder = ESRI.ArcGIS.JTXExt.Properties.Resources.OpenFolderBitmap;
      m_iconQuery = ESRI.ArcGIS.JTXExt.Properties.Resources.QueryBitmap;
      // Each icon treats the colour of its top-left pixel as background and makes it transparent.
      m_iconClosedFolder.MakeTransparent(m_iconClosedFolder.GetPixel(0, 0));
      m_iconOpenFolder.MakeTransparent(m_iconOpenFolder.GetPixel(0, 0));
      m_iconQuery.MakeTransparent(m_iconQuery.GetPixel(0, 0));
    }

    public void LoadJobQueries(IJTXApplication iApplication)
    {
        this.m_ipApplication = iApplication;

      if (m_ipApplication != null)
      {
        IJTXDatabase ipJTXDatabase = m_ipApplication.CurrentDatabase;
        if (ipJTXDatabase != null)
        {
          IJTXConfiguration ipConfiguration = ipJTXDatabase.ConfigurationManager;

          //validate the existence of the public and user query containers
          IJTXJobQueryContainer RootPublicContainer = ipConfiguration.GetPublicQueryContainer();
          // A root container with an empty name is given a default label and stored, so the name
          // is persisted before the tree shows it.
          if (RootPublicContainer.Name.Length == 0)
          {
            RootPublicContainer.Name = ESRI.ArcGIS.JTXExt.Properties.Resources.LabelPublicQueries;
            RootPublicContainer.Store();
          }

          String UserName = ConfigurationCache.GetCurrentJTXUser().UserName;
          IJTXJobQueryContainer RootUserContainer = ipConfiguration.GetUserQueryContainer(UserName);
          if (RootUserContainer.Name.Length == 0)
          {
            RootUserContainer.Name = ESRI.ArcGIS.JTXExt.Properties.Resources.LabelUserQueries;
            RootUserContainer.Store();
          }

          //build the treeview of query containers
          m_tree.Nodes.Clear();
          // The nodes were cleared just above, so calling this again rebuilds the tree rather than
          // adding duplicates. The public root goes in before the user root.
          ExpandQueryContainerNode(null, RootPublicContainer);
          ExpandQueryContainerNode(null, RootUserContainer);
        }
      }
    }

    /// <summary>
    /// Works depth first: the container node is added, each subcontainer is expanded in full, then
    /// the container's own queries follow, and finally the node is opened.
    /// </summary>
    private UltraTreeNode ExpandQueryContainerNode(UltraTreeNode parentNode, IJTXJobQueryContainer ipContainer)
    {
      // Add the container node to the tree
      UltraTreeNode rootNode = AddContainerQueryNodeToTree(parentNode, ipContainer);

      IJTXJobQueryContainerSet containerSet = ipContainer.SubContainers;
      int lCount = containerSet.Count;
      for (int i = 0; i < lCount; i++)
      {
        IJTXJobQueryContainer containerItem = containerSet[i];
        ExpandQueryContainerNode(rootNode, containerItem);
      }

      IJTXJobQuerySet jobQuerySet = ipContainer.Queries;
      int lQueryCount = jobQuerySet.Count;
      for (int i = 0; i < lQueryCount; i++)
      {
        IJTXJobQuery jobQueryItem = jobQuerySet[i];
        AddJobQueryNodeToTree(rootNode, jobQueryItem);
      }
      rootNode.Expanded = true;

      return rootNode;
    }

    private UltraTreeNode AddJobQueryNodeToTree(UltraTreeNode parentNode, IJTXJobQuery ipQuery)
    {
      return AddObjectNodeToTree(parentNode, ipQuery, ipQuery.Name);
    }

    /// <summary>
    /// In this form query nodes are added only under a container node, so parentNode is expected to
    /// be set. A null object adds nothing and returns null.
    /// </summary>
    private UltraTreeNode AddObjectNodeToTree(UltraTreeNode parentNode, object obj, String strNodeText)
    {
      if (obj != null)
      {
        UltraTreeNode newNode = new UltraTreeNode();
        newNode.Text = strNodeText;
        newNode.Tag = obj;
        newNode.LeftImages.Add(m_iconQuery);

        parentNode.Nodes.Add(newNode);
        return newNode;
      }
      return null;
    }

    private UltraTreeNode AddContainerQueryNodeToTree(UltraTreeNode parentNode, IJTXJobQueryContainer ipContainer)
    {
      if (ipContainer != null)
      {
        UltraTreeNode newNode = new UltraTreeNode();
        newNode.Text = ipContainer.Name;
        newNode.Tag = ipContainer;
        newNode.LeftImages.Add(m_iconOpenFolder);
        // The children of each container are sorted ascending and case-insensitively, so
        // subcontainers and queries mix in one name order.
        newNode.Nodes.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
        // The comparer is handed the nodes, so it compares their texts.
        newNode.Nodes.Override.SortComparer = Comparer<UltraTreeNode>.Create((a, b) => StringComparer.CurrentCultureIgnoreCase.Compare(a.Text, b.Text));

        // A null parent makes the node a root, which is how the public and user containers are
        // placed.
        if (parentNode != null)
          parentNode.Nodes.Add(newNode);
        else
          m_tree.Nodes.Add(newNode);

        return newNode;
      }
      return null;
    }

    private void m_tree_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
    {
      IJTXJobQuery selectedQuery = null;
      UltraTreeNode selectedNode = e.NewSelections.Count > 0 ? e.NewSelections[0] : null;
      if (selectedNode != null)
        if ((selectedQuery = selectedNode.Tag as IJTXJobQuery) != null)
        {
          // Without a subscriber, the handler returns before touching the OK button, so the button
          // keeps whatever state it had.
          if (OnQueryChanged == null)
            return;
          m_ipLastQueryExecuted = selectedQuery;
          okButton.Enabled = true;
          return;
        }
      //nothing we are interested in selected, so disable the OK button
      okButton.Enabled = false;
    }

    private void Tree_OnAfterExpand(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
    {
      //only containers can be expanded so don't bother checking what we are working with
      if (!(e.TreeNode.Tag is IJTXJobQuery))
      {
        // Expanding swaps in the open-folder icon and collapsing swaps in the closed one. The Tag
        // test keeps query nodes on the query icon.
        e.TreeNode.LeftImages.Clear();
        e.TreeNode.LeftImages.Add(m_iconOpenFolder);
      }
    }

    private void Tree_OnAfterCollapse(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
    {
      //only containers can be expanded so don't bother checking what we are working with
      if (!(e.TreeNode.Tag is IJTXJobQuery))
      {
        e.TreeNode.LeftImages.Clear();
        e.TreeNode.LeftImages.Add(m_iconClosedFolder);
      }
    }

    /// <summary>
    /// Hide keeps the form and its tree alive for reuse. The event carries the query remembered in
    /// the selection handler.
    /// </summary>
    private void okButton_Click(object sender, EventArgs e)
    {
      this.OnQueryChanged(this, new QueryChangedArgs(m_ipLastQueryExecuted));
      this.Hide();
    }

    #region disposing
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
         components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    /// <summary>
    /// TopMost keeps the list above other windows. With HideSelection off, the chosen node stays
    /// highlighted when the tree loses focus.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(queryList));
            Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
            this.m_tree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.okButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_tree)).BeginInit();
            this.SuspendLayout();
            // 
            // m_tree
            // 
            resources.ApplyResources(this.m_tree, "m_tree");
            this.m_tree.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
            this.m_tree.HideSelection = false;
            this.m_tree.Name = "m_tree";
            this.m_tree.NodeConnectorStyle = Infragistics.Win.UltraWinTree.NodeConnectorStyle.None;
            this.m_tree.ShowLines = false;
            this.m_tree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.m_tree_AfterSelect);
            this.m_tree.AfterCollapse += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.Tree_OnAfterCollapse);
            this.m_tree.AfterExpand += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.Tree_OnAfterExpand);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // queryList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.m_tree);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "queryList";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.m_tree)).EndInit();
            this.ResumeLayout(false);

    }
  }
}
