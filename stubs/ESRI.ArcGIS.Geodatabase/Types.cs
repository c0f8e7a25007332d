// Stand-in for the geodatabase library's interfaces, enums and delegates (the members the plug-in, the
// hosts and the other stand-ins call).
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
  /// <summary>
  /// The members take the values 0 to 4 in the order listed, unlike ArcObjects, where esriDTAny is
  /// 1, so the numbers do not carry over between the two.
  /// </summary>
  public enum esriDatasetType
  {
    esriDTAny,
    esriDTFeatureClass,
    esriDTFeatureDataset,
    esriDTRelationshipClass,
    esriDTTable,
  }

  /// <summary>
  /// The members are listed alphabetically and numbered from 0 in that order, unlike ArcObjects,
  /// where esriFieldTypeSmallInteger is 0, so a cast number means a different field type here.
  /// </summary>
  public enum esriFieldType
  {
    esriFieldTypeBlob,
    esriFieldTypeDate,
    esriFieldTypeDouble,
    esriFieldTypeGeometry,
    esriFieldTypeGlobalID,
    esriFieldTypeGUID,
    esriFieldTypeInteger,
    esriFieldTypeOID,
    esriFieldTypeSingle,
    esriFieldTypeSmallInteger,
    esriFieldTypeString,
  }

  public enum esriSpatialRelEnum
  {
    /// <summary>
    /// This is 0 in this stub, unlike ArcObjects, where 0 is esriSpatialRelUndefined and
    /// esriSpatialRelIntersects is 1.
    /// </summary>
    esriSpatialRelIntersects,
  }

  public interface ICodedValueDomain
  {
    int CodeCount { get; }
    string get_Name(int Index);
    object get_Value(int Index);
  }

  public interface ICursor
  {
    IRow NextRow();
  }

  public interface IDataset
  {
    string Name { get; }
    IWorkspace Workspace { get; }
  }

  public interface IDatasetName
  {
    string Name { get; }
    IEnumDatasetName SubsetNames { get; }
    esriDatasetType Type { get; }
  }

  public interface IDomain
  {
    string Name { get; }
  }

  public interface IEnumDatasetName
  {
    IDatasetName Next();
    void Reset();
  }

  public interface IFeature : IRow
  {
    IGeometry Shape { get; set; }
    IGeometry ShapeCopy { get; }
  }

  public interface IFeatureClass : IObjectClass
  {
    string ShapeFieldName { get; }
    IFeatureCursor Search(IQueryFilter filter, bool Recycling);
  }

  public interface IFeatureClassName
  {
    esriGeometryType ShapeType { get; }
  }

  public interface IFeatureCursor
  {
    IFeature NextFeature();
  }

  public interface IFeatureDatasetName
  {
    IEnumDatasetName FeatureClassNames { get; }
    string Name { get; }
    IEnumDatasetName RelationshipClassNames { get; }
    IEnumDatasetName TableNames { get; }
  }

  public interface IFeatureWorkspace
  {
    IQueryDef CreateQueryDef();
    IFeatureClass OpenFeatureClass(string Name);
    ITable OpenTable(string Name);
  }

  public interface IField
  {
    IDomain Domain { get; }
    bool Editable { get; }
    bool IsNullable { get; }
    string Name { get; }
    esriFieldType Type { get; }
  }

  public interface IFields
  {
    int FieldCount { get; }
    int FindField(string Name);
    IField get_Field(int Index);
  }

  public interface IGeoDataset
  {
    ISpatialReference SpatialReference { get; }
  }

  public interface IObjectClass
  {
    IFields Fields { get; }
  }

  public interface IQueryDef
  {
    string SubFields { set; }
    string Tables { set; }
    ICursor Evaluate();
  }

  public interface IQueryFilter
  {
    string WhereClause { get; set; }
  }

  public interface IRelationshipClassName
  {
  }

  public interface IRow
  {
    IFields Fields { get; }
    object get_Value(int Index);
    void set_Value(int Index, object Value);
    void Store();
  }

  public interface IRowSubtypes
  {
    int SubtypeCode { get; }
  }

  public interface ISpatialFilter : IQueryFilter
  {
    IGeometry Geometry { get; set; }
    string GeometryField { get; set; }
    esriSpatialRelEnum SpatialRel { get; set; }
  }

  public interface ISQLSyntax
  {
    void ParseTableName(string FullName, out string dbName, out string ownerName, out string TableName);
  }

  public interface ISubtypes
  {
    bool HasSubtype { get; }
    IDomain get_Domain(int SubtypeCode, string FieldName);
  }

  public interface ITable
  {
    IFields Fields { get; }
    IRow CreateRow();
    int FindField(string Name);
    int RowCount(IQueryFilter QueryFilter);
    ICursor Search(IQueryFilter QueryFilter, bool Recycling);
    ICursor Update(IQueryFilter QueryFilter, bool Recycling);
  }

  public interface ITableName
  {
  }

  public interface IVersion
  {
    IVersionInfo VersionInfo { get; }
    string VersionName { get; }
  }

  public interface IVersionEdit
  {
    IEnumBSTR ModifiedClasses { get; }
    IVersion ReconcileVersion { get; }
    bool CanPost();
    void Post(string versionName);
    /// <summary>Merges the target version's changes into this one; true when both changed a row.</summary>
    bool Reconcile(string targetVersionName);
  }

  public interface IVersionedWorkspace
  {
    IVersion FindVersion(string Name);
  }

  public interface IVersionEvents2_Event
  {
    event IVersionEvents2_OnArchiveUpdatedEventHandler OnArchiveUpdated;
  }

  public delegate void IVersionEvents2_OnArchiveUpdatedEventHandler(object archiveTransactionTime);

  public interface IVersionEvents_Event
  {
    event IVersionEvents_OnReconcileEventHandler OnReconcile;
  }

  public delegate void IVersionEvents_OnReconcileEventHandler(string targetVersionName, bool hasConflicts);

  public interface IVersionInfo
  {
    IVersionInfo Parent { get; }
    string VersionName { get; }
  }

  public interface IWorkspace
  {
    IPropertySet ConnectionProperties { get; }
    IEnumDatasetName get_DatasetNames(esriDatasetType DatasetType);
  }

  public interface IWorkspaceDomains
  {
    IDomain get_DomainByName(string DomainName);
  }

  public interface IWorkspaceEdit
  {
    void AbortEditOperation();
    void StartEditing(bool withUndoRedo);
    void StartEditOperation();
    void StopEditing(bool saveEdits);
    void StopEditOperation();
  }

  public interface IWorkspaceFactory
  {
    IWorkspace Open(IPropertySet ConnectionProperties, int hWnd);
  }
}
