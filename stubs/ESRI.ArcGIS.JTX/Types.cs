// Stand-in for the job-tracking library's interfaces and enums: the members the plug-in calls, plus the
// few the other stand-ins and the demo data need (marked "for the other stand-ins").
using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTX
{
  public enum esriJTXLogMessageType
  {
    esriJTXLogMessageTypeDebug = 5,
  }

  public interface IJTXActivityRecord
  {
    int ActivityTypeID { get; }
    DateTime Date { get; }
    string Message { get; }
    string User { get; }
  }

  public interface IJTXActivityRecordSet
  {
    int Count { get; }
    IJTXActivityRecord this[int index] { get; }
  }

  public interface IJTXActivityType
  {
    string Name { get; }
    // for the other stand-ins:
    int ID { get; }
    string Message { get; }
  }

  public interface IJTXActivityTypeSet
  {
    int Count { get; }
    IJTXActivityType this[int index] { get; }
  }

  public interface IJTXAnnoTransaction
  {
    IElement Element { get; }
  }

  public interface IJTXAttachment
  {
    int ID { get; }
    string FileReference { get; }
    jtxFileStorageType StorageType { get; }
    void RetrieveFile(string path);
  }

  public interface IJTXAttachmentSet
  {
    int Count { get; }
    IJTXAttachment this[int index] { get; }
  }

  public interface IJTXAuxProperties
  {
    Array ContainerNames { get; }
    IJTXAuxRecordContainer GetRecordContainer(string Name);
  }

  public interface IJTXAuxRecord
  {
  }

  public interface IJTXAuxRecord2
  {
    int Count { get; }
    int ID { get; }
    jtxExtendedPropertiesDisplayType get_DisplayType(int Index);
    string get_Domain(int Index);
    string get_PropAlias(int Index);
    string get_PropName(int Index);
    bool get_Required(int Index);
    string get_TableListClass(int Index);
    string get_TableListDisplayField(int Index);
    string get_TableListStoreField(int Index);
    void set_Data(int Index, object pVal);
    void Store();
  }

  public interface IJTXAuxRecord3 : IJTXAuxRecord2
  {
    int Count { get; }
    int ID { get; }
    bool get_CanUpdate(int Index);
    object get_Data(int Index);
    esriFieldType get_DataType(int Index);
    int get_DisplayOrder(int Index);
    jtxExtendedPropertiesDisplayType get_DisplayType(int Index);
    string get_Domain(int Index);
    string get_PropAlias(int Index);
    string get_PropName(int Index);
    bool get_Required(int Index);
    bool get_UserVisible(int Index);
  }

  public interface IJTXAuxRecordContainer
  {
    string TableAlias { get; }
    string TableName { get; }
    IJTXAuxRecordSet GetRecords();
  }

  public interface IJTXAuxRecordSet
  {
    int Count { get; }
    IJTXAuxRecord this[int index] { get; }
  }

  public interface IJTXChangeRuleMatchSet
  {
  }

  public interface IJTXChangeSet
  {
  }

  public interface IJTXComment
  {
  }

  public interface IJTXConfiguration
  {
    IJTXRegisteredLayerInfoSet RegisteredLayerInfos { get; }
    IJTXActivityType GetActivityType(string Name);
    string GetGFIDColumn(string LayerName);
    IJTXJobQueryContainer GetPublicQueryContainer();
    IJTXUser GetUser(string UserName);
    IJTXUserGroup GetUserGroup(string GroupName);
    IJTXJobQueryContainer GetUserQueryContainer(string UserName);
    bool IsLayerRegistered(string LayerName);
    // for the other stand-ins:
    IJTXUserSet Users { get; }
    IJTXUserGroupSet UserGroups { get; }
    IJTXPrioritySet Priorities { get; }
    IJTXActivityTypeSet ActivityTypes { get; }
  }

  public interface IJTXConfiguration2
  {
    IJTXTaskAssistantWorkflowRecord GetTaskAssistantWorkflowRecord(string Name);
  }

  public interface IJTXConfigurationEdit2
  {
    IJTXRegisteredLayerInfoSet RegisteredLayerInfos { get; }
    IJTXRegisteredLayerInfo2 RegisterLayerForTransactions2(IObjectClass pClass, string GFIDColumn, string dataWorkspaceID, bool useForAllDataWorkspaces, bool b1, bool b2);
    void UnRegisterLayerForTransactions2(IJTXRegisteredLayerInfo2 pLayerInfo);
  }

  public interface IJTXConfigurationProperties
  {
    string GetProperty(string Name);
    bool PropertyExists(string Name);
  }

  public interface IJTXDatabase
  {
    IJTXConfiguration ConfigurationManager { get; }
    IJTXJobManager JobManager { get; }
    IWorkspace JTXWorkspace { get; }
    IJTXTransactionManager TransactionManager { get; }
    void LogMessage(int lType, int lLevel, string message);
    string QualifyDatasetName(string Name);
  }

  public interface IJTXDatabase2
  {
    IJTXSpatialNotificationManager SpatialNotificationManager { get; }
    bool SupportsMultipleDatabases { get; }
    IWorkspace GetDataWorkspace(string dataWorkspaceID, string versionName);
    IJTXDataWorkspaceNameSet GetDataWorkspaceNames(object filter);
    void LogMessage(int lType, int lLevel, string message);
  }

  public interface IJTXDatabaseConnection
  {
    string Alias { get; }
    int DataWorkspaceCount { get; }
    IJTXWorkspaceConfiguration JTXSystemWorkspace { get; }
    IJTXWorkspaceConfiguration get_DataWorkspace(int Index);
    void RemoveDataWorkspace(int Index);
    // for the other stand-ins:
    IJTXWorkspaceConfiguration AddDataWorkspace(string Name, IPropertySet ConnectionProperties);
  }

  public interface IJTXDatabaseConnectionManager
  {
    string ActiveDatabaseName { get; }
    string[] DatabaseNames { get; }
    IPropertySet GetBasicConnectionProps(string Name);
    IJTXDatabaseConnection GetConnection(string Name);
    void RemoveConnection(string Name);
    void SetActiveDatabase(string Name);
    // for the other stand-ins: writes (or rewrites) the connection file of that name.
    IJTXDatabaseConnection AddConnection(string Name, IPropertySet ConnectionProperties);
  }

  public interface IJTXDatabaseConnectionShutdown
  {
    void Shutdown();
  }

  public interface IJTXDatabaseManager
  {
    IJTXDatabase GetActiveDatabase(bool bPrompt);
    IJTXDatabase GetDatabase(string Name);
  }

  public interface IJTXDatabaseShutdown
  {
    void Shutdown();
  }

  public interface IJTXDataWorkspaceName
  {
    string DatabaseID { get; }
    string Name { get; }
    string Version { get; }
  }

  public interface IJTXDataWorkspaceNameSet
  {
    int Count { get; }
    IJTXDataWorkspaceName this[int index] { get; }
  }

  public interface IJTXDBLogin
  {
    string Database { get; set; }
    string Instance { get; set; }
    string Key { get; set; }
    string Password { set; }
    string Server { get; set; }
    string UserName { get; set; }
    string Version { set; }
    bool TestConnection();
  }

  public interface IJTXExtension
  {
    IJTXDatabase Database { get; }
    IJTXJob Job { get; }
    int JobID { get; set; }
    void AttachListener(IJTXJobListener pObserver);
    void ChangeLayerVersions();
    void DetachListener(IJTXJobListener pObserver);
    void SetJTXToolbarVisible(bool bVisible);
    void ZoomToAOI();
  }

  public interface IJTXExtension2
  {
    void AttachListener(IJTXJobListener pObserver);
    void DetachListener(IJTXJobListener pObserver);
  }

  public interface IJTXExtension3
  {
    bool DelayJobLoad { get; set; }
    object GetValue(string strKey);
    void LoadTaskAssistantWorkflow(string taWorkflow);
    void LoadTaskAssistantWorkflow2(string taWorkflow);
    void SetValue(string strKey, object pVal);
    bool StoreMXD(bool overrideChecks);
    void UpdateJob(string listenerName);
  }

  public interface IJTXExtension4
  {
    IJTXJob Job { get; }
    void AttachUpdater(IJTXExtensionJobUpdater pObserver);
    void DetachUpdater(IJTXExtensionJobUpdater pObserver);
    void PrepareMXD();
    void UpdateJob(string listenerName);
  }

  public interface IJTXExtensionJobUpdater
  {
    void JobUpdated(IJTXJob pUpdatedJob);
  }

  public interface IJTXGDBHistoryManager2
  {
    void CreateGDBHistorySession2(int jobID, string dataWorkspaceID, IWorkspace pWorkspace, DateTime archiveTime, IStringArray modifiedClasses);
  }

  public interface IJTXJob
  {
    IJTXActivityRecordSet Activities { get; }
    string AssignedTo { get; }
    jtxAssignmentType AssignedType { get; }
    string Description { get; }
    DateTime DueDate { get; }
    DateTime EndDate { get; }
    int ID { get; }
    IJTXJobType JobType { get; }
    string Name { get; }
    string Notes { get; set; }
    string OwnedBy { get; }
    string ParentVersion { get; }
    IJTXPriority Priority { get; }
    jtxJobStage Stage { get; }
    DateTime StartDate { get; }
    DateTime StartedDate { get; }
    IJTXStatus Status { get; }
    string VersionName { get; }
    void LogJobAction(IJTXActivityType pActType, IPropertySet pOverrides, string comment);
    void Store();
    bool VersionExists();
  }

  public interface IJTXJob2 : IJTXJob
  {
    IJTXDataWorkspaceName ActiveDatabase { get; set; }
    IPolygon AOIExtent { get; }
    string AssignedTo { get; set; }
    jtxAssignmentType AssignedType { get; set; }
    string Description { set; }
    DateTime DueDate { set; }
    int ID { get; }
    IJTXJobType JobType { get; }
    string MXDName { get; }
    string Name { get; set; }
    string OwnedBy { set; }
    string ParentVersion { get; set; }
    IJTXPriority Priority { get; set; }
    DateTime StartDate { set; }
    string VersionName { get; set; }
    void LogJobAction(IJTXActivityType pActType, IPropertySet pOverrides, string comment);
    void RetrieveMXD(string mxdPath);
    void Store();
    void StoreMXD(string mxdPath);
    bool VersionExists();
  }

  public interface IJTXJob3
  {
    IJTXDataWorkspaceName ActiveDatabase { get; }
  }

  public interface IJTXJob5
  {
    string UnavailableBy { get; }
  }

  public interface IJTXJob7
  {
    IGeometry LOIExtent { get; }
  }

  public interface IJTXJobAttachments
  {
    IJTXAttachmentSet Attachments { get; }
    IJTXAttachment AddAttachment(string fileReference, jtxFileStorageType storageType);
    void DeleteAttachment(int attachmentID);
  }

  public interface IJTXJobHolds
  {
    IJTXJobHoldSet Holds { get; }
  }

  public interface IJTXJobHoldSet
  {
    int Count { get; }
  }

  public interface IJTXJobListener
  {
    void JobChanged(IJTXJob ipNewJob);
  }

  public interface IJTXJobManager
  {
    IJTXJob GetJob(int jobID);
  }

  public interface IJTXJobManager2
  {
    IJTXJobSet ExecuteQuery(IJTXJobQuery pQuery);
  }

  public interface IJTXJobQuery
  {
    string Name { get; }
    // for the other stand-ins: a where-clause over the jobs table (JTX_JOBS).
    string WhereClause { get; }
  }

  public interface IJTXJobQueryContainer
  {
    string Name { get; set; }
    IJTXJobQuerySet Queries { get; }
    IJTXJobQueryContainerSet SubContainers { get; }
    void Store();
  }

  public interface IJTXJobQueryContainerSet
  {
    int Count { get; }
    IJTXJobQueryContainer this[int index] { get; }
  }

  public interface IJTXJobQuerySet
  {
    int Count { get; }
    IJTXJobQuery this[int index] { get; }
  }

  public interface IJTXJobSet
  {
    int Count { get; }
    IJTXJob this[int index] { get; }
  }

  public interface IJTXJobStep
  {
  }

  public interface IJTXJobType
  {
    string Name { get; }
    string RetrieveTemplateJobMapDoc();
  }

  public interface IJTXJobType2
  {
    bool CanDataWorkspaceChange { get; }
  }

  public interface IJTXLocalSettings
  {
    string JobsPath { get; }
  }

  public interface IJTXPriority
  {
    string Name { get; }
    // for the other stand-ins:
    int Value { get; }
  }

  public interface IJTXPrioritySet
  {
    int Count { get; }
    IJTXPriority this[int index] { get; }
  }

  public interface IJTXRegisteredLayerEdit
  {
    string GFIDColumn { set; }
    bool UseForAllDataWorkspaces { set; }
    void Store();
  }

  public interface IJTXRegisteredLayerInfo
  {
    string LongName { get; }
    string ShortName { get; }
  }

  public interface IJTXRegisteredLayerInfo2
  {
    object DataWorkspaceID { get; }
    string GFIDColumn { get; }
    string LongName { get; }
    string ShortName { get; }
    bool UseForAllDataWorkspaces { get; }
  }

  public interface IJTXRegisteredLayerInfoSet
  {
    int Count { get; }
    IJTXRegisteredLayerInfo this[int index] { get; }
  }

  public interface IJTXSpatialNotificationManager
  {
    IJTXChangeRuleMatchSet EvaluateSet(object pRules, IJTXChangeSet pChanges, out bool bMatchesFound);
    void Notify(IJTXChangeRuleMatchSet pMatches);
    IJTXRegisteredLayerInfo2 RegisterLayerForSpatialNotification(IObjectClass pClass, string GFIDColumn, string dataWorkspaceID, bool useForAllDataWorkspaces, bool b1, bool b2);
    void UnRegisterLayerForSpatialNotification(IJTXRegisteredLayerInfo2 pLayerInfo);
  }

  public interface IJTXStatus
  {
    string Name { get; }
  }

  public interface IJTXStep
  {
  }

  public interface IJTXStepType
  {
    string Name { get; }
  }

  public interface IJTXStepType2
  {
    string StepDescriptionHTML { get; }
    string StepDescriptionLink { get; }
    jtxStepDescriptionType StepDescriptionType { get; }
  }

  public interface IJTXTaskAssistantWorkflowRecord
  {
    string StyleXML { get; }
    string WorkflowXML { get; }
  }

  public interface IJTXTransaction
  {
    IJTXTransactionAttributeSet Attributes { get; }
    IGeometryCollection Geometry { get; }
    string GFID { get; }
    string GFIDField { get; }
    int ID { get; }
    int JobID { get; }
    string LoggedBy { get; }
    string TableName { get; }
    DateTime TransactionDate { get; }
    jtxTransactionType TransactionType { get; }
  }

  public interface IJTXTransaction2
  {
    string DataWorkspaceID { get; }
  }

  public interface IJTXTransactionAttribute
  {
    string FieldName { get; }
    string NewValue { get; }
    string PreviousValue { get; }
  }

  public interface IJTXTransactionAttributeSet
  {
    int Count { get; }
    [System.Runtime.CompilerServices.IndexerName("Attribute")]
    IJTXTransactionAttribute this[int index] { get; }
    IJTXTransactionAttribute get_Item(int Index);
  }

  public interface IJTXTransactionManager
  {
    IJTXTransactionSet GetLoggedTransactions(IQueryFilter pFilter);
    IJTXTransactionSet GetTransactions(IVersionedWorkspace pChildVersion, IVersionedWorkspace pParentVersion, jtxTransactionType transType, int jobID, IObjectClass pClass, bool b1, bool b2, bool b3);
    IJTXTransactionSet LogTransactions(IVersionedWorkspace pChildVersion, IVersionedWorkspace pParentVersion, jtxTransactionType transType, int jobID, bool b1, bool b2, bool b3, out bool bErrorsLogged);
  }

  public interface IJTXTransactionSession2
  {
    void CreateSession2(int jobID, string dataWorkspaceID);
    void EndCurrentSession();
  }

  public interface IJTXTransactionSet
  {
    int Count { get; }
    IJTXTransaction this[int index] { get; }
    void Reset();
  }

  public interface IJTXUser
  {
    string FullName { get; }
    string UserName { get; }
    bool HasNamedPrivilege(string privilegeName);
    // for the other stand-ins:
    string[] Privileges { get; }
  }

  public interface IJTXUserGroup
  {
    IJTXUserSet Users { get; }
    // for the other stand-ins:
    string Name { get; }
  }

  public interface IJTXUserGroupSet
  {
    int Count { get; }
    IJTXUserGroup this[int index] { get; }
  }

  public interface IJTXUserSet
  {
    int Count { get; }
    IJTXUser this[int index] { get; }
  }

  public interface IJTXVersionChanges
  {
    IJTXChangeSet GetAllChanges(IJTXDatabase2 pDatabase, int jobID, string dataWorkspaceID, IVersion pChildVersion, IVersion pParentVersion);
  }

  public interface IJTXWorkflowConfiguration
  {
    int[] GetAllSteps();
    IJTXStep GetStep(int stepID);
  }

  public interface IJTXWorkflowExecution
  {
    int[] GetCurrentSteps();
    // for the other stand-ins: records the run of a current step; marking it done moves the job on.
    void RunStep(int stepID);
    void MarkStepAsDone(int stepID);
  }

  public interface IJTXWorkspaceConfiguration
  {
    IPropertySet ConnectionProperties { get; }
    string DatabaseID { get; }
    string Name { get; set; }
    void Store();
  }

  public enum jtxAssignmentType
  {
    jtxAssignmentTypeUnassigned = 0,
    jtxAssignmentTypeUser = 1,
    jtxAssignmentTypeGroup = 2,
  }

  public enum jtxExtendedPropertiesDisplayType
  {
    jtxExtendedPropertiesDisplayTypeDefault = 0,
    jtxExtendedPropertiesDisplayTypeTextBox = 1,
    jtxExtendedPropertiesDisplayTypeDate = 2,
    jtxExtendedPropertiesDisplayTypeDomainList = 3,
    jtxExtendedPropertiesDisplayTypeTableList = 4,
    jtxExtendedPropertiesDisplayTypeFile = 5,
    jtxExtendedPropertiesDisplayTypeFileGx = 6,
    jtxExtendedPropertiesDisplayTypeFolder = 7,
    jtxExtendedPropertiesDisplayTypeTableListMultiLevel = 8,
  }

  public enum jtxFileStorageType
  {
    jtxStoreAsLink,
    jtxStoreAsURL,
    jtxStoreInDB,
  }

  public enum jtxJobStage
  {
    jtxJobStageCreated = 1,
    jtxJobStageWorking = 2,
    jtxJobStageClosed = 3,
  }

  public enum jtxStepDescriptionType
  {
    jtxStepDescriptionTypeNone = 0,
    jtxStepDescriptionTypeEmbedded = 1,
    jtxStepDescriptionTypeHTMLContent = 2,
    jtxStepDescriptionTypeURLContent = 3,
  }

  // Add/Insert and Modify/Update are the same kinds under the two names the plug-in uses.
  public enum jtxTransactionType
  {
    jtxTransactionTypeAll = 0,
    jtxTransactionTypeInsert = 1,
    jtxTransactionTypeAdd = 1,
    jtxTransactionTypeUpdate = 2,
    jtxTransactionTypeModify = 2,
    jtxTransactionTypeDelete = 3,
    jtxTransTypeCheckin = 4,
  }

  public static class LogMessageSeverity
  {
    public const int AGS_INFORMATION = 3;
  }

  public enum WorkflowMessageType
  {
    esriWorkflowMessageError = 1,
    esriWorkflowMessageDebug = 5,
  }

}
