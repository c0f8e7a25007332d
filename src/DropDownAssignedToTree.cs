using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

using ESRI.ArcGIS.JTX.CommonUtilities;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTXUI.Forms;

namespace ESRI.ArcGIS.JTXExt
{
    /// <summary>
    /// Property-grid drop-down that picks a user or group assignee from a tree. Only leaf nodes can
    /// be chosen.
    /// </summary>
    public class DropDownAssignedToTree : UITypeEditor
    {
        JobAssignmentTree assignmentTree;
        IWindowsFormsEditorService editorService;

        bool m_bIsMouseDownInNodeArea = false;

        /// <summary>
        /// The user and group lists are built once, when the editor is constructed. Later privilege
        /// or membership changes are not reflected.
        /// </summary>
        public DropDownAssignedToTree()
        {
            assignmentTree = new JobAssignmentTree();
            assignmentTree.Height = 250;
            assignmentTree.HideSelection = false;
            assignmentTree.LoadItems(BuildUserList(), BuildGroupList());
            assignmentTree.KeyDown += new KeyEventHandler(assignmentTree_KeyDown);
            assignmentTree.MouseDown += new MouseEventHandler(assignmentTree_MouseDown);
            assignmentTree.MouseUp += new MouseEventHandler(assignmentTree_MouseUp);
            assignmentTree.BeforeSelect += new TreeViewCancelEventHandler(assignmentTree_BeforeSelect);
        }

        private List<string> BuildGroupList()
        {
            // With the assign-any-job privilege every group is listed; otherwise only the current
            // user's own groups are.
            bool bHasAssignAnyJobPrivilege = ConfigurationCache.HasPrivilege(Constants.PRIV_ASSIGN_ANY_JOB);
            List<string> groupList = new List<string>();

            if (bHasAssignAnyJobPrivilege)
            {
                foreach (string groupName in ConfigurationCache.GetUserGroupList())
                    groupList.Add(groupName);
            }
            else
            {
                foreach (string groupName in ConfigurationCache.GetMyGroups())
                    groupList.Add(groupName);
            }
            return groupList;
        }

        private List<string> BuildUserList()
        {
            // Privileges are checked broadest first: any job, then group, then individual. With
            // none of them the list is empty.
            bool bHasAssignJobPrivilege = ConfigurationCache.HasPrivilege(Constants.PRIV_INDIVIDUAL_JOB_ASSIGN);
            bool bHasGroupAssignPrivilege = ConfigurationCache.HasPrivilege(Constants.PRIV_GROUP_JOB_ASSIGN);
            bool bHasAssignAnyJobPrivilege = ConfigurationCache.HasPrivilege(Constants.PRIV_ASSIGN_ANY_JOB);

            List<string> userList = new List<string>();
            IEnumerator<KeyValuePair<string, string>> e = null;
            if (bHasAssignAnyJobPrivilege)
            {
                e = ConfigurationCache.GetUserList().GetEnumerator();
                while (e.MoveNext())
                {
                    // Display values are stored rather than keys.
                    userList.Add(e.Current.Value);
                }
            }
            else if (bHasGroupAssignPrivilege)
            {
                e = ConfigurationCache.GetUsersInMyGroups().GetEnumerator();
                while (e.MoveNext())
                {
                    userList.Add(e.Current.Value);
                }
            }
            else if (bHasAssignJobPrivilege)
            {
                userList.Add(ConfigurationCache.GetCurrentJTXUser().FullName);
            }

            return userList;
        }

        private void assignmentTree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Prevent the user from selecting a tree node that has children.
            if (e.Node.Nodes.Count > 0)
            {
                // If the user is using the keyboard handle things specially here by moving the selection to the next node if it exists
                // Since TreeNodes with children do get the focus at that time the selection indication disappears from the current node.
                if (e.Action == TreeViewAction.ByKeyboard)
                {
                    // SelectedNode is assumed non-null here when the keyboard moves onto a parent
                    // node.
                    TreeNode tempNode = assignmentTree.SelectedNode;
                    TreeNode newNode = e.Node.FirstNode;
                    // When the first child is already selected, the user was moving upward past
                    // the parent, so the selection goes to the node above the parent instead, or
                    // stays put when the parent is the top node.
                    if (tempNode.Name.Equals(newNode.Name, StringComparison.OrdinalIgnoreCase))
                        newNode = e.Node.PrevVisibleNode ?? tempNode;
                    newNode.EnsureVisible();
                    assignmentTree.SelectedNode = newNode; // We are going to cancel this event so set the selected node manually.
                }
                // Cancelling keeps parent nodes from ever being selected, whether by mouse or by
                // keyboard.
                e.Cancel = true;
            }
        }

        private void assignmentTree_KeyDown(object sender, KeyEventArgs e)
        {
            // Return closes the drop-down only while a leaf is selected, so pressing Enter on a
            // group header does nothing.
            if (e.KeyData == Keys.Return)
            {
                JobAssignmentTree tree = sender as JobAssignmentTree;
                if (tree != null 
                    && editorService != null 
                    && tree.SelectedNode != null
                    && tree.SelectedNode.Nodes.Count == 0)
                {
                    editorService.CloseDropDown();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Explicitly save whether the user clicked on the text of a tree node.
        /// Just setting TreeView.SelectedNode = node in the MouseDown event handler
        /// causes the event handler in MouseUp event to run.  See azu-3335 for more on this.
        /// </summary>
        private void assignmentTree_MouseDown(object sender, MouseEventArgs e)
        {
            // The flag is reset on every press, so MouseUp closes the drop-down only for a
            // left-click that began on a leaf.
            m_bIsMouseDownInNodeArea = false;
            if (e.Button == MouseButtons.Left)
            {
                JobAssignmentTree tree = sender as JobAssignmentTree;
                if(tree != null)
                {
                    TreeNode node = tree.GetNodeAt(e.X, e.Y);
                    if (node != null
                        && node.Nodes.Count == 0)
                    {
                        m_bIsMouseDownInNodeArea = true;
                        tree.SelectedNode = node;
                    }
                }
            }
        }

        /// <summary>
        /// Close the auto-complete dropdown if the user clicked on the text of a node.
        /// </summary>
        private void assignmentTree_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_bIsMouseDownInNodeArea)
            {
                JobAssignmentTree tree = sender as JobAssignmentTree;
                if (tree != null
                    && editorService != null
                    && tree.SelectedNode != null
                    && tree.AssignedTo != null)
                {
                    editorService.CloseDropDown();
                }
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Values other than AssignmentDisplay fall through to the base editor.
            if (context != null && provider != null && value is AssignmentDisplay)
            {
                if (editorService == null)
                    editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                AssignmentDisplay displayValue = value as AssignmentDisplay;

                if (editorService != null)
                {
                    // Set the value of the UITypeEditor
                    assignmentTree.SetAssignment(displayValue.AssignmentType, displayValue.AssignedTo);

                    // Drop it
                    editorService.DropDownControl(assignmentTree);

                    // Clear the value
                    editorService = null;
                    // DropDownControl blocks until the drop-down closes, so this reads the user's
                    // final choice.
                    return new AssignmentDisplay(assignmentTree.AssignmentType, assignmentTree.AssignedTo);
                }
            }

            return base.EditValue(context, provider, value);
        }
    }
}
