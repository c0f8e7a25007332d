/*
 * Gives a property grid a closed pick list of priority names, in the order of the cache's sorted
 * priorities. Whether the list is filled depends on a privilege read once in the constructor;
 * without that privilege the list stays empty.
 */
using System.Collections.Generic;
using System.ComponentModel;

using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.CommonUtilities;
using ESRI.ArcGIS.JTXUI;

namespace ESRI.ArcGIS.JTXExt
{
    public class DropDownPriority : TypeConverter
    {
        bool m_bCanUpdateProperties;
        List<string> m_priorityList;

        public DropDownPriority()
        {
            m_bCanUpdateProperties = ConfigurationCache.HasPrivilege(Constants.PRIV_UPDATE_PROPS);
            m_priorityList = new List<string>();
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // With the privilege, the list is rebuilt on every request, so priorities changed in
            // the cache show up the next time the dropdown opens.
            if (m_bCanUpdateProperties)
            {
                m_priorityList.Clear();
                SortedList<int, IJTXPriority> sortedPriorities = ConfigurationCache.GetPrioritiesSortedByPriority();
                foreach (IJTXPriority priority in sortedPriorities.Values)
                    m_priorityList.Add(priority.Name);
            }

            return new StandardValuesCollection(m_priorityList);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
