/*
 * Supplies a property grid field with a closed pick list of assignment kinds: the three resource
 * strings for user, group and unassigned. The list is filled on the first request for standard
 * values, and later calls hand back that same list.
 */
using System.Collections.Generic;
using System.ComponentModel;

using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTXExt.Properties;
using ESRI.ArcGIS.JTX.CommonUtilities;

namespace ESRI.ArcGIS.JTXExt
{
    public class DropDownAssignedType : StringConverter
    {
        bool m_bCanAssignAnyJob;
        List<string> m_AssignTypeList;

        public DropDownAssignedType()
        {
            m_bCanAssignAnyJob = ConfigurationCache.GetCurrentJTXUser().HasNamedPrivilege(Constants.PRIV_ASSIGN_ANY_JOB);
            m_AssignTypeList = new List<string>();
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            
            // Filling only while the list is empty keeps repeated dropdown opens from adding the
            // three entries again.
            if (m_AssignTypeList.Count == 0)
            {
                m_AssignTypeList.Add(Resources.User);
                m_AssignTypeList.Add(Resources.Group);
                m_AssignTypeList.Add(Resources.Unassigned);
            }
            return new StandardValuesCollection(m_AssignTypeList);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
