/*
 * Runs a modal dialog that builds or edits a database login whose key is a Windows login name.
 * Server and instance are held in this form, while database, user name and password come from the
 * embedded DatabaseLogin control, which owns the login object. AddLogin and EditLogin both load
 * the fields, call ShowDialog and then read m_bCancelled. Only OK with valid input clears that
 * flag, which is what lets the caller's result through.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using JTX = ESRI.ArcGIS.JTX;

namespace ESRI.ArcGIS.JTXExt
{
	/// <summary>
	/// Dialog for adding or editing a login that maps a Windows login to database connection information.
	/// </summary>
	public class frmAddAdvancedIndividualLogin : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtWinLogin;
		private System.Windows.Forms.Label lblWinLogin;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.GroupBox grpWinLogin;
		private System.Windows.Forms.GroupBox grpDatabase;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.Label lblInstance;

		// stays true unless the user confirmed the dialog with valid input
		private bool m_bCancelled = true;
		private DatabaseLogin databaseLogin;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.TextBox txtInstance;

		
		public frmAddAdvancedIndividualLogin()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAddAdvancedIndividualLogin));
			this.databaseLogin = new DatabaseLogin();
			this.txtWinLogin = new System.Windows.Forms.TextBox();
			this.lblWinLogin = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.grpWinLogin = new System.Windows.Forms.GroupBox();
			this.grpDatabase = new System.Windows.Forms.GroupBox();
			this.lblInstance = new System.Windows.Forms.Label();
			this.lblServer = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.txtInstance = new System.Windows.Forms.TextBox();
			this.grpWinLogin.SuspendLayout();
			this.grpDatabase.SuspendLayout();
			this.SuspendLayout();
			// 
			// databaseLogin
			// 
			this.databaseLogin.Database = "";
			resources.ApplyResources(this.databaseLogin, "databaseLogin");
			this.databaseLogin.Name = "databaseLogin";
			this.databaseLogin.Password = "";
			this.databaseLogin.Server = "";
			this.databaseLogin.Service = "";
			this.databaseLogin.UserName = "";
			this.databaseLogin.Version = "";
			this.databaseLogin.Load += new System.EventHandler(this.databaseLogin_Load);
			// 
			// txtWinLogin
			// 
			resources.ApplyResources(this.txtWinLogin, "txtWinLogin");
			this.txtWinLogin.Name = "txtWinLogin";
			// 
			// lblWinLogin
			// 
			resources.ApplyResources(this.lblWinLogin, "lblWinLogin");
			this.lblWinLogin.Name = "lblWinLogin";
			// 
			// cmdOK
			// 
			resources.ApplyResources(this.cmdOK, "cmdOK");
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			resources.ApplyResources(this.cmdCancel, "cmdCancel");
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// grpWinLogin
			// 
			this.grpWinLogin.Controls.Add(this.lblWinLogin);
			this.grpWinLogin.Controls.Add(this.txtWinLogin);
			resources.ApplyResources(this.grpWinLogin, "grpWinLogin");
			this.grpWinLogin.Name = "grpWinLogin";
			this.grpWinLogin.TabStop = false;
			// 
			// grpDatabase
			// 
			this.grpDatabase.Controls.Add(this.lblInstance);
			this.grpDatabase.Controls.Add(this.lblServer);
			this.grpDatabase.Controls.Add(this.txtServer);
			this.grpDatabase.Controls.Add(this.txtInstance);
			this.grpDatabase.Controls.Add(this.databaseLogin);
			resources.ApplyResources(this.grpDatabase, "grpDatabase");
			this.grpDatabase.Name = "grpDatabase";
			this.grpDatabase.TabStop = false;
			// 
			// lblInstance
			// 
			resources.ApplyResources(this.lblInstance, "lblInstance");
			this.lblInstance.Name = "lblInstance";
			// 
			// lblServer
			// 
			resources.ApplyResources(this.lblServer, "lblServer");
			this.lblServer.Name = "lblServer";

			// 
			// txtServer
			// 
			resources.ApplyResources(this.txtServer, "txtServer");
			this.txtServer.Name = "txtServer";
            this.txtServer.TextChanged += new System.EventHandler(this.txtServer_TextChanged);
			// 
			// txtInstance
			// 
			resources.ApplyResources(this.txtInstance, "txtInstance");
			this.txtInstance.Name = "txtInstance";
			this.txtInstance.TextChanged += new System.EventHandler(this.txtInstance_TextChanged);
			// 
			// frmAddAdvancedIndividualLogin
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.grpDatabase);
			this.Controls.Add(this.grpWinLogin);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAddAdvancedIndividualLogin";
			this.ShowInTaskbar = false;
			this.grpWinLogin.ResumeLayout(false);
			this.grpWinLogin.PerformLayout();
			this.grpDatabase.ResumeLayout(false);
			this.grpDatabase.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void databaseLogin_Load(object sender, System.EventArgs e)
		{
		}

		// use this function if you want to add a new login
		public  bool AddLogin(String server, String instance, String database, String version, bool bOSAuth, out JTX.IJTXDBLogin pDBLogin)
		{
			JTX.IJTXDBLogin pDBL = new JTX.JTXDBLoginClass();
			pDBL.Server = server;
			pDBL.Instance = instance;
			pDBL.Database = database;
			pDBL.Version = version;
			// Passing the negation of bOSAuth as the "new" argument decides the authentication
			// mode, because this login has an empty user name. With bOSAuth true, the control
			// selects OS authentication; with bOSAuth false, it stays on database authentication
			// with a blank password.
			databaseLogin.SetDBLogin(pDBL, (bOSAuth == false));

			// This must come after SetDBLogin: the TextChanged handlers write into whichever login
			// the control holds at that moment, and they also re-enable the Test Connection
			// button.
			txtServer.Text = server;
			txtInstance.Text = instance;
			ShowDialog();
			// The out value is cleared first, so a cancelled dialog always returns false with a
			// null login.
			pDBLogin = null;
			if (m_bCancelled)
				return false;
			// This is the same object created above, carrying everything edited in the dialog. The
			// Windows login key is copied into it only on OK.
			pDBLogin = databaseLogin.GetDBLogin();
			pDBLogin.Key = txtWinLogin.Text;
			return true;
		}

		// use this function if you want to edit an existing login
		public  bool EditLogin(JTX.IJTXDBLogin pDBLogin)
		{
			// The control edits this object in place, so changes to server, instance, database,
			// user name or password reach the caller's login even when the dialog is cancelled.
			// Only Key waits for OK.
			databaseLogin.SetDBLogin(pDBLogin, false);
			txtWinLogin.Text = pDBLogin.Key;
			txtServer.Text = pDBLogin.Server;
			txtInstance.Text = pDBLogin.Instance;
			ShowDialog();
			if (m_bCancelled)
				return false;
			pDBLogin.Key = txtWinLogin.Text;
			return true;
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// Keeps the dialog open unless the embedded control's input is valid and a Windows
			// login is entered. For example, database authentication with a user name but a blank
			// password does nothing here.
			if (databaseLogin.ValidInput() == false || txtWinLogin.Text == "")
			{
				return;
			}

			// mark the user as not canceled
			m_bCancelled = false;
			
			// close the window (ending the dialog through DialogResult: under mono, Hide leaves the other forms disabled)
			this.DialogResult = DialogResult.OK;
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			
			// mark the user as canceled
			m_bCancelled = true;

			// close the window
			this.DialogResult = DialogResult.Cancel;
		}

		private void txtServer_TextChanged(object sender, System.EventArgs e)
		{
			// Writes straight into the control's current login and re-enables Test Connection, so
			// a changed server has to be tested again.
			databaseLogin.GetDBLogin().Server = txtServer.Text;
			databaseLogin.InvalidateConnectionInfo();
		}

		private void txtInstance_TextChanged(object sender, System.EventArgs e)
		{
			databaseLogin.GetDBLogin().Instance = txtInstance.Text;
			databaseLogin.InvalidateConnectionInfo();
		}
	}
}
