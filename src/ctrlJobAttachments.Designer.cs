namespace ESRI.ArcGIS.JTXExt
{
    partial class ctrlJobAttachments
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.jobAttachments_title = new System.Windows.Forms.Label();
            this.lvAttachments = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.grpAdd = new System.Windows.Forms.GroupBox();
            this.rdoLink = new System.Windows.Forms.RadioButton();
            this.rdoURL = new System.Windows.Forms.RadioButton();
            this.rdoInDB = new System.Windows.Forms.RadioButton();
            this.txtReference = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.grpAdd.SuspendLayout();
            this.SuspendLayout();
            // 
            // jobAttachments_title
            // 
            this.jobAttachments_title.AutoSize = true;
            this.jobAttachments_title.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
            this.jobAttachments_title.Location = new System.Drawing.Point(3, 3);
            this.jobAttachments_title.Name = "jobAttachments_title";
            this.jobAttachments_title.Text = Properties.Resources.ManageAttachments;
            // 
            // lvAttachments
            // 
            this.lvAttachments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvAttachments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colType});
            this.lvAttachments.FullRowSelect = true;
            this.lvAttachments.HideSelection = false;
            this.lvAttachments.Location = new System.Drawing.Point(3, 22);
            this.lvAttachments.MultiSelect = false;
            this.lvAttachments.Name = "lvAttachments";
            this.lvAttachments.Size = new System.Drawing.Size(306, 120);
            this.lvAttachments.TabIndex = 0;
            this.lvAttachments.View = System.Windows.Forms.View.Details;
            this.lvAttachments.SelectedIndexChanged += new System.EventHandler(this.lvAttachments_SelectedIndexChanged);
            this.lvAttachments.DoubleClick += new System.EventHandler(this.lvAttachments_DoubleClick);
            // 
            // colName
            // 
            this.colName.Text = Properties.Resources.JobAttachmentsNameCol;
            this.colName.Width = 220;
            // 
            // colType
            // 
            this.colType.Text = "";
            this.colType.Width = 80;
            // 
            // btnOpen
            // 
            this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpen.Enabled = false;
            this.btnOpen.Location = new System.Drawing.Point(153, 146);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(75, 23);
            this.btnOpen.TabIndex = 1;
            this.btnOpen.Text = "Open";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemove.Enabled = false;
            this.btnRemove.Location = new System.Drawing.Point(234, 146);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // grpAdd
            // 
            this.grpAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAdd.Controls.Add(this.rdoLink);
            this.grpAdd.Controls.Add(this.rdoURL);
            this.grpAdd.Controls.Add(this.rdoInDB);
            this.grpAdd.Controls.Add(this.txtReference);
            this.grpAdd.Controls.Add(this.btnBrowse);
            this.grpAdd.Controls.Add(this.btnAdd);
            this.grpAdd.Enabled = false;
            this.grpAdd.Location = new System.Drawing.Point(3, 173);
            this.grpAdd.Name = "grpAdd";
            this.grpAdd.Size = new System.Drawing.Size(306, 72);
            this.grpAdd.TabIndex = 3;
            this.grpAdd.TabStop = false;
            // 
            // rdoLink
            // 
            this.rdoLink.AutoSize = true;
            this.rdoLink.Checked = true;
            this.rdoLink.Location = new System.Drawing.Point(6, 14);
            this.rdoLink.Name = "rdoLink";
            this.rdoLink.TabIndex = 0;
            this.rdoLink.TabStop = true;
            this.rdoLink.Text = Properties.Resources.AsLink;
            this.rdoLink.UseVisualStyleBackColor = true;
            // 
            // rdoURL
            // 
            this.rdoURL.AutoSize = true;
            this.rdoURL.Location = new System.Drawing.Point(102, 14);
            this.rdoURL.Name = "rdoURL";
            this.rdoURL.TabIndex = 1;
            this.rdoURL.Text = Properties.Resources.AsURL;
            this.rdoURL.UseVisualStyleBackColor = true;
            // 
            // rdoInDB
            // 
            this.rdoInDB.AutoSize = true;
            this.rdoInDB.Location = new System.Drawing.Point(198, 14);
            this.rdoInDB.Name = "rdoInDB";
            this.rdoInDB.TabIndex = 2;
            this.rdoInDB.Text = Properties.Resources.InDB;
            this.rdoInDB.UseVisualStyleBackColor = true;
            // 
            // txtReference
            // 
            this.txtReference.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtReference.Location = new System.Drawing.Point(6, 40);
            this.txtReference.Name = "txtReference";
            this.txtReference.Size = new System.Drawing.Size(183, 20);
            this.txtReference.TabIndex = 3;
            this.txtReference.TextChanged += new System.EventHandler(this.txtReference_TextChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(195, 38);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(28, 23);
            this.btnBrowse.TabIndex = 4;
            this.btnBrowse.Text = "...";
            this.toolTip.SetToolTip(this.btnBrowse, Properties.Resources.BrowseToAttachment);
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Enabled = false;
            this.btnAdd.Location = new System.Drawing.Point(229, 38);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(71, 23);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // ctrlJobAttachments
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.grpAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.lvAttachments);
            this.Controls.Add(this.jobAttachments_title);
            this.Name = "ctrlJobAttachments";
            this.Size = new System.Drawing.Size(312, 250);
            this.grpAdd.ResumeLayout(false);
            this.grpAdd.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label jobAttachments_title;
        private System.Windows.Forms.ListView lvAttachments;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.GroupBox grpAdd;
        private System.Windows.Forms.RadioButton rdoLink;
        private System.Windows.Forms.RadioButton rdoURL;
        private System.Windows.Forms.RadioButton rdoInDB;
        private System.Windows.Forms.TextBox txtReference;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
