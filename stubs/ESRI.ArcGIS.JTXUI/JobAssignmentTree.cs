// Stand-in for the job UI library's assignment tree: a TreeView with an "Unassigned" leaf, a Users
// branch (users by full name) and a Groups branch; the selected leaf gives the assignment (a user by
// user name).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;

namespace ESRI.ArcGIS.JTXUI
{
  public class JobAssignmentTree : TreeView
  {
    internal const string UnassignedText = "Unassigned";
    readonly TreeNode m_unassigned;
    readonly TreeNode m_users;
    readonly TreeNode m_groups;
    jtxAssignmentType m_type = jtxAssignmentType.jtxAssignmentTypeUnassigned;
    string m_assignedTo = "";

    public JobAssignmentTree()
    {
      m_unassigned = Nodes.Add(UnassignedText);
      m_users = Nodes.Add("Users");
      m_groups = Nodes.Add("Groups");
    }

    /// <summary>Users by full name and groups by name.</summary>
    public void LoadItems(List<string> users, List<string> groups)
    {
      m_users.Nodes.Clear();
      m_groups.Nodes.Clear();
      foreach (string fullName in users)
        m_users.Nodes.Add(fullName).Tag = ConfigurationCache.IsInitialized ? ConfigurationCache.GetUsernameFromFullName(fullName) : fullName;
      foreach (string group in groups)
        m_groups.Nodes.Add(group).Tag = group;
      ExpandAll();
    }

    /// <summary>Selects the leaf of the assignment; one not in the tree is kept as the value until a leaf is chosen.</summary>
    public void SetAssignment(jtxAssignmentType assignmentType, string assignedTo)
    {
      m_type = assignmentType;
      m_assignedTo = assignedTo;
      TreeNode found = null;
      if (assignmentType == jtxAssignmentType.jtxAssignmentTypeUnassigned)
        found = m_unassigned;
      else
        foreach (TreeNode node in (assignmentType == jtxAssignmentType.jtxAssignmentTypeUser ? m_users : m_groups).Nodes)
          if (string.Equals((string)node.Tag, assignedTo, StringComparison.OrdinalIgnoreCase))
            found = node;
      SelectedNode = found;
    }

    TreeNode SelectedLeaf
    {
      get { return SelectedNode != null && SelectedNode.Nodes.Count == 0 && SelectedNode != m_users && SelectedNode != m_groups ? SelectedNode : null; }
    }

    public string AssignedTo
    {
      get
      {
        TreeNode leaf = SelectedLeaf;
        if (leaf == null)
          return m_assignedTo;
        return leaf == m_unassigned ? "" : (string)leaf.Tag;
      }
    }

    public jtxAssignmentType AssignmentType
    {
      get
      {
        TreeNode leaf = SelectedLeaf;
        if (leaf == null)
          return m_type;
        if (leaf == m_unassigned)
          return jtxAssignmentType.jtxAssignmentTypeUnassigned;
        return leaf.Parent == m_users ? jtxAssignmentType.jtxAssignmentTypeUser : jtxAssignmentType.jtxAssignmentTypeGroup;
      }
    }
  }
}
