/*
 * Drives the job information dock window of the map host, checking what it shows, what it lets the
 * user change and what it writes to the job database. MapSession builds a fresh fixture and lets a
 * test change the databases through setup. It then refills the configuration cache and starts the
 * host, so each test sees a new run of the program. Helpers reach private controls by field name,
 * click them under Modal so dialogs are closed and their texts returned, and set grid properties
 * the way the grid would before raising its value-changed event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.CommonUtilities;
using ESRI.ArcGIS.JTXExt;
using ESRI.ArcGIS.JTXExt.DockableWindows;
using ESRI.ArcGIS.JTXUI;
using Hosts;
using Xunit;
using R = ESRI.ArcGIS.JTXExt.Properties.Resources;

namespace Tests
{
  /// <summary>
  /// The map host over the fixture's job database, with the extension and the plug-in's two job
  /// windows; setup adds data before the host starts.
  /// </summary>
  class MapSession : IDisposable
  {
    /// <summary>
    /// Made by the field initializer, so the fixture's databases exist before the constructor body
    /// hands the session to setup.
    /// </summary>
    public readonly Fixture F = new Fixture();
    public readonly MapApplication Host;
    public readonly JTXExtension Ext;
    public readonly JobPropsDockWin Info;
    public readonly WorkflowWindow Workflow;
    public IJTXDatabase Db { get { return (IJTXDatabase)F.Database; } }

    public MapSession(Action<MapSession> setup = null)
    {
      // setup runs before Host, Ext, Info and Workflow are assigned, so it can use only F, Db,
      // Job, JobStore and Revoke.
      if (setup != null)
        setup(this);
      // The program starts after setup: its configuration cache holds setup's users, privileges and activity types.
      ConfigurationCache.InitializeCache(Db);
      Host = new MapApplication(Path.Combine(F.Folder, "Normal.mxt"));
      // Single fails the construction if the host loaded no extension of this type or more than
      // one; the same holds for the two windows below, found among the dockable windows'
      // definitions.
      Ext = Host.Extensions.OfType<JTXExtension>().Single();
      Info = Host.DockableWindows.Select(w => w.Definition).OfType<JobPropsDockWin>().Single();
      Workflow = Host.DockableWindows.Select(w => w.Definition).OfType<WorkflowWindow>().Single();
    }

    public GdbStore JobStore { get { return GdbStore.Open(Path.Combine(F.Folder, "jobs.jtx.xml")); } }

    /// <summary>
    /// Tests use this to check what was stored, as opposed to what the grid holds.
    /// </summary>
    public IJTXJob Job(int id)
    {
      return Db.JobManager.GetJob(id);
    }

    public List<string> Open(int jobID)
    {
      // The list holds "caption: text" of each dialog that opened while the extension switched
      // jobs; an empty list means the switch asked nothing.
      return Modal.Run(() => Ext.JobID = jobID);
    }

    /// <summary>Takes privileges away from the user's group.</summary>
    public void Revoke(params string[] privileges)
    {
      // Rows are removed for every group holding the privilege, not only the user's; the fixture
      // has just Editors.
      DataTable t = JobStore.GetTable(GdbStore.DefaultVersion, "JTX_GROUP_PRIVILEGES");
      // ToList takes a snapshot first, since removing rows from the collection being enumerated
      // would throw.
      foreach (DataRow r in t.Rows.Cast<DataRow>().Where(r => privileges.Contains((string)r["PRIVILEGE"])).ToList())
        t.Rows.Remove(r);
      JobStore.Save();
    }

    public static T Get<T>(object owner, string field)
    {
      // Walks up the base types because reflection does not return a base class's private fields
      // when asked on a derived type; the match nearest the runtime type wins.
      for (Type t = owner.GetType(); t != null; t = t.BaseType)
      {
        FieldInfo f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
        if (f != null)
          return (T)f.GetValue(owner);
      }
      throw new MissingFieldException(owner.GetType().Name, field);
    }

    /// <summary>Clicks a button or toolbar button of a control (it must be enabled).</summary>
    public static List<string> Click(object owner, string field, Action<Form> answer = null)
    {
      // The field may hold a ToolStripItem, such as the window's toolbar buttons, or a Control;
      // anything else fails the cast below.
      object b = Get<object>(owner, field);
      var item = b as ToolStripItem;
      // A disabled control is refused, so a test cannot reach an action the user could not.
      Assert.True(item != null ? item.Enabled : ((Control)b).Enabled, field + " is disabled");
      return Modal.Run(() =>
      {
        // Other controls are clicked through the protected Control.OnClick, invoked by reflection,
        // which dispatches to the control's own override as a user click would.
        if (item != null)
          item.PerformClick();
        else
          typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b, new object[] { EventArgs.Empty });
      }, answer);
    }

    public void Dispose()
    {
      // The host is shut down first; the fixture then closes the stores and deletes the temp
      // folder that holds the host's document and databases.
      Host.Shutdown();
      F.Dispose();
    }
  }

  /// <summary>
  /// Each test opens its own MapSession and drives the job information window through the private
  /// fields of its controls.
  /// </summary>
  public class JobInformationTests
  {
    /// <summary>
    /// The chain runs from the dock window's jobInfoCtrl, to a tab picked by field name, to the
    /// properties tab's pgProps grid.
    /// </summary>
    static ctrlJobInformation InfoCtrl(MapSession s) { return MapSession.Get<ctrlJobInformation>(s.Info, "jobInfoCtrl"); }

    internal static T Tab<T>(MapSession s, string name) { return MapSession.Get<T>(InfoCtrl(s), name); }

    static PropertyGrid Grid(MapSession s) { return MapSession.Get<PropertyGrid>(Tab<ctrlJobProperties>(s, "ctrlProp"), "pgProps"); }

    static PropertyDescriptor Prop(MapSession s, string label)
    {
      // The collection's string indexer matches descriptors by Name; the assertion turns a null
      // miss into a failure that names the label.
      PropertyDescriptor pd = TypeDescriptor.GetProperties(Grid(s).SelectedObject)[label];
      Assert.True(pd != null, label + " is not in the grid");
      return pd;
    }

    internal static object Value(MapSession s, string label)
    {
      return Prop(s, label).GetValue(Grid(s).SelectedObject);
    }

    /// <summary>Sets a property as the grid does (a value is typed or picked from a list as text, chosen from a modal
    /// editor's pick list, or handed back by a drop-down editor) and raises its PropertyValueChanged.</summary>
    static List<string> Edit(MapSession s, string label, object value)
    {
      // Three cases follow, chosen by the property's UITypeEditor: a modal editor, no editor, or a
      // drop-down editor whose value is used as given.
      PropertyGrid grid = Grid(s);
      PropertyDescriptor pd = Prop(s, label);
      Assert.False(pd.IsReadOnly, label + " is read-only");
      object old = pd.GetValue(grid.SelectedObject);
      var editor = pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
      if (editor != null && editor.GetEditStyle() == UITypeEditorEditStyle.Modal)
      {
        // The modal editor's dialog is answered by selecting the one ListBox entry whose text
        // equals the value's text, then OK; EditValue's result replaces value.
        string text = value.ToString();
        Modal.Run(() => value = editor.EditValue(null, null, old), form =>
        {
          ListBox list = form.Controls.OfType<ListBox>().Single();
          list.SelectedItem = list.Items.Cast<object>().Single(i => i.ToString() == text);
          form.DialogResult = DialogResult.OK;
        });
      }
      else if (editor == null)
      {
        // The text typed or picked goes through the property's converter unless it is of the property's type.
        string text = value as string ?? pd.Converter.ConvertToString(value);
        // When the converter offers a fixed list, the text must be one of its entries, as if
        // picked from the grid's drop-down.
        if (pd.Converter.GetStandardValuesSupported())
          Assert.Contains(text, pd.Converter.GetStandardValues().Cast<object>().Select(v => v.ToString()));
        // A string or object property takes the text as it is, e.g. "Repair" for Kind; otherwise a
        // value such as a DateTime is formatted to text and then parsed back from that text.
        value = pd.PropertyType.IsInstanceOfType(text) ? text : pd.Converter.ConvertFromString(text);
      }
      // The value is set before the event is raised, so handlers already see it on the object, and
      // old is passed as the previous value.
      pd.SetValue(grid.SelectedObject, value);
      // The grid's own item is not used: mono's grid leaves out a category named like one of its properties.
      return Modal.Run(() => typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(new Item(pd, value), old) }));
    }

    /// <summary>The grid's item of a property, as its value-changed event hands it on.</summary>
    class Item : GridItem
    {
      /// <summary>
      /// A minimal property item: no parent and no children, the descriptor's display name as its
      /// label, and a Select that does nothing.
      /// </summary>
      readonly PropertyDescriptor m_pd;
      readonly object m_value;
      public Item(PropertyDescriptor pd, object value) { m_pd = pd; m_value = value; }
      public override GridItemCollection GridItems { get { return null; } }
      public override GridItemType GridItemType { get { return GridItemType.Property; } }
      public override string Label { get { return m_pd.DisplayName; } }
      public override GridItem Parent { get { return null; } }
      public override PropertyDescriptor PropertyDescriptor { get { return m_pd; } }
      public override object Value { get { return m_value; } }
      public override bool Select() { return false; }
    }

    [Fact]
    public void JobInformationWindowShowsEditsAndSavesTheJob()
    {
      using (var s = new MapSession())
      {
        // The window stays disabled until a job is loaded, and opening the job must raise no
        // dialog.
        Assert.False(s.Info.Enabled);
        Assert.Empty(s.Open(s.F.JobID));
        Assert.True(s.Info.Enabled);
        Assert.Equal("Job one", Value(s, R.JobName));
        Assert.Equal("Edit", Value(s, R.JobType));
        // A rename shows no dialog and is stored only when saveButton is clicked, as the job read
        // back from the database shows.
        Assert.Empty(Edit(s, R.JobName, "Job renamed"));
        Assert.Empty(MapSession.Click(s.Info, "saveButton"));
        Assert.Equal("Job renamed", s.Job(s.F.JobID).Name);

        MapSession.Click(s.Info, "jobNotesButton");
        var notes = Tab<ctrlNotes>(s, "ctrlNotes");
        Assert.True(notes.Visible);
        MapSession.Get<RichTextBox>(notes, "textBox_notes").Text = "Check the hydrants";
        Assert.Empty(MapSession.Click(s.Info, "saveButton"));
        Assert.Equal("Check the hydrants", s.Job(s.F.JobID).Notes);
        Assert.False(notes.CanSave);

        // Another job loaded while the window is behind the workflow tab shows its own notes when the tab is back.
        IJTXJob two = s.F.Builder.AddJob(s.F.JobTypeID, "Job two");
        two.Notes = "Second";
        two.Store();
        var window = s.Host.DockableWindows.Single(w => w.UserData == s.Info);
        // The host is shown so the dock windows can be brought to the front; showing the workflow
        // window puts the job window behind it before job two is opened.
        s.Host.Show();
        window.Show(true);
        s.Host.DockableWindows.Single(w => w.UserData == s.Workflow).Show(true);
        s.Open(two.ID);
        window.Show(true);
        // Shown again, the notes box holds job two's notes and is not marked as changed.
        Assert.Equal("Second", MapSession.Get<RichTextBox>(notes, "textBox_notes").Text);
        Assert.False(notes.CanSave);
      }
    }

    [Fact]
    public void HistoryGroupsRecordsByDayLeavesOutUnknownTypesAndShowsANewComment()
    {
      using (var s = new MapSession())
      {
        // Two history records dated 70 days back: one of the Comment type, and one of type 99,
        // which the fixture never defines.
        DataTable activity = s.JobStore.GetTable(GdbStore.DefaultVersion, "JTX_ACTIVITY");
        int comment = s.Db.ConfigurationManager.GetActivityType("Comment").ID;
        activity.Rows.Add(1, s.F.JobID, comment, Environment.UserName, DateTime.UtcNow.AddDays(-70), "Old note", "");
        activity.Rows.Add(2, s.F.JobID, 99, Environment.UserName, DateTime.UtcNow.AddDays(-70), "Unknown type", "");
        s.JobStore.Save();
        s.Open(s.F.JobID);
        new ctrlJobHistory(); // another history view, as a second job window has
        // The history tab opens with no dialog and leaves nothing to save, so the save button is
        // disabled.
        Assert.Empty(MapSession.Click(s.Info, "jobHistoryButton"));
        Assert.False(MapSession.Get<ToolStripButton>(s.Info, "saveButton").Enabled);
        var history = Tab<ctrlJobHistory>(s, "ctrlHistory");
        TreeView tree = MapSession.Get<TreeView>(history, "jobHistoryTree");
        // Only the older-than-today group appears, because the unknown-type record adds no node;
        // nodes nest group, activity, then message.
        Assert.Equal(new[] { R.JobHistoryGroupOlder }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
        Assert.StartsWith("Message: Old note [", tree.Nodes[0].Nodes[0].Nodes[0].Text);

        // The comment dialog is filled with padded text and confirmed; Modal reads it as the one
        // form that opened.
        var texts = MapSession.Click(history, "addcommentButton", form =>
        {
          MapSession.Get<TextBox>(form, "txtComment").Text = "  Looks good ";
          MapSession.Get<Button>(form, "btnOK").PerformClick();
        });
        Assert.Single(texts);
        // The new comment adds a Today group after Older; its message applies the type's template,
        // with [USER] replaced by the user name, followed by the trimmed text.
        Assert.Equal(new[] { R.JobHistoryGroupOlder, R.JobHistoryGroupToday }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
        Assert.Equal("Comment(Test User)", tree.Nodes[1].Nodes[0].Text);
        Assert.StartsWith("Message: Comment by " + Environment.UserName + ": Looks good [", tree.Nodes[1].Nodes[0].Nodes[0].Text);
      }
    }

    [Fact]
    public void AttachmentsAreAddedOpenedAndRemoved()
    {
      using (var s = new MapSession())
      {
        // A file inside the fixture's folder, to be stored in the job database (rdoInDB) rather
        // than linked.
        string file = Path.Combine(s.F.Folder, "plan.txt");
        File.WriteAllText(file, "the plan");
        s.Open(s.F.JobID);
        MapSession.Click(s.Info, "jobAttachButton");
        var attachments = Tab<ctrlJobAttachments>(s, "ctrlAttachments");
        ListView list = MapSession.Get<ListView>(attachments, "lvAttachments");
        TextBox reference = MapSession.Get<TextBox>(attachments, "txtReference");
        MapSession.Get<RadioButton>(attachments, "rdoInDB").Checked = true;
        reference.Text = Path.Combine(s.F.Folder, "missing.txt");
        // A path that does not exist is refused with one message box that names the path on a
        // second line.
        Assert.Equal(new[] { R.ManageAttachments + ": " + R.AttachmentNotExist + Environment.NewLine + reference.Text },
          MapSession.Click(attachments, "btnAdd"));
        reference.Text = file;
        Assert.Empty(MapSession.Click(attachments, "btnAdd"));
        // Only the file name is kept as the reference, and the list marks the attachment as stored
        // in the database.
        Assert.Equal("plan.txt", list.Items[0].Text);
        Assert.Equal(R.InDB, list.Items[0].SubItems[1].Text);
        IJTXAttachment stored = ((IJTXJobAttachments)s.Job(s.F.JobID)).Attachments[0];
        Assert.Equal("plan.txt", stored.FileReference);

        // With the source deleted, opening must read the stored copy: it is written to
        // JobAttachment_<id> under the system temp folder and handed to the desktop opener.
        File.Delete(file);
        list.Items[0].Selected = true;
        string copy = Path.Combine(Path.GetTempPath(), "JobAttachment_" + stored.ID);
        Assert.Equal(new[] { Path.Combine(copy, "plan.txt") }, Opener.Run(s.F.Folder, () => MapSession.Click(attachments, "btnOpen")));
        Assert.Equal("the plan", File.ReadAllText(Path.Combine(copy, "plan.txt")));
        // That copy lies outside the fixture's folder, so the test removes it itself.
        Directory.Delete(copy, true);
        MapSession.Click(attachments, "btnRemove");
        Assert.Empty(list.Items);
        Assert.Equal(0, ((IJTXJobAttachments)s.Job(s.F.JobID)).Attachments.Count);
      }
    }

    [Fact]
    public void StepDescriptionShowsTheCurrentStepRunsItAndTheWorkflowWindowFollows()
    {
      using (var s = new MapSession())
      {
        // The step tab starts on the first step; runButton advances it to the next step, and
        // checkButton advances it again.
        s.Open(s.F.JobID);
        MapSession.Click(s.Info, "jobStepDescriptionButton");
        var step = Tab<ctrlStepDescription>(s, "ctrlStepDescription");
        ComboBox steps = MapSession.Get<ComboBox>(step, "comboBox_currentSteps");
        Assert.Equal("Define AOI", steps.Text);
        MapSession.Click(step, "runButton");
        Assert.Equal("Edit data", steps.Text);
        MapSession.Click(step, "checkButton");
        Assert.Equal("QC", steps.Text);
        // The job is now in the working stage, and the workflow window shows the same current step
        // as the combo box.
        Assert.Equal(jtxJobStage.jtxJobStageWorking, s.Job(s.F.JobID).Stage);
        Assert.Equal("QC", WorkflowWindowTests.Current(s));
      }
    }

    /// <summary>An extended-property table "JOB_EXTRA" of the job type: a required text, a date, a
    /// domain list, a table list over STREETS, a list of a missing domain, a locked and a hidden field.</summary>
    static void AddExtendedProperties(MapSession s)
    {
      // A coded-value domain KINDS (R = Repair, N = New) and a STREETS table whose NAME is shown
      // and whose CODE is stored, e.g. Main St is kept as 7.
      GdbStore store = s.JobStore;
      store.AddCodedValue("KINDS", esriFieldType.esriFieldTypeString, "R", "Repair");
      store.AddCodedValue("KINDS", esriFieldType.esriFieldTypeString, "N", "New");
      DataTable streets = store.CreateTable(GdbStore.DefaultVersion, "STREETS");
      streets.Columns.Add("OBJECTID", typeof(int));
      streets.Columns.Add("NAME", typeof(string));
      streets.Columns.Add("CODE", typeof(int));
      streets.Rows.Add(1, "Main St", 7);
      streets.Rows.Add(2, "High St", 9);
      store.Save();
      JTXDatabaseBuilder b = s.F.Builder;
      b.AddExtendedPropertyTable(s.F.JobTypeID, "JOB_EXTRA", "Extra");
      // The later assertions show what the flags do: CONTRACTOR's first makes it required and
      // prefixes an asterisk, SECRET's second keeps it out of the grid, and LOCKED's third makes
      // it read-only.
      b.AddExtendedProperty("JOB_EXTRA", "CONTRACTOR", typeof(string), "Contractor", jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeTextBox, 2, true, true, true);
      b.AddExtendedProperty("JOB_EXTRA", "INSPECTED", typeof(DateTime), "Inspected", jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeDate, 0, false, true, true);
      b.AddExtendedProperty("JOB_EXTRA", "KIND", typeof(string), "Kind", jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeDomainList, 1, false, true, true, "KINDS");
      b.AddExtendedProperty("JOB_EXTRA", "STREET", typeof(int), "Street", jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeTableList, 2, false, true, true, "", "STREETS", "NAME", "CODE");
      b.AddExtendedProperty("JOB_EXTRA", "ZONE", typeof(string), "Zone", jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeDomainList, -1, false, true, true, "NO_SUCH_DOMAIN");
      b.AddExtendedProperty("JOB_EXTRA", "LOCKED", typeof(string), "Locked", jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeTextBox, 9, false, true, false);
      b.AddExtendedProperty("JOB_EXTRA", "SECRET", typeof(string), "Secret", jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeTextBox, 5, false, false, true);
    }

    [Fact]
    public void ExtendedPropertiesAreShownEditedAndSavedAndARequiredOneLeftEmptyIsRefused()
    {
      using (var s = new MapSession(AddExtendedProperties))
      {
        s.Open(s.F.JobID);
        // Every field but SECRET is in the grid, each under its table's name as category, in the
        // order listed here.
        Assert.Equal(new[] { "Kind", "*Contractor", "Street", "Locked", "Inspected", "Zone" }, TypeDescriptor.GetProperties(Grid(s).SelectedObject)
          .Cast<PropertyDescriptor>().Where(p => p.Category == "JOB_EXTRA").Select(p => p.DisplayName));
        // The field over the missing domain shows a fixed text and, like LOCKED, cannot be edited.
        Assert.Equal("Unable to display dropdown", Value(s, "Zone"));
        Assert.True(Prop(s, "Zone").IsReadOnly && Prop(s, "Locked").IsReadOnly);
        Assert.Equal("", Value(s, "*Contractor"));
        Assert.Equal(new DateTime(0), Value(s, "Inspected"));
        Edit(s, "Kind", "Repair");
        Edit(s, "Street", "Main St");
        Edit(s, "Inspected", new DateTime(2024, 5, 6));
        // With the required field empty, the save is refused with an error message and none of the
        // other edits reach the table: KIND is still null.
        Assert.Equal(new[] { R.Error + ": " + R.ExtPropFieldsRequiredError }, MapSession.Click(s.Info, "saveButton"));
        DataRow row = s.JobStore.GetTable(GdbStore.DefaultVersion, "JOB_EXTRA").Rows[0];
        Assert.Equal(DBNull.Value, row["KIND"]);

        // Once the field is filled, the save stores domain and table codes rather than display
        // texts, and a date that ToLocalTime turns back into the day entered; the grid then shows
        // display texts again.
        Edit(s, "*Contractor", "ACME");
        Assert.Empty(MapSession.Click(s.Info, "saveButton"));
        Assert.Equal("ACME", row["CONTRACTOR"]);
        Assert.Equal("R", row["KIND"]);
        Assert.Equal(7, row["STREET"]);
        Assert.Equal(new DateTime(2024, 5, 6), ((DateTime)row["INSPECTED"]).ToLocalTime());
        Assert.Equal("Repair", Value(s, "Kind"));
        Assert.Equal("Main St", Value(s, "Street"));
        Assert.False(Tab<ctrlJobProperties>(s, "ctrlProp").CanSave);
      }
    }

    [Fact]
    public void DefaultDisplayFieldsStoreDomainCodesAndEmptyDatesAndAnAliasInTwoTablesIsSetInOne()
    {
      // Setup adds a default-display NOTE to JOB_EXTRA, a JOB_NONE table emptied of the job's
      // record, and JOB_MORE with its own NOTE, a GRADE over KINDS and a required date DONE.
      using (var s = new MapSession(m =>
      {
        AddExtendedProperties(m);
        JTXDatabaseBuilder b = m.F.Builder;
        var plain = jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeDefault;
        b.AddExtendedProperty("JOB_EXTRA", "NOTE", typeof(string), "Note", plain, 3, false, true, true);
        b.AddExtendedPropertyTable(m.F.JobTypeID, "JOB_NONE", "None");
        b.AddExtendedPropertyTable(m.F.JobTypeID, "JOB_MORE", "More");
        b.AddExtendedProperty("JOB_MORE", "NOTE", typeof(string), "Note", plain, 1, false, true, true);
        b.AddExtendedProperty("JOB_MORE", "GRADE", typeof(string), "Grade", plain, 2, false, true, true, "KINDS");
        b.AddExtendedProperty("JOB_MORE", "DONE", typeof(DateTime), "Done", plain, 3, true, true, true);
        // JOB_NONE holds no record of the job; JOB_EXTRA and JOB_MORE each have a "Note".
        m.JobStore.GetTable(GdbStore.DefaultVersion, "JOB_NONE").Rows.Clear();
        m.JobStore.Save();
      }))
      {
        s.Open(s.F.JobID);
        Assert.Equal("JOB_MORE", Prop(s, "Grade").Category);
        Edit(s, "*Contractor", "ACME");
        // Both tables have a Note; the indexer returns the first, which the assertions below show
        // is JOB_EXTRA's, so JOB_MORE's Note stays null.
        Edit(s, "Note", "Call first");
        // Default-display fields over a domain still store the code, so New becomes N.
        Edit(s, "Grade", "New");
        Edit(s, "*Done", new DateTime(2024, 5, 6));
        Assert.Empty(MapSession.Click(s.Info, "saveButton"));
        DataRow more = s.JobStore.GetTable(GdbStore.DefaultVersion, "JOB_MORE").Rows[0];
        Assert.Equal("Call first", s.JobStore.GetTable(GdbStore.DefaultVersion, "JOB_EXTRA").Rows[0]["NOTE"]);
        Assert.Equal(DBNull.Value, more["NOTE"]);
        Assert.Equal("N", more["GRADE"]);

        // A cleared required date counts as empty, so the save is refused again.
        Edit(s, "*Done", "");
        Assert.Equal(new[] { R.Error + ": " + R.ExtPropFieldsRequiredError }, MapSession.Click(s.Info, "saveButton"));
      }
    }

    [Fact]
    public void AHeldJobsExtendedPropertiesNotesAndCommentsAreReadOnlyWithoutTheHeldJobPrivileges()
    {
      // The job is put on hold, and the group loses the privileges to update properties and add
      // comments on held jobs.
      using (var s = new MapSession(m =>
      {
        AddExtendedProperties(m);
        m.F.Builder.AddHold(m.F.JobID, "Parts", "Waiting for parts");
        m.Revoke(Constants.PRIV_CAN_UPDATE_PROPS_FOR_HELD_JOBS, Constants.PRIV_CAN_ADD_COMMENTS_FOR_HELD_JOBS);
      }))
      {
        s.Open(s.F.JobID);
        // Only the extended properties become read-only; the job name stays editable, while notes
        // are locked and adding a comment is disabled.
        Assert.True(Prop(s, "*Contractor").IsReadOnly);
        Assert.False(Prop(s, R.JobName).IsReadOnly);
        MapSession.Click(s.Info, "jobNotesButton");
        Assert.True(MapSession.Get<RichTextBox>(Tab<ctrlNotes>(s, "ctrlNotes"), "textBox_notes").ReadOnly);
        MapSession.Click(s.Info, "jobHistoryButton");
        Assert.False(MapSession.Get<Button>(Tab<ctrlJobHistory>(s, "ctrlHistory"), "addcommentButton").Enabled);
      }
    }

    [Fact]
    public void AJobAnotherUserOwnsWorksOnAndHoldsIsReadOnlyInEveryTab()
    {
      // Another user owns the job and has it assigned, and SetJobUnavailable is called for that
      // user.
      using (var s = new MapSession(m =>
      {
        m.F.Builder.AddUser("other", "Other User");
        var job = (IJTXJob2)m.Job(m.F.JobID);
        job.OwnedBy = "other";
        job.AssignedType = jtxAssignmentType.jtxAssignmentTypeUser;
        job.AssignedTo = "other";
        job.Store();
        m.F.Builder.SetJobUnavailable(m.F.JobID, "other");
      }))
      {
        s.Open(s.F.JobID);
        // The grid, the save button, the notes, the attachment add group and both step buttons are
        // all locked; the owner appears under the user's full name.
        Assert.True(Prop(s, R.JobName).IsReadOnly);
        Assert.Equal("Other User", Value(s, R.OwnedBy));
        Assert.False(MapSession.Get<ToolStripButton>(s.Info, "saveButton").Enabled);
        MapSession.Click(s.Info, "jobNotesButton");
        Assert.True(MapSession.Get<RichTextBox>(Tab<ctrlNotes>(s, "ctrlNotes"), "textBox_notes").ReadOnly);
        MapSession.Click(s.Info, "jobAttachButton");
        Assert.False(MapSession.Get<GroupBox>(Tab<ctrlJobAttachments>(s, "ctrlAttachments"), "grpAdd").Enabled);
        MapSession.Click(s.Info, "jobStepDescriptionButton");
        var step = Tab<ctrlStepDescription>(s, "ctrlStepDescription");
        Assert.False(MapSession.Get<Button>(step, "runButton").Enabled || MapSession.Get<Button>(step, "checkButton").Enabled);
      }
    }

    [Fact]
    public void OnlyAnAllowedUserReassignsAndTheReassignmentIsLogged()
    {
      // mine is set inside setup, which runs during the session's construction, so it is filled in
      // before the test body uses it.
      IJTXJob2 mine = null;
      using (var s = new MapSession(m =>
      {
        m.F.Builder.AddUser("other", "Other User");
        m.F.Builder.AddActivityType(Constants.ACTTYPE_ASSIGN_JOB, "Assigned to [ASSIGNED_TO] ([OVERRIDE_ASSIGNED_MODE])");
        // With both assign privileges revoked, the assignment is read-only on the job assigned to
        // the other user but editable on the job assigned to the current user.
        m.Revoke(Constants.PRIV_ASSIGN_ANY_JOB, Constants.PRIV_GROUP_JOB_ASSIGN);
        var other = (IJTXJob2)m.Job(m.F.JobID);
        other.AssignedType = jtxAssignmentType.jtxAssignmentTypeUser;
        other.AssignedTo = "other";
        other.Store();
        mine = m.F.Builder.AddJob(m.F.JobTypeID, "Job two");
        mine.AssignedType = jtxAssignmentType.jtxAssignmentTypeUser;
        mine.AssignedTo = Environment.UserName;
        mine.Store();
      }))
      {
        s.Open(s.F.JobID);
        Assert.True(Prop(s, R.AssignedTo).IsReadOnly);

        s.Open(mine.ID);
        Edit(s, R.AssignedTo, new AssignmentDisplay(jtxAssignmentType.jtxAssignmentTypeGroup, "Editors"));
        Assert.Empty(MapSession.Click(s.Info, "saveButton"));
        IJTXJob saved = s.Job(mine.ID);
        Assert.Equal(jtxAssignmentType.jtxAssignmentTypeGroup, saved.AssignedType);
        Assert.Equal("Editors", saved.AssignedTo);
        // The logged message replaces [ASSIGNED_TO] with the group and [OVERRIDE_ASSIGNED_MODE]
        // with the manual mode.
        Assert.Equal("Assigned to Editors (" + Constants.OVERRIDE_ASSIGNED_MODE_MANU + ")", saved.Activities[0].Message);
      }
    }

    [Fact]
    public void ChangingJobPromptsForUnsavedEditsAndRefreshReloadsTheJob()
    {
      using (var s = new MapSession())
      {
        IJTXJob2 two = s.F.Builder.AddJob(s.F.JobTypeID, "Job two");
        s.Open(s.F.JobID);
        Edit(s, R.JobName, "Not saved");
        // Switching jobs asks once whether to save; Modal closes the prompt unanswered, the rename
        // is not stored, and the window moves on to job two.
        Assert.Equal(new[] { R.SaveJobCaption + ": " + R.SaveJobPrompt }, s.Open(two.ID));
        Assert.Equal("Job one", s.Job(s.F.JobID).Name);
        Assert.Equal("Job two", Value(s, R.JobName));

        var elsewhere = (IJTXJob2)s.Job(two.ID);
        elsewhere.Description = "Changed elsewhere";
        elsewhere.Store();
        // A change stored outside the window appears after refreshButton reloads the job, which
        // raises no dialog.
        Assert.Empty(MapSession.Click(s.Info, "refreshButton"));
        Assert.Equal("Changed elsewhere", Value(s, R.Description));

        // A second properties control keeps showing its own job when the window saves.
        var other = new ctrlJobProperties();
        other.Attach(JTXArcMapApplication.GetInstance(s.Db));
        other.SetDatabase(s.Db);
        other.SetJob(s.Job(s.F.JobID));
        // This rename applies to job two in the window, while the extra control still shows job
        // one.
        Edit(s, R.JobName, "Job 2");
        Assert.Empty(MapSession.Click(s.Info, "saveButton"));
        var grid = MapSession.Get<PropertyGrid>(other, "pgProps");
        Assert.Equal("Job one", TypeDescriptor.GetProperties(grid.SelectedObject)[R.JobName].GetValue(grid.SelectedObject));
      }
    }

    [Fact]
    public void DataWorkspaceAndVersionAreChosenWhileTheMapIsEmptyAndSaved()
    {
      // Setup adds version JOB_ALT under the job's version, and a second, empty data workspace
      // named Other.
      using (var s = new MapSession(m =>
      {
        GdbStore data = GdbStore.Open(m.F.GdbPath);
        data.CreateVersion("JOB_ALT", m.F.JobVersion);
        data.Save();
        string other = Path.Combine(m.F.Folder, "other.gdb.xml");
        GdbStore.Open(other).Save();
        m.F.Builder.AddDataWorkspace("Other", other, null);
      }))
      {
        s.Open(s.F.JobID);
        Assert.Equal(s.F.JobVersion, Value(s, R.Version));
        // The parent version is read-only while the job's version exists; after JOB_ALT is chosen,
        // the parent still shows the job's version and both are saved.
        Assert.True(Prop(s, R.ParentVersion).IsReadOnly);
        Edit(s, R.Version, "JOB_ALT");
        Assert.Equal(s.F.JobVersion, Value(s, R.ParentVersion));
        Assert.Empty(MapSession.Click(s.Info, "saveButton"));
        var job = (IJTXJob2)s.Job(s.F.JobID);
        Assert.Equal("JOB_ALT", job.VersionName);
        Assert.Equal(s.F.JobVersion, job.ParentVersion);

        // JOB_ALT does not exist in Other, so the version shows a not-exist text and the parent
        // becomes editable, yet saving keeps the version name JOB_ALT.
        Edit(s, R.DataWorkspace, "Other");
        Assert.Equal(R.VersionNotExist, Value(s, R.Version));
        Assert.False(Prop(s, R.ParentVersion).IsReadOnly);
        Assert.Empty(MapSession.Click(s.Info, "saveButton"));
        job = (IJTXJob2)s.Job(s.F.JobID);
        Assert.Equal("Other", job.ActiveDatabase.Name);
        Assert.Equal("JOB_ALT", job.VersionName);

        // Once the map holds a layer from the job's data, a refresh makes the workspace and the
        // version read-only.
        var hydrants = ((IFeatureWorkspace)s.F.Database.GetDataWorkspace(s.F.DataWorkspaceID, null)).OpenFeatureClass("HYDRANTS");
        ((IMxDocument)s.Host.Document).FocusMap.AddLayer(new FeatureLayerClass { Name = "Hydrants", FeatureClass = hydrants });
        MapSession.Click(s.Info, "refreshButton");
        Assert.True(Prop(s, R.DataWorkspace).IsReadOnly);
        Assert.True(Prop(s, R.Version).IsReadOnly);
      }
    }

    [Fact]
    public void GeneralPropertiesAreStoredInTheJobsTermsAndTheUpdateIsLogged()
    {
      using (var s = new MapSession(m =>
      {
        m.F.Builder.AddUser("other", "Other User");
        m.F.Builder.AddPriority("High", 5);
        m.F.Builder.AddActivityType(Constants.ACTTYPE_UPDATE_PROPS, "Properties updated by [USER]");
      }))
      {
        s.Open(s.F.JobID);
        Edit(s, R.DueDate, new DateTime(2030, 1, 15));
        // Switching to notes and back between edits must keep the due date already set.
        MapSession.Click(s.Info, "jobNotesButton");
        MapSession.Click(s.Info, "jobPropButton");
        Edit(s, R.Priority, "High");
        Edit(s, R.OwnedBy, "Other User");
        Assert.Empty(MapSession.Click(s.Info, "saveButton"));
        IJTXJob job = s.Job(s.F.JobID);
        Assert.Equal("High", job.Priority.Name);
        // The owner is picked by full name and stored as the user name; the date picked at
        // midnight comes back as noon local time, and one update activity logs the user's name.
        Assert.Equal("other", job.OwnedBy);
        Assert.Equal(new DateTime(2030, 1, 15, 12, 0, 0), job.DueDate.ToLocalTime());
        Assert.Equal("Properties updated by " + Environment.UserName, job.Activities[0].Message);
      }
    }
  }
}
