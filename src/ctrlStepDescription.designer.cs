namespace ESRI.ArcGIS.JTXExt
{
    partial class ctrlStepDescription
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlStepDescription));
            this.comboBox_currentSteps = new System.Windows.Forms.ComboBox();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.runButton = new System.Windows.Forms.Button();
            this.checkButton = new System.Windows.Forms.Button();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.stepdescTitle = new System.Windows.Forms.Label();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBox_currentSteps
            // 
            this.comboBox_currentSteps.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_currentSteps.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_currentSteps, "comboBox_currentSteps");
            this.comboBox_currentSteps.Name = "comboBox_currentSteps";
            this.comboBox_currentSteps.SelectedIndexChanged += new System.EventHandler(this.comboBox_currentSteps_SelectedIndexChanged);
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.label1);
            this.groupBox.Controls.Add(this.comboBox_currentSteps);
            this.groupBox.Controls.Add(this.runButton);
            this.groupBox.Controls.Add(this.checkButton);
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Name = "groupBox";
            this.groupBox.TabStop = false;
            // 
            // runButton
            // 
            resources.ApplyResources(this.runButton, "runButton");
            this.runButton.Image = global::ESRI.ArcGIS.JTXExt.Properties.Resources.ExecuteStep16;
            this.runButton.Name = "runButton";
            this.runButton.Click += new System.EventHandler(this.runButton_Click);
            // 
            // checkButton
            // 
            this.checkButton.Image = global::ESRI.ArcGIS.JTXExt.Properties.Resources.MarkAsComplete16;
            resources.ApplyResources(this.checkButton, "checkButton");
            this.checkButton.Name = "checkButton";
            this.checkButton.Click += new System.EventHandler(this.checkButton_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.stepdescTitle);
            this.splitContainer.Panel1.Controls.Add(this.groupBox);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.webBrowser);
            // 
            // stepdescTitle
            // 
            resources.ApplyResources(this.stepdescTitle, "stepdescTitle");
            this.stepdescTitle.Name = "stepdescTitle";
            // 
            // webBrowser
            // 
            this.webBrowser.AllowWebBrowserDrop = false;
            resources.ApplyResources(this.webBrowser, "webBrowser");
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ctrlStepDescription
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.splitContainer);
            this.DoubleBuffered = true;
            this.Name = "ctrlStepDescription";
            this.VisibleChanged += new System.EventHandler(this.ctrlStepDescription_VisibleChanged);
            this.Resize += new System.EventHandler(this.ctrlStepDescription_Resize);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBox_currentSteps;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Button runButton;
        private System.Windows.Forms.Button checkButton;
        private System.Windows.Forms.Label stepdescTitle;
        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.Label label1;
    }
}
