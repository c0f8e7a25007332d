// Stand-in for the job UI library's catalog dialogs: a job-database connection (alias and database
// file, saved through the connection manager) and a data workspace (name and database file, saved
// in the job database's configuration). Plain forms with OK/Cancel buttons.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.JTX;

namespace ESRI.ArcGIS.JTXUI.Forms
{
  /// <summary>A name and a database file, with OK/Cancel; OK runs Apply and stays open with its error when Apply throws.</summary>
  public class NameAndFileForm : Form
  {
    public readonly TextBox NameBox = new TextBox();
    public readonly TextBox FileBox = new TextBox();
    readonly Label m_error = new Label { ForeColor = Color.Red, AutoSize = false };
    readonly Button m_browse = new Button { Text = "..." };
    readonly Button m_ok = new Button { Text = "OK" };
    readonly Button m_cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

    protected NameAndFileForm(string nameLabel)
    {
      ClientSize = new Size(420, 140);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MinimizeBox = MaximizeBox = false;
      StartPosition = FormStartPosition.CenterParent;
      Controls.Add(new Label { Text = nameLabel, Bounds = new Rectangle(8, 12, 100, 20) });
      Controls.Add(new Label { Text = "Database file:", Bounds = new Rectangle(8, 44, 100, 20) });
      NameBox.SetBounds(110, 10, 300, 20);
      FileBox.SetBounds(110, 42, 266, 20);
      m_browse.SetBounds(380, 41, 30, 22);
      m_error.SetBounds(8, 72, 402, 28);
      m_ok.SetBounds(254, 106, 75, 25);
      m_cancel.SetBounds(335, 106, 75, 25);
      m_browse.Click += (s, e) =>
      {
        using (var dlg = new OpenFileDialog { CheckFileExists = false, FileName = FileBox.Text })
          if (dlg.ShowDialog(this) == DialogResult.OK)
            FileBox.Text = dlg.FileName;
      };
      m_ok.Click += (s, e) =>
      {
        try
        {
          if (NameBox.Text.Trim().Length == 0 || FileBox.Text.Trim().Length == 0)
            throw new ArgumentException("Enter a name and a database file.");
          Apply();
          DialogResult = DialogResult.OK;
        }
        catch (Exception ex)
        {
          m_error.Text = ex.Message;
        }
      };
      Controls.AddRange(new Control[] { NameBox, FileBox, m_browse, m_error, m_ok, m_cancel });
      AcceptButton = m_ok;
      CancelButton = m_cancel;
    }

    /// <summary>Whether the name and the file may be changed.</summary>
    protected void SetEditable(bool name, bool file)
    {
      NameBox.ReadOnly = !name;
      FileBox.ReadOnly = !file;
      m_browse.Enabled = file;
    }

    protected virtual void Apply()
    {
    }

    protected static string DatabaseOf(IPropertySet props)
    {
      return props == null ? "" : JobDb.PropertyValue(props, "DATABASE") ?? "";
    }
  }

  public class frmJTXConnection : NameAndFileForm
  {
    string m_oldName;
    IJTXDatabaseConnection m_conn;
    IPropertySet m_props;

    public frmJTXConnection()
      : base("Alias:")
    {
      Text = "Job Database Connection";
    }

    /// <summary>Asks for a new connection; true once it is added to the connection manager.</summary>
    public bool AddDatabase(out IJTXDatabaseConnection pConn, out IPropertySet pPropSet)
    {
      m_oldName = null;
      bool ok = ShowDialog() == DialogResult.OK;
      pConn = ok ? m_conn : null;
      pPropSet = ok ? m_props : null;
      return ok;
    }

    /// <summary>Shows a connection's alias and database; OK saves the changes (renaming the connection when the alias changed).</summary>
    public void EditProperties(ref string connName, ref IPropertySet pProps)
    {
      m_oldName = connName;
      NameBox.Text = connName;
      FileBox.Text = DatabaseOf(pProps);
      if (ShowDialog() == DialogResult.OK)
      {
        connName = m_conn.Alias;
        pProps = m_props;
      }
    }

    protected override void Apply()
    {
      IJTXDatabaseConnectionManager manager = new JTXDatabaseConnectionManagerClass();
      string name = NameBox.Text.Trim();
      IPropertySet props = JobDb.DatabaseProps(FileBox.Text.Trim());
      bool wasActive = m_oldName != null && manager.ActiveDatabaseName == m_oldName;
      m_conn = manager.AddConnection(name, props);
      if (m_oldName != null && !string.Equals(m_oldName, name, StringComparison.OrdinalIgnoreCase))
        manager.RemoveConnection(m_oldName);
      m_props = props;
      if (wasActive)
        manager.SetActiveDatabase(name);
    }
  }

  public class WorkspaceProperties : NameAndFileForm
  {
    IJTXDatabaseConnection m_conn;
    IJTXWorkspaceConfiguration m_config;

    public WorkspaceProperties()
      : base("Name:")
    {
      Text = "Data Workspace";
    }

    /// <summary>Asks for a new data workspace; true once it is stored in the job database's configuration.</summary>
    public bool AddWorkspace(IJTXDatabaseConnection pConn, out IJTXWorkspaceConfiguration pWSConfig)
    {
      m_conn = pConn;
      m_config = null;
      SetEditable(true, true);
      bool ok = ShowDialog() == DialogResult.OK;
      pWSConfig = ok ? m_config : null;
      return ok;
    }

    /// <summary>Shows a workspace's name and database; canEditConnection/canEditName allow changing them, and OK stores the changes.</summary>
    public void ViewWorkspace(IJTXDatabaseConnection pConn, ref IJTXWorkspaceConfiguration pWSConfig, bool canEditConnection, bool canEditName, string title)
    {
      m_conn = pConn;
      m_config = pWSConfig;
      if (!string.IsNullOrEmpty(title))
        Text = title;
      NameBox.Text = pWSConfig.Name;
      FileBox.Text = DatabaseOf(pWSConfig.ConnectionProperties);
      SetEditable(canEditName, canEditConnection);
      ShowDialog();
    }

    protected override void Apply()
    {
      if (m_config == null)
      {
        m_config = m_conn.AddDataWorkspace(NameBox.Text.Trim(), JobDb.DatabaseProps(FileBox.Text.Trim()));
        return;
      }
      m_config.Name = NameBox.Text.Trim();
      m_config.ConnectionProperties.SetProperty("DATABASE", Path.GetFullPath(FileBox.Text.Trim()));
      m_config.Store();
    }
  }
}
