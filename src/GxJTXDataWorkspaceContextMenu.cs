/*
 * Defines the five-entry shortcut menu shown for a data workspace item in the catalog. The catalog
 * finds it through the GUID that GxJTXDataWorkspace.ContextMenu returns, then asks for each entry
 * by position.
 */
using System.Windows.Forms;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.JTX;

using MxCommands = ESRI.ArcGIS.ADF.CATIDs.MxCommands;
using GxCommandBars = ESRI.ArcGIS.ADF.CATIDs.GxCommandBars;


namespace ESRI.ArcGIS.JTXExt
{
    [System.Runtime.InteropServices.GuidAttribute("BF9516BC-1666-4f06-8A43-6E9F63338033")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class GxJTXDataWorkspaceContextMenu : IMenuDef, IShortcutMenu
	{
        public GxJTXDataWorkspaceContextMenu()
        {
        }

        #region "Registration"
        [System.Runtime.InteropServices.ComRegisterFunction()]
        static void Reg(string regKey)
        {
            // Registers the menu in both the MxCommands and GxCommandBars component categories.
            MxCommands.Register(regKey);
            GxCommandBars.Register(regKey);
        }

        [System.Runtime.InteropServices.ComUnregisterFunction()]
        static void Unreg(string regKey)
        {
            MxCommands.Unregister(regKey);
            GxCommandBars.Unregister(regKey);
        }
        #endregion

        #region IMenuDef Members

        public string Caption
		{
			get 
            {
                return "test";
			}
		}

        public void GetItemInfo(int pos, IItemDef itemDef)
		{
			// ItemCount limits pos to 0 through 4. Entries 3 and 4 set Group, so each starts a new
			// group, separating the register-dataset and properties commands from the first three.
			switch ( pos)
			{
				case 0:
					itemDef.ID = "esriCatalogUI.DeleteMenuItem";
					itemDef.Group = false;
					break;
				case 1:
					itemDef.ID = "esriCatalogUI.RenameMenuItem";
					itemDef.Group = false;
					break;
				case 2:
					itemDef.ID = "esriCatalogUI.RefreshMenuItem";
					itemDef.Group = false;
					break;
				case 3:
                    itemDef.ID = "ESRI.ArcGIS.JTXExt.GxRegisterDataset";
					itemDef.Group = true;
					break;
				case 4:
					itemDef.ID = "esriCatalogUI.PropertiesMenuItem";
					itemDef.Group = true;
					break;
						
			}
		}

		public int ItemCount
		{
			get 
            {
                return 5;
			}
		}

        #endregion
        public string Name
		{
			get 
			{
                return "ESRI.ArcGIS.JTXExt.GxJTXDataWorkspaceContextMenu";
			}
		}
	}
}
