/*
 * Defines an ArcMap toolbar, registered through COM, that lists eleven commands by their
 * registered ID strings. The host reads ItemCount and then calls GetItemInfo once for each
 * position from 0 upward to fill each slot. Caption and Name describe the bar itself. The
 * registration functions place the class in the ArcMap command-bar component category, which is
 * how the host finds it.
 */
using System;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.ADF.CATIDs;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.JTXExt
{
	[Guid("7BFB43BC-5FF0-4cf5-9678-BD83E20CAA53")]
	[ClassInterface(ClassInterfaceType.None)]
	public class JTXToolbar : ESRI.ArcGIS.SystemUI.IToolBarDef
	{
		#region COM Registration Function(s)
		/// <summary>
		/// Runs when the assembly is registered for COM and adds this class to the command-bar
		/// category. UnregisterFunction below removes it again on unregistration.
		/// </summary>
		[ComRegisterFunction()]
		[ComVisible(false)]
		static void RegisterFunction(string regKey)
		{
			MxCommandBars.Register(regKey);
		}

		[ComUnregisterFunction()]
		[ComVisible(false)]
		static void UnregisterFunction(string regKey)
		{
			MxCommandBars.Unregister(regKey);
		}
		#endregion
		#region IToolBarDef Members

		public JTXToolbar()
		{
		}

		/// <summary>
		/// Maps a zero-based slot to a command ID string, which must match a registered command's
		/// Name. Group = true starts a new group, so the items fall into the groups 0–1, 2–3, 4–5,
		/// 6–8, 9 and 10. A position outside 0–10 leaves itemDef untouched.
		/// </summary>
		public void GetItemInfo(int pos, ESRI.ArcGIS.SystemUI.IItemDef itemDef)
		{
			switch (pos)
			{
				case 0:
					itemDef.ID = "ESRI.ArcGIS.JTXExt.AddDataJob";
					itemDef.Group = false;
					break;
				case 1:
					itemDef.ID = "ESRI.ArcGIS.JTXExt.ZoomToAOI";
					itemDef.Group = false;
					break;
				case 2:
					itemDef.ID = "ESRI.ArcGIS.JTX.GDBHistoryTransactionTools.LoadHistory";
					itemDef.Group = true;
					break;
				case 3:
					itemDef.ID = "ESRI.ArcGIS.JTX.GDBHistoryTransactionTools.HistoryInspector";
					itemDef.Group = false;
					break;
				case 4:
					itemDef.ID = "esriEditor.ReconcileCommand";
					itemDef.Group = true;
					break;
				case 5:
					itemDef.ID = "esriEditor.PostCommand";
					itemDef.Group = false;
					break;
				case 6:
					itemDef.ID = "ESRI.ArcGIS.JTXExt.ToggleJobListView";
					itemDef.Group = true;
					break;
				case 7:
					itemDef.ID = "ESRI.ArcGIS.JTXExt.ToggleJobProps";
					itemDef.Group = false;
					break;
				case 8:
					itemDef.ID = "ESRI.ArcGIS.JTXExt.ToggleWorkflow";
					itemDef.Group = false;
					break;
                case 9:
                    itemDef.ID = "ESRI.ArcGIS.JTXExt.StoreTAHistory";
                    itemDef.Group = true;
                    break;
                case 10:
                    itemDef.ID = "ESRI.ArcGIS.JTXExt.ShowHelp";
                    itemDef.Group = true;
                    break;
            }
        }

		public string Caption
		{
			get
			{
				// The caption comes from resources, so it can be localized. Name stays a fixed
				// string because the host identifies the bar by it.
				return JTXExt.Properties.Resources.JobTracking;
			}
		}

		public string Name
		{
			get 
			{ 
				return "ESRI.ArcGIS.JTXExt.JTXToolbar"; 
			}
		}

        /// <summary>
        /// Must cover the highest case handled in GetItemInfo (10), so 11; lowering it drops the
        /// last items from the toolbar.
        /// </summary>
        public int ItemCount
        {
            get { return 11; }
        }
        #endregion
    }
}
