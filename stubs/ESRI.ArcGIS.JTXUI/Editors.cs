// Stand-in for the job UI library's property-grid editors: each opens a small modal dialog (a pick
// list, or a file/folder dialog) and returns the chosen value, or the old one when cancelled. The
// lists come from the job database: its data workspaces, the versions of the job's data workspace,
// the rows of an extended property's table list.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.JTX;

namespace ESRI.ArcGIS.JTXUI
{
  /// <summary>A modal list of choices with OK and Cancel; Selected is the chosen item.</summary>
  internal class PickListForm : Form
  {
    internal readonly ListBox List = new ListBox();

    public PickListForm(string title, IEnumerable<object> items, object current)
    {
      Text = title;
      ClientSize = new Size(300, 260);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MinimizeBox = MaximizeBox = false;
      StartPosition = FormStartPosition.CenterParent;
      List.SetBounds(8, 8, 284, 210);
      foreach (object item in items)
      {
        int i = List.Items.Add(item);
        if (current != null && string.Equals(item.ToString(), current.ToString(), StringComparison.OrdinalIgnoreCase))
          List.SelectedIndex = i;
      }
      var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(136, 226, 75, 25) };
      var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(217, 226, 75, 25) };
      List.DoubleClick += (s, e) => { if (List.SelectedItem != null) DialogResult = DialogResult.OK; };
      Controls.AddRange(new Control[] { List, ok, cancel });
      AcceptButton = ok;
      CancelButton = cancel;
    }

    public object Selected { get { return List.SelectedItem; } }

    /// <summary>Shows the list (through the grid's editor service when there is one); the chosen item, or value when cancelled.</summary>
    internal static object Pick(IServiceProvider provider, string title, IEnumerable<object> items, object value)
    {
      var service = provider == null ? null : provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
      using (var form = new PickListForm(title, items, value))
      {
        DialogResult result = service != null ? service.ShowDialog(form) : form.ShowDialog();
        return result == DialogResult.OK && form.Selected != null ? form.Selected : value;
      }
    }
  }

  public abstract class ModalEditor : UITypeEditor
  {
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.Modal;
    }
  }

  /// <summary>Picks one of the job database's data workspaces by name and makes it the job's (stored with the job).</summary>
  public class BrowseDataWorkSpace : ModalEditor
  {
    readonly IJTXDatabase2 m_db;
    readonly IJTXJob m_job;

    public BrowseDataWorkSpace(IJTXDatabase2 pDatabase, IJTXDataWorkspaceName pDataWSName, IJTXJob pJob)
    {
      m_db = pDatabase;
      m_job = pJob;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      var names = new List<object>();
      IJTXDataWorkspaceNameSet set = m_db.GetDataWorkspaceNames(null);
      for (int i = 0; i < set.Count; i++)
        names.Add(set[i].Name);
      object chosen = PickListForm.Pick(provider, "Data Workspace", names, value);
      int index = names.IndexOf(chosen);
      if (index >= 0 && m_job is IJTXJob2)
        ((IJTXJob2)m_job).ActiveDatabase = set[index];
      return chosen;
    }
  }

  /// <summary>Picks the job's version among the versions of its data workspace (read from its database file).</summary>
  public class BrowseManageVersion : ModalEditor
  {
    readonly IJTXDatabase2 m_db;
    readonly IJTXJob m_job;
    readonly string m_title;

    public BrowseManageVersion(IJTXDatabase2 pDatabase, IJTXJob pJob)
      : this(pDatabase, pJob, "Version")
    {
    }

    protected BrowseManageVersion(IJTXDatabase2 pDatabase, IJTXJob pJob, string title)
    {
      m_db = pDatabase;
      m_job = pJob;
      m_title = title;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      IJTXDataWorkspaceName name = ((IJTXJob2)m_job).ActiveDatabase;
      IList<string> versions = name == null ? new List<string>() : ((GdbWorkspace)m_db.GetDataWorkspace(name.DatabaseID, null)).Store.VersionNames;
      return PickListForm.Pick(provider, m_title, versions, value);
    }
  }

  /// <summary>Picks the parent of the job's version among the versions of its data workspace.</summary>
  public class BrowseParentVersion : BrowseManageVersion
  {
    public BrowseParentVersion(IJTXDatabase2 pDatabase, IJTXJob pJob)
      : base(pDatabase, pJob, "Parent Version")
    {
    }
  }

  /// <summary>Picks a row of the extended property's table list: its display field is shown, its store field the value.</summary>
  public class BrowseMultiLevelTableList : ModalEditor
  {
    readonly IWorkspace m_workspace;
    readonly IJTXAuxRecord2 m_record;
    readonly int m_index;

    public BrowseMultiLevelTableList(IWorkspace pWorkspace, IJTXAuxRecord2 pRecord, int index)
    {
      m_workspace = pWorkspace;
      m_record = pRecord;
      m_index = index;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      IQueryDef query = ((IFeatureWorkspace)m_workspace).CreateQueryDef();
      query.Tables = m_record.get_TableListClass(m_index);
      query.SubFields = m_record.get_TableListDisplayField(m_index) + "," + m_record.get_TableListStoreField(m_index);
      ICursor cursor = query.Evaluate();
      var pairs = new List<object>();
      FieldPair current = null;
      IRow row;
      while ((row = cursor.NextRow()) != null)
      {
        var pair = new FieldPair(row.get_Value(0), row.get_Value(1));
        pairs.Add(pair);
        if (value != null && pair.Store != null && pair.Store.ToString() == value.ToString())
          current = pair;
      }
      object chosen = PickListForm.Pick(provider, m_record.get_PropAlias(m_index), pairs, current);
      return chosen is FieldPair ? ((FieldPair)chosen).Store : value;
    }
  }

  /// <summary>Picks a file for an extended property.</summary>
  public class BrowseFile : ModalEditor
  {
    readonly IJTXAuxRecord3 m_record;
    readonly int m_index;

    public BrowseFile(IJTXAuxRecord3 pRecord, int index)
    {
      m_record = pRecord;
      m_index = index;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      using (var dlg = new OpenFileDialog { Title = m_record.get_PropAlias(m_index), CheckFileExists = false })
      {
        string current = value as string;
        if (!string.IsNullOrEmpty(current))
          dlg.FileName = current;
        return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : value;
      }
    }
  }

  /// <summary>Picks a file for an extended property shown as a catalog item (here: a file).</summary>
  public class BrowseGxFile : BrowseFile
  {
    public BrowseGxFile(IJTXAuxRecord3 pRecord, string currentValue, int index)
      : base(pRecord, index)
    {
    }
  }

  /// <summary>Picks a folder.</summary>
  public class BrowseFolder : ModalEditor
  {
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      using (var dlg = new FolderBrowserDialog())
      {
        string current = value as string;
        if (!string.IsNullOrEmpty(current))
          dlg.SelectedPath = current;
        return dlg.ShowDialog() == DialogResult.OK ? dlg.SelectedPath : value;
      }
    }
  }
}
