using System;
using System.ComponentModel;
using System.Windows.Forms;
using JTX = ESRI.ArcGIS.JTX;
using System.Security.Principal;
using ESRI.ArcGIS.JTX.CommonUtilities;

namespace ESRI.ArcGIS.JTXExt
{
	/// <summary>
	/// This is a user control container for gathering database authentication information,
	/// which can also test whether a connection can be made
	/// </summary>
	public class DatabaseLogin : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Button cmdTestConnection;
        private System.ComponentModel.Container components;
		private System.Windows.Forms.Label lblDatabase;
		private System.Windows.Forms.TextBox txtDatabase;
		private System.Windows.Forms.RadioButton optDBAuthentication;
		private System.Windows.Forms.RadioButton optOSAuthentication;

		private const String NULL_PASSWORD = "Fooey"; // if the password field has a simulated password in it, the actual password should not be set
		/// <summary>
		/// Receives every edit as it is typed. SetDBLogin can swap it for the caller's object,
		/// which is then edited in place.
		/// </summary>
		internal JTX.IJTXDBLogin m_pLogin = new JTX.JTXDBLoginClass(); 

		private string m_strServer = "";
		private string m_strInstance = "";
		private string m_strVersion = "";

		public DatabaseLogin()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            cmdTestConnection.Enabled = ValidInput();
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseLogin));
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.cmdTestConnection = new System.Windows.Forms.Button();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.optDBAuthentication = new System.Windows.Forms.RadioButton();
            this.optOSAuthentication = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // txtUserName
            // 
            resources.ApplyResources(this.txtUserName, "txtUserName");
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.TextChanged += new System.EventHandler(this.txtUserName_TextChanged);
            // 
            // cmdTestConnection
            // 
            resources.ApplyResources(this.cmdTestConnection, "cmdTestConnection");
            this.cmdTestConnection.Name = "cmdTestConnection";
            this.cmdTestConnection.Click += new System.EventHandler(this.cmdTestConnection_Click);
            // 
            // lblDatabase
            // 
            resources.ApplyResources(this.lblDatabase, "lblDatabase");
            this.lblDatabase.Name = "lblDatabase";
            // 
            // txtDatabase
            // 
            resources.ApplyResources(this.txtDatabase, "txtDatabase");
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.TextChanged += new System.EventHandler(this.txtDatabase_TextChanged);
            // 
            // optDBAuthentication
            // 
            resources.ApplyResources(this.optDBAuthentication, "optDBAuthentication");
            this.optDBAuthentication.Checked = true;
            this.optDBAuthentication.Name = "optDBAuthentication";
            this.optDBAuthentication.TabStop = true;
            this.optDBAuthentication.UseVisualStyleBackColor = true;
            this.optDBAuthentication.CheckedChanged += new System.EventHandler(this.optDBAuthentication_CheckedChanged);
            // 
            // optOSAuthentication
            // 
            resources.ApplyResources(this.optOSAuthentication, "optOSAuthentication");
            this.optOSAuthentication.Name = "optOSAuthentication";
            this.optOSAuthentication.TabStop = true;
            this.optOSAuthentication.UseVisualStyleBackColor = true;
            this.optOSAuthentication.CheckedChanged += new System.EventHandler(this.optOSAuthentication_CheckedChanged);
            // 
            // DatabaseLogin
            // 
            this.Controls.Add(this.optOSAuthentication);
            this.Controls.Add(this.optDBAuthentication);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtDatabase);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblDatabase);
            this.Controls.Add(this.cmdTestConnection);
            this.Controls.Add(this.txtUserName);
            this.Name = "DatabaseLogin";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void cmdTestConnection_Click(object sender, System.EventArgs e)
		{
			// test password
			// make another connection to the database
			// if no errors, mark the password as valid
			if (m_pLogin.TestConnection() == false)
			{
				String strMessage = JTXExt.Properties.Resources.ConnectionFailed;
				MessageBox.Show(strMessage, strMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// Stays disabled after a successful test until an input change or
			// InvalidateConnectionInfo enables it again.
			cmdTestConnection.Enabled = false;
		}

		public bool ValidInput()
		{
            // Operating-system authentication needs nothing. Database authentication needs both
            // user name and password. The database name is never required, and the placeholder
            // password counts as filled.
            return ((txtUserName.Text != "" && txtPassword.Text != "") || optOSAuthentication.Checked == true);
		}

		private void grpAccount_Enter(object sender, System.EventArgs e)
		{
		}

		private void txtDatabase_TextChanged(object sender, System.EventArgs e)
		{
			m_pLogin.Database = txtDatabase.Text;
            cmdTestConnection.Enabled = ValidInput();
		}

		private void txtUserName_TextChanged(object sender, System.EventArgs e)
		{
			m_pLogin.UserName = txtUserName.Text;
            cmdTestConnection.Enabled = ValidInput();
		}

		private void txtPassword_TextChanged(object sender, System.EventArgs e)
		{
			// if we actually changed the text
			if (txtPassword.Text != NULL_PASSWORD && txtPassword.Text != "")
			{
				// Placeholder and empty text never reach the login, so an existing password
				// survives until a new one is typed.
				m_pLogin.Password = txtPassword.Text;
			}
            cmdTestConnection.Enabled = ValidInput();
		}

		public void InvalidateConnectionInfo()
		{
			cmdTestConnection.Enabled = true;
		}
		public void SetDBLogin(JTX.IJTXDBLogin value, bool bNew)
		{
			// A null value keeps the current login object.
			if (value != null)
				m_pLogin = value;

			// Setting these boxes fires their TextChanged handlers, which write the same values
			// back into m_pLogin.
			txtDatabase.Text = m_pLogin.Database;
			txtUserName.Text = m_pLogin.UserName;
			// An empty user name on an existing login means operating-system authentication. A new
			// login stays on database authentication with a blank password. A login with a user
			// name shows database authentication and the placeholder, so its stored password is
			// left alone.
			if (m_pLogin.UserName == "")
			{
				if (bNew == false)
				{
					txtPassword.Text = "";
					optOSAuthentication.Checked = true;
				}
				else
					txtPassword.Text = "";
			}
			else
			{
				optDBAuthentication.Checked = true;
				txtPassword.Text = NULL_PASSWORD;
			}

			cmdTestConnection.Enabled = ValidInput();
		}

		public JTX.IJTXDBLogin GetDBLogin()
		{
			return m_pLogin;
		}

		/// <summary>
		/// Gets or sets the server name.
		/// </summary>
		public string Server
		{
			get
			{
				// Held only in this control and never copied into m_pLogin.
				return m_strServer;
			}
			set
			{
				m_strServer = value;
			}
		}

		/// <summary>
		/// Gets or sets the service name.
		/// </summary>
		public string Service
		{
			get
			{
				// Backed by m_strInstance. Like Server, it does not reach m_pLogin.
				return m_strInstance;
			}
			set
			{
				m_strInstance = value;
			}

		}

		/// <summary>
		/// Gets or sets the database name.
		/// </summary>
		public string Database
		{
			get
			{
				return txtDatabase.Text;
			}
			set
			{
				txtDatabase.Text = value;
			}

		}

		/// <summary>
		/// Gets or sets the database user name.
		/// </summary>
		public string UserName
		{
			get
			{
				return txtUserName.Text;
			}
			set
			{
				txtUserName.Text = value;
			}

		}

		/// <summary>
		/// Gets or sets the database password.
		/// </summary>
		public string Password
		{
			get
			{
				return txtPassword.Text;
			}
			set
			{
				txtPassword.Text = value;
			}

		}

		/// <summary>
		/// Gets or sets the version name.
		/// </summary>
		public string Version
		{
			get
			{
				return m_strVersion;
			}
			set
			{
				m_strVersion = value;
			}

		}

		private void EnableAuthentication()
		{
			// enable the following controls if database authentication is selected
			bool bEnable = optDBAuthentication.Checked;

			lblUserName.Enabled = bEnable;
			txtUserName.Enabled = bEnable;
			lblPassword.Enabled = bEnable;
			txtPassword.Enabled = bEnable;
		}

		private void optDBAuthentication_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableAuthentication();
            cmdTestConnection.Enabled = ValidInput();
            if (optDBAuthentication.Checked)
            {
                // Switching back to database authentication restores the user name from the text
                // box.
                m_pLogin.UserName = txtUserName.Text;
            }
		}

		private void optOSAuthentication_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableAuthentication();
            cmdTestConnection.Enabled = ValidInput();
            if (optOSAuthentication.Checked)
            {
                // An empty user name is what SetDBLogin reads back as operating-system
                // authentication.
                m_pLogin.UserName = "";
            }
		}
	}
}
