// Stand-in for the geodatabase library's tables, feature classes, fields, rows, features and cursors,
// over one DataTable of a GdbStore version. Where-clauses go to DataTable.Select; shapes are stored as
// WKT and go to and from geometries through GeometryWkt.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
  public class GdbTable : ITable, IObjectClass, IDataset, ISubtypes
  {
    internal GdbTable(GdbWorkspace workspace, DataTable data)
    {
      GdbWorkspace = workspace;
      Data = data;
    }

    public GdbWorkspace GdbWorkspace { get; private set; }
    public DataTable Data { get; private set; }

    public IWorkspace Workspace
    {
      get { return GdbWorkspace; }
    }

    public string Name
    {
      get { return Data.TableName.Split('@')[0]; }
    }

    public IFields Fields
    {
      get { return new GdbFields(Data.Columns.Cast<DataColumn>().Select(c => (IField)new GdbField(this, c)).ToList()); }
    }

    public int FindField(string name)
    {
      return Fields.FindField(name);
    }

    internal int ShapeIndex
    {
      get { return Data.Columns.Cast<DataColumn>().TakeWhile(c => GdbStore.FieldTypeOf(c) != esriFieldType.esriFieldTypeGeometry).Count(); }
    }

    /// <summary>Inserts a row with a new object ID and null values; Store writes the values set on it.</summary>
    public IRow CreateRow()
    {
      DataRow r = Data.NewRow();
      DataColumn oid = GdbStore.OidColumn(Data);
      if (oid != null)
        r[oid] = GdbWorkspace.Store.NextObjectId(Name);
      // The row joins the table here, so searches see it with null values before Store; in
      // ArcObjects, CreateRow writes nothing to the table until Store is called.
      Data.Rows.Add(r);
      return Wrap(r);
    }

    internal GdbRow Wrap(DataRow r)
    {
      return ShapeIndex < Data.Columns.Count ? new GdbFeature(this, r) : new GdbRow(this, r);
    }

    public ICursor Search(IQueryFilter filter, bool recycling)
    {
      // The recycling argument is ignored: each NextRow wraps a new row object, whereas an
      // ArcObjects recycling cursor hands back the same object each time.
      return new GdbCursor(this, Select(filter));
    }

    public ICursor Update(IQueryFilter filter, bool recycling)
    {
      // This stub gives a plain search cursor over the same rows; in ArcObjects, Update returns an
      // update cursor for changing and deleting rows through it.
      return Search(filter, recycling);
    }

    public int RowCount(IQueryFilter filter)
    {
      return Select(filter).Count;
    }

    internal List<DataRow> Select(IQueryFilter filter)
    {
      string where = filter == null ? null : filter.WhereClause;
      List<DataRow> rows = (string.IsNullOrWhiteSpace(where) ? Data.Select() : Data.Select(where)).ToList();
      var spatial = filter as ISpatialFilter;
      // SpatialRel and GeometryField are ignored: every spatial filter keeps the rows whose shape
      // intersects its geometry, unlike ArcObjects, which tests the relation the filter names.
      if (spatial != null && spatial.Geometry != null && ShapeIndex < Data.Columns.Count)
      {
        int shape = ShapeIndex;
        rows = rows.Where(r => r[shape] is string && ((string)r[shape]).Length > 0
          && GeometryOps.Intersects(GeometryWkt.FromWkt((string)r[shape], null), spatial.Geometry)).ToList();
      }
      return rows;
    }

    public bool HasSubtype
    {
      get { return Data.ExtendedProperties[GdbStore.SubtypeFieldKey] is string; }
    }

    /// <summary>The field's domain for a subtype (ExtendedProperties "Domain.code"), else its own domain.</summary>
    public IDomain get_Domain(int subtypeCode, string fieldName)
    {
      DataColumn c = Data.Columns[fieldName];
      if (c == null)
        return null;
      string name = c.ExtendedProperties[GdbStore.DomainKey + "." + subtypeCode] as string ?? c.ExtendedProperties[GdbStore.DomainKey] as string;
      return name == null ? null : GdbWorkspace.get_DomainByName(name);
    }
  }

  public class GdbFeatureClass : GdbTable, IFeatureClass, IGeoDataset
  {
    internal GdbFeatureClass(GdbWorkspace workspace, DataTable data) : base(workspace, data)
    {
    }

    public string ShapeFieldName
    {
      get { return Data.Columns[ShapeIndex].ColumnName; }
    }

    internal static esriGeometryType ShapeTypeOf(DataTable t)
    {
      return (esriGeometryType)Enum.Parse(typeof(esriGeometryType), (string)t.ExtendedProperties[GdbStore.ShapeTypeKey]);
    }

    /// <summary>The spatial reference named in the class's metadata ("Unknown" when none).</summary>
    public ISpatialReference SpatialReference
    {
      get { return new SpatialReferenceClass(Data.ExtendedProperties[GdbStore.SpatialReferenceKey] as string ?? "Unknown"); }
    }

    IFeatureCursor IFeatureClass.Search(IQueryFilter filter, bool recycling)
    {
      return new GdbCursor(this, Select(filter));
    }
  }

  class GdbField : IField
  {
    readonly GdbTable m_table;
    readonly DataColumn m_column;

    public GdbField(GdbTable table, DataColumn column)
    {
      m_table = table;
      m_column = column;
    }

    public string Name
    {
      get { return m_column.ColumnName; }
    }

    public esriFieldType Type
    {
      get { return GdbStore.FieldTypeOf(m_column); }
    }

    public IDomain Domain
    {
      get
      {
        string name = m_column.ExtendedProperties[GdbStore.DomainKey] as string;
        return name == null ? null : m_table.GdbWorkspace.get_DomainByName(name);
      }
    }

    public bool Editable
    {
      get { return Type != esriFieldType.esriFieldTypeOID && Type != esriFieldType.esriFieldTypeGlobalID; }
    }

    public bool IsNullable
    {
      get { return m_column.AllowDBNull && Type != esriFieldType.esriFieldTypeOID; }
    }
  }

  class GdbFields : IFields
  {
    readonly IList<IField> m_fields;

    public GdbFields(IList<IField> fields)
    {
      m_fields = fields;
    }

    public int FieldCount
    {
      get { return m_fields.Count; }
    }

    public int FindField(string name)
    {
      for (int i = 0; i < m_fields.Count; i++)
        if (string.Equals(m_fields[i].Name, name, StringComparison.OrdinalIgnoreCase))
          return i;
      return -1;
    }

    public IField get_Field(int index)
    {
      return m_fields[index];
    }
  }

  /// <summary>A row: values set on it are kept in a buffer until Store writes them to the table.</summary>
  public class GdbRow : IRow, IRowSubtypes
  {
    protected readonly GdbTable m_table;
    protected readonly DataRow m_row;
    protected readonly object[] m_values;

    internal GdbRow(GdbTable table, DataRow row)
    {
      m_table = table;
      m_row = row;
      m_values = row.ItemArray;
    }

    public IFields Fields
    {
      get { return m_table.Fields; }
    }

    public virtual object get_Value(int index)
    {
      return m_values[index];
    }

    public virtual void set_Value(int index, object value)
    {
      m_values[index] = value ?? DBNull.Value;
    }

    public virtual void Store()
    {
      if (m_row.RowState == DataRowState.Detached)
        throw new InvalidOperationException("The row has been deleted.");
      m_row.ItemArray = m_values;
      m_table.GdbWorkspace.Persist();
    }

    public int SubtypeCode
    {
      get
      {
        string field = m_table.Data.ExtendedProperties[GdbStore.SubtypeFieldKey] as string;
        int i = field == null ? -1 : m_table.FindField(field);
        return i < 0 || m_values[i] == DBNull.Value ? 0 : Convert.ToInt32(m_values[i]);
      }
    }
  }

  /// <summary>A feature: its shape is a geometry made from the stored WKT, written back as WKT on Store.</summary>
  public class GdbFeature : GdbRow, IFeature
  {
    IGeometry m_shape;
    bool m_shapeRead;

    internal GdbFeature(GdbTable table, DataRow row) : base(table, row)
    {
    }

    int ShapeIndex
    {
      get { return m_table.ShapeIndex; }
    }

    IGeometry Read()
    {
      string wkt = m_values[ShapeIndex] as string;
      var geo = m_table as IGeoDataset;
      return string.IsNullOrEmpty(wkt) ? null : GeometryWkt.FromWkt(wkt, geo == null ? null : geo.SpatialReference);
    }

    public IGeometry Shape
    {
      get
      {
        if (!m_shapeRead)
          m_shape = Read();
        m_shapeRead = true;
        return m_shape;
      }
      set
      {
        m_shape = value;
        m_shapeRead = true;
      }
    }

    public IGeometry ShapeCopy
    {
      get
      {
        WriteShape();
        return Read();
      }
    }

    void WriteShape()
    {
      if (m_shapeRead)
        m_values[ShapeIndex] = m_shape == null ? (object)DBNull.Value : GeometryWkt.ToWkt(m_shape);
    }

    public override object get_Value(int index)
    {
      return index == ShapeIndex ? Shape ?? (object)DBNull.Value : base.get_Value(index);
    }

    public override void set_Value(int index, object value)
    {
      if (index == ShapeIndex)
        Shape = value as IGeometry;
      else
        base.set_Value(index, value);
    }

    public override void Store()
    {
      WriteShape();
      base.Store();
    }
  }

  class GdbCursor : ICursor, IFeatureCursor
  {
    readonly GdbTable m_table;
    readonly IList<DataRow> m_rows;
    int m_next;

    public GdbCursor(GdbTable table, IList<DataRow> rows)
    {
      m_table = table;
      m_rows = rows;
    }

    public IRow NextRow()
    {
      while (m_next < m_rows.Count)
      {
        DataRow r = m_rows[m_next++];
        if (r.RowState != DataRowState.Detached && r.RowState != DataRowState.Deleted)
          return m_table.Wrap(r);
      }
      return null;
    }

    public IFeature NextFeature()
    {
      return (IFeature)NextRow();
    }
  }

  public class QueryFilterClass : IQueryFilter
  {
    public string WhereClause { get; set; }
  }

  public class SpatialFilterClass : QueryFilterClass, ISpatialFilter
  {
    public IGeometry Geometry { get; set; }
    public string GeometryField { get; set; }
    public esriSpatialRelEnum SpatialRel { get; set; }
  }

  /// <summary>A query over one table: the rows with only the SubFields, in that order.</summary>
  class GdbQueryDef : IQueryDef
  {
    readonly GdbWorkspace m_workspace;
    string m_tables, m_subFields;

    public GdbQueryDef(GdbWorkspace workspace)
    {
      m_workspace = workspace;
    }

    public string Tables
    {
      set { m_tables = value; }
    }

    public string SubFields
    {
      set { m_subFields = value; }
    }

    public ICursor Evaluate()
    {
      // Tables is taken as the name of a single table, and this stub has no WhereClause; an
      // ArcObjects query definition can join several tables listed with commas.
      DataTable t = m_workspace.FindTable((m_tables ?? "").Trim());
      if (t == null)
        throw new System.Runtime.InteropServices.COMException("Table not found: " + m_tables);
      string[] fields = string.IsNullOrWhiteSpace(m_subFields) || m_subFields.Trim() == "*"
        ? t.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray()
        : m_subFields.Split(',').Select(f => t.Columns[f.Trim()].ColumnName).ToArray();
      DataTable view = new DataView(t).ToTable(t.TableName, false, fields);
      return new GdbCursor(new GdbTable(m_workspace, view), view.Select());
    }
  }

  class GdbEnumDatasetName : IEnumDatasetName
  {
    readonly IList<IDatasetName> m_names;
    int m_next;

    public GdbEnumDatasetName(IList<IDatasetName> names)
    {
      m_names = names;
    }

    public IDatasetName Next()
    {
      return m_next < m_names.Count ? m_names[m_next++] : null;
    }

    public void Reset()
    {
      m_next = 0;
    }
  }

  class GdbTableName : IDatasetName, ITableName, ESRI.ArcGIS.esriSystem.IName
  {
    protected readonly GdbWorkspace m_workspace;

    public GdbTableName(GdbWorkspace workspace, string name)
    {
      m_workspace = workspace;
      Name = name;
    }

    public string Name { get; private set; }

    public virtual esriDatasetType Type
    {
      get { return esriDatasetType.esriDTTable; }
    }

    public virtual IEnumDatasetName SubsetNames
    {
      get { return null; }
    }

    public virtual object Open()
    {
      return m_workspace.OpenTable(Name);
    }
  }

  class GdbFeatureClassName : GdbTableName, IFeatureClassName
  {
    public GdbFeatureClassName(GdbWorkspace workspace, string name) : base(workspace, name)
    {
    }

    public override esriDatasetType Type
    {
      get { return esriDatasetType.esriDTFeatureClass; }
    }

    public esriGeometryType ShapeType
    {
      get { return GdbFeatureClass.ShapeTypeOf(m_workspace.FindTable(Name)); }
    }
  }

  class GdbFeatureDatasetName : IDatasetName, IFeatureDatasetName, ESRI.ArcGIS.esriSystem.IName
  {
    readonly GdbWorkspace m_workspace;

    public GdbFeatureDatasetName(GdbWorkspace workspace, string name)
    {
      m_workspace = workspace;
      Name = name;
    }

    public string Name { get; private set; }

    public esriDatasetType Type
    {
      get { return esriDatasetType.esriDTFeatureDataset; }
    }

    public IEnumDatasetName SubsetNames
    {
      get { return new GdbEnumDatasetName(m_workspace.NamesIn(Name)); }
    }

    public IEnumDatasetName FeatureClassNames
    {
      get { return Subset(esriDatasetType.esriDTFeatureClass); }
    }

    public IEnumDatasetName TableNames
    {
      get { return Subset(esriDatasetType.esriDTTable); }
    }

    public IEnumDatasetName RelationshipClassNames
    {
      get { return Subset(esriDatasetType.esriDTRelationshipClass); }
    }

    IEnumDatasetName Subset(esriDatasetType type)
    {
      return new GdbEnumDatasetName(m_workspace.NamesIn(Name).Where(n => n.Type == type).ToList());
    }

    public object Open()
    {
      // Opening the name throws here, whereas an ArcObjects feature dataset name opens the feature
      // dataset.
      throw new NotSupportedException("A feature dataset is opened through its feature classes.");
    }
  }
}
