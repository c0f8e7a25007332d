using System.Collections.Generic;
using System.Windows.Forms;

using ESRI.ArcGIS.JTXExt.Properties;

using ESRI.ArcGIS.Geodatabase;
using System.ComponentModel;

namespace ESRI.ArcGIS.JTXExt
{
    // From MSDN: http://msdn.microsoft.com/en-us/library/4y26239y(v=VS.80).aspx
    class DropDownDomain : TypeConverter
    {
        List<string> m_DomainValues;

        /// <summary>
        /// Closed picklist of a coded-value domain's names, in domain order. The codes themselves
        /// are not kept.
        /// </summary>
        public DropDownDomain(ICodedValueDomain pDomain)
        {
            m_DomainValues = new List<string>();
            for(int i = 0; i < pDomain.CodeCount; i++)
                m_DomainValues.Add(pDomain.get_Name(i).ToString());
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
            return new StandardValuesCollection(m_DomainValues);

        }

        // Override "GetStandardValuesExclusive" and indicate that the list is a "closed list".
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
