// Stand-in for the geodatabase UI library's query property page: a plain page that shows, in the window
// its property-page site names, the table's fields (double-click adds one) above an expression box, and
// hands back a query filter with that where-clause.
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.GeoDatabaseUI
{
  public interface IQueryPropertyPage
  {
    string Expression { set; }
    string ExpressionLabel { set; }
    IQueryFilter QueryFilter { get; }
    ITable Table { set; }
  }

  public class QueryPropertyPageClass : IQueryPropertyPage, IPropertyPage
  {
    readonly ListBox m_fields = new ListBox { Dock = DockStyle.Left, Width = 120 };
    readonly Label m_label = new Label { Dock = DockStyle.Top, AutoSize = true };
    readonly TextBox m_expression = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };

    public QueryPropertyPageClass()
    {
      m_fields.DoubleClick += (s, e) =>
      {
        if (m_fields.SelectedItem != null)
          m_expression.SelectedText = m_fields.SelectedItem + " ";
      };
    }

    public string Expression
    {
      set { m_expression.Text = value ?? ""; }
    }

    public string ExpressionLabel
    {
      set { m_label.Text = value; }
    }

    public ITable Table
    {
      set
      {
        m_fields.Items.Clear();
        for (int i = 0; value != null && i < value.Fields.FieldCount; i++)
          if (value.Fields.get_Field(i).Type != esriFieldType.esriFieldTypeGeometry)
            m_fields.Items.Add(value.Fields.get_Field(i).Name);
      }
    }

    public IQueryFilter QueryFilter
    {
      get { return new QueryFilterClass { WhereClause = m_expression.Text.Trim() }; }
    }

    /// <summary>Shows the page in the window (a managed control) whose handle the site holds, in place of the page it held.</summary>
    public void SetPageSite(IPropertyPageSite pPageSite)
    {
      Control parent = Control.FromHandle(new IntPtr(((IPropertyPageSiteConfig)pPageSite).hWnd));
      if (parent == null)
        throw new ArgumentException("The property page site names no window of this program.");
      parent.Controls.Clear();
      parent.Controls.Add(m_expression);
      parent.Controls.Add(m_fields);
      parent.Controls.Add(m_label);
    }
  }
}
