// Stand-in for ESRI.ArcGIS.JTX (generated skeleton).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.GeoDatabaseUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.CommonUtilities;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTXUI.Forms;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;
using Infragistics.Win.UltraWinTree;

namespace ESRI.ArcGIS.JTX
{
  public enum esriJTXLogMessageType
  {
    esriJTXLogMessageTypeDebug,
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
  }

  public interface IJTXAnnoTransaction
  {
    IElement Element { get; }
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
  }

  public interface IJTXDatabaseConnectionManager
  {
    string ActiveDatabaseName { get; }
    string[] DatabaseNames { get; }
    IPropertySet GetBasicConnectionProps(string Name);
    IJTXDatabaseConnection GetConnection(string Name);
    void RemoveConnection(string Name);
    void SetActiveDatabase(string Name);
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
    IJTXDataWorkspaceName ActiveDatabase { get; }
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

  public interface IJTXJobQuery
  {
    string Name { get; }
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
  }

  public interface IJTXUserGroup
  {
    IJTXUserSet Users { get; }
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
    jtxAssignmentTypeGroup,
    jtxAssignmentTypeUnassigned,
    jtxAssignmentTypeUser,
  }

  public partial class JTXDatabaseConnectionManager : IJTXDatabaseConnectionManager
  {
    public string ActiveDatabaseName { get { throw new NotImplementedException(); } }
    public string[] DatabaseNames { get { throw new NotImplementedException(); } }
    public IPropertySet GetBasicConnectionProps(string Name) { throw new NotImplementedException(); }
    public IJTXDatabaseConnection GetConnection(string Name) { throw new NotImplementedException(); }
    public void RemoveConnection(string Name) { throw new NotImplementedException(); }
    public void SetActiveDatabase(string Name) { throw new NotImplementedException(); }
  }

  public partial class JTXDatabaseConnectionManagerClass : JTXDatabaseConnectionManager, IJTXDatabaseConnectionManager
  {
    public string ActiveDatabaseName { get { throw new NotImplementedException(); } }
    public string[] DatabaseNames { get { throw new NotImplementedException(); } }
    public IPropertySet GetBasicConnectionProps(string Name) { throw new NotImplementedException(); }
    public IJTXDatabaseConnection GetConnection(string Name) { throw new NotImplementedException(); }
    public void RemoveConnection(string Name) { throw new NotImplementedException(); }
    public void SetActiveDatabase(string Name) { throw new NotImplementedException(); }
  }

  public partial class JTXDatabaseManagerClass : IJTXDatabaseManager
  {
    public IJTXDatabase GetActiveDatabase(bool bPrompt) { throw new NotImplementedException(); }
    public IJTXDatabase GetDatabase(string Name) { throw new NotImplementedException(); }
  }

  public partial class JTXDBLoginClass : IJTXDBLogin
  {
    public string Database { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    public string Instance { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    public string Key { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    public string Password { set { throw new NotImplementedException(); } }
    public string Server { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    public string UserName { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    public string Version { set { throw new NotImplementedException(); } }
    public bool TestConnection() { throw new NotImplementedException(); }
  }

  public enum jtxExtendedPropertiesDisplayType
  {
    jtxExtendedPropertiesDisplayTypeDate,
    jtxExtendedPropertiesDisplayTypeDefault,
    jtxExtendedPropertiesDisplayTypeDomainList,
    jtxExtendedPropertiesDisplayTypeFile,
    jtxExtendedPropertiesDisplayTypeFileGx,
    jtxExtendedPropertiesDisplayTypeFolder,
    jtxExtendedPropertiesDisplayTypeTableList,
    jtxExtendedPropertiesDisplayTypeTableListMultiLevel,
    jtxExtendedPropertiesDisplayTypeTextBox,
  }

  public enum jtxJobStage
  {
    jtxJobStageClosed,
  }

  public enum jtxStepDescriptionType
  {
    jtxStepDescriptionTypeEmbedded,
    jtxStepDescriptionTypeHTMLContent,
    jtxStepDescriptionTypeNone,
    jtxStepDescriptionTypeURLContent,
  }

  public enum jtxTransactionType
  {
    jtxTransactionTypeAdd,
    jtxTransactionTypeAll,
    jtxTransactionTypeDelete,
    jtxTransactionTypeInsert,
    jtxTransactionTypeModify,
    jtxTransactionTypeUpdate,
    jtxTransTypeCheckin,
  }

  public partial class JTXVersionChangesClass : IJTXVersionChanges
  {
    public IJTXChangeSet GetAllChanges(IJTXDatabase2 pDatabase, int jobID, string dataWorkspaceID, IVersion pChildVersion, IVersion pParentVersion) { throw new NotImplementedException(); }
  }

  public static partial class LogMessageSeverity
  {
    public const int AGS_INFORMATION = 3;
  }

  public enum WorkflowMessageType
  {
    esriWorkflowMessageDebug,
    esriWorkflowMessageError,
  }

}
