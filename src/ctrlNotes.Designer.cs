namespace ESRI.ArcGIS.JTXExt
{
    partial class ctrlNotes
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlNotes));
            this.textBox_notes = new System.Windows.Forms.RichTextBox();
            this.jobNotes_title = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBox_notes
            // 
            this.textBox_notes.AcceptsTab = true;
            resources.ApplyResources(this.textBox_notes, "textBox_notes");
            this.textBox_notes.AutoWordSelection = true;
            this.textBox_notes.Name = "textBox_notes";
            this.textBox_notes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_notes_KeyDown);
            this.textBox_notes.TextChanged += new System.EventHandler(this.richTextBox_notes_TextChanged);
            // 
            // jobNotes_title
            // 
            resources.ApplyResources(this.jobNotes_title, "jobNotes_title");
            this.jobNotes_title.Name = "jobNotes_title";
            // 
            // ctrlNotes
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.jobNotes_title);
            this.Controls.Add(this.textBox_notes);
            this.DoubleBuffered = true;
            this.Name = "ctrlNotes";
            this.VisibleChanged += new System.EventHandler(this.ctrlNotes_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RichTextBox textBox_notes;
        private System.Windows.Forms.Label jobNotes_title;
    }
}
