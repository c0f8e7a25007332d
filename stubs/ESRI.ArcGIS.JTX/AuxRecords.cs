// Stand-in for the job-tracking library's extended properties: each of a job type's extended-property
// tables (JTX_AUX_TABLES) is a table in the job database with JOB_ID and one column per property;
// JTX_AUX_FIELDS describes each property (alias, display type, order, domain, table list, ...).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.JTX
{
  internal class JTXAuxRecordContainer : JobRecord, IJTXAuxRecordContainer
  {
    readonly int m_jobID;

    public JTXAuxRecordContainer(JobDb db, DataRow row, int jobID) : base(db, row)
    {
      m_jobID = jobID;
    }

    public string TableName { get { return S("TABLE_NAME"); } }
    public string TableAlias { get { return S("TABLE_ALIAS"); } }

    public IJTXAuxRecordSet GetRecords()
    {
      List<DataRow> fields = Db.Rows("JTX_AUX_FIELDS", "TABLE_NAME", TableName).OrderBy(f => (int)f["OBJECTID"]).ToList();
      return new AuxRecordSet(Db.Rows(TableName, "JOB_ID", m_jobID).Select(r => new JTXAuxRecord(Db, r, fields)));
    }
  }

  internal class JTXAuxRecord : JobRecord, IJTXAuxRecord, IJTXAuxRecord3
  {
    readonly List<DataRow> m_fields;

    public JTXAuxRecord(JobDb db, DataRow row, List<DataRow> fields) : base(db, row)
    {
      m_fields = fields;
    }

    public int ID { get { return Key; } }
    public int Count { get { return m_fields.Count; } }

    string Field(int index, string column)
    {
      return JobDb.Str(m_fields[index][column]);
    }

    public string get_PropName(int Index) { return Field(Index, "FIELD_NAME"); }

    public string get_PropAlias(int Index)
    {
      string alias = Field(Index, "ALIAS");
      return alias == "" ? get_PropName(Index) : alias;
    }

    public jtxExtendedPropertiesDisplayType get_DisplayType(int Index) { return (jtxExtendedPropertiesDisplayType)JobDb.Int(m_fields[Index]["DISPLAY_TYPE"]); }
    public int get_DisplayOrder(int Index) { return JobDb.Int(m_fields[Index]["DISPLAY_ORDER"]); }
    public bool get_Required(int Index) { return JobDb.Bool(m_fields[Index]["REQUIRED"]); }
    public bool get_UserVisible(int Index) { return JobDb.Bool(m_fields[Index]["USER_VISIBLE"]); }
    public bool get_CanUpdate(int Index) { return JobDb.Bool(m_fields[Index]["CAN_UPDATE"]); }
    public string get_Domain(int Index) { return Field(Index, "DOMAIN"); }
    public string get_TableListClass(int Index) { return Field(Index, "TABLE_LIST_CLASS"); }
    public string get_TableListDisplayField(int Index) { return Field(Index, "TABLE_LIST_DISPLAY"); }
    public string get_TableListStoreField(int Index) { return Field(Index, "TABLE_LIST_STORE"); }

    /// <summary>The value; a date in local time.</summary>
    public object get_Data(int Index)
    {
      object v = Get(get_PropName(Index));
      return v is DateTime ? (object)JobDb.Date(v).ToLocalTime() : v;
    }

    public void set_Data(int Index, object pVal)
    {
      Set(get_PropName(Index), pVal);
    }

    public esriFieldType get_DataType(int Index)
    {
      return GdbStore.FieldTypeOf(Row.Table.Columns[get_PropName(Index)]);
    }
  }

  internal class AuxRecordSet : JobSet<IJTXAuxRecord>, IJTXAuxRecordSet
  {
    public AuxRecordSet(IEnumerable<IJTXAuxRecord> items) : base(items) { }
  }
}
