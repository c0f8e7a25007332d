/*
 * Shows the extension's current job in a dockable window, using one embedded job-information
 * control whose view is chosen by toolbar buttons. OnCreate registers the window with the
 * extension as a job listener and a job updater, so JobChanged and JobUpdated push each new or
 * edited job into the control; OnDestroy detaches both. The chosen view is kept in current_tab,
 * and every SetDatabase call passes a view number: 1 properties, 2 history, 3 attachments, 4 step
 * description, 5 notes, and 6 from the save button. If there is no job at creation, the window
 * stays disabled and m_bIsInvalid tells Init to load the properties view later.
 */
#pragma warning disable 1591

namespace ESRI.ArcGIS.JTXExt
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using System.Runtime.InteropServices;

	using ESRI.ArcGIS.ADF.CATIDs;
	using ESRI.ArcGIS.Framework;
	using ESRI.ArcGIS.ArcMapUI;
	using ESRI.ArcGIS.Carto;
	using ESRI.ArcGIS.Geodatabase;
	using ESRI.ArcGIS.SystemUI;
	using ESRI.ArcGIS.Geometry;
	using ESRI.ArcGIS.Display;
	using ESRI.ArcGIS.JTX;

	/// <summary>
	/// No class interface is generated, so COM callers reach the window only through the interfaces
	/// it implements, under this fixed GUID.
	/// </summary>
	[ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None), Guid("df1322af-d5b3-4900-b8c4-16b50f4c1d17")]
	public class JobPropsDockWin : System.Windows.Forms.UserControl, IDockableWindowDef, IDockableWindowImageDef, IJTXJobListener, IJTXExtensionJobUpdater
    {
		private System.ComponentModel.Container components;
		private IApplication m_app = null;
        private IMxDocument m_mxDoc = null;
        MxDocument m_mxDocument = null;
        private Map m_map = null;
        private PageLayout m_pageLayout = null;
		private IJTXExtension m_pJTXExt = null;
		private ctrlJobInformation jobInfoCtrl;

		private System.Windows.Forms.ToolStrip jobInfoToolBar;
		private System.Windows.Forms.ToolStripButton jobPropButton;
		private System.Windows.Forms.ToolStripButton jobHistoryButton;
		private System.Windows.Forms.ToolStripButton jobAttachButton;
		private System.Windows.Forms.ToolStripButton jobStepDescriptionButton;
        private System.Windows.Forms.ToolStripButton jobNotesButton;
		private System.Windows.Forms.ToolStripButton saveButton;
		private System.Windows.Forms.ToolStripSeparator buttonSeparator;

		/// <summary>
		/// Holds the last job passed to JobChanged; the toolbar handlers read the extension's Job
		/// instead.
		/// </summary>
		private IJTXJob m_pJob;
		/// <summary>
		/// Set only when OnCreate finds no job; Init clears it after loading the window.
		/// </summary>
		private bool m_bIsInvalid;

		/// <summary>
		/// Stays 0 until a job arrives or a button picks a view; otherwise holds the view number
		/// last sent to the control.
		/// </summary>
		private int current_tab;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton refreshButton;

		#region ArcGIS DockableWindow COM Registration 
		  /// <summary>
		  /// Runs during COM registration and adds the class key to the dockable-window category so
		  /// the host can list the window.
		  /// </summary>
		  [ComRegisterFunction,ComVisible(false)]
            static void RegisterFunction(string regKey)
		{
			MxDockableWindows.Register(regKey); 
		}

		[ComUnregisterFunction,ComVisible(false)]
            static void UnregisterFunction(string regKey)
		{
			MxDockableWindows.Unregister(regKey); 
		}

        #endregion

		/// <summary>
		/// These bitmaps are loaded once per instance, and SetImage changes them in place before
		/// handing them to the buttons.
		/// </summary>
		System.Drawing.Bitmap jobProp_image = Properties.Resources.Icons_JobProps;
		System.Drawing.Bitmap jobHist_image = Properties.Resources.tab_job_history;
		System.Drawing.Bitmap jobAttach_image = Properties.Resources.tab_attachments;
		System.Drawing.Bitmap jobStepDesc_image = Properties.Resources.tab_step_description;
		System.Drawing.Bitmap jobNotes_image = Properties.Resources.tab_notes;
		System.Drawing.Bitmap save_image = Properties.Resources.save;
		System.Drawing.Bitmap refresh_image = Properties.Resources.Refresh16;

		public JobPropsDockWin()
		{
			InitializeComponent();

			// Must follow InitializeComponent, because SetImage assigns images to buttons that
			// InitializeComponent creates.
			SetImage();
		}

		#region Component Designer generated code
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobPropsDockWin));
			this.jobInfoCtrl = new ctrlJobInformation();
			this.jobInfoToolBar = new System.Windows.Forms.ToolStrip();
			this.jobPropButton = new System.Windows.Forms.ToolStripButton();
			this.jobHistoryButton = new System.Windows.Forms.ToolStripButton();
			this.jobAttachButton = new System.Windows.Forms.ToolStripButton();
			this.jobStepDescriptionButton = new System.Windows.Forms.ToolStripButton();
			this.jobNotesButton = new System.Windows.Forms.ToolStripButton();
			this.buttonSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.saveButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.refreshButton = new System.Windows.Forms.ToolStripButton();
			this.jobInfoToolBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// jobInfoCtrl
			// 
			this.jobInfoCtrl.AllowDrop = true;
			resources.ApplyResources(this.jobInfoCtrl, "jobInfoCtrl");
			this.jobInfoCtrl.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.jobInfoCtrl.Name = "jobInfoCtrl";
			// 
			// jobInfoToolBar
			// 
			this.jobInfoToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.jobInfoToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.jobPropButton,
            this.jobHistoryButton,
            this.jobAttachButton,
            this.jobStepDescriptionButton,
            this.jobNotesButton,
            this.buttonSeparator,
            this.saveButton,
            this.toolStripSeparator1,
            this.refreshButton});
			resources.ApplyResources(this.jobInfoToolBar, "jobInfoToolBar");
			this.jobInfoToolBar.Name = "jobInfoToolBar";
			// 
			// jobPropButton
			// 
			this.jobPropButton.Name = "jobPropButton";
			resources.ApplyResources(this.jobPropButton, "jobPropButton");
			this.jobPropButton.ToolTipText = global::ESRI.ArcGIS.JTXExt.Properties.Resources.JobProperties;
			this.jobPropButton.Click += new System.EventHandler(this.jobPropButton_Click);
			// 
			// jobHistoryButton
			// 
			this.jobHistoryButton.Name = "jobHistoryButton";
			resources.ApplyResources(this.jobHistoryButton, "jobHistoryButton");
			this.jobHistoryButton.ToolTipText = global::ESRI.ArcGIS.JTXExt.Properties.Resources.JobHistory;
			this.jobHistoryButton.Click += new System.EventHandler(this.jobHistoryButton_Click);
			// 
			// jobAttachButton
			// 
			this.jobAttachButton.Name = "jobAttachButton";
			resources.ApplyResources(this.jobAttachButton, "jobAttachButton");
			this.jobAttachButton.ToolTipText = global::ESRI.ArcGIS.JTXExt.Properties.Resources.ManageAttachments;
			this.jobAttachButton.Click += new System.EventHandler(this.jobAttachButton_Click);
			// 
			// jobStepDescriptionButton
			// 
			this.jobStepDescriptionButton.Name = "jobStepDescriptionButton";
			resources.ApplyResources(this.jobStepDescriptionButton, "jobStepDescriptionButton");
			this.jobStepDescriptionButton.ToolTipText = global::ESRI.ArcGIS.JTXExt.Properties.Resources.StepDescription;
			this.jobStepDescriptionButton.Click += new System.EventHandler(this.jobStepDescriptionButton_Click);
			// 
			// jobNotesButton
			// 
			this.jobNotesButton.Name = "jobNotesButton";
			resources.ApplyResources(this.jobNotesButton, "jobNotesButton");
			this.jobNotesButton.ToolTipText = global::ESRI.ArcGIS.JTXExt.Properties.Resources.Notes;
			this.jobNotesButton.Click += new System.EventHandler(this.jobNotesButton_Click);
			// 
			// buttonSeparator
			// 
			this.buttonSeparator.Name = "buttonSeparator";
			resources.ApplyResources(this.buttonSeparator, "buttonSeparator");
			// 
			// saveButton
			// 
			resources.ApplyResources(this.saveButton, "saveButton");
			this.saveButton.Name = "saveButton";
			this.saveButton.ToolTipText = global::ESRI.ArcGIS.JTXExt.Properties.Resources.SaveJobCaption;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// refreshButton
			// 
			this.refreshButton.Name = "refreshButton";
			resources.ApplyResources(this.refreshButton, "refreshButton");
			this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
			// 
			// JobPropsDockWin
			// 
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.jobInfoToolBar);
			this.Controls.Add(this.jobInfoCtrl);
			this.DoubleBuffered = true;
			this.jobInfoToolBar.ResumeLayout(false);
			this.jobInfoToolBar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Implementation of IDockableWindowDef

		/// <summary>
		/// Child window handle.
		/// </summary>
		public int ChildHWND
		{
			// Reading Handle creates the window handle if needed, and the value is cut to 32 bits
			// for the interface.
			get { return this.Handle.ToInt32(); }
		}

		/// <summary>
		/// Called when the dockable window is first loaded.
		/// </summary>
		/// <param name="hook">Object for dockable window to access the AO singleton for applications.</param>
		public void OnCreate(object hook)
		{
            m_app = hook as IApplication;

            m_mxDoc = m_app.Document as IMxDocument;
            m_mxDocument = m_app.Document as MxDocument;
            m_map = m_mxDoc.FocusMap as Map;
            m_pageLayout = m_mxDoc.PageLayout as PageLayout;

			// The extension is looked up by its resource name only if no reference is held yet.
			if (m_pJTXExt == null)
				m_pJTXExt = (IJTXExtension)m_app.FindExtensionByName(Properties.Resources.ExtensionName);
		
			// Any exception in this block is caught and discarded, and the fields set above keep
			// their values.
			try 
			{
				// Listening delivers JobChanged; registering as updater is how JobUpdated and Init
				// arrive.
				m_pJTXExt.AttachListener(this);

                // attach this as the observer to the extension.
                ((IJTXExtension4)m_pJTXExt).AttachUpdater(this);

				// A JobID of 0 or below means no job is loaded, so the window is disabled until
				// Init or JobChanged enables it.
				if (m_pJTXExt.JobID > 0)								
					JobChanged(m_pJTXExt.Job);
				else
				{
					jobInfoCtrl.Enabled=false;
					this.Enabled = false;
					m_bIsInvalid = true;
				} 
			}
			catch (Exception ex) {ex.ToString(); }

		}



		/// <summary>
		/// Called when the dockable window is destroyed. Dispose any resources created by the dockable window here.
		/// </summary>
		public void OnDestroy()
		{
			// detach this as an observer to the extension.
			((JTXExtension)m_pJTXExt).DetachUpdater(this);
			m_pJTXExt.DetachListener(this);

            // Clearing these drops the window's hold on the host and extension objects once it is
            // destroyed.
            m_pageLayout    = null;
            m_map           = null;
            m_mxDoc         = null;
            m_mxDocument    = null;
            m_app           = null;
            m_pJTXExt       = null;
            m_pJob          = null;
		}
    

		/// <summary>
		/// Dockable window caption.
		/// </summary>
		public string Caption
		{
			get
			{
				return Properties.Resources.JobInformation;
			}
		}

		/// <summary>
		/// Name for dockable window.
		/// </summary>
		public string Name
		{
			get
			{
				return "ESRI.ArcGIS.JTXExt.JobPropsDockWin";
			}
		}


		/// <summary>
		///  Dockable windows attached to MxDocuments should indicate which MxDocument the dockable window is attached to.
		/// </summary>
        public object UserData
		{
			get
			{
				// The control itself is the user data.
				return this;
			}
		}

    #endregion

    #region IJTXJobListener Members

    public void JobChanged(IJTXJob ipNewJob)
    {
        // A null job is ignored, so the previous job and view stay on screen.
        if (ipNewJob != null)
        {
            m_pJob = ipNewJob;

            // m_pJob is already replaced even when there is no database and nothing is redrawn.
            if (m_pJTXExt.Database != null)
            {
                //prompt to save the current job...if it's been modified (each method checks the condition and acts accordingly)
                this.jobInfoCtrl.PromptToSaveCurrentJob();

                // For example, the first job arrives with current_tab 0, which becomes 1 so the
                // properties view loads and the save state is computed. A later job while history
                // (2) is open reloads history and leaves the save button as it was.
                if (current_tab == 0) //nothing selected yet
                {
                    current_tab = 1;
                    this.jobInfoCtrl.SetDatabase(this.m_pJTXExt, this.m_pJob, current_tab);
                    this.UpdateSaveButtonState(m_pJob);

                }
                else
                {
                    this.jobInfoCtrl.SetDatabase(this.m_pJTXExt, this.m_pJob, current_tab);
                    if (current_tab == 1)
                        this.UpdateSaveButtonState(m_pJob);

                }
                // Clears the disabled state that OnCreate sets when it starts without a job.
                this.Enabled = true;
                this.jobInfoCtrl.Enabled = true;
            }
        }
    }

    #endregion

    #region "IJTXExtensionJobUpdater Members"
    public void Init()
    {
        // Only the first Init after a jobless creation loads the properties view; the flag is
        // cleared either way, so later calls do nothing.
        if (m_bIsInvalid)
        {
            // Writes an informational entry with code 1000 to the job database log.
            m_pJTXExt.Database.LogMessage(LogMessageSeverity.AGS_INFORMATION, 1000, "In Init 1");
            this.Enabled = true;
            this.jobInfoCtrl.SetDatabase(m_pJTXExt, m_pJTXExt.Job, 1);
            this.UpdateSaveButtonState(m_pJTXExt.Job);
            this.jobInfoCtrl.Enabled = true;
        }
        m_bIsInvalid = false;
    }

    #endregion 

		#region Supporting Methods

		private void SetImage()
		{
			// The colour of each image's top-left pixel becomes transparent across the whole
			// image.
			jobProp_image.MakeTransparent(jobProp_image.GetPixel(0,0));
			jobHist_image.MakeTransparent(jobHist_image.GetPixel(0,0));
			jobAttach_image.MakeTransparent(jobAttach_image.GetPixel(0,0));
			jobStepDesc_image.MakeTransparent(jobStepDesc_image.GetPixel(0,0));
			jobNotes_image.MakeTransparent(jobNotes_image.GetPixel(0, 0));
			save_image.MakeTransparent(save_image.GetPixel(0, 0));
			refresh_image.MakeTransparent(refresh_image.GetPixel(0, 0));

			jobPropButton.Image = jobProp_image;
			jobHistoryButton.Image = jobHist_image;
			jobAttachButton.Image = jobAttach_image;
			jobStepDescriptionButton.Image = jobStepDesc_image;
			jobNotesButton.Image = jobNotes_image;
			saveButton.Image = save_image;
			refreshButton.Image = refresh_image;

		}


		#region Toolbar Region

		private void jobPropButton_Click(object sender, System.EventArgs e)
		{
			// Properties and notes recompute the save state, while history, attachments and step
			// description turn saving off.
			this.current_tab = 1;
			this.UpdateSaveButtonState(m_pJTXExt.Job);
            this.jobInfoCtrl.SetDatabase(this.m_pJTXExt, this.m_pJTXExt.Job, 1);
		}

		private void jobHistoryButton_Click(object sender, System.EventArgs e)
		{
			this.current_tab = 2;
			this.saveButton.Enabled = false;
            this.jobInfoCtrl.SetDatabase(this.m_pJTXExt, this.m_pJTXExt.Job, 2);
		}

		private void jobAttachButton_Click(object sender, System.EventArgs e)
		{
			this.current_tab = 3;
			this.saveButton.Enabled = false;
            this.jobInfoCtrl.SetDatabase(this.m_pJTXExt, this.m_pJTXExt.Job, 3);
		}

		private void jobStepDescriptionButton_Click(object sender, System.EventArgs e)
		{
			this.current_tab = 4;
			this.saveButton.Enabled = false;
            this.jobInfoCtrl.SetDatabase(this.m_pJTXExt, this.m_pJTXExt.Job, 4);
		}

		private void jobNotesButton_Click(object sender, System.EventArgs e)
		{
			this.current_tab = 5;
            this.UpdateSaveButtonState(m_pJTXExt.Job);
			this.jobInfoCtrl.SetDatabase(this.m_pJTXExt, this.m_pJTXExt.Job, 5);
		}

		private void saveButton_Click(object sender, System.EventArgs e)
		{
			// Sends view number 6 for the current job and leaves current_tab unchanged, so refresh
			// and updates keep the open view.
			this.jobInfoCtrl.SetDatabase(this.m_pJTXExt, this.m_pJTXExt.Job, 6);
		}

		private void refreshButton_Click(object sender, EventArgs e)
		{
			// Reloads whichever view is open, and passes 0 if none has been chosen yet.
			this.jobInfoCtrl.RefreshJob(current_tab);
		}

		#endregion

		#endregion

		#region IJTXExtensionJobUpdater Members

		public void JobUpdated(IJTXJob pUpdatedJob)
		{
            if (this.m_pJTXExt.Database != null)
            {
                // Redraws the open view with the updated job, but checks the save state only in
                // the properties view, unlike the notes button.
                this.jobInfoCtrl.SetDatabase(this.m_pJTXExt, pUpdatedJob, this.current_tab);
                if (current_tab == 1)
                    this.UpdateSaveButtonState(pUpdatedJob);
            }
		}

		#endregion

		#region IDockableWindowImageDef Members
		public int Bitmap
		{
			get
			{
				// Loads its own copy rather than reusing the field, and each read creates a new
				// GDI bitmap whose handle is cut to an int.
				Bitmap jobProp_image = Properties.Resources.Icons_JobProps;
				jobProp_image.MakeTransparent(jobProp_image.GetPixel(0,0));

				return jobProp_image.GetHbitmap().ToInt32();
			}
		}

		#endregion

		#region my methods

		private void UpdateSaveButtonState(IJTXJob job)
		{
            if (job != null)
            {
                // For example, a job whose UnavailableBy is null or "" enables save, while any
                // name there disables it.
                if (String.IsNullOrEmpty((job as IJTXJob5).UnavailableBy))
                {
                    this.saveButton.Enabled = true;
                }
                else
                {
                    this.saveButton.Enabled = false;
                }
            }
            else
            {
                // With no job there is nothing to save, so the button is disabled.
                this.saveButton.Enabled = false;
            }

		}


		#endregion

	}
}
