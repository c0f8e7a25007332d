/*
 * Shows a job's activity records as a three-level tree: a relative-date group label, then the
 * activity type with its user, then the message with its local timestamp. SetJob rebuilds the tree
 * through LoadJobHistory, which sorts the records by date and asks GetDay for each group label.
 * GetDay uses FindStartofWeek to compare weeks inside the current month. The Add Comment button
 * opens a modal form, and that form's comment event rebuilds the tree again. SetDatabase has to be
 * called before SetJob, because LoadJobHistory leaves the tree empty while the job or the database
 * is null.
 */
namespace ESRI.ArcGIS.JTXExt
{
    using ESRI.ArcGIS.JTX;
    using ESRI.ArcGIS.JTX.CommonUtilities;
    using ESRI.ArcGIS.JTXExt.Properties;
    using ESRI.ArcGIS.JTXUI;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    public class ctrlJobHistory : UserControl
    {
        private Button addcommentButton;
        private IContainer components;
        private ctrlJobHistory m_Control = null;
        private IJTXDatabase m_database = null;
        private IJTXJob m_Job = null;
        private TreeView jobHistoryTree;
        private Label jobHistoryTitle;

        public ctrlJobHistory()
        {
            this.InitializeComponent();
            m_Control = this;
        }

        private void addcommentButton_Click(object sender, EventArgs e)
        {
            // The form gets the current job, and its OnCommentAdded event reloads the whole tree.
            // ShowDialog blocks until the form closes, and the form is disposed afterwards.
            AddCommentForm form = new AddCommentForm(this.m_Job);
            form.OnCommentAdded += new OnCommentAddedEventHandler(this.commentForm_OnCommentAdded);
            form.ShowDialog();
            form.Dispose();
        }

        private void commentForm_OnCommentAdded(object sender, CommentAddedArgs e)
        {
            this.LoadJobHistory();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns the day of the month on which recordDate's Monday-based week starts, by
        /// subtracting the weekday's distance from Monday. Early in a month the result can be zero
        /// or negative: a Wednesday on the 2nd gives 0, and a Sunday on the 3rd gives -3. The
        /// weekday is found by comparing DayOfWeek.ToString(), the enum name, against resource
        /// strings. If none of the seven matches, the method returns 0.
        /// </summary>
        private int FindStartofWeek(DateTime recordDate)
        {
            int startOfWeek = 0;
            if (recordDate.DayOfWeek.ToString().Equals(Resources.JobHistoryGroupMonday))
            {
                return recordDate.Day;
            }
            if (recordDate.DayOfWeek.ToString().Equals(Resources.JobHistoryGroupTuesday))
            {
                return (recordDate.Day - 1);
            }
            if (recordDate.DayOfWeek.ToString().Equals(Resources.JobHistoryGroupWednesday))
            {
                return (recordDate.Day - 2);
            }
            if (recordDate.DayOfWeek.ToString().Equals(Resources.JobHistoryGroupThursday))
            {
                return (recordDate.Day - 3);
            }
            if (recordDate.DayOfWeek.ToString().Equals(Resources.JobHistoryGroupFriday))
            {
                return (recordDate.Day - 4);
            }
            if (recordDate.DayOfWeek.ToString().Equals(Resources.JobHistoryGroupSaturday))
            {
                return (recordDate.Day - 5);
            }
            if (recordDate.DayOfWeek.ToString().Equals(Resources.JobHistoryGroupSunday))
            {
                startOfWeek = recordDate.Day - 6;
            }
            return startOfWeek;
        }

        /// <summary>
        /// Today is tested first, then year, then month, then week distance, so the first matching
        /// test decides the label. Weekday labels come from DayOfWeek.ToString(), so each day of
        /// the current week forms its own group.
        /// </summary>
        private string GetDay(IJTXActivityRecord record)
        {
            string groupLabel = null;
            // Only this test converts the record date to local time. The year and month tests
            // below use record.Date as it is.
            if (record.Date.ToLocalTime().Date.Equals(DateTime.Today.Date.ToLocalTime()))
            {
                groupLabel = Resources.JobHistoryGroupToday;
            }
            else if (record.Date.Year != DateTime.Today.Year)
            {
                groupLabel = Resources.JobHistoryGroupOlder;
            }
            else if (record.Date.Month != DateTime.Today.Month)
            {
                if ((DateTime.Today.Month - record.Date.Month) == 1)
                {
                    groupLabel = Resources.JobHistoryGroupLastMonth;
                }
                else
                {
                    // A record month later than the current month would mean an earlier year,
                    // which the year test above already groups as Older.
                    if (((DateTime.Today.Month - record.Date.Month) > 1) || (record.Date.Month > DateTime.Today.Month))
                    {
                        groupLabel = Resources.JobHistoryGroupOlder;
                    }
                    else
                    {
                        groupLabel = record.Date.DayOfWeek.ToString();
                    }
                }
            }
            else
            {
                // When both weekdays match, the two week starts differ by a multiple of 7, so the
                // gap counts whole weeks. For example, if today is Wednesday the 17th, its week
                // starts on the 15th. A record on Thursday the 4th has a week start of 1. The gap
                // is 15 - 1 = 14, which gives 2 Weeks Ago.
                int weekOfToday = this.FindStartofWeek(DateTime.Today);
                int weekOfRecord = this.FindStartofWeek(record.Date);
                // A gap under 7 gets the weekday name. This includes a negative gap, which comes
                // from a record dated in a later week of this month.
                if ((weekOfToday - weekOfRecord) < 7)
                {
                    groupLabel = record.Date.DayOfWeek.ToString();
                }
                else if ((weekOfToday - weekOfRecord) >= 21)
                {
                    groupLabel = Resources.JobHistoryGroup3WeeksAgo;
                }
                else if ((weekOfToday - weekOfRecord) >= 14)
                {
                    groupLabel = Resources.JobHistoryGroup2WeeksAgo;
                }
                else if ((weekOfToday - weekOfRecord) >= 7)
                {
                    groupLabel = Resources.JobHistoryGroupLastWeek;
                }
            }
            return groupLabel;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ctrlJobHistory));
            this.jobHistoryTree = new TreeView();
            this.addcommentButton = new Button();
            this.jobHistoryTitle = new Label();
            base.SuspendLayout();
            resources.ApplyResources(this.jobHistoryTree, "jobHistoryTree");
            this.jobHistoryTree.BackColor = SystemColors.Window;
            this.jobHistoryTree.BorderStyle = BorderStyle.FixedSingle;
            this.jobHistoryTree.FullRowSelect = true;
            this.jobHistoryTree.LineColor = Color.White;
            this.jobHistoryTree.Name = "jobHistoryTree";
            this.jobHistoryTree.ShowLines = false;
            this.jobHistoryTree.ShowNodeToolTips = true;
            this.jobHistoryTree.ShowPlusMinus = false;
            this.jobHistoryTree.ShowRootLines = false;
            resources.ApplyResources(this.addcommentButton, "addcommentButton");
            this.addcommentButton.Name = "addcommentButton";
            this.addcommentButton.UseVisualStyleBackColor = true;
            this.addcommentButton.Click += new EventHandler(this.addcommentButton_Click);
            resources.ApplyResources(this.jobHistoryTitle, "jobHistoryTitle");
            this.jobHistoryTitle.Name = "jobHistoryTitle";
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.FixedSingle;
            base.Controls.Add(this.jobHistoryTitle);
            base.Controls.Add(this.addcommentButton);
            base.Controls.Add(this.jobHistoryTree);
            base.Name = "ctrlJobHistory";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Rebuilds the tree from scratch on every call. Any exception is shown in a message box
        /// with the JobHistoryError caption, and nodes added before the exception stay in the tree.
        /// </summary>
        private void LoadJobHistory()
        {
            // The tree is reached through m_Control, which is this instance.
            m_Control.jobHistoryTree.Nodes.Clear();
            if ((this.m_Job != null) && (this.m_database != null))
            {
                try
                {
                    SortedList<string, string> userList = ConfigurationCache.GetUserList();
                    DateTimeFormatInfo currentInfo = DateTimeFormatInfo.CurrentInfo;
                    string dateTimePattern = currentInfo.ShortDatePattern + " " + currentInfo.LongTimePattern;
                    IJTXJobHolds jobHolds = this.m_Job as IJTXJobHolds;
                    // With no holds the privilege check is skipped. With at least one hold,
                    // commenting needs PRIV_CAN_ADD_COMMENTS_FOR_HELD_JOBS.
                    bool canComment = true;
                    if (jobHolds.Holds.Count > 0)
                    {
                        canComment = ConfigurationCache.GetPrivileges().Contains(Constants.PRIV_CAN_ADD_COMMENTS_FOR_HELD_JOBS);
                    }
                    // Enabled only when all four hold: the job is not closed, UnavailableBy is
                    // null or empty, the user is a valid editor of the job, and canComment is
                    // true. It is set before the records are read, so it is updated even for a job
                    // with no activity.
                    this.addcommentButton.Enabled = ((this.m_Job.Stage != jtxJobStage.jtxJobStageClosed) && string.IsNullOrEmpty(((IJTXJob5)this.m_Job).UnavailableBy) && ConfigurationCache.IsValidEditorOfJob(this.m_Job)) && canComment;
                    IJTXActivityRecordSet activities = this.m_Job.Activities;
                    int count = activities.Count;
                    List<IJTXActivityRecord> list = new List<IJTXActivityRecord>();
                    for (int j = 0; j < count; j++)
                    {
                        list.Add(activities[j]);
                    }
                    // Bubble sort, ascending by Date, using count - 1 passes over adjacent pairs.
                    // Records with equal dates are never swapped, so they keep their record-set
                    // order. Because the list is sorted, groups are created in order of their
                    // oldest record, and the entries inside each group run oldest first.
                    for (int i = 0; i < (count - 1); i++)
                    {
                        for (int n = 0; n < (count - 1); n++)
                        {
                            if (list[n].Date > list[n + 1].Date)
                            {
                                IJTXActivityRecord record = list[n];
                                list[n] = list[n + 1];
                                list[n + 1] = record;
                            }
                        }
                    }
                    count = list.Count;
                    for (int k = 0; k < count; k++)
                    {
                        IJTXActivityRecord activity = list[k];
                        IJTXActivityType type;
                        // When ActivityTypeID has no entry, type stays null and the record is left
                        // out of the tree.
                        ConfigurationCache.GetActivityTypeIDs().TryGetValue(activity.ActivityTypeID, out type);
                        string day = this.GetDay(activity);
                        if (type != null)
                        {
                            string userName = userList.ContainsKey(activity.User) ? userList[activity.User] : activity.User;
                            m_Control.jobHistoryTree.BeginUpdate();
                            // In an empty tree the group goes in at index 0. Otherwise NodeExists
                            // finds the group by its label text. A new group is appended at the
                            // end. For an existing group, the type node is appended and the
                            // message goes under that last child.
                            if (m_Control.jobHistoryTree.Nodes.Count == 0)
                            {
                                m_Control.jobHistoryTree.Nodes.Add(day);
                                m_Control.jobHistoryTree.Nodes[0].BackColor = Color.LightGray;
                                m_Control.jobHistoryTree.Nodes[0].Nodes.Add(type.Name + "(" + userName + ")");
                                m_Control.jobHistoryTree.Nodes[0].Nodes[0].Nodes.Add("Message: " + activity.Message + " [" + activity.Date.ToLocalTime() + "]");
                            }
                            else
                            {
                                int groupIndex = this.NodeExists(m_Control.jobHistoryTree.Nodes, day);
                                if (groupIndex == -1)
                                {
                                    m_Control.jobHistoryTree.Nodes.Add(day);
                                    int nodeCount = m_Control.jobHistoryTree.Nodes.Count;
                                    m_Control.jobHistoryTree.Nodes[nodeCount - 1].BackColor = Color.LightGray;
                                    m_Control.jobHistoryTree.Nodes[nodeCount - 1].Nodes.Add(type.Name + "(" + userName + ")");
                                    m_Control.jobHistoryTree.Nodes[nodeCount - 1].Nodes[0].Nodes.Add("Message: " + activity.Message + " [" + activity.Date.ToLocalTime() + "]");
                                }
                                else
                                {
                                    m_Control.jobHistoryTree.Nodes[groupIndex].Nodes.Add(type.Name + "(" + userName + ")");
                                    int typeCount = m_Control.jobHistoryTree.Nodes[groupIndex].Nodes.Count;
                                    m_Control.jobHistoryTree.Nodes[groupIndex].Nodes[typeCount - 1].Nodes.Add("Message: " + activity.Message + " [" + activity.Date.ToLocalTime() + "]");
                                }
                            }
                            m_Control.jobHistoryTree.EndUpdate();
                        }
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(this, exception.Message, Resources.JobHistoryError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Linear search that returns the index of the first node whose Text equals findText
        /// exactly (an ordinal, case-sensitive comparison). Returns -1 when no node matches or the
        /// collection is empty.
        /// </summary>
        private int NodeExists(TreeNodeCollection treeNodeCollection, string findText)
        {
            int count = treeNodeCollection.Count;
            int index = 0;
            while (true)
            {
                if (index >= count)
                {
                    return -1;
                }
                TreeNode node = treeNodeCollection[index];
                if (node.Text.Equals(findText))
                {
                    break;
                }
                index++;
            }
            return index;
        }

        public void SetDatabase(IJTXDatabase pDB)
        {
            this.m_database = pDB;
        }

        /// <summary>
        /// Reloads the tree at once; a null job leaves it cleared.
        /// </summary>
        public void SetJob(IJTXJob pJob)
        {
            this.m_Job = pJob;
            this.LoadJobHistory();
        }
    }
}
