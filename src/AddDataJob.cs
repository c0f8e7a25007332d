/*
 * Adds the current job's data to the focus map when the command is clicked. OnCreate must run
 * first: it keeps the application and looks up the job extension, and both OnClick and Enabled
 * depend on them. OnClick asks the extension for the job's data workspace and passes each
 * feature-class name enumerator to AddLayers. It starts with the workspace's top-level feature
 * classes and then goes through each feature dataset's classes, before refreshing the contents and
 * the view. The constructor prepares the image handle that Bitmap returns.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;

using ESRI.ArcGIS.JTX;

namespace ESRI.ArcGIS.JTXExt
{
    /// <summary>
    /// Adds the current job's data to the focus map: a feature layer for each feature class of the
    /// job's data workspace, top level and in feature datasets, in the version the extension picks.
    /// </summary>
    [Guid("45ce45b2-c1f6-41f5-97af-80f6c5cfce12")]
    [ClassInterface(ClassInterfaceType.None)]
    public class AddDataJob : ICommand
    {
        #region class member variables

        private IApplication m_pApp;
        private IJTXExtension m_pJTXExtension = null;

        private System.Drawing.Bitmap m_Bitmap;
        private IntPtr m_hBitmap;

        #endregion

        #region COM Registration Function(s)
        /// <summary>
        /// Registers the command under the map application's command category, so the host can list
        /// it; Unreg undoes this.
        /// </summary>
        [ComRegisterFunction()]
        static void Reg(string regKey)
        {
            MxCommands.Register(regKey);
        }

        [ComUnregisterFunction()]
        static void Unreg(string regKey)
        {
            MxCommands.Unregister(regKey);
        }
        #endregion

        #region Overridden Class Methods

        /// <summary>
        /// Loads the icon, turns its background transparent and keeps a GDI handle for Bitmap; any
        /// failure leaves the handle at zero.
        /// </summary>
        public AddDataJob()
        {
            try
            {
                m_Bitmap = ESRI.ArcGIS.JTXExt.Properties.Resources.AddData161;
                if (m_Bitmap != null)
                {
                    // The colour of the top-left pixel becomes transparent throughout the image,
                    // so the icon's background colour drops out wherever it appears.
                    m_Bitmap.MakeTransparent(m_Bitmap.GetPixel(0, 0));
                    m_hBitmap = m_Bitmap.GetHbitmap();
                }
            }
            catch
            {
                // Without its image the command is still created, with a zero image handle.
            }
        }

        public void OnClick()
        {
            // Uses the extension's class, not its interface, to call GetDataworkspace with the job
            // database and the current job.
            JTXExtension pExt = (JTXExtension)this.m_pJTXExtension;
            IWorkspace pWS = pExt.GetDataworkspace((IJTXDatabase2)pExt.Database, (IJTXJob2)pExt.Job);
            // A null workspace means the job has nothing to add, so the user gets an information
            // message and the map is left unchanged.
            if (pWS == null)
            {
                MessageBox.Show(ESRI.ArcGIS.JTXExt.Properties.Resources.NoDataWSConfigured,
                    ESRI.ArcGIS.JTXExt.Properties.Resources.AddDataJobCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            IMxDocument pMxDoc = (IMxDocument)m_pApp.Document;
            // Top-level feature classes are added first, then the classes inside each feature
            // dataset, so layers appear in that order.
            AddLayers(pMxDoc.FocusMap, pWS, pWS.get_DatasetNames(esriDatasetType.esriDTFeatureClass));
            IEnumDatasetName pEnumFDSName = pWS.get_DatasetNames(esriDatasetType.esriDTFeatureDataset);
            pEnumFDSName.Reset();
            IDatasetName pFDSName = null;
            while ((pFDSName = pEnumFDSName.Next()) != null)
                AddLayers(pMxDoc.FocusMap, pWS, ((IFeatureDatasetName)pFDSName).FeatureClassNames);
            // UpdateContents refreshes the table of contents and Refresh redraws the view, so the
            // new layers show at once.
            pMxDoc.UpdateContents();
            pMxDoc.ActiveView.Refresh();
        }

        /// <summary>
        /// Opens each named feature class in the workspace and adds it as a layer named after its
        /// dataset; Reset rewinds the enumerator so it starts from its first name.
        /// </summary>
        private void AddLayers(IMap pMap, IWorkspace pWS, IEnumDatasetName pEnumDSName)
        {
            pEnumDSName.Reset();
            IDatasetName pDSName = null;
            while ((pDSName = pEnumDSName.Next()) != null)
            {
                IFeatureLayer pLayer = new FeatureLayerClass();
                pLayer.FeatureClass = ((IFeatureWorkspace)pWS).OpenFeatureClass(pDSName.Name);
                pLayer.Name = pDSName.Name;
                pMap.AddLayer(pLayer);
            }
        }

        #endregion

        #region ICommand Members

        public string Message
        {
            get { return ESRI.ArcGIS.JTXExt.Properties.Resources.AddDataJobMessage; }
        }

        public int Bitmap
        {
            // Returns zero when the constructor could not load the image.
            get { return m_hBitmap.ToInt32(); }
        }

        public void OnCreate(object hook)
        {
            // The hook is the application, and Enabled and OnClick use what is kept here.
            m_pApp = (IApplication)hook;

            // The extension is found by its resource name; Enabled tests for null, so the command
            // stays disabled if the lookup finds nothing.
            m_pJTXExtension = (IJTXExtension)m_pApp.FindExtensionByName(
                ESRI.ArcGIS.JTXExt.Properties.Resources.ExtensionName);
        }

        public string Caption
        {
            get { return ESRI.ArcGIS.JTXExt.Properties.Resources.AddDataJobCaption; }
        }

        public string Tooltip
        {
            get { return ESRI.ArcGIS.JTXExt.Properties.Resources.AddDataJobCaption; }
        }

        public int HelpContextID
        {
            get { return 0; }
        }

        public string Name
        {
            get { return "ESRI.ArcGIS.JTXExt.AddDataJob"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get
            {
                // Needs a current job as well as an enabled extension.
                return (this.m_pJTXExtension != null) &&
                    ((IExtensionConfig)this.m_pJTXExtension).State == esriExtensionState.esriESEnabled &&
                    this.m_pJTXExtension.Job != null;
            }
        }

        public string HelpFile
        {
            get { return null; }
        }

        public string Category
        {
            // Shares one category with the extension's other commands.
            get { return Globals.JTX_COMMANDS_CATEGORY; }
        }
        #endregion
    }
}
