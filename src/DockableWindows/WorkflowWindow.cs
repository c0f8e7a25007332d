using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;

using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI;

namespace ESRI.ArcGIS.JTXExt.DockableWindows
{
	/// <summary>
	/// This fixed Guid is the COM class identity that the registration functions below record, so
	/// changing it makes the window a different component.
	/// </summary>
	[Guid("F283E24D-AE61-4377-AA5D-A49331CFD843")]
	public class WorkflowWindow : UserControl, IDockableWindowDef, IDockableWindowImageDef, IJTXJobListener, IJTXExtensionJobUpdater
	{
		IApplication m_pApp = null;

		//Easier access to Job Manager
		private IJTXExtension m_pJTXExt = null;

		//Application object used by Workflow Panel
		private IJTXApplication m_pJTXApp = null;

		#region Component Category Registration
		/// <summary>
		/// Runs at COM registration and adds the class to the dockable window category so the
		/// application lists it.
		/// </summary>
		[ComRegisterFunction]
		[ComVisible(false)]
		static void RegisterFunction(string regKey)
		{
			MxDockableWindows.Register(regKey);
		}

		[ComUnregisterFunction]
		[ComVisible(false)]
		static void UnregisterFunction(string regKey)
		{
			MxDockableWindows.Unregister(regKey);
		}
		#endregion

		public WorkflowWindow()
		{
		}

		#region IDockableWindowDef Members

		public string Caption
		{
			get
			{
				return Properties.Resources.JobWorkflowCaption;
			}
		}

		public int ChildHWND
		{
			get
			{
				// Reading Handle creates the native window if it does not exist yet.
				return this.Handle.ToInt32();
			}
		}

		//Used to help release WorkflowPanel events
		private bool m_bListenersNotInitialized = true;

		/// <summary>
		/// Controls are built here rather than in the constructor, so ctrlWorkflow is null until
		/// the host calls OnCreate.
		/// </summary>
		public void OnCreate(object hook)
		{
			//Load controls added to WorkflowWindow
			InitializeComponent();

			//Save reference to IApplication
			m_pApp = hook as IApplication;

			//Get a reference to the Job Manager Extension
			if (m_pJTXExt == null)
				m_pJTXExt = (IJTXExtension)m_pApp.FindExtensionByName(Properties.Resources.ExtensionName);

			//Register as listener for Job Manager events
			m_pJTXExt.AttachListener(this);
			((IJTXExtension4)m_pJTXExt).AttachUpdater(this);

			//This will be valid if Job Manager Window was opened first
			if (m_pJTXExt.JobID > 0)
			{
				// A positive JobID means a job was opened before this window existed, so the panel
				// is attached and filled at once.
				if ((m_pJTXExt.Database != null) && (m_pJTXExt.Job != null))
				{
					m_pJTXApp = JTXArcMapApplication.GetInstance(m_pJTXExt.Database);
					ctrlWorkflow.Attach(m_pJTXApp);
					ctrlWorkflow.SetJob(m_pJTXExt.Job);
				}
			}
			//Workflow Window loaded before Job Manager Window This 
			//will set up radiobutton for Workflow Panel Addins when Job Is Loaded
			else
			{
				// No job yet; JobChanged attaches the panel when the first job arrives.
				ctrlWorkflow.InitializeBeforeJobLoad();
			}
		}

		/// <summary>
		/// Prompting comes first while the control still holds its job, and detaching comes before
		/// disposal so the extension stops calling into a disposed control.
		/// </summary>
		public void OnDestroy()
		{
			//Give user a chance to save associated data
			ctrlWorkflow.PromptSave();

			((IJTXExtension4)m_pJTXExt).DetachUpdater(this);
			m_pJTXExt.DetachListener(this);
			//Dispose of JTXUI control
			ctrlWorkflow.Dispose();
		}

		/// <summary>
		/// Returning this lets the extension reach WorkflowPanel.
		/// </summary>
		public object UserData
		{
			//Give this access to the Job Manager
			get { return this; }
		}

		string IDockableWindowDef.Name
		{
			get { return this.Name; }
		}

		#endregion

		public subpanelWorkflow WorkflowPanel
		{
			get { return ctrlWorkflow; }
		}

		#region JTXWorkflow event handlers
		/// <summary>
		/// The string passed is this class's full name.
		/// </summary>
		private void ctrlWorkflow_OnJobUpdated(object sender, JobUpdatedEventArgs e)
		{
			((IJTXExtension4)m_pJTXExt).UpdateJob("ESRI.ArcGIS.JTXExt.DockableWindows.WorkflowWindow");
		}

		/// <summary>
		/// Reloads the job by ID so the panel shows its stored state.
		/// </summary>
		private void ctrlWorkflow_OnJobInvalidated(object sender, JobInvalidatedEventArgs e)
		{
			//Locked job was prematurely closed
			IJTXJob ipJob = m_pJTXExt.Database.JobManager.GetJob(e.InvalidatedJobID);
			ctrlWorkflow.SetJob(ipJob);

			((IJTXExtension4)m_pJTXExt).UpdateJob("ESRI.ArcGIS.JTXExt.DockableWindows.WorkflowWindow");
		}

		private void ctrlWorkflow_OnWorkflowUpdated(object sender, WorkflowUpdatedEventArgs e)
		{
			//refresh the job to reflect  the new status of the job
			ctrlWorkflow.SetJob(e.Job);
			((IJTXExtension4)m_pJTXExt).UpdateJob("ESRI.ArcGIS.JTXExt.DockableWindows.WorkflowWindow");
		}

		#endregion

		#region IJTXJobListener Members

		/// <summary>
		/// Does nothing while Database is null, so handlers stay unhooked until a job arrives with
		/// a database.
		/// </summary>
		public void JobChanged(IJTXJob ipNewJob)
		{
			//Connect ctrlWorkflow to database
			if (m_pJTXExt.Database != null)
			{
				// The application object is created once and reused for later jobs.
				if (m_pJTXApp == null)
				{
					m_pJTXApp = new JTXArcMapApplication(m_pJTXExt.Database);
					ctrlWorkflow.Attach(m_pJTXApp);
				}

				ctrlWorkflow.SetJob(ipNewJob);
				
				// Handlers are hooked only once, so repeated job changes never add duplicate
				// subscriptions.
				if (m_bListenersNotInitialized)
				{
					//Hook into events
					ctrlWorkflow.OnJobUpdated += new OnJobUpdatedEventHandler(ctrlWorkflow_OnJobUpdated);
					ctrlWorkflow.OnJobInvalidated += new OnJobInvalidatedEventHandler(ctrlWorkflow_OnJobInvalidated);
					ctrlWorkflow.OnWorkflowUpdated += new EventHandler<WorkflowUpdatedEventArgs>(ctrlWorkflow_OnWorkflowUpdated);

					m_bListenersNotInitialized = false;
				}
			}
		}

		#endregion

		#region IJTXExtensionJobUpdater Members

		public void JobUpdated(IJTXJob pUpdatedJob)
		{
			if (m_pJTXExt.Database != null)
			{
				// Attaches lazily as JobChanged does, in case an update arrives first.
				if (m_pJTXApp == null)
				{
					m_pJTXApp = new JTXArcMapApplication(m_pJTXExt.Database);
					ctrlWorkflow.Attach(m_pJTXApp);
				}

				ctrlWorkflow.SetJob(m_pJTXExt.Job);
			}
		}

		#endregion

		#region IDockableWindowImageDef Members

		/// <summary>
		/// 32x32 bitmap
		/// </summary>
		public int Bitmap
		{
			get
			{
				System.Drawing.Bitmap bitmap = Properties.Resources.workflow;
				// The top-left pixel's colour becomes transparent.
				bitmap.MakeTransparent(bitmap.GetPixel(0, 0));//our image has a white background. Make it transparent.
				return bitmap.GetHbitmap().ToInt32();//return IntPtr
			}
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private ESRI.ArcGIS.JTXUI.subpanelWorkflow ctrlWorkflow;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctrlWorkflow = new ESRI.ArcGIS.JTXUI.subpanelWorkflow();
			this.SuspendLayout();
			// 
			// ctrlWorkflow
			// 
			this.ctrlWorkflow.AllowDrop = true;
			this.ctrlWorkflow.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.ctrlWorkflow.BackColor = System.Drawing.SystemColors.Control;
			this.ctrlWorkflow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ctrlWorkflow.Location = new System.Drawing.Point(0, 0);
			this.ctrlWorkflow.Name = "ctrlWorkflow";
			this.ctrlWorkflow.Size = new System.Drawing.Size(815, 499);
			this.ctrlWorkflow.TabIndex = 0;
			// 
			// WorkflowWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(818, 502);
			this.Controls.Add(this.ctrlWorkflow);
			this.Name = "WorkflowWindow";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
