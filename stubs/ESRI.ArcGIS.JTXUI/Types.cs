// Stand-in for ESRI.ArcGIS.JTXUI (generated skeleton).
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

namespace ESRI.ArcGIS.JTXUI
{
  public partial class AssignmentDisplay
  {
    public AssignmentDisplay(jtxAssignmentType p0, string p1) { }
    public string AssignedTo { get { throw new NotImplementedException(); } }
    public jtxAssignmentType AssignmentType { get { throw new NotImplementedException(); } }
  }

  public partial class AuxRecordObject
  {
    public AuxRecordObject(IJTXAuxRecord2 p0, string p1, string p2) { }
    public IJTXAuxRecord2 AuxRecord { get { throw new NotImplementedException(); } }
  }

  public partial class BrowseDataWorkSpace : UITypeEditor
  {
    public BrowseDataWorkSpace(IJTXDatabase2 p0, IJTXDataWorkspaceName p1, IJTXJob p2) { }
  }

  public partial class BrowseFile : UITypeEditor
  {
    public BrowseFile(IJTXAuxRecord3 p0, int p1) { }
  }

  public partial class BrowseFolder : UITypeEditor
  {
  }

  public partial class BrowseGxFile : UITypeEditor
  {
    public BrowseGxFile(IJTXAuxRecord3 p0, string p1, int p2) { }
  }

  public partial class BrowseManageVersion : UITypeEditor
  {
    public BrowseManageVersion(IJTXDatabase2 p0, IJTXJob p1) { }
  }

  public partial class BrowseMultiLevelTableList : UITypeEditor
  {
    public BrowseMultiLevelTableList(IWorkspace p0, IJTXAuxRecord2 p1, int p2) { }
  }

  public partial class BrowseParentVersion : UITypeEditor
  {
    public BrowseParentVersion(IJTXDatabase2 p0, IJTXJob p1) { }
  }

  public static partial class ConfigurationCache
  {
    public static bool IsInitialized { get { throw new NotImplementedException(); } }
    public static IJTXActivityType GetActivityType(string name) { throw new NotImplementedException(); }
    public static Dictionary<int, IJTXActivityType> GetActivityTypeIDs() { throw new NotImplementedException(); }
    public static IJTXUser GetCurrentJTXUser() { throw new NotImplementedException(); }
    public static string GetCurrentSystemUser(bool b) { throw new NotImplementedException(); }
    public static List<string> GetMyGroups() { throw new NotImplementedException(); }
    public static SortedList<int, IJTXPriority> GetPrioritiesSortedByPriority() { throw new NotImplementedException(); }
    public static List<string> GetPrivileges() { throw new NotImplementedException(); }
    public static List<string> GetUserGroupList() { throw new NotImplementedException(); }
    public static SortedList<string, string> GetUserList() { throw new NotImplementedException(); }
    public static string GetUsernameFromFullName(string fullName) { throw new NotImplementedException(); }
    public static SortedList<string, string> GetUsersInMyGroups() { throw new NotImplementedException(); }
    public static SortedList<string, string> GetUsersInUsersGroups() { throw new NotImplementedException(); }
    public static bool HasPrivilege(string privilegeName) { throw new NotImplementedException(); }
    public static void InitializeCache(IJTXDatabase pDatabase) { throw new NotImplementedException(); }
    public static bool IsValidEditorOfJob(IJTXJob pJob) { throw new NotImplementedException(); }
  }

  public partial class FieldPair
  {
    public FieldPair(object p0, object p1) { }
    public object Display { get { throw new NotImplementedException(); } }
    public object Store { get { throw new NotImplementedException(); } }
  }

  public interface IJTXApplication
  {
    IJTXDatabase CurrentDatabase { get; }
  }

  public partial class JobAssignmentTree : TreeView
  {
    public string AssignedTo { get { throw new NotImplementedException(); } }
    public jtxAssignmentType AssignmentType { get { throw new NotImplementedException(); } }
    public void LoadItems(List<string> users, List<string> groups) { throw new NotImplementedException(); }
    public void SetAssignment(jtxAssignmentType assignmentType, string assignedTo) { throw new NotImplementedException(); }
  }

  public delegate void JobLoaderCallback(IJTXJob job);

  public partial class JobCache
  {
    public JobCache(JobLoaderCallback loader) { }
    public IJTXJob CachedJob { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    public bool IsJobCached { get { throw new NotImplementedException(); } }
    public void LoadCachedJob() { throw new NotImplementedException(); }
  }

  public partial class JobInvalidatedEventArgs : EventArgs
  {
    public int InvalidatedJobID { get { throw new NotImplementedException(); } }
  }


  public partial class JobUpdatedEventArgs : EventArgs
  {
  }

  public partial class JTXArcMapApplication : IJTXApplication
  {
    public JTXArcMapApplication(IJTXDatabase p0) { }
    public static IJTXApplication GetInstance(IJTXDatabase pDatabase) { throw new NotImplementedException(); }
    public IJTXDatabase CurrentDatabase { get { throw new NotImplementedException(); } }
  }

  public delegate void OnJobInvalidatedEventHandler(object sender, JobInvalidatedEventArgs e);

  public delegate void OnJobUpdatedEventHandler(object sender, JobUpdatedEventArgs e);

  public partial class ReadOnlyConverter : TypeConverter
  {
  }

  public partial class subpanelWorkflow : UserControl
  {
    public bool CanAutoRunCurrentStep { get { throw new NotImplementedException(); } }
    public bool CanCheckCurrentStep { get { throw new NotImplementedException(); } }
    public bool CanRunCurrentStep { get { throw new NotImplementedException(); } }
    public bool CanUpdate { get { throw new NotImplementedException(); } }
    public void Attach(IJTXApplication ipApplication) { throw new NotImplementedException(); }
    public void AutoRunCurrentStep() { throw new NotImplementedException(); }
    public void CheckCurrentStep() { throw new NotImplementedException(); }
    public void InitializeBeforeJobLoad() { throw new NotImplementedException(); }
    public void PromptSave() { throw new NotImplementedException(); }
    public void RunCurrentStep() { throw new NotImplementedException(); }
    public void SetJob(IJTXJob ipJob) { throw new NotImplementedException(); }
    public event OnJobInvalidatedEventHandler OnJobInvalidated;
    public event OnJobUpdatedEventHandler OnJobUpdated;
    public event EventHandler<WorkflowUpdatedEventArgs> OnWorkflowUpdated;
  }

  public partial class WorkflowUpdatedEventArgs : EventArgs
  {
    public IJTXJob Job { get { throw new NotImplementedException(); } }
  }

}
