/*
 * Defines the two-item shortcut menu shown on the data workspace folder node. The class is
 * registered with the application's command categories when the assembly is registered for COM.
 * The catalog reads ItemCount and then asks GetItemInfo for each position to fill in that item's
 * command ID.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.JTXExt.Properties;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.JTXExt
{
    [Guid("C11E1697-6279-4938-B041-F8CE3D0B5DE9")]
    public class GxJTXDataWorkspaceFolderContextMenu : IMenuDef,
                                                       Framework.IShortcutMenu
    {
        public GxJTXDataWorkspaceFolderContextMenu()
        { }

        [ComRegisterFunction()]
        static void Reg(String regKey)
        {
            // Registration adds the class to both command categories, and Unreg removes it from
            // the same two.
            MxCommands.Register(regKey);
            GxCommandBars.Register(regKey);
        }

        [ComUnregisterFunction()]
        static void Unreg(String regKey)
        {
            MxCommands.Unregister(regKey);
            GxCommandBars.Unregister(regKey);
        }

        public string Caption
        {
            get { return ""; }
        }

        public void GetItemInfo(int pos, SystemUI.IItemDef itemDef)
        {
            // Positions 0 and 1 match ItemCount.
            switch (pos)
            {
                case 0:
                    itemDef.ID = "esriCatalogUI.RefreshMenuItem";
                    itemDef.Group = false;
                    break;
                case 1:
                    itemDef.ID = "ESRI.ArcGIS.JTXExt.GxAddJTXDataWorkspace";
                    // Setting Group to true starts a new group, which separates this item from the
                    // refresh item above it.
                    itemDef.Group = true;
                    break;
                default:
                    break;
            }
        }

        public int ItemCount
        {
            get
            {
                return 2;
            }
        }

        public string Name
        {
            get { return "ESRI.ArcGIS.JTXExt.GxJTXDataWorkspaceFolderContextMenu"; }
        }
    }
}
