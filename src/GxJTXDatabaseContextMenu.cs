/*
 * Defines the ten-entry shortcut menu for a database node. The catalog finds it through the GUID
 * that GxJTXDatabase.ContextMenu returns, and fills the menu by calling GetItemInfo for each
 * position below ItemCount. Registration adds it to the MxCommands and GxCommandBars component
 * categories.
 */
using MxCommands = ESRI.ArcGIS.ADF.CATIDs.MxCommands;
using GxCommandBars = ESRI.ArcGIS.ADF.CATIDs.GxCommandBars;



namespace ESRI.ArcGIS.JTXExt
{
    [System.Runtime.InteropServices.GuidAttribute("243535d9-902f-4b24-ab8a-be21c7dfed6e")]
    public class GxJTXDatabaseContextMenu: ESRI.ArcGIS.SystemUI.IMenuDef, ESRI.ArcGIS.Framework.IShortcutMenu
    {
        public GxJTXDatabaseContextMenu()
        {
        }

        [System.Runtime.InteropServices.ComRegisterFunction()]
        static void Reg(string regKey)
        {
            MxCommands.Register(regKey);
            GxCommandBars.Register(regKey);
        }

        [System.Runtime.InteropServices.ComUnregisterFunction()]
        static void Unreg(string regKey)
        {
            MxCommands.Unregister(regKey);
            GxCommandBars.Unregister(regKey);
        }

        public void GetItemInfo(int pos, ESRI.ArcGIS.SystemUI.IItemDef itemDef)
        {
            // Positions run from 0 to 9 to match ItemCount. Entries 5, 7 and 8 set Group, so the
            // connect and disconnect pair, set-as-default, and the two property commands each form
            // a separate group. Any other position leaves itemDef untouched.
            switch (pos)
            {
                case 0:
                    itemDef.ID = "esriCatalogUI.CopyMenuItem";
                    itemDef.Group = false;
                    break;
                case 1:
                    itemDef.ID = "esriCatalogUI.PasteMenuItem";
                    itemDef.Group = false;
                    break;
                case 2:
                    itemDef.ID = "esriCatalogUI.DeleteMenuItem";
                    itemDef.Group = false;
                    break;
                case 3:
                    itemDef.ID = "esriCatalogUI.RenameMenuItem";
                    itemDef.Group = false;
                    break;
                case 4:
                    itemDef.ID = "esriCatalogUI.RefreshMenuItem";
                    itemDef.Group = false;
                    break;
                case 5:
                    // Refers by name to GxConnectJTXDatabaseMenuItem, whose Name property returns
                    // this same string; the two must stay in sync for the entry to resolve.
                    itemDef.ID = "ESRI.ArcGIS.JTXExt.GxConnectJTXDatabaseMenuItem";
                    itemDef.Group = true;
                    break;
                case 6:
                    itemDef.ID = "ESRI.ArcGIS.JTXExt.GxDisconnectJTXDatabaseMenuItem";
                    itemDef.Group = false;
                    break;
                case 7:
                    itemDef.ID = "ESRI.ArcGIS.JTXExt.GxSetAsDefaultMenuItem";
                    itemDef.Group = true;
                    break;
                case 8:
                    itemDef.ID = "ESRI.ArcGIS.JTXExt.GxBasicPropertiesMenuItem";
                    itemDef.Group = true;
                    break;
                case 9:
                    itemDef.ID = "ESRI.ArcGIS.JTXExt.GxUserPropertiesMenuItem";
                    itemDef.Group = false;
                    break;
            }
        }
        public string Caption
        {
            get 
            { 
                return Properties.Resources.JTXDBContextMenu;
            }
        }
        public string Name
        {
            get 
            { 
                return "GxJTXDatabaseContextMenu";
            }
        }
        public int ItemCount
        {
            get 
            { 
                // Must equal the number of cases in GetItemInfo; a larger value would ask for
                // positions that no case fills.
                return 10;
            }
        }
    }
}
