/*
 * Provides a dialog that hosts a query property page inside the fraQueryDialog panel, so the user
 * can build a where expression for a table and enter a layer name. The caller passes the table to
 * the constructor and sets Filter before showing the form. On Load the page is created, given the
 * table, sited on the panel's window, and seeded with Filter. Afterwards the caller reads
 * Cancelled, QueryFilter and txtLayerName.
 */
using System;
using System.Windows.Forms;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.GeoDatabaseUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.JTX;



namespace ESRI.ArcGIS.JTXExt
{
	public class frmTransQuery : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnClose;
		public System.Windows.Forms.TextBox txtLayerName;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public System.Windows.Forms.Panel fraQueryDialog;
		private bool m_bCancelled;
		/// <summary>
		/// Stays null until the Load handler runs, so reading QueryFilter before the form is shown
		/// throws NullReferenceException.
		/// </summary>
		private ESRI.ArcGIS.GeoDatabaseUI.IQueryPropertyPage m_pQueryPropPage;
		private ESRI.ArcGIS.Geodatabase.ITable m_pTable;
		private string m_sFilter;

		public frmTransQuery(ESRI.ArcGIS.Geodatabase.ITable pTable)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_pTable = pTable;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTransQuery));
			this.label1 = new System.Windows.Forms.Label();
			this.txtLayerName = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.fraQueryDialog = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// txtLayerName
			// 
			resources.ApplyResources(this.txtLayerName, "txtLayerName");
			this.txtLayerName.Name = "txtLayerName";
			this.txtLayerName.TextChanged += new System.EventHandler(this.txtLayerName_TextChanged);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// fraQueryDialog
			// 
			resources.ApplyResources(this.fraQueryDialog, "fraQueryDialog");
			this.fraQueryDialog.Name = "fraQueryDialog";
			// 
			// frmTransQuery
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.fraQueryDialog);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtLayerName);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTransQuery";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.frmTransQuery_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Ending the dialog hides rather than closes it, so the caller can still read Cancelled
			// and QueryFilter (under mono, Hide leaves the other forms disabled).
			// Cancelled stays false unless this button is pressed.
			m_bCancelled = true;
			DialogResult = DialogResult.Cancel;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void fraQueryDialog_Enter(object sender, System.EventArgs e)
		{
		
		}

		public ESRI.ArcGIS.Geodatabase.IQueryFilter QueryFilter
		{
			get 
			{
				return m_pQueryPropPage.QueryFilter;
			}
		}

		private void txtLayerName_TextChanged(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Read only once, in the Load handler, to seed the page. Later sets do not reach the page,
		/// and the getter never returns the user's edited expression; QueryFilter does.
		/// </summary>
		public string Filter
		{
			get 
			{
				return m_sFilter;
			}
			set
			{
				m_sFilter = value;
			}		
		}
		private void frmTransQuery_Load(object sender, System.EventArgs e)
		{
			m_pQueryPropPage = new QueryPropertyPageClass();
			IPropertyPage pPropPage = (IPropertyPage)m_pQueryPropPage;
			m_pQueryPropPage.Table = m_pTable;
			IPropertyPageSiteConfig pPropPageSite = new ESRI.ArcGIS.Framework.ComPropertyPageSiteClass();
			// The panel's window handle becomes the page's parent, so the page draws inside the
			// panel.
			pPropPageSite.hWnd = (int)fraQueryDialog.Handle;
			pPropPageSite.Page = pPropPage;
			pPropPage.SetPageSite((IPropertyPageSite)pPropPageSite);
			m_pQueryPropPage.Expression = m_sFilter;
			m_pQueryPropPage.ExpressionLabel = ESRI.ArcGIS.JTXExt.Properties.Resources.SelectTransactions;
		}

		public bool Cancelled
		{
			get
			{
				return m_bCancelled;
			}
		}
	}
}
