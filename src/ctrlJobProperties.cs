/*
 * Shows one job's standard and extended properties in a categorized PropertyGrid and writes the
 * user's edits back to the job. SetJob gives the job to a JobCache that the constructor built with
 * PropertyGridBinder, and RefreshJob asks that cache to load. The binder copies job values into
 * the m_ fields and calls PopulatePropertyGrid, which wraps them and the first record of each
 * extended-property container in CustomProperty entries for the grid. Grid edits come back through
 * pgProps_PropertyValueChanged, which updates those fields or the aux records and raises dirty
 * flags. Save then stores the changes, logs activities and sends notifications. SetDatabase and
 * Attach must run before a job is bound, because binding reads the database through pControl and
 * the application through m_ipApplication.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;


using Microsoft.Win32;
using System.Windows.Forms;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXExt.Properties;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTXUI.Controls;
using ESRI.ArcGIS.JTX.Utilities;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.JTX.CommonUtilities;

using ESRI.ArcGIS.DataSourcesGDB;

namespace ESRI.ArcGIS.JTXExt
{
   // Summary:
   //     Provides Job Details.
    /// <summary>
    /// 
    ///                     NOTE!
    ///                     If not using the OOB implementation of the JTX database architecture,
    ///                     MAKE SURE YOU MODIFY PropertyGridBinder() appropriately!
    /// 
    /// </summary>
   public class ctrlJobProperties : System.Windows.Forms.UserControl
	{
        #region Node Members
        /// <summary>
        /// JTX database used to get the configuration manager, the workspace domains and table-list
        /// query definitions, and to log messages. It is set only by SetDatabase.
        /// </summary>
        private IJTXDatabase m_pDatabase;

        /// <summary>
        /// Set only by Attach. PropertyGridBinder reads CurrentDatabase from it, and CanAssignJob
        /// reads group members through it, so Attach has to run before the first bind.
        /// </summary>
        private ESRI.ArcGIS.JTXUI.IJTXApplication m_ipApplication;
        /// <summary>
        /// Job last passed to SetJob. SetJob compares a new job with it by reference to decide
        /// whether the per-job fields must be cleared.
        /// </summary>
        private IJTXJob m_pJob;
        /// <summary>
        /// Created in the constructor around PropertyGridBinder. Its CachedJob is the job that the
        /// populate, change and save paths read, while the binder and the extended-property loader
        /// use m_pJob.
        /// </summary>
        ESRI.ArcGIS.JTXUI.JobCache m_jobCache;

        /// <summary>
        /// Stays null until SetDatabase points it at this control. The binder and
        /// PopulatePropertyGrid reach the job, the database and the grid through it.
        /// </summary>
        private ctrlJobProperties pControl = null;
        /// <summary>
        /// Raised by every grid edit and returned by CanSave. It is cleared by a job switch and at
        /// the end of a Save that completes. A Save that stops early because required fields are
        /// empty leaves it raised.
        /// </summary>
        private bool m_isDirty = false;
        /// <summary>
        /// True after SetJob receives a different job. While it is true, the binder loads the name,
        /// due date, priority, description, workspace, version and parent version. The binder then
        /// clears it, so later binds keep the grid's values for these fields.
        /// </summary>
        private bool m_bjobChanged = false;
        private bool m_bCanUpdateProperties;
        private bool m_bCanAssignAnyJob;
        private bool m_bHasGroupJobAssign;
        private bool m_bHasIndividualJobAssign;
        /// <summary>
        /// Computed by each bind from the job's current assignee. It decides, together with the
        /// assign privileges, whether the Assigned To row is editable.
        /// </summary>
        private bool m_bCanAssignJob;
        /// <summary>
        /// Both start as read-only. The binder clears both flags only when the running application
        /// is ArcMap and its focus map has no layers. Feature-service workspaces and workspace
        /// changes can set the version flag back.
        /// </summary>
        bool m_bWorkspaceReadOnly = true;
        bool m_bVersionReadOnly = true;
        /// <summary>
        /// Active data workspace name of the job. The binder reads it from the job only on a job
        /// switch in a multi-database setup, and passes it to BrowseDataWorkSpace and to the
        /// feature-service check.
        /// </summary>
        IJTXDataWorkspaceName pDataWSName = null;
        private IJTXDatabase2 pDatabase2 = null;

        /// <summary>
        /// Table-list rows already queried, kept per table and field pair so that each list is read
        /// from the database once per job. SetJob clears it, and GetTableList searches it.
        /// </summary>
        private Dictionary<TableListQuery, List<FieldPair>> m_pTableLists = new Dictionary<TableListQuery, List<FieldPair>>();
        /// <summary>
        /// Coded value domains by name, filled by ConfigureDomain. The change handler indexes it
        /// directly, so a domain can be converted back from its name only after populate has cached
        /// it.
        /// </summary>
        private Dictionary<string, ICodedValueDomain> m_pDomains = new Dictionary<string, ICodedValueDomain>();
        /// <summary>
        /// Raised once any visible extended property has been added to the grid. The change handler
        /// only searches the aux records, and Save only stores them, when it is set.
        /// </summary>
        bool m_bExtendedPropExists = false;
        /// <summary>
        /// First record of every container that has at least one record. It is rebuilt on each
        /// populate, and Save stores every entry in it.
        /// </summary>
        List<AuxRecordObject> pAuxRecords;
        /// <summary>
        /// The container of each shown record, at the record's index in pAuxRecords; it is the
        /// grid category of the record's fields.
        /// </summary>
        List<string> containerNames;
        /// <summary>
        /// Keys (record ID followed by property name) of required extended properties that are
        /// currently empty. Save refuses to store extended properties while any key remains.
        /// </summary>
        List<string> m_requiredProps = new List<string>();

        /// <summary>
        /// Mark which half of Save has work to do: the job's own fields, or the aux records.
        /// </summary>
        bool m_exPropChanged = false;
        bool m_propChanged = false;
        /// <summary>
        /// Object shown in the grid. PopulatePropertyGrid rebuilds it from the m_ fields on each
        /// call.
        /// </summary>
        private JobExtendedProperties jobPropFields;
        /// <summary>
        /// Grid-side copies of the job's fields. Edits change these copies, and Save copies them
        /// back to the job.
        /// </summary>
        private string m_job_id = null;
        private string m_job_name = null;
        private string m_job_type = null;
        private DateTime m_start_date;
        private DateTime m_due_date;
        private DateTime m_started_date;
        private DateTime m_end_date;
        private AssignmentDisplay m_assigned_to = null;
        private string m_priority = null;
        private string m_owned_by = null;
        private string m_status = null;
        private string m_description = null;
        /// <summary>
        /// Typed as an editor and passed in the editor slot of the Assigned To row. Each bind
        /// replaces it with a new DropDownAssignedToTree.
        /// </summary>
        private UITypeEditor assignedToConverter;
        private bool m_bHasManageDataWS = false;
        private bool m_bHasManageVersion = false;
        private string m_data_workspace = null;
        private string m_workspace_version = null;
        private string m_workspace_parentVer = null;
        /// <summary>
        /// A null editor here means the matching row gets no browse button. PopulatePropertyGrid
        /// also withholds the editor whenever the row is read-only.
        /// </summary>
        private UITypeEditor m_workspace_editor;
        private UITypeEditor m_version_editor;
        private UITypeEditor m_parentVer_editor;

        // Summary:
        //     Initializes a new instance of the ctrlJobProperties class.
        public ctrlJobProperties()
        {
            // Creates pgProps and wires its PropertyValueChanged event to
            // pgProps_PropertyValueChanged.
            InitializeComponent();
            // The cache is given PropertyGridBinder, the one method in this control that reads a
            // job's values into the m_ fields.
            m_jobCache = new JobCache(PropertyGridBinder);
        }
        #endregion

        #region Public Methods & event responses
        /// <summary>
        /// Privileges are read here once. A privilege change made later has no effect on
        /// editability until SetDatabase is called again.
        /// </summary>
        public void SetDatabase(IJTXDatabase pDB)
        {
            // The grid-binding code reads and writes the control through pControl, so it needs
            // SetDatabase first.
            pControl = this;
            m_pDatabase = pDB;

            m_bCanUpdateProperties = ConfigurationCache.HasPrivilege(Constants.PRIV_UPDATE_PROPS);
            m_bHasIndividualJobAssign = ConfigurationCache.HasPrivilege(Constants.PRIV_INDIVIDUAL_JOB_ASSIGN);
            m_bHasGroupJobAssign = ConfigurationCache.HasPrivilege(Constants.PRIV_GROUP_JOB_ASSIGN);
            m_bCanAssignAnyJob = ConfigurationCache.HasPrivilege(Constants.PRIV_ASSIGN_ANY_JOB);
            m_bHasManageVersion = ConfigurationCache.HasPrivilege(Constants.PRIV_MANAGE_VERSION);
            m_bHasManageDataWS = ConfigurationCache.HasPrivilege(Constants.PRIV_MANAGE_DATA_WORKSPACE);
        }

        /// <summary>
        /// Passing the same job again keeps the edited name, description, priority and workspace
        /// values and only refreshes. Passing a different job clears them so the next bind reloads
        /// them. Passing null leaves the grid showing the previous job.
        /// </summary>
        public void SetJob(ESRI.ArcGIS.JTX.IJTXJob ipJob)
        {
            if (m_pJob != ipJob)
            {        
                m_bjobChanged = true;
                // These are the fields that the binder fills only when they are null, so clearing
                // them is what makes the binder reload them. The due date is reloaded by the
                // m_bjobChanged flag alone.
                m_job_name = null;
                m_assigned_to = null;
                m_description = null;
                m_priority = null;
                m_data_workspace = null;
                m_workspace_parentVer = null;
                m_workspace_version = null;
                m_bExtendedPropExists = false;
                m_propChanged = false;
                m_exPropChanged = false;
                // Cached table lists and domains belong to the previous job's records, so they are
                // dropped to be queried again.
                m_pTableLists.Clear();
                m_pDomains.Clear();
                m_isDirty = false;
            }            
            m_pJob = ipJob;

            if (m_pJob != null)
            {
                // The cache is pointed at the new job before RefreshJob, because
                // PopulatePropertyGrid and Save read the job from CachedJob.
                m_jobCache.CachedJob = m_pJob;
                RefreshJob();
            }
        }

        /// <summary>
        /// Builds a fresh set of grid rows from the m_ fields and access rules, then hands it to
        /// the grid. The binder, a workspace or version change, and Save call it to redraw.
        /// </summary>
        private void PopulatePropertyGrid()
        {
            // The set is replaced before the empty-cache check, so an empty cache leaves the grid
            // untouched but discards the previous set held in jobPropFields.
            jobPropFields = new JobExtendedProperties();

            string category = Properties.Resources.GeneralProperties;
            if (m_jobCache == null || m_jobCache.CachedJob == null)
            {
                return;
            }
            IJTXJob jtxJob = m_jobCache.CachedJob;

            // Owner comparison is exact and case-sensitive, while the assignee check below ignores
            // case.
            bool bIsOwner = jtxJob.OwnedBy == ConfigurationCache.GetCurrentSystemUser(false);
            // True when the current user neither owns the job nor is its assignee while the job is
            // assigned. For example, a non-owner viewing a job assigned to another user gets true,
            // so the job's own fields become read-only.
            bool bJobAccessor = !bIsOwner && jtxJob.AssignedType != jtxAssignmentType.jtxAssignmentTypeUnassigned &&
                !ConfigurationCache.GetCurrentSystemUser(false).Equals(jtxJob.AssignedTo, StringComparison.OrdinalIgnoreCase);
            // General fields are read-only for such a non-owner accessor, for a closed job, for a
            // job that names a user in UnavailableBy, or without the update-properties privilege.
            // An owner of an open, available job who holds that privilege can edit them.
            bool bReadOnly = bJobAccessor | (jtxJob.Stage == jtxJobStage.jtxJobStageClosed || !string.IsNullOrEmpty(((IJTXJob5)jtxJob).UnavailableBy)) || !m_bCanUpdateProperties;
            // Assigned To needs CanAssignJob's approval plus at least one assign privilege. It is
            // also locked on closed or unavailable jobs, but unlike the general fields it ignores
            // ownership.
            bool bReadOnlyAssigned = !m_bCanAssignJob || (!(m_bHasGroupJobAssign || m_bHasIndividualJobAssign || m_bCanAssignAnyJob)) ||
                jtxJob.Stage == jtxJobStage.jtxJobStageClosed || !string.IsNullOrEmpty(((IJTXJob5)jtxJob).UnavailableBy);

            // Owned By depends only on the change-owner privilege and the job being open and
            // available.
            bool bReadOnlyOwnedBy = !ConfigurationCache.HasPrivilege(Constants.PRIV_CAN_CHANGE_JOB_OWNER) || jtxJob.Stage == jtxJobStage.jtxJobStageClosed ||
                !string.IsNullOrEmpty(((IJTXJob5)jtxJob).UnavailableBy);

            // The "\r" prefix makes the general category name different from the plain resource
            // text and, as a control character, sorts it ahead of the other category names. Job
            // ID, job type, started date and end date are passed as read-only in every case.
            jobPropFields.Add(new CustomProperty(Properties.Resources.JobID, "\r" + category,
                Properties.Resources.JobIDTooltip, m_job_id, typeof(string), true, true, null, null));
            jobPropFields.Add(new CustomProperty(Properties.Resources.JobName, "\r" + category,
                Properties.Resources.JobName, m_job_name, typeof(string), bReadOnly, true, null, null));
            jobPropFields.Add(new CustomProperty(Properties.Resources.JobType, "\r" + category,
                Properties.Resources.JobType, m_job_type, typeof(string), true, true, null, null));
            jobPropFields.Add(new CustomProperty(Properties.Resources.StartDate, "\r" + category,
                Properties.Resources.StartDate, m_start_date, typeof(DateTime), bReadOnly, true, null, null));
            jobPropFields.Add(new CustomProperty(Properties.Resources.DueDate, "\r" + category,
                Properties.Resources.DueDateTooltip, m_due_date, typeof(DateTime), bReadOnly, true, null, null));
            jobPropFields.Add(new CustomProperty(Properties.Resources.StartedDate, "\r" + category,
                Properties.Resources.StartedDate, m_started_date, typeof(DateTime), true, true, null, null));
            jobPropFields.Add(new CustomProperty(Properties.Resources.EndDate, "\r" + category,
                Properties.Resources.EndDate, m_end_date, typeof(DateTime), true, true, null, null));
            // The assignment is shown as an AssignmentDisplay edited through the tree editor, and
            // the change handler casts the edited value back to that type.
            jobPropFields.Add(new CustomProperty(Properties.Resources.AssignedTo, "\r" + category,
                Properties.Resources.AssignedToTooltip, m_assigned_to, typeof(AssignmentDisplay), bReadOnlyAssigned, true, null, this.assignedToConverter));

            // Owner is shown by full name, and Save converts the full name back to a user name.
            jobPropFields.Add(new CustomProperty(Properties.Resources.OwnedBy, "\r" + category,
                Properties.Resources.OwnedByTooltip, m_owned_by, typeof(string), bReadOnlyOwnedBy, true, new DropDownOwnedBy(), null));

            jobPropFields.Add(new CustomProperty(Properties.Resources.Priority, "\r" + category,
                Properties.Resources.PriorityTooltip, m_priority, typeof(string), bReadOnly, true, new DropDownPriority(), null));
            jobPropFields.Add(new CustomProperty(Properties.Resources.Status, "\r" + category,
                Properties.Resources.StatusTooltip, m_status, typeof(string), true, true, null, null));
            jobPropFields.Add(new CustomProperty(Properties.Resources.Description, "\r" + category,
                Properties.Resources.DescriptionTooltip, m_description, typeof(string), bReadOnly, true, null, null));

            // The workspace row is editable only if all of these hold: general fields editable,
            // the workspace flag cleared by the binder, the manage-workspace privilege, and a job
            // type that allows a workspace change.
            bool bWS_ReadOnly = bReadOnly || m_bWorkspaceReadOnly || !m_bHasManageDataWS || !((IJTXJobType2)jtxJob.JobType).CanDataWorkspaceChange;
            // This row and the two below use the plain DataWorkspace category, so all three are
            // grouped apart from the general fields.
            jobPropFields.Add(new CustomProperty(Properties.Resources.DataWorkspace, 
                Properties.Resources.DataWorkspace, 
                Properties.Resources.DataWorkspace, 
                m_data_workspace, 
                typeof(string), 
                bWS_ReadOnly, 
                true, 
                null, 
                (bWS_ReadOnly ? null : m_workspace_editor)));

            // Version editing also needs a selected workspace. When m_data_workspace is the
            // no-workspace text, the row is locked.
            bWS_ReadOnly = bReadOnly || m_bVersionReadOnly || !m_bHasManageVersion || m_data_workspace == Resources.NoDataWSSelected;
            jobPropFields.Add(new CustomProperty(Properties.Resources.Version, Properties.Resources.DataWorkspace,
                Properties.Resources.VersionTooltip, m_workspace_version, typeof(string), bWS_ReadOnly, true, null, (bWS_ReadOnly ? null : m_version_editor)));

            // Parent version is editable only while the job has no version. For example, once
            // m_workspace_version holds a real version name, this row locks even for a user who
            // could edit the version.
            bWS_ReadOnly = bReadOnly || m_bVersionReadOnly || !m_bHasManageVersion || m_data_workspace == Resources.NoDataWSSelected ||
                          m_workspace_version != Resources.VersionNotExist;
            jobPropFields.Add(new CustomProperty(Properties.Resources.ParentVersion, Properties.Resources.DataWorkspace,
                Properties.Resources.ParentVersion, m_workspace_parentVer, typeof(string), bWS_ReadOnly, true, null, (bWS_ReadOnly ? null : m_parentVer_editor)));

            // Extended properties go last and inherit the general read-only state as their
            // starting point.
            populateExtendedProperties(jobPropFields, bReadOnly);

            // The grid is reached through the pControl set in SetDatabase, so SetDatabase
            // must have run before any population.
            pControl.pgProps.SelectedObject = jobPropFields;
        }

        /// <summary>
        /// Reads the job through pControl.m_pJob, not the ipJob argument, and refreshes the m_
        /// fields. Fields guarded by m_bjobChanged are loaded only after a job switch, and the
        /// others on every call. It then redraws through PopulatePropertyGrid.
        /// </summary>
        private void PropertyGridBinder(IJTXJob ipJob)
        {
            // If not using the OOB implementation of the database architecture,
            // MODIFY THIS METHOD APPROPRIATELY!!!
            IJTXConfiguration configManager = pControl.m_pDatabase.ConfigurationManager;
            
            jobPropFields = new JobExtendedProperties();

            //Job ID, JobType
            m_job_id = pControl.m_pJob.ID.ToString();
            m_job_type = pControl.m_pJob.JobType.Name;

            //Dates
            if (pControl.m_pJob.StartDate.Date != NullDate)
            {
                m_start_date = pControl.m_pJob.StartDate.ToLocalTime().Date;
            }
            else
            {
                m_start_date = new DateTime(0);
            }
            if (pControl.m_pJob.StartedDate.Date != NullDate)
            {
                m_started_date = pControl.m_pJob.StartedDate.ToLocalTime().Date;
            }
            else
            {
                m_started_date = new DateTime(0);
            }
            if (pControl.m_pJob.EndDate.Date != NullDate)
            {
                m_end_date = pControl.m_pJob.EndDate.ToLocalTime().Date;
            }
            else
            {
                m_end_date = new DateTime(0);
            }
            // The name comes from the job only after a switch, when SetJob has nulled it. A
            // refresh of the same job keeps an unsaved edited name.
            if (m_job_name == null && this.m_bjobChanged)
            {
                m_job_name = pControl.m_pJob.Name;
            }

            // The due date follows the same rule as the name, so an unsaved due-date edit survives
            // a refresh of the same job. The start date above does not.
            if (m_bjobChanged)
            {
                if ((pControl.m_pJob.DueDate.Date != NullDate))
                {
                    m_due_date = pControl.m_pJob.DueDate.ToLocalTime().Date;
                }
                else
                {
                    m_due_date = new DateTime(0);
                }
            }

            //Assigned To
            this.m_assigned_to = new AssignmentDisplay(pControl.m_pJob.AssignedType, pControl.m_pJob.AssignedTo);
            m_bCanAssignJob = this.CanAssignJob(pControl.m_pJob.AssignedType, m_assigned_to.AssignedTo);
            this.assignedToConverter = new DropDownAssignedToTree();

            //Owned By
            IJTXUser usr = configManager.GetUser(pControl.m_pJob.OwnedBy);
            if (usr != null)
            {
                m_owned_by = usr.FullName;
            }

            //Priority and Status
            if (pControl.m_pJob.Priority != null && m_priority == null && this.m_bjobChanged)
            {
                m_priority = pControl.m_pJob.Priority.Name;
            }
            if (pControl.m_pJob.Status != null)
            {
                m_status = pControl.m_pJob.Status.Name;
            }

            //Description
            if (m_description == null && this.m_bjobChanged)
            {
                m_description = pControl.m_pJob.Description;
            }

            //Workspace
            IJTXJobType2 pJobType2 = pControl.m_pJob.JobType as IJTXJobType2;
            // The JTX database from the application, used for workspace names and passed to the
            // workspace and version editors.
            pDatabase2 = (IJTXDatabase2)m_ipApplication.CurrentDatabase;
            // AppRef gives the running ArcGIS application. Only when that application is ArcMap
            // does the workspace and version editability change here. Otherwise the flags and
            // editors keep their previous values, which start as read-only.
            object ao = new AppRefClass();
            var app = ao as IApplication;
            IMxDocument pMxDoc = null;
            if (app is IMxApplication)
            {
                pMxDoc = (IMxDocument)app.Document;

                // With layers loaded, the workspace, version and parent version are locked and
                // their editors dropped. An empty map unlocks them and creates a workspace browser
                // using pDataWSName as it is at this point, before the block below may reassign
                // it.
                if (pMxDoc.FocusMap.LayerCount > 0)
                {
                    m_bWorkspaceReadOnly = true;
                    m_bVersionReadOnly = true;
                    m_workspace_editor = null;
                    m_version_editor = null;
                    m_parentVer_editor = null;
                }
                else
                {
                    m_bWorkspaceReadOnly = false;
                    m_bVersionReadOnly = false;
                    m_workspace_editor = new BrowseDataWorkSpace(pDatabase2, pDataWSName, m_jobCache.CachedJob);
                }
            }

            // On a switch, a multi-database setup shows the job's active workspace name, or the
            // no-workspace text when it has none. A single-database setup shows "Default".
            if (m_data_workspace == null && this.m_bjobChanged)
            {
                if (pDatabase2.SupportsMultipleDatabases)
                {
                    IJTXJob2 j2 = (IJTXJob2)pControl.m_pJob;
                    pDataWSName = j2.ActiveDatabase;
                    if (pDataWSName == null)
                    {
                        m_data_workspace = Properties.Resources.NoDataWSSelected;
                    }
                    else
                    {
                        m_data_workspace = pDataWSName.Name;
                    }
                }
                else
                {
                    m_data_workspace = "Default";
                }
            }

            // Runs on every bind, with a null database ID when no workspace name is known. A
            // feature-service workspace forces the version rows read-only.
            var bFeatureService = DatabaseUtilities.IsFeatureServiceDataWorkspace((IJTXDatabase)pDatabase2, pDataWSName?.DatabaseID);
            if (bFeatureService)
            {
                m_bVersionReadOnly = true;
                m_version_editor = null;
                m_parentVer_editor = null;
            }

            // The version editor is built only when there is a workspace name and a workspace
            // editor exists (that is, ArcMap with an empty map), and the workspace is not a
            // feature service.
            if (m_workspace_version == null && this.m_bjobChanged)
            {
                if (pControl.m_pJob.VersionExists())
                {
                    m_workspace_version = pControl.m_pJob.VersionName;
                }
                else
                {
                    m_workspace_version = Properties.Resources.VersionNotExist;
                }

                if (pDataWSName != null && this.m_workspace_editor != null)
                {
                    if (!DatabaseUtilities.IsFeatureServiceDataWorkspace((IJTXDatabase)pDatabase2, pDataWSName?.DatabaseID))
                    {
                        m_version_editor = new BrowseManageVersion(pDatabase2, m_jobCache.CachedJob);
                    }
                    else
                    {
                        m_version_editor = null;
                    }
                }
                else
                {
                    m_version_editor = null;
                }
            }

            // The parent version comes from the job and gets an editor under the same conditions
            // as the version.
            if (m_workspace_parentVer == null && this.m_bjobChanged)
            {
                m_workspace_parentVer = pControl.m_pJob.ParentVersion;
                if (pDataWSName != null && this.m_workspace_editor != null)
                {
                    if (!DatabaseUtilities.IsFeatureServiceDataWorkspace((IJTXDatabase)pDatabase2, pDataWSName?.DatabaseID))
                    {
                        m_parentVer_editor = new BrowseParentVersion(pDatabase2, m_jobCache.CachedJob);
                    }
                    else
                    {
                        m_parentVer_editor = null;
                    }
                }
                else
                {
                    m_parentVer_editor = null;
                }
            }
            // The fields above that wait for a job switch are loaded once; later binds of the same
            // job keep the grid's edits to them.
            m_bjobChanged = false;

            //Populate grid
            PopulatePropertyGrid();
        }

        /// <summary>
        /// Appends one row for each visible field of the first record in each container, converting
        /// stored values to display values. It also rebuilds pAuxRecords, containerNames and
        /// m_requiredProps, which the change handler and Save depend on.
        /// </summary>
        private void populateExtendedProperties(JobExtendedProperties jobPropFields, bool bReadOnly)
        {
            // Rows are also locked without the manage-extended-properties privilege, or when the
            // job has any hold and the user lacks the held-job update privilege.
            IJTXJobHolds holdInfo = m_jobCache.CachedJob as IJTXJobHolds;
            bReadOnly = bReadOnly || !ConfigurationCache.HasPrivilege(Constants.PRIV_MANAGE_EXT_PROPS) ||
                ( (holdInfo.Holds.Count > 0) && !ConfigurationCache.HasPrivilege(Constants.PRIV_CAN_UPDATE_PROPS_FOR_HELD_JOBS) );

            //Extended Properties
            pAuxRecords = new List<AuxRecordObject>();
            containerNames = new List<string>();
            m_requiredProps.Clear();
            IJTXAuxProperties pAuxProps = (IJTXAuxProperties)m_pJob;
            Array ar = pAuxProps.ContainerNames;
            IEnumerator enumerator = ar.GetEnumerator();
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                String containerName = (String)(enumerator.Current);
                IJTXAuxRecordContainer pAuxContainer = pAuxProps.GetRecordContainer(containerName);
                IJTXAuxRecordSet pRecordSet = pAuxContainer.GetRecords();
                if (pRecordSet.Count > 0)
                {
                    IJTXAuxRecord record = pRecordSet[0];
                    pAuxRecords.Add(new AuxRecordObject((IJTXAuxRecord2)record, pAuxContainer.TableAlias, pAuxContainer.TableName));
                    containerNames.Add(containerName);
                }
            }

            //End Get Extended Properties

            //Now add extended properties to grid
            for (int j = 0; j < pAuxRecords.Count; j++)
            {
                IJTXAuxRecord3 pAuxRec = pAuxRecords[j].AuxRecord as IJTXAuxRecord3;

                // Fields are ordered by display order, with a clash moved to the next free key.
                // Fields with no positive order go after them, from 1000000 upward, in field
                // order. For example, orders 2, 2, 0, 1 for fields 0 to 3 give keys 2, 3, 1000000
                // and 1, so fields appear in the order 3, 0, 1, 2.
                SortedList<int, int> sortedListByDispOrder = new SortedList<int, int>();
                int unOrderedSequencePoint = 1000000;
                for (int i = 0; i < pAuxRec.Count; i++)
                {
                    int dispOrder = pAuxRec.get_DisplayOrder(i);
                    if (dispOrder > 0)
                    {
                        while (sortedListByDispOrder.ContainsKey(dispOrder))
                            dispOrder++;
                        sortedListByDispOrder.Add(dispOrder, i);
                    }
                    else
                    {
                        sortedListByDispOrder.Add(unOrderedSequencePoint, i);
                        unOrderedSequencePoint++;
                    }
                }

                foreach (int displayOrder in sortedListByDispOrder.Keys)
                {
                    int i = sortedListByDispOrder[displayOrder];
                    // Hidden fields get no grid row and are never added to the required-field
                    // list.
                    bool bUserVisible = pAuxRec.get_UserVisible(i);
                    if (bUserVisible)
                    {
                        object propVal = "";
                        bool outOfSyncDomainValue = false;

                        bool bIsRequired = pAuxRec.get_Required(i);
                        // Required fields are labelled with a leading "*". The change handler
                        // rebuilds the label the same way to find the field again.
                        string fldReq = (bIsRequired) ? "*" : "";

                        string fldAlias = fldReq + pAuxRec.get_PropAlias(i);
                        bool bOK = true;
                        Type fldType = null;
                        string tooltip = string.Empty;
                        string category = containerNames[j];
                        TypeConverter converter = null;
                        UITypeEditor fldDispType = null;

                        //Determine ext prop display type and data type
                        #region Determine ext prop display type and data type
                        if (pAuxRec.get_DisplayType(i) == jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeDefault)
                        {
                            if (pAuxRec.get_DataType(i) == esriFieldType.esriFieldTypeDate)
                            {
                                propVal = pAuxRec.get_Data(i);
                                // An empty or Constants.NullDate value is shown as DateTime(0).
                                // The change handler turns DateTime(0) back into
                                // Constants.NullDate before storing.
                                if ((propVal == System.DBNull.Value) || ((DateTime)propVal == Constants.NullDate))
                                {
                                    propVal = new DateTime(0);
                                }
                                fldType = typeof(DateTime);
                            }
                            else if (pAuxRec.get_Domain(i) != "")
                            {
                                object data = pAuxRec.get_Data(i);
                                try
                                {
                                    // A domain that cannot be loaded or matched shows a
                                    // placeholder text and locks the row, so the placeholder is
                                    // never written back.
                                    ICodedValueDomain pCodedValueDomain = ConfigureDomain(pAuxRec, i, data, out propVal);
                                    converter = new DropDownDomain(pCodedValueDomain);
                                }
                                catch (Exception ex)
                                {
                                    m_pDatabase.LogMessage(3, 500, "Unable to display domain extended property: " + ex.Message);
                                    propVal = "Unable to display dropdown";
                                    outOfSyncDomainValue = true;
                                }
                                fldType = typeof(string);
                            }
                            else
                            {
                                object data = pAuxRec.get_Data(i);
                                // Blob fields are shown only as the "[BLOB]" marker. Empty and
                                // DBNull values show as an empty string.
                                if (pAuxRec.get_DataType(i) == esriFieldType.esriFieldTypeBlob)
                                {
                                    propVal = "[BLOB]";
                                }
                                else if ((data != (System.DBNull.Value)) && (data.ToString() != ""))
                                {
                                    propVal = data.ToString();
                                }
                                else
                                {
                                    propVal = "";
                                }
                                fldType = typeof(string);
                            }
                        }
                        else if (pAuxRec.get_DisplayType(i) == jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeDate)
                        {
                            // Same handling as a default-typed date field.
                            propVal = pAuxRec.get_Data(i);
                            if (propVal == System.DBNull.Value || (DateTime)propVal == Constants.NullDate)
                            {
                                propVal = new DateTime(0);
                            }
                            fldType = typeof(DateTime);
                        }
                        else if (pAuxRec.get_DisplayType(i) == jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeTextBox)
                        {
                            // Same handling as a default-typed text field.
                            object data = pAuxRec.get_Data(i);
                            if (pAuxRec.get_DataType(i) == esriFieldType.esriFieldTypeBlob)
                            {
                                propVal = "[BLOB]";
                            }
                            else if (((data != System.DBNull.Value)) && (data.ToString() != ""))
                            {
                                propVal = data.ToString();
                            }
                            else
                            {
                                propVal = "";
                            }
                            fldType = typeof(string);
                        }
                        else if (pAuxRec.get_DisplayType(i) == jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeDomainList)
                        {
                            // Same domain handling as a default-typed field with a domain,
                            // including the locked placeholder on failure.
                            object data = pAuxRec.get_Data(i);
                            try
                            {
                                ICodedValueDomain pCodedValueDomain = ConfigureDomain(pAuxRec, i, data, out propVal);
                                converter = new DropDownDomain(pCodedValueDomain);
                            }
                            catch (Exception ex)
                            {
                                m_pDatabase.LogMessage(3, 500, "Unable to display domain extended property: " + ex.Message);
                                propVal = "Unable to display dropdown";
                                outOfSyncDomainValue = true;
                            }
                            fldType = typeof(string);
                        }
                        else if (pAuxRec.get_DisplayType(i) == jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeFile)
                        {
                            object data = pAuxRec.get_Data(i);
                            // The cast requires the stored value to be DBNull or a string. The
                            // file editor is given the record and field index.
                            if ((data != System.DBNull.Value) && ((string)data != ""))
                            {
                                propVal = (string)data;
                            }
                            else
                            {
                                propVal = "";
                            }
                            fldType = typeof(string);
                            fldDispType = new BrowseFile(pAuxRec, i);
                        }
                        else if (pAuxRec.get_DisplayType(i) == jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeFileGx)
                        {
                            object data = pAuxRec.get_Data(i);
                            // The GX browser is also given the current path as its starting value.
                            if ((data != System.DBNull.Value) && ((string)data != ""))
                            {
                                propVal = (string)data;
                            }
                            else
                            {
                                propVal = "";
                            }
                            fldType = typeof(string);
                            fldDispType = new BrowseGxFile(pAuxRec, (string)propVal, i);
                        }
                        else if (pAuxRec.get_DisplayType(i) == jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeFolder)
                        {
                            // Same value handling as the file types, with a folder browser as
                            // editor.
                            object data = pAuxRec.get_Data(i);
                            if ((data != System.DBNull.Value) && ((string)data != ""))
                            {
                                propVal = (string)data;
                            }
                            else
                            {
                                propVal = "";
                            }
                            fldType = typeof(string);
                            fldDispType = new BrowseFolder();
                        }
                        else if (pAuxRec.get_DisplayType(i) == jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeTableList)
                        {
                            // Shows the display-field text of the row whose store-field value
                            // matches the stored value. With no match, the initial empty string
                            // stays.
                            object data = pAuxRec.get_Data(i);
                            TableListQuery query = new TableListQuery(pAuxRec.get_TableListClass(i), pAuxRec.get_TableListDisplayField(i), pAuxRec.get_TableListStoreField(i));
                            List<FieldPair> pFieldPairs;
                            // On a miss, the rows are read with a query definition on the JTX
                            // workspace. Its sub-field order (display, then store) matches the
                            // column indexes 0 and 1 read below. Every row is scanned, so the last
                            // matching row wins. On a hit, the first match wins and an empty value
                            // skips the search.
                            if (!GetTableList(query, out pFieldPairs)) // If not found, query and add the list to the record
                            {
                                IQueryDef pQueryDef = ((IFeatureWorkspace)m_pDatabase.JTXWorkspace).CreateQueryDef();
                                pQueryDef.Tables = pAuxRec.get_TableListClass(i);
                                pQueryDef.SubFields = pAuxRec.get_TableListDisplayField(i) + "," + pAuxRec.get_TableListStoreField(i);

                                ICursor pCursor = pQueryDef.Evaluate();
                                pFieldPairs = new List<FieldPair>();
                                IRow currentRow;
                                while ((currentRow = pCursor.NextRow()) != null)
                                {
                                    FieldPair fp = new FieldPair(currentRow.get_Value(0), currentRow.get_Value(1));
                                    pFieldPairs.Add(fp);
                                    if (data.ToString() == fp.Store.ToString())
                                    {
                                        propVal = fp.Display;
                                    }
                                }
                                // The cursor is a COM object and is released as soon as its rows
                                // are copied into the list.
                                if (System.Runtime.InteropServices.Marshal.IsComObject(pCursor))
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pCursor);
                                m_pTableLists.Add(query, pFieldPairs); //Add for future use, not needed for this particular extended property
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(data.ToString()))
                                {
                                    foreach (FieldPair fp in pFieldPairs)
                                    {
                                        if (data.ToString() == fp.Store.ToString())
                                        {
                                            propVal = fp.Display;
                                            break;
                                        }
                                    }
                                }
                            }

                            fldType = typeof(FieldPair);
                            converter = new DropDownTableList(pFieldPairs);
                        }
                        else if (pAuxRec.get_DisplayType(i) == jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeTableListMultiLevel)
                        {
                            // Multi-level table lists show the raw stored value through a
                            // read-only converter and are changed only through the browse editor.
                            propVal = pAuxRec.get_Data(i);
                            fldType = typeof(object);
                            converter = new ReadOnlyConverter();

                            fldDispType = new BrowseMultiLevelTableList(m_pDatabase.JTXWorkspace, pAuxRec, i);
                        }
                        else
                        {
                            // A display type not handled above still gets a row, labelled
                            // "Unknown" and passed with bOK false.
                            bOK = false;
                            fldAlias = "Unknown";
                        }

                        // A required field that is empty now is recorded under its record ID
                        // followed by its property name. For example, record 12 and property ZONE
                        // give "12ZONE".
                        bIsRequired = pAuxRec.get_Required(i);
                        if (bIsRequired)
                        {
                            if (propVal == null || propVal.ToString() == "")
                            {
                                m_requiredProps.Add(pAuxRec.ID + pAuxRec.get_PropName(i));
                            }
                        }

                        // A row is also locked when its domain failed to load or when the record
                        // reports that the field cannot be updated.
                        bool bReadOnlyExt = bReadOnly || outOfSyncDomainValue || (!pAuxRec.get_CanUpdate(i));

                        #endregion
                        jobPropFields.Add(new CustomProperty(fldAlias, category,
                        tooltip, propVal, fldType, bReadOnlyExt, bOK, converter, fldDispType));
                        m_bExtendedPropExists = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the field's coded value domain, loading it from the workspace and caching it on
        /// first use. It sets outPropVal to the name of the code matching propVal's text, or to an
        /// empty string when the value is empty or matches no code. For example, stored 3 with a
        /// code 3 named Paved gives Paved.
        /// </summary>
        private ICodedValueDomain ConfigureDomain(IJTXAuxRecord2 pAuxRecord, int iIndex, object propVal, out object outPropVal)
        {
            ICodedValueDomain pCodedValueDomain = null;
            outPropVal = "";
            if (m_pDomains.ContainsKey(pAuxRecord.get_Domain(iIndex)))
            {
                pCodedValueDomain = m_pDomains[pAuxRecord.get_Domain(iIndex)];
            }
            else
            {
                // The domain must be a coded value domain for the cast to succeed. An exception
                // here is caught by the caller, which shows the placeholder text.
                IWorkspaceDomains pWsDomains = (IWorkspaceDomains)m_pDatabase.JTXWorkspace;
                IDomain pDom = pWsDomains.get_DomainByName(pAuxRecord.get_Domain(iIndex));
                pCodedValueDomain = (ICodedValueDomain)pDom;
                m_pDomains.Add(pDom.Name, pCodedValueDomain);
            }

            // Codes are compared as text, so a stored integer 3 matches a code whose value prints
            // as "3".
            if (!string.IsNullOrEmpty(propVal.ToString()))
            {
                for (int i = 0; i < pCodedValueDomain.CodeCount; i++)
                {
                    if (pCodedValueDomain.get_Value(i).ToString() == propVal.ToString())
                    {
                        outPropVal = pCodedValueDomain.get_Name(i);
                        break;
                    }
                }
            }

            return pCodedValueDomain;
        }

        /// <summary>
        /// Decides whether the current user may reassign a job currently assigned to assignedTo. An
        /// unassigned job, or a user holding the any-job privilege, passes at once. Otherwise the
        /// result depends on how the user relates to the assignee and on the group or individual
        /// assign privilege.
        /// </summary>
        private bool CanAssignJob(jtxAssignmentType assignType, string assignedTo)
        {
            if (string.IsNullOrEmpty(assignedTo))
            {
                return true;
            }
            if (this.m_bCanAssignAnyJob)
            {
                return true;
            }
            bool bIAmAccessor = false;
            bool bIAmMember = false;
            bool bAnotherUserInMyGroup = false;
            // Being the assignee is matched against the JTX user name ignoring case. Group
            // membership below is matched against the system user name exactly.
            if ((assignType == jtxAssignmentType.jtxAssignmentTypeUser) && (assignedTo.Equals(ConfigurationCache.GetCurrentJTXUser().UserName, StringComparison.OrdinalIgnoreCase)))
            {
                bIAmAccessor = true;
            }
            else if (assignType == jtxAssignmentType.jtxAssignmentTypeUser)
            {
                // Another user counts as related when the user appears in the user-group lookup of
                // the current user's groups.
                if (ConfigurationCache.GetUsersInUsersGroups().ContainsKey(assignedTo))
                {
                    bAnotherUserInMyGroup = true;
                }
            }
            else if (assignType == jtxAssignmentType.jtxAssignmentTypeGroup)
            {
                IJTXUserSet jtxUsers = m_ipApplication.CurrentDatabase.ConfigurationManager.GetUserGroup(assignedTo).Users;
                int jtxUserCount = jtxUsers.Count;
                string strCurrentSystemUserName = ConfigurationCache.GetCurrentSystemUser(false);
                // The loop stops at the first match.
                for (int i = 0; ((!bIAmMember) && (i < jtxUserCount)); i++)
                {
                    IJTXUser ipUser = jtxUsers[i];
                    if (ipUser.UserName == strCurrentSystemUserName)
                    {
                        bIAmMember = true;
                    }
                }
            }

            // The group privilege allows self-assigned jobs, jobs held by a user in one of the
            // current user's groups, and jobs held by a group the user belongs to. When that
            // privilege is held, the individual privilege is never checked.
            if (this.m_bHasGroupJobAssign)
            {
                if (bIAmAccessor || bAnotherUserInMyGroup || bIAmMember)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // The individual privilege allows only jobs assigned to the current user or to a group
            // the user belongs to. For example, a job assigned to a colleague returns false.
            if (this.m_bHasIndividualJobAssign)
            {
                if (assignType == jtxAssignmentType.jtxAssignmentTypeUser && bIAmAccessor)
                {
                    return true;
                }
                if (assignType == jtxAssignmentType.jtxAssignmentTypeGroup && bIAmMember)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds a cached list by comparing table, display field and store field. The match depends
        /// only on those three values, so a newly built query finds a list cached under another
        /// query object. The first match is returned, and a miss returns false with a null list.
        /// </summary>
        private bool GetTableList(TableListQuery pQuery, out List<FieldPair> pFieldPairs)
        {
            IEnumerator<TableListQuery> pEnumerator = m_pTableLists.Keys.GetEnumerator();
            pEnumerator.Reset();
            while (pEnumerator.MoveNext())
            {
                if ((pEnumerator.Current.DisplayField == pQuery.DisplayField) &&
                    (pEnumerator.Current.StoreField == pQuery.StoreField) &&
                    (pEnumerator.Current.Table == pQuery.Table))
                {
                    pFieldPairs = m_pTableLists[pEnumerator.Current];
                    return true;
                }
            }
            pFieldPairs = null;
            return false;
        }

        /// <summary>
        /// Changes the hidden browsable field on the BrowsableAttribute instance that
        /// TypeDescriptor reports for the named property. Any failure, such as an unknown property
        /// name, is thrown again to the caller.
        /// </summary>
        private void MakePropertyBrowsable(object selectedObject, string propertyName, bool browsableFlag)
        {
            PropertyDescriptorCollection pdc = null;
            AttributeCollection attributes = null;
            System.Type attrType = null;
            BrowsableAttribute myAttribute = null;
            System.Reflection.FieldInfo fld = null;

            try
            {
                // Get the properties for the object using
                // TypeDescriptor.GetProperties.
                pdc = TypeDescriptor.GetProperties(selectedObject);

                // Get the attributes for the property.
                attributes = pdc[propertyName].Attributes;

                // Get the BrowsableAttribute for the property.
                myAttribute = (BrowsableAttribute)attributes[typeof(BrowsableAttribute)];
                attrType = myAttribute.GetType();

                // Get the FieldInfo for the 'browsable' member.
                fld = attrType.GetField("browsable",
                    System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.Instance);

                // Set the value for the 'browsable' field.
                fld.SetValue(myAttribute, browsableFlag);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                pdc = null;
                attributes = null;
                attrType = null;
                myAttribute = null;
                fld = null;
            }
        }

        /// <summary>
        ///    Responds to desired refresh of the custom property grid.
        /// </summary>
        public void RefreshJob()
        {
            // The control is enabled only after the cache loads. A load failure disables it and
            // passes the exception on.
            try
            {
                m_jobCache.LoadCachedJob();
                this.Enabled = true;
            }
            catch (Exception)
            {
                this.Enabled = false;
                throw;
            }
        }

        /// <summary>
        /// Standard properties are recognised by their grid label matching the resource text. Any
        /// other label is searched among the extended fields, so an extended field whose label
        /// equals a standard label is handled as that standard property.
        /// </summary>
        private void pgProps_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Figure out value -- if it is one of the standard Job properties,
            // find it
            // If not, you're dealing with an extended property...
            m_isDirty = true;

            if (e.ChangedItem.Label == Properties.Resources.Priority)
            {
                // Only the name is kept here. SavePriority turns it back into a priority object at
                // save time.
                m_priority = e.ChangedItem.Value.ToString();
                m_propChanged = true;
            }
            else if (e.ChangedItem.Label == Properties.Resources.OwnedBy)
            {
                m_owned_by = e.ChangedItem.Value.ToString();
                m_propChanged = true;
            }
            else if (e.ChangedItem.Label == Properties.Resources.AssignedTo)
            {
                m_assigned_to = (AssignmentDisplay)e.ChangedItem.Value;
                m_propChanged = true;
            }
            else if (e.ChangedItem.Label == Properties.Resources.StartDate)
            {
                // A cleared date arrives as DateTime(0). Save passes these values through
                // ConvertTimeToMidday.
                m_start_date = (DateTime)e.ChangedItem.Value;
                m_propChanged = true;
            }
            else if (e.ChangedItem.Label == Properties.Resources.DueDate)
            {
                m_due_date = (DateTime)e.ChangedItem.Value;
                m_propChanged = true;
            }
            else if (e.ChangedItem.Label == Properties.Resources.Description)
            {
                m_description = e.ChangedItem.Value.ToString();
                m_propChanged = true;
            }
            else if (e.ChangedItem.Label == Properties.Resources.JobName)
            {
                m_job_name = e.ChangedItem.Value.ToString();
                m_propChanged = true;
            }
            else if (e.ChangedItem.Label == Properties.Resources.DataWorkspace)
            {
                // The chosen workspace name is matched to a workspace name object ignoring case,
                // only to decide whether it is a feature service. A name with no match gives a
                // null ID to that check.
                m_data_workspace = e.ChangedItem.Value.ToString();
                if (m_data_workspace != null)
                {
                    IJTXJob2 pJob = (IJTXJob2)m_jobCache.CachedJob;
                    if (m_data_workspace != Properties.Resources.NoDataWSSelected)
                    {
                        IJTXDatabase2 pJTXDatabase = (IJTXDatabase2)m_pDatabase;
                        IJTXDataWorkspaceNameSet pDataWSNames = pJTXDatabase.GetDataWorkspaceNames(null);
                        IJTXDataWorkspaceName pDataWSName = null;
                        for (int i = 0; i < pDataWSNames.Count; i++)
                        {
                            IJTXDataWorkspaceName pDataName = pDataWSNames[i];
                            if (pDataName.Name.Equals(m_data_workspace, System.StringComparison.InvariantCultureIgnoreCase))
                            {
                                pDataWSName = pDataName;
                                break;
                            }
                        }
                        var bFeatureService = DatabaseUtilities.IsFeatureServiceDataWorkspace(m_pDatabase, pDataWSName?.DatabaseID);
                        m_bVersionReadOnly = bFeatureService;
                        // Version and parent version are reread from the job, and their editors
                        // are rebuilt unless the workspace is a feature service. The grid is then
                        // redrawn at once so the version rows show their new editability.
                        m_workspace_version = (pJob.VersionExists()) ? pJob.VersionName : Properties.Resources.VersionNotExist;
                        m_workspace_parentVer = pJob.ParentVersion;
                        m_version_editor = (bFeatureService) ? null : new BrowseManageVersion(pJTXDatabase, m_jobCache.CachedJob);
                        m_parentVer_editor = (bFeatureService) ? null : new BrowseParentVersion(pJTXDatabase, m_jobCache.CachedJob);
                    }
                    else
                    {
                        // With no workspace, both version rows are locked and the parent version
                        // is blanked.
                        m_bVersionReadOnly = true;
                        m_workspace_version = Properties.Resources.VersionNotExist;
                        m_workspace_parentVer = "";
                        m_version_editor = null;
                        m_parentVer_editor = null;
                    }
                    m_propChanged = true;
                    PopulatePropertyGrid();
                }
                return;
            }
            else if (e.ChangedItem.Label == Properties.Resources.ParentVersion)
            {
                m_workspace_parentVer = e.ChangedItem.Value.ToString();
                m_propChanged = true;
            }
            else if (e.ChangedItem.Label == Properties.Resources.Version)
            {
                // After a version change, its real parent is looked up in the job's active data
                // workspace. Any failure returns early, keeping the old parent version and
                // skipping the redraw, while the change stays marked for saving.
                m_workspace_version = e.ChangedItem.Value.ToString();
                m_propChanged = true;
                IJTXJob3 pJob = (IJTXJob3)m_jobCache.CachedJob;
                try
                {
                    //Get the actual parent version when the version is switched
                    IJTXDataWorkspaceName pDataWSName = pJob.ActiveDatabase;
                    IJTXDatabase2 db2 = (IJTXDatabase2)m_pDatabase;
                    IWorkspace workSpace = db2.GetDataWorkspace(pDataWSName.DatabaseID, null);
                    IVersionedWorkspace vWorkspace = (IVersionedWorkspace)workSpace;
                    IVersion jobVersion = vWorkspace.FindVersion(m_workspace_version);

                    m_workspace_parentVer = jobVersion.VersionInfo.Parent.VersionName;
                }
                catch (Exception)
                {
                    return;
                }
                PopulatePropertyGrid();//Workspace, Version, Parent Version is re-populated after value is changed
            }
            else
            {
                string fldAlias = null;
                try
                {
                    if (m_bExtendedPropExists)
                    {
                        for (int i = 0; i < pAuxRecords.Count; i++)
                        {
                            IJTXAuxRecord3 pAuxRec = pAuxRecords[i].AuxRecord as IJTXAuxRecord3;
                            for (int j = 0; j < pAuxRec.Count; j++)
                            {
                                // This rebuilds the label exactly as populateExtendedProperties
                                // does. The first field whose label matches in the record whose
                                // container is the item's category receives the value, so a
                                // second field with the same alias in that record is never
                                // written from the grid.
                                string fldReq = (pAuxRec.get_Required(j)) ? "*" : "";
                                fldAlias = fldReq + pAuxRec.get_PropAlias(j);
                                if (e.ChangedItem.Label == fldAlias && e.ChangedItem.PropertyDescriptor.Category == containerNames[i])
                                {
                                    object propVal = e.ChangedItem.Value;
                                    bool bIsValueNull = (propVal == null || propVal.ToString() == "");

                                    // Domain fields convert the chosen name back to its code. A
                                    // name with no matching code is stored as the text itself. A
                                    // domain missing from m_pDomains throws here and is reported
                                    // by the catch below.
                                    if (pAuxRec.get_DisplayType(j) == jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeDomainList ||
                                        (pAuxRec.get_DisplayType(j) == jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeDefault &&
                                        pAuxRec.get_DataType(j) != esriFieldType.esriFieldTypeDate && pAuxRec.get_Domain(j) != ""))
                                    {
                                        ICodedValueDomain pCodedValueDomain = m_pDomains[pAuxRec.get_Domain(j)];
                                        for (int idx = 0; idx < pCodedValueDomain.CodeCount; idx++)
                                        {
                                            if (pCodedValueDomain.get_Name(idx) == propVal.ToString())
                                            {
                                                propVal = pCodedValueDomain.get_Value(idx);
                                                break;
                                            }
                                        }
                                    }
                                    else if (pAuxRec.get_DisplayType(j) == jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeTableList)
                                    {
                                        TableListQuery query = new TableListQuery(
                                        pAuxRec.get_TableListClass(j), pAuxRec.get_TableListDisplayField(j), pAuxRec.get_TableListStoreField(j));
                                        List<FieldPair> pFieldPairs;
                                        // A table-list field whose list is no longer cached cannot
                                        // be converted, so the change is refused with an error,
                                        // which the catch below reports.
                                        if (GetTableList(query, out pFieldPairs))
                                        {
                                            foreach (FieldPair fp in pFieldPairs)
                                            {
                                                if (fp.Display.ToString() == propVal.ToString())
                                                {
                                                    propVal = fp.Store;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            string message = string.Format("Table List not found.  Table: {0}, Store: {1}, Destination: {2}",
                                                query.Table, query.StoreField, query.DisplayField); 
                                            throw new Exception(message);
                                        }
                                    }
                                    else if (pAuxRec.get_DisplayType(j) == jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeDate ||
                                        (pAuxRec.get_DisplayType(j) == jtxExtendedPropertiesDisplayType.jtxExtendedPropertiesDisplayTypeDefault &&
                                        pAuxRec.get_DataType(j) == esriFieldType.esriFieldTypeDate))
                                    {
                                        // An empty value or DateTime(0) is stored as
                                        // Constants.NullDate and counts as empty for the
                                        // required-field check.
                                        if (bIsValueNull || (DateTime)propVal == new DateTime(0))
                                        {
                                            propVal = Constants.NullDate;
                                            bIsValueNull = true;
                                        }
                                    }

                                    // Keeps the required list in step: a field that gets a value
                                    // leaves the list, and a required field that is cleared joins
                                    // it.
                                    string strAuxPropKey = pAuxRec.ID + pAuxRec.get_PropName(j);
                                    if (m_requiredProps.Contains(strAuxPropKey))
                                    {
                                        if (!bIsValueNull)
                                        {
                                            m_requiredProps.Remove(strAuxPropKey);
                                        }
                                    }
                                    else if (bIsValueNull && pAuxRec.get_Required(j))
                                    {
                                        m_requiredProps.Add(strAuxPropKey);
                                    }
                                    // The value only changes the in-memory record. Save writes it
                                    // with Store.
                                    pAuxRec.set_Data(j, propVal);
                                    m_exPropChanged = true;
                                    // Ends the field loop of this record.
                                    break;
                                }
                                else
                                {
                                    // Cleared on a miss so that a failure outside a matched field
                                    // is reported as Unknown.
                                    fldAlias = "";
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    string strErrMsg = string.Format("Could not set extended property value \"{0}\" due to error {1}",
                        (string.IsNullOrEmpty(fldAlias) ? "Unknown" : fldAlias), ex.Message);
                    m_pDatabase.LogMessage(3, 500, strErrMsg);
                    MessageBox.Show(Resources.ErrorSettingExtProp, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// Summary:
        ///     Indicates that the control's properties have changed and need to be saved.
        public bool CanSave
        {
            // Reports m_isDirty, so it stays true after an edit until a Save completes or another
            // job is set.
            get { return m_isDirty; }
        }

        // Summary:
        //     Saves any changes to the properties to the job in the database.
        public void Save()
        {
            // Standard fields are written and stored first, then extended properties. When
            // required extended fields are empty, the standard changes are already stored but the
            // method returns before the redraw and before clearing m_isDirty.
            try
            {
                IJTXJob2 pJob = (IJTXJob2)m_jobCache.CachedJob;

                #region Save Property changes (Name, Dates, etc.)
                if (m_propChanged)
                {
                    // Both dates are written whenever any standard field changed, not only when a
                    // date changed.
                    pJob.StartDate = JobUtilities.ConvertTimeToMidday(m_start_date);
                    pJob.DueDate = JobUtilities.ConvertTimeToMidday(m_due_date);
                    // Reassignment is detected from a change of type, or of assignee name ignoring
                    // case. Only then are the assignment fields written, a manual-assignment
                    // activity logged and an assignment notification sent.
                    bool isReassigned = (pJob.AssignedType != m_assigned_to.AssignmentType);
                    isReassigned = isReassigned || (!pJob.AssignedTo.Equals(m_assigned_to.AssignedTo, System.StringComparison.OrdinalIgnoreCase));
                    if (isReassigned)
                    {
                        pJob.AssignedType = m_assigned_to.AssignmentType;
                        pJob.AssignedTo = m_assigned_to.AssignedTo;
                    }
                    // If no configured priority has the edited name, the job keeps its current
                    // priority.
                    pJob.Priority = SavePriority(pJob.Priority);
                    pJob.Name = m_job_name;
                    pJob.Description = m_description;
                    pJob.OwnedBy = ConfigurationCache.GetUsernameFromFullName(m_owned_by);
                    // The version name is written only when a real version is shown. The parent
                    // version is written in every case.
                    if( m_workspace_version != Resources.VersionNotExist)
                    {
                        pJob.VersionName = m_workspace_version;
                    }
                    pJob.ParentVersion = m_workspace_parentVer;

                    if (isReassigned)
                    {
                        IJTXActivityType pActType = ConfigurationCache.GetActivityType(Constants.ACTTYPE_ASSIGN_JOB);
                        if (pActType != null)
                        {
                            IPropertySet pPropSet = new PropertySetClass();
                            pPropSet.SetProperty(Constants.OVERRIDE_ASSIGNED_MODE, Constants.OVERRIDE_ASSIGNED_MODE_MANU);
                            pJob.LogJobAction(pActType, pPropSet, "");
                        }
                        JobUtilities.SendNotification(Constants.NOTIF_JOB_ASSIGNED, m_pDatabase, pJob, null);
                    }
                    // Stored before the update activity and notification, so these follow a
                    // successful write.
                    pJob.Store();

                    IJTXActivityType actType = ConfigurationCache.GetActivityType(Constants.ACTTYPE_UPDATE_PROPS);
                    if (actType != null)
                    {
                        pJob.LogJobAction(actType, null, "");
                    }
                    JTXUtilities.SendNotification(Constants.NOTIF_PROPS_UPDATED, m_pDatabase, pJob, null);

                    // Cleared only after everything above succeeds, so a failure leaves the flag
                    // set and the next Save retries the standard fields.
                    m_propChanged = false;
                }
                #endregion
                #region Save Ext Property changes
                if (m_bExtendedPropExists && m_exPropChanged)
                {
                    // Returns before any aux record is stored while required extended fields are
                    // empty.
                    if (m_requiredProps.Count > 0)
                    {
                        MessageBox.Show(Resources.ExtPropFieldsRequiredError, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    for (int i = 0; i < pAuxRecords.Count; i++)
                    {
                        // Every loaded record is stored, changed or not.
                        pAuxRecords[i].AuxRecord.Store();
                    }
                    IJTXActivityType actType = ConfigurationCache.GetActivityType(Constants.ACTTYPE_UPDATE_EXT_PROPS);
                    if (actType != null)
                    {
                        pJob.LogJobAction(actType, null, "");
                    }

                    JobUtilities.SendNotification(Constants.NOTIF_EX_PROPS_UPDATED, m_pDatabase, pJob, null);
                    m_exPropChanged = false;
                }
                #endregion
                // Redraws from the m_ fields after saving.
                PopulatePropertyGrid();
                m_isDirty = false;
            }
            catch (Exception ex)
            {
                // Any exception is logged and shown. The change flags that were not yet cleared
                // stay set, so a later Save tries again.
                m_pDatabase.LogMessage(3, 500, "Could not save job or extended properties due to error " + ex.Message);
                MessageBox.Show(Resources.ErrorStoringProperties, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Maps an assignment label back to its type by comparing it with the resource texts. Any
        /// other label gives Unassigned.
        /// </summary>
        private jtxAssignmentType SaveAssignType(string assignTypeLabel)
        {
            jtxAssignmentType assignType = jtxAssignmentType.jtxAssignmentTypeUnassigned;
            if (assignTypeLabel == Resources.Unassigned)
            {
                assignType = jtxAssignmentType.jtxAssignmentTypeUnassigned;
            }
            else if (assignTypeLabel == Resources.User)
            {
                assignType = jtxAssignmentType.jtxAssignmentTypeUser;
            }
            else if (assignTypeLabel == Resources.Group)
            {
                assignType = jtxAssignmentType.jtxAssignmentTypeGroup;
            }
            return assignType;
        }

        /// <summary>
        /// Returns the configured priority whose name equals m_priority, checking priorities in
        /// sorted order, or iPriority when none matches. A null m_priority therefore keeps the
        /// job's priority.
        /// </summary>
        private IJTXPriority SavePriority(IJTXPriority iPriority)
        {
            IJTXPriority priority = iPriority;
            SortedList<int, IJTXPriority> priorities = ConfigurationCache.GetPrioritiesSortedByPriority();
            foreach (IJTXPriority candidate in priorities.Values)
            {
                if (candidate.Name == m_priority)
                {
                    priority = candidate;
                    break;
                }
            }
            return priority;
        }

        // Summary:
        //     Attach should be called immediately after instantiating ctrlJobProperties.  It gives the control access to the current
        //     IJTXApplication.
        // Parameters:
        //   ipApplication:
        //     The current IJTXApplication.
        public void Attach(ESRI.ArcGIS.JTXUI.IJTXApplication ipApplication)
        {
            // Only keeps the reference. Binding uses it later.
            m_ipApplication = ipApplication;
        }
        #endregion
        #region Other handlers
        /// <summary>
        ///       Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so this null check is what
            // keeps Dispose from touching it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// A job date equal to this day is shown as DateTime(0) by the binder. Extended properties
        /// compare against Constants.NullDate instead.
        /// </summary>
        static DateTime NullDate = new DateTime(1899, 12, 30);
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>

        #region Class member declarations
        private System.Windows.Forms.PropertyGrid pgProps;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components;
        #endregion
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlJobProperties));
            this.pgProps = new System.Windows.Forms.PropertyGrid();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pgProps
            // 
            resources.ApplyResources(this.pgProps, "pgProps");
            this.pgProps.CommandsVisibleIfAvailable = false;
            this.pgProps.Name = "pgProps";
            this.pgProps.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.pgProps.ToolbarVisible = false;
            this.pgProps.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgProps_PropertyValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ctrlJobProperties
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pgProps);
            this.Name = "ctrlJobProperties";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion
    }
}
