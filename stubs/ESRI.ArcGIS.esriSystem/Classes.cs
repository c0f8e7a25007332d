// Stand-in for the system library's small classes: the licence manager (which refuses every licence),
// identifiers, property sets and string lists.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ESRI.ArcGIS.esriSystem
{
  /// <summary>
  /// The licence manager. No product is initialised, no extension is available and nothing can be
  /// checked out, so every licence check in the callers fails.
  /// </summary>
  public class AoInitializeClass : IAoInitialize
  {
    public esriLicenseProductCode InitializedProduct() { return esriLicenseProductCode.esriLicenseProductCodeNotInitialized; }
    public esriLicenseStatus IsExtensionCodeAvailable(esriLicenseProductCode productCode, esriLicenseExtensionCode extensionCode) { return esriLicenseStatus.esriLicenseNotLicensed; }
    public esriLicenseStatus CheckOutExtension(esriLicenseExtensionCode extensionCode) { return esriLicenseStatus.esriLicenseNotLicensed; }
    public esriLicenseStatus CheckInExtension(esriLicenseExtensionCode extensionCode) { return esriLicenseStatus.esriLicenseNotInitialized; }
    public bool IsExtensionCheckedOut(esriLicenseExtensionCode extensionCode) { return false; }
  }

  /// <summary>An identifier: a ProgID string or a GUID (Guid or "{...}" string).</summary>
  public class UIDClass : UID
  {
    object m_value;

    public object Value
    {
      get { return m_value; }
      set
      {
        if (!(value is string) && !(value is Guid))
          throw new ArgumentException("A UID holds a ProgID or a GUID.");
        m_value = value;
      }
    }

    /// <summary>The value as an item ID: a ProgID, or a GUID written "{...}".</summary>
    public static string ToID(object uid)
    {
      object v = uid is IUID ? ((IUID)uid).Value : uid;
      if (v is Guid)
        return ((Guid)v).ToString("B");
      Guid g;
      string s = v as string;
      return s != null && Guid.TryParse(s, out g) ? g.ToString("B") : s;
    }

    public override string ToString() { return ToID(this); }
  }

  /// <summary>Named values; names are matched without regard to case and keep their first spelling.</summary>
  public class PropertySetClass : IPropertySet
  {
    readonly List<KeyValuePair<string, object>> m_items = new List<KeyValuePair<string, object>>();

    int IndexOf(string name)
    {
      return m_items.FindIndex(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase));
    }

    public void SetProperty(string Name, object Value)
    {
      int i = IndexOf(Name);
      if (i < 0)
        m_items.Add(new KeyValuePair<string, object>(Name, Value));
      else
        m_items[i] = new KeyValuePair<string, object>(m_items[i].Key, Value);
    }

    /// <summary>The value of a name; null when the set does not hold it.</summary>
    public object GetProperty(string Name)
    {
      int i = IndexOf(Name);
      return i < 0 ? null : m_items[i].Value;
    }

    /// <summary>names is a string[], values an object[], in the order the names were first set.</summary>
    public void GetAllProperties(out object names, out object values)
    {
      names = m_items.Select(p => p.Key).ToArray();
      values = m_items.Select(p => p.Value).ToArray();
    }
  }

  /// <summary>A list of strings.</summary>
  public class StrArray : IStringArray, IEnumBSTR
  {
    readonly List<string> m_items = new List<string>();
    int m_next;

    public StrArray() { }

    public StrArray(IEnumerable<string> items) { m_items.AddRange(items); }

    public int Count { get { return m_items.Count; } }
    public void Add(string bstr) { m_items.Add(bstr); }
    public string get_Element(int index) { return m_items[index]; }

    /// <summary>As an enumeration: the next string, null after the last.</summary>
    public string Next() { return m_next < m_items.Count ? m_items[m_next++] : null; }
    public void Reset() { m_next = 0; }
  }
}
