using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXExt.Properties;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.JTXExt
{
    /// <summary>
    /// The COM Guid identifies the command to the framework, so changing it breaks existing
    /// registrations and menu references.
    /// </summary>
    [Guid("43541254-0B30-4b71-AFE1-D8B9AA609FB7")]
    [ComVisible(true)]
    public class GxRegisterDataset : ICommand
    {
        IGxCatalog m_pGxCatalog;

        public int Bitmap
        {
            get { return 0; }
        }

        public string Caption
        {
            get { return Resources.RegisterDataset; }
        }

        public string Category
        {
            get { return Globals.JTX_COMMANDS_CATEGORY; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public int HelpContextID
        {
            get { return 0; }
        }

        public string HelpFile
        {
            get { return ""; }
        }

        public string Message
        {
            get { return Resources.RegisterDataset; }
        }

        public string Name
        {
            get { return this.GetType().ToString(); }
        }

        public void OnClick()
        {
            // Get the selected catalog object
            IGxObject pGxObject = m_pGxCatalog.SelectedObject;

            // If selected object is a GxJTXDataWorkspace then show its datasets
            if (pGxObject is GxJTXDataWorkspace)
            {
                // Get the database configuration and present the dialog
                IJTXWorkspaceConfiguration pConfig = ((GxJTXDataWorkspace)pGxObject).DataWorkspaceConfiguration;
                DataWorkspaceDatasetsDialog dlg = new DataWorkspaceDatasetsDialog();
                // The grandparent's name is the alias of the job database the dialog opens, which
                // assumes the workspace sits under a folder that sits under the database node.
                dlg.ShowDialog(pGxObject.Parent.Parent.Name, pConfig); // the DB connection is the parent's parent                
            }
        }

        /// <summary>
        /// Only catalog applications are supported; any other hook leaves the catalog unset.
        /// </summary>
        public void OnCreate(object hook)
        {
            if (hook is IGxApplication)
            {
                IGxApplication pGxApp = (IGxApplication)hook;
                m_pGxCatalog = pGxApp.Catalog;
            }
        }

        public string Tooltip
        {
            get { return Resources.RegisterDataset; }
        }
    }
}
