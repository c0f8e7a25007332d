using System.Collections.Generic;
using System.Windows.Forms;

using ESRI.ArcGIS.JTXExt.Properties;

using ESRI.ArcGIS.Geodatabase;

using ESRI.ArcGIS.JTXUI;
using System.ComponentModel;

namespace ESRI.ArcGIS.JTXExt
{
    // From MSDN: http://msdn.microsoft.com/en-us/library/4y26239y(v=VS.80).aspx
    class DropDownTableList : TypeConverter
    {
        /// <summary>
        /// Closed picklist of FieldPair values supplied by the caller. The list is kept by
        /// reference, so later changes to it by the caller appear in the drop-down.
        /// </summary>
        List<FieldPair> m_TableListValues;

        public DropDownTableList(List<FieldPair> pRecords)
        {
            m_TableListValues = pRecords;
        }
        // Override "GetStandardValuesSupported" and indicate we support a picklist.
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        // Override the "GetStandardValues" method of TypeConverter.
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Create a collection object with the list of values for the dropdown.
            return new StandardValuesCollection(m_TableListValues);

        }

        // Override "GetStandardValuesExclusive" and indicate that the list is a "closed list".
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        // The grid hands back the picked display text: convert it to its listed FieldPair.
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                foreach (FieldPair fp in m_TableListValues)
                {
                    if (fp.ToString() == text)
                        return fp;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
