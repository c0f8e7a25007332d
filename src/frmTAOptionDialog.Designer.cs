namespace ESRI.ArcGIS.JTXExt
{
    partial class frmTAOptionDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton rdoAttach;
        private System.Windows.Forms.RadioButton rdoHistory;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTAOptionDialog));
			this.rdoAttach = new System.Windows.Forms.RadioButton();
			this.rdoHistory = new System.Windows.Forms.RadioButton();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// rdoAttach
			// 
			resources.ApplyResources(this.rdoAttach, "rdoAttach");
			this.rdoAttach.Checked = true;
			this.rdoAttach.Name = "rdoAttach";
			this.rdoAttach.TabStop = true;
			this.rdoAttach.UseVisualStyleBackColor = true;
			// 
			// rdoHistory
			// 
			resources.ApplyResources(this.rdoHistory, "rdoHistory");
			this.rdoHistory.Name = "rdoHistory";
			this.rdoHistory.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// frmTAOptionDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.rdoHistory);
			this.Controls.Add(this.rdoAttach);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmTAOptionDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();
        }

        #endregion
    }
}
