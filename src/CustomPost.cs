/*
 * Runs a toolbar command that records a job's edit-version changes as check-in transactions and
 * then posts that version into the version it was reconciled against. OnCreate finds the
 * application, the editor and the job extension, and both Enabled and OnClick depend on those
 * three fields. Enabled turns the command on only when the extension is enabled, a job is known,
 * an edit session is open and the edit workspace has been reconciled. OnClick repeats those checks
 * and reads three configuration flags. It then optionally evaluates spatial notifications, logs
 * transactions inside a session that is always ended, posts only when logging reported no errors,
 * and finally sends any notifications found. m_lJobID is written by OnClick and read by Enabled.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Geodatabase;
using JTX = ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.GeoDatabaseExtensions;
using JTXUtilities = ESRI.ArcGIS.JTX.Utilities;
using JTXUI = ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTX.CommonUtilities;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTXExt
{
	/// <summary>
	/// It posts the version with the attribute changes logged, as opposed to the ArcMap standard Save Edits.
	/// Conflicts will not be resolved with this version of posting.
	/// To change the post behavior, the calls to LogTransactions and Post may be modified.
	/// </summary>
	[Guid("56696D9A-3869-45b5-AF34-CAE84F646FF8")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CustomPost : ESRI.ArcGIS.SystemUI.ICommand
	{
        /// <summary>
        /// Holds the job ID from the last OnClick that got past its checks. Enabled counts any
        /// positive value as an active job, so once a post has been attempted this alone satisfies
        /// the job test even if the extension's Job later becomes null.
        /// </summary>
        public int m_lJobID;

		/// <summary>
		/// Rewritten by Enabled every time the command state is queried, holding the result of the
		/// job test.
		/// </summary>
		private bool m_bEnabled;
        /// <summary>
        /// Set by OnCreate from the hook. Until then, and if that cast fails, it stays null.
        /// </summary>
        private IApplication m_pApp = null;
        private ESRI.ArcGIS.Editor.IEditor m_pEditor = null;
        /// <summary>
        /// Looked up with "as", so it is null when no extension with that name exists or it has
        /// another type. Enabled and OnClick both test it before using it.
        /// </summary>
        private JTX.IJTXExtension m_pJtxExtension = null;

        private System.Drawing.Bitmap m_Bitmap;
        /// <summary>
        /// Holds the GDI handle returned by the Bitmap property. It stays at its default zero when
        /// loading the resource throws, because the constructor swallows the exception.
        /// </summary>
        private IntPtr m_hBitmap;

        public long IDC_WAIT = 32514;

        public CustomPost()
        {
            try
            {
                m_Bitmap = JTXExt.Properties.Resources.JTXpost16;
                if (m_Bitmap != null)
                {
                    // Uses the colour of the top-left pixel as the background colour and makes
                    // every pixel of that colour transparent before the GDI handle is created.
                    m_Bitmap.MakeTransparent(m_Bitmap.GetPixel(0, 0));
                    m_hBitmap = m_Bitmap.GetHbitmap();
                }
            }
            catch
            {
            }
        }

		#region Handling Registration
		// This method registers the command with the ArcObjects catalogue of commands
		[ComRegisterFunction()]
		static void Reg(string regKey)
		{
			MxCommands.Register(regKey);
		}

		// This method unregisters the command with the ArcObjects catalogue of commands
		[ComUnregisterFunction()]
		static void Unreg(string regKey)
		{
			MxCommands.Unregister(regKey);
		}
		#endregion
		#region Overridden Class Methods

		/// <summary>
		/// Logs the transactions of the active job's edit version against its reconcile version and then posts the edits.
		/// Posting is refused when the reconcile version is not the job's parent version or when errors were logged.
		/// If configured, spatial notifications are sent after a successful post.
		/// </summary>
		public void OnClick()
		{
			JTX.IJTXJobManager pJTXJobMgr;
			JTX.IJTXJob2 pJTXJob2;
			ESRI.ArcGIS.JTX.IJTXTransactionManager pJTXTransMgr;
			JTX.IJTXConfigurationProperties pJTXConfigProperties;
            JTX.IJTXTransactionSession2 pJTXTransSession2;
            JTX.IJTXTransactionSet pJTXTransSet;

            bool bTransactionSnapshot = false;
            bool bAbortPostOnUnregisteredLayers = false;

            IMouseCursor pMouseCursor = new MouseCursorClass();

            pMouseCursor.SetCursor(2);

			try
			{
				// Every early exit below follows the same pattern: show a warning, clear
				// status-bar pane 0 and return without touching the version.
				if (m_pJtxExtension == null)
				{
					MessageBox.Show(JTXExt.Properties.Resources.ExtensionNotLoad,
                                    JTXExt.Properties.Resources.CannotPost,
                                    MessageBoxButtons.OK,
							        MessageBoxIcon.Warning);

					m_pApp.StatusBar.set_Message(0, "");
					return;
				}

				// This is null when no edit session is open. Later it is cast to IVersion,
				// IVersionEdit and IVersionedWorkspace, so those steps assume a versioned
				// workspace.
				IWorkspace pWorkspace = m_pEditor.EditWorkspace;

				if (pWorkspace == null)
				{
					MessageBox.Show(JTXExt.Properties.Resources.NotEditSession,
                                    JTXExt.Properties.Resources.JTXPost,
							        MessageBoxButtons.OK, 
									MessageBoxIcon.Warning);

					m_pApp.StatusBar.set_Message(0, "");
					return;
				}

				//Get transaction/job manager
				JTX.IJTXDatabase pJTXDatabase = m_pJtxExtension.Database;

				pJTXJobMgr = pJTXDatabase.JobManager;
				pJTXTransMgr = pJTXDatabase.TransactionManager;
				JTX.IJTXConfiguration pJTXConfig = pJTXDatabase.ConfigurationManager;
				pJTXConfigProperties = (JTX.IJTXConfigurationProperties)pJTXConfig;
				// Each of the three flags defaults to false and becomes true only when its
				// property exists and equals "TRUE" ignoring case. For example, "true" enables a
				// flag, while "yes" or "1" leaves it false.
				if (pJTXConfigProperties.PropertyExists(Constants.JTX_PROPERTY_TRANSACTION_SNAPSHOT))
				{
					string sTransactionSnapshot = pJTXConfigProperties.GetProperty(Constants.JTX_PROPERTY_TRANSACTION_SNAPSHOT);
					bTransactionSnapshot = sTransactionSnapshot.Equals("TRUE", StringComparison.OrdinalIgnoreCase);
				}

				if (pJTXConfigProperties.PropertyExists(Constants.JTX_PROPERTY_ABORT_POST_UNREG_LAYERS))
				{
					string sAbortPostOnUnregisteredLayers = pJTXConfigProperties.GetProperty(Constants.JTX_PROPERTY_ABORT_POST_UNREG_LAYERS);
					bAbortPostOnUnregisteredLayers = sAbortPostOnUnregisteredLayers.Equals("TRUE", StringComparison.OrdinalIgnoreCase);
				}

                bool bSpatialNotifications = false;

                // This one flag gates both steps of notification: evaluating changes before the
                // post and calling Notify after a successful post.
                if (pJTXConfigProperties.PropertyExists(Constants.JTX_PROPERTY_SEND_SPAT_NOTIF_CUSTOM_POST))
                {
                    string sSpatialNotifications = pJTXConfigProperties.GetProperty(Constants.JTX_PROPERTY_SEND_SPAT_NOTIF_CUSTOM_POST);
                    bSpatialNotifications = sSpatialNotifications.Equals("TRUE", StringComparison.OrdinalIgnoreCase);
                }

                IVersion pVersion = (IVersion)pWorkspace;

                // Casting a null job gives null, so the check below catches the case where no job
                // is active.
                pJTXJob2 = (JTX.IJTXJob2)m_pJtxExtension.Job;
                if (pJTXJob2 == null)
                {
                    MessageBox.Show(JTXExt.Properties.Resources.NoActiveJob,
                                    JTXExt.Properties.Resources.JTXPost,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);

                    m_pApp.StatusBar.set_Message(0, "");

                    return;
                }

                JTX.IJTXDatabase2 pJTXDatabase2 = (JTX.IJTXDatabase2)m_pJtxExtension.Database;

                // Gets the workspace registered for the job's active database and version. The
                // database ID is passed on to GetAllChanges and CreateSession2 only when the
                // current edit workspace equals that workspace; otherwise null is passed.
                IWorkspace pJobDataWorkspace = pJTXDatabase2.GetDataWorkspace(pJTXJob2.ActiveDatabase.DatabaseID, pJTXJob2.VersionName);
                
                string strConnectedDatabaseID = null;

                if (pWorkspace.Equals(pJobDataWorkspace))
                {
                    strConnectedDatabaseID = pJTXJob2.ActiveDatabase.DatabaseID;
                }

				IVersionEdit pVersionEdit = (IVersionEdit) pVersion;
				// This stays null until the edit session has been reconciled. Enabled requires the
				// same condition, so this warning shows only if the state changed after the
				// command was enabled.
				IVersion pReconcileVersion = pVersionEdit.ReconcileVersion;

                if (pReconcileVersion == null)
				{
					MessageBox.Show(JTXExt.Properties.Resources.ReconcileFirst,
                                    JTXExt.Properties.Resources.JTXPost, 
							        MessageBoxButtons.OK,
							        MessageBoxIcon.Warning);

					m_pApp.StatusBar.set_Message(0, "");

					return;
				}

                // Version names are compared ignoring case. For example, a parent of "SDE.DEFAULT"
                // matches a reconcile version named "sde.default", but reconciling against any
                // other version stops here, so a post only ever goes to the job's parent.
                if (!(pJTXJob2.ParentVersion.Equals(pReconcileVersion.VersionName, StringComparison.OrdinalIgnoreCase)))
                {
                    string sWarning = string.Format(JTXExt.Properties.Resources.VersionNotMatch, pReconcileVersion.VersionName, pJTXJob2.ParentVersion);
                    MessageBox.Show(sWarning,
                                    JTXExt.Properties.Resources.JTXPost,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);

                    m_pApp.StatusBar.set_Message(0, "");

                    return;
                }

                // Checked before anything is logged, so no transactions are written for a post
                // that cannot happen. It is checked again after logging, just before Post.
                if (!pVersionEdit.CanPost())
				{
					MessageBox.Show(JTXExt.Properties.Resources.CannotPost,
                                    JTXExt.Properties.Resources.JTXPost, 
							        MessageBoxButtons.OK,
							        MessageBoxIcon.Warning);

					m_pApp.StatusBar.set_Message(0, "");

					return;
				}

                // Once we have begun the posting process, the mouse cursor is changed to the wait cursor
                //
                pMouseCursor.SetCursor(2);
                // Mouse Wait Cursor is now active

                pJTXTransSession2 = (JTX.IJTXTransactionSession2)pJTXTransMgr;

                // This job ID feeds change evaluation, session creation and transaction logging.
                // It also stays in the field for Enabled.
                m_lJobID = m_pJtxExtension.JobID;

                JTX.IJTXJob pJTXJob = m_pJtxExtension.Job;
                
                // Evaluate spatial notifications
                //
                bool bNotificationDetected = false;
                JTX.IJTXChangeRuleMatchSet pSpatialNotifResults = null;

                JTX.IJTXSpatialNotificationManager pJTXSpatialNotifyMgr = pJTXDatabase2.SpatialNotificationManager;

                // Changes are computed from the edit version against the reconcile version before
                // Post runs. Any exception here is discarded, which leaves bNotificationDetected
                // false, so no notification is sent but posting still goes ahead.
                try
                {
                    if (bSpatialNotifications)
                    {
                        JTX.IJTXVersionChanges pJTXVersionChanges = new JTX.JTXVersionChangesClass();
                        JTX.IJTXChangeSet pChanges = pJTXVersionChanges.GetAllChanges(pJTXDatabase2, m_lJobID, strConnectedDatabaseID, (IVersion)pWorkspace, pReconcileVersion);
                        pSpatialNotifResults = pJTXSpatialNotifyMgr.EvaluateSet(null, pChanges, out bNotificationDetected);
                    }
                }
                catch (System.Exception ) 
                {
                }

                // Starts true and becomes false only when CreateSession2 throws. The finally block
                // uses it to end only a session that was actually created.
                bool bCreateTransactionSession = true;

                // Filled by the out parameter of LogTransactions. It stays false when no session
                // was created, in which case the post goes ahead.
                bool bErrorsLogged = false;

                try
                {
					try
					{
                        try
                        {
						    pJTXTransSession2.CreateSession2(m_lJobID, strConnectedDatabaseID);
                        }
                        catch (System.Runtime.InteropServices.COMException e)
                        {
                            // Any COM error from session creation means nothing is logged. The
                            // tolerated code still reaches the posting step. Every other code
                            // shows its message and returns; because the flag is already false,
                            // the finally block does not call EndCurrentSession.
                            bCreateTransactionSession = false;
                            if (e.ErrorCode != -2147220655)
                            {   // Ignore "no changes to log" errors
                                MessageBox.Show(e.Message, JTXExt.Properties.Resources.ErrorLoggingTransactions,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }

                        if (bCreateTransactionSession)
                        {
                            m_pApp.StatusBar.set_Message(0, JTXExt.Properties.Resources.LoggingTransactions);
						    // Logs check-in transactions for the differences between the edit and
						    // reconcile versions under this job. The abort and snapshot arguments
						    // come from the configuration flags read above.
						    pJTXTransSet = pJTXTransMgr.LogTransactions((IVersionedWorkspace)pWorkspace, 
														        (IVersionedWorkspace)pReconcileVersion,
														        JTX.jtxTransactionType.jtxTransTypeCheckin,
														        m_lJobID,
														        bAbortPostOnUnregisteredLayers,
														        false,
														        bTransactionSnapshot,
                                                                out bErrorsLogged);

						    // Log action to show that transactions were logged.
						    JTX.IJTXActivityType pActType = pJTXConfig.GetActivityType("TransactionsLogged");

						    // When the configuration defines no "TransactionsLogged" activity
						    // type, no job-history entry is written. Otherwise [TRANS_COUNT]
						    // receives the size of the logged set; for example, 12 logged
						    // transactions record 12.
						    if (pActType != null)
						    {
							    IPropertySet pPropSet = new PropertySetClass();
							    pPropSet.SetProperty("[TRANS_COUNT]", pJTXTransSet.Count);
							    pJTXJob.LogJobAction(pActType, pPropSet, "");
						    }
                        }
						pVersion = (IVersion)pVersionEdit;
					}
					catch(System.Exception e)
					{
						// Any other failure during session work or logging shows its message and
						// returns without posting. The finally block below still runs first.
						MessageBox.Show(e.Message,
                                        JTXExt.Properties.Resources.ErrorLoggingTransactions,
								        MessageBoxButtons.OK,
								        MessageBoxIcon.Warning);
						return;
					}
                }
                finally
                {
                    if (bCreateTransactionSession)
                    {
                        // Runs on every way out of the try block, including both returns, so a
                        // created session is closed before the post is attempted or the method
                        // exits.
                        pJTXTransSession2.EndCurrentSession();
                    }
                }

				// Only post if no errors were logged with the transactions
				if (bErrorsLogged)
				{
                    // When logging reported errors, the user is told and Post is never called.
                    string strMsg = JTXExt.Properties.Resources.UnsuccessfulPost;
				    string strTitle = JTXExt.Properties.Resources.PostData;
				    MessageBox.Show(strMsg, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
                else if (pVersionEdit.CanPost()) 
				{
					// Reached only after CanPost is checked a second time, now after logging.
					m_pApp.StatusBar.set_Message(0, JTXExt.Properties.Resources.Posting);
					// Posts into the reconcile version by name. That name was checked earlier
					// against the job's parent version.
					pVersionEdit.Post(pReconcileVersion.VersionName);
                    string strMsg = string.Format(JTXExt.Properties.Resources.SuccessfulPost, pReconcileVersion.VersionName);
                    string strTitle = JTXExt.Properties.Resources.PostData;
                    
                    // Runs only after Post has returned. If Post throws a COMException, the outer
                    // handler runs instead and the notification results computed earlier are never
                    // sent.
                    if (bSpatialNotifications)
                    {
                        if (bNotificationDetected)
                            pJTXSpatialNotifyMgr.Notify(pSpatialNotifResults);
                    }

                    MessageBox.Show(strMsg, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					MessageBox.Show(JTXExt.Properties.Resources.CannotPost,
                                    JTXExt.Properties.Resources.JTXPost, 
							        MessageBoxButtons.OK,  
							        MessageBoxIcon.Warning);
				}

				m_pApp.StatusBar.set_Message(0, "");
			}
			catch(System.Runtime.InteropServices.COMException e)
			{
                // Catches COM errors from the whole outer try block, including Post and the
                // configuration reads. One specific code is reported with the VersionProtected
                // message; any other code is reported with its own text.
                if (e.ErrorCode == -2147217141)
				{
					MessageBox.Show(JTXExt.Properties.Resources.VersionProtected,
                                    JTXExt.Properties.Resources.ErrorLoggingTransactions,
							        MessageBoxButtons.OK,
							        MessageBoxIcon.Warning);
					return;
				}
				else
				{
					MessageBox.Show(e.Message, JTXExt.Properties.Resources.ErrorLoggingTransactions2,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
					return;
				}
			}
		}

		/// <summary>
		/// Message, Caption and Tooltip all return the same resource string.
		/// </summary>
		public string Message
		{
			get
			{
				return JTXExt.Properties.Resources.CustomPost;
			}
		}	

		public int Bitmap
		{
			get
			{
                // The GDI handle is cast to int as the ICommand contract requires. It is zero when
                // the constructor could not create the handle.
                return (int)m_hBitmap;
			}
		}

        public void OnCreate(object hook)
        {
            try
            {
                m_bEnabled = false;
                m_pApp = (IApplication)hook;

                // The editor is cast directly, so a lookup result of the wrong type throws into
                // the catch below and the extension lookup is skipped. The extension is cast with
                // "as" and yields null on a mismatch.
                m_pEditor = (ESRI.ArcGIS.Editor.IEditor)m_pApp.FindExtensionByName("ESRI Object Editor");
                m_pJtxExtension = m_pApp.FindExtensionByName(JTXExt.Properties.Resources.ExtensionName) as JTX.IJTXExtension;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        public string Caption
        {
            get
            {
                return JTXExt.Properties.Resources.CustomPost;
            }
        }

        public string Tooltip
        {
            get
            {
                return JTXExt.Properties.Resources.CustomPost;
            }
        }

        public int HelpContextID
        {
            get
            {
                return 0;
            }
        }

        public string Name
        {
            get
            {
                return "ESRI.ArcGIS.JTXExt.CustomPost";
            }
        }

        public bool Checked
        {
            get
            {
                return false;
            }
        }

        public bool Enabled
        {
            get
            {
                if (m_pJtxExtension == null)
                {
                    return false;
                }
                // An extension that exists but is not enabled disables the command before the job
                // test runs.
                if (((IExtensionConfig)m_pJtxExtension).State != esriExtensionState.esriESEnabled)
                {
                    return false;
                }
                // The job test passes if a job ID was stored earlier or the extension has a
                // current job. For example, m_lJobID 0 with Job null gives false.
                m_bEnabled = (m_lJobID > 0 || m_pJtxExtension.Job != null);

                if (m_pEditor == null)
                    return m_bEnabled;

                // "as" gives null when there is no edit workspace or it is not versioned, and the
                // command is then disabled.
                ESRI.ArcGIS.Geodatabase.IVersionEdit pVersionEdit = m_pEditor.EditWorkspace as IVersionEdit;

                if (pVersionEdit == null)
                {
                    return false;
                }

                // Requires an open edit session, the job test and a reconciled workspace, the same
                // preconditions OnClick checks one by one.
                return (m_pEditor.EditState == ESRI.ArcGIS.Editor.esriEditState.esriStateEditing &&
                    m_bEnabled && pVersionEdit.ReconcileVersion != null);
            }
        }

        public string HelpFile
        {
            get
            {
                return null;
            }
        }

        public string Category
        {
            get
            {
                // Commands that return the same category string are grouped together in the
                // application's command customization list.
                return Globals.JTX_COMMANDS_CATEGORY;
            }
        }

        #endregion
    }
}
