/*
 * Offers a property grid owner field a closed pick list of user names, taken from the
 * configuration cache's user list once, when the converter is built.
 */
using System.Collections.Generic;
using System.ComponentModel;

using ESRI.ArcGIS.JTXUI;

namespace ESRI.ArcGIS.JTXExt
{
    public class DropDownOwnedBy : StringConverter
    {
        List<string> m_shownUserList;

        public DropDownOwnedBy()
        {
            m_shownUserList = new List<string>();
            BuildAssignmentList();
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(m_shownUserList);
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        private void BuildAssignmentList()
        {
            // Clearing first means a repeat call rebuilds the list rather than appending to it.
            m_shownUserList.Clear();
            IEnumerator<KeyValuePair<string, string>> e = null;

            e = ConfigurationCache.GetUserList().GetEnumerator();
            while (e.MoveNext())
            {
                // Only each pair's value is listed and the keys are dropped, so the grid stores
                // these values as plain text.
                m_shownUserList.Add(e.Current.Value);
            }
        }
    }
}
