namespace ESRI.ArcGIS.JTXExt
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;

    using ESRI.ArcGIS.DataSourcesGDB;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Geometry;
    using ESRI.ArcGIS.JTX;
    using ESRI.ArcGIS.esriSystem;
    
    using JTXExt.Properties;

    /// <summary>
    /// Summary description for DataWorkspaceDatasetsDialog.
    /// </summary>
    public class DataWorkspaceDatasetsDialog : System.Windows.Forms.Form
    {
        #region Members
        private IWorkspace m_pWS;
        private IJTXRegisteredLayerInfoSet m_pRegLayerInfoSet;
        private IJTXDatabase m_pDatabase;
        private IJTXWorkspaceConfiguration m_pWSConfig;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView trvDatasets;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button cmdProperties;
        private System.Windows.Forms.Button cmdClose;
        
        private ImageList pImageList = new ImageList();
        private int m_iTableImageIndex = -1;
        private int m_iFDSImageIndex = -1;
        private int m_iFClassPointImageIndex = -1;
        private int m_iFClassLineImageIndex = -1;
        private int m_iFClassPolyImageIndex = -1;
        private int m_iRelClassImageIndex = -1;
        private int m_iTableImageIndexConfigured = -1;
        private int m_iFDSImageIndexConfigured = -1;
        private int m_iFClassPointImageIndexConfigured = -1;
        private int m_iFClassLineImageIndexConfigured = -1;
        private int m_iFClassPolyImageIndexConfigured = -1;
        private int m_iRelClassImageIndexConfigured = -1;
        #endregion

        #region Constructors

        public DataWorkspaceDatasetsDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            m_iTableImageIndex = this.pImageList.Images.Add(Resources.Table, Color.White);
            m_iFDSImageIndex = this.pImageList.Images.Add(Resources.FeatureDataset, Color.White);
            m_iFClassPointImageIndex = this.pImageList.Images.Add(Resources.FeatureClassPoint, Color.White);
            m_iFClassLineImageIndex = this.pImageList.Images.Add(Resources.FeatureClassLine, Color.White);
            m_iFClassPolyImageIndex = this.pImageList.Images.Add(Resources.FeatureClassPoly, Color.White);
            m_iRelClassImageIndex = this.pImageList.Images.Add(Resources.RelClass, Color.White);

            m_iTableImageIndexConfigured = this.pImageList.Images.Add(Resources.TableConfigured, Color.White);
            m_iFDSImageIndexConfigured = this.pImageList.Images.Add(Resources.FeatureDatasetConfigured, Color.White);
            m_iFClassPointImageIndexConfigured = this.pImageList.Images.Add(Resources.FeatureClassPointConfigured, Color.White);
            m_iFClassLineImageIndexConfigured = this.pImageList.Images.Add(Resources.FeatureClassLineConfigured, Color.White);
            m_iFClassPolyImageIndexConfigured = this.pImageList.Images.Add(Resources.FeatureClassPolyConfigured, Color.White);
            m_iRelClassImageIndexConfigured = this.pImageList.Images.Add(Resources.RelClassConfigured, Color.White);

            trvDatasets.ImageList = this.pImageList;
        }

        #endregion

        public bool ShowDialog(string strDBAlias, IJTXWorkspaceConfiguration pWSConfig)
        {
            m_pWSConfig = pWSConfig;

            IPropertySet pPropSet = m_pWSConfig.ConnectionProperties;

            IWorkspaceFactory pWSFact = new SdeWorkspaceFactoryClass();
            m_pWS = pWSFact.Open(pPropSet, 0);

            IJTXDatabaseManager pDBMgr = new JTXDatabaseManagerClass();
            m_pDatabase = pDBMgr.GetDatabase(strDBAlias);
            m_pRegLayerInfoSet = m_pDatabase.ConfigurationManager.RegisteredLayerInfos;

            IEnumDatasetName pEnumDSName = m_pWS.get_DatasetNames(esriDatasetType.esriDTFeatureDataset);
            pEnumDSName.Reset();

            IDatasetName pDSName = null;
            while ((pDSName = pEnumDSName.Next()) != null)
            {
                IFeatureDatasetName pFDSName = (IFeatureDatasetName)pDSName;

                try
                {
                    IEnumDatasetName pFCEnumDSName = pFDSName.FeatureClassNames;
                    IEnumDatasetName pTabEnumDSName = pFDSName.TableNames;
                    IEnumDatasetName pRelEnumDSName = pFDSName.RelationshipClassNames;

                    TreeNode node = trvDatasets.Nodes.Add(pDSName.Name);

                    IJTXRegisteredLayerInfo2 pRegLayerInfo;
                    node.ImageIndex = GetImageIndex(pDSName, out pRegLayerInfo);
                    node.SelectedImageIndex = node.ImageIndex;
                    node.Tag = new DatasetInfo(pDSName, pRegLayerInfo);

                    PopulateTree(pFCEnumDSName, node.Nodes);
                    PopulateTree(pTabEnumDSName, node.Nodes);
                    PopulateTree(pRelEnumDSName, node.Nodes);
                }
                catch (Exception ex)
                {
#if DEBUG
                    Trace.WriteLine("Read error: " + pFDSName.Name + ": " + ex.Message);
#endif
                }
            }
            PopulateTree(m_pWS.get_DatasetNames(esriDatasetType.esriDTFeatureClass), trvDatasets.Nodes);

            PopulateTree(m_pWS.get_DatasetNames(esriDatasetType.esriDTTable), trvDatasets.Nodes);

            PopulateTree(m_pWS.get_DatasetNames(esriDatasetType.esriDTRelationshipClass), trvDatasets.Nodes);

            this.ShowDialog();
            return true;
        }

        private bool IsConfigured(IDatasetName pDSName, out IJTXRegisteredLayerInfo2 pRegLayerInfo)
        {
            ISQLSyntax pSqlSyntax = (ISQLSyntax)m_pWS;
            string strDB, strOwner, strTable;
            pSqlSyntax.ParseTableName(pDSName.Name, out strDB, out strOwner, out strTable);

            pRegLayerInfo = null;
            bool bFound = false;
            for (int i = 0; i < m_pRegLayerInfoSet.Count; i++)
            {
                IJTXRegisteredLayerInfo2 pRegLayerInfo2 = (IJTXRegisteredLayerInfo2)m_pRegLayerInfoSet[i];
                if (
                    (pRegLayerInfo2.UseForAllDataWorkspaces == true && pRegLayerInfo2.ShortName.Equals(strTable, StringComparison.OrdinalIgnoreCase)) ||
                    (pRegLayerInfo2.UseForAllDataWorkspaces == false && pRegLayerInfo2.LongName.Equals(pDSName.Name, StringComparison.OrdinalIgnoreCase) == true && pRegLayerInfo2.DataWorkspaceID.ToString() == m_pWSConfig.DatabaseID.ToString()))
                {
                    pRegLayerInfo = pRegLayerInfo2;
                    bFound = true;
                    break;
                }
            }

            if (bFound == true)
                return true;

            pRegLayerInfo = null;
            return false;
        }

        private void PopulateTree(IEnumDatasetName pEnumDSName, TreeNodeCollection pParent)
        {
            if (pEnumDSName == null)
                return;

            pEnumDSName.Reset();

            IDatasetName pDSName = null;
            while ((pDSName = pEnumDSName.Next()) != null)
            {
                TreeNode node = pParent.Add(pDSName.Name);

                IJTXRegisteredLayerInfo2 pRegLayerInfo;
                node.ImageIndex = GetImageIndex(pDSName, out pRegLayerInfo);
                node.SelectedImageIndex = node.ImageIndex;
                node.Tag = new DatasetInfo(pDSName, pRegLayerInfo);
            }
        }

        private int GetImageIndex(IDatasetName pDSName, out IJTXRegisteredLayerInfo2 pRegLayerInfo)
        {
            bool bConfigured = IsConfigured(pDSName, out pRegLayerInfo);

            if (pDSName is IFeatureDatasetName)
            {
                if (bConfigured)
                    return m_iFDSImageIndexConfigured;
                else
                    return m_iFDSImageIndex;
            }
            else if (pDSName is IFeatureClassName)
            {
                IFeatureClassName pFCName = (IFeatureClassName)pDSName;
                if (pFCName.ShapeType == esriGeometryType.esriGeometryPoint)
                {
                    if (bConfigured)
                        return m_iFClassPointImageIndexConfigured;
                    else
                        return m_iFClassPointImageIndex;
                }
                else if (pFCName.ShapeType == esriGeometryType.esriGeometryPolyline)
                {
                    if (bConfigured)
                        return m_iFClassLineImageIndexConfigured;
                    else
                        return m_iFClassLineImageIndex;
                }
                else if (pFCName.ShapeType == esriGeometryType.esriGeometryPolygon)
                {
                    if (bConfigured)
                        return m_iFClassPolyImageIndexConfigured;
                    else
                        return m_iFClassPolyImageIndex;
                }
            }
            else if (pDSName is ITableName)
            {
                if (bConfigured)
                    return m_iTableImageIndexConfigured;
                else
                    return m_iTableImageIndex;
            }
            else if (pDSName is IRelationshipClassName)
            {
                if (bConfigured)
                    return m_iRelClassImageIndexConfigured;
                else
                    return m_iRelClassImageIndex;
            }
            return -1;
        }

        private void cmdTransactions_Click(object sender, EventArgs e)
        {
            if (trvDatasets.SelectedNode != null)
            {
                DatasetInfo pDSInfo = (DatasetInfo)trvDatasets.SelectedNode.Tag;
                IDatasetName pDSName = pDSInfo.DatasetName;

                RegistrationProperties frmEdit = new RegistrationProperties();
                frmEdit.Mode = RegistrationProperties.RegisterMode.RegisterModeTransactions;

                IJTXRegisteredLayerInfo2 pNewLayerInfo;

                frmEdit.ShowDialog(m_pDatabase, pDSName, m_pWSConfig.DatabaseID, pDSInfo.RegistrationInfo, out pNewLayerInfo);
                pDSInfo.RegistrationInfo = pNewLayerInfo;

                m_pRegLayerInfoSet = ((IJTXConfigurationEdit2)m_pDatabase.ConfigurationManager).RegisteredLayerInfos;

                IJTXRegisteredLayerInfo2 pRegLayerInfo;
                trvDatasets.SelectedNode.ImageIndex = GetImageIndex(pDSName, out pRegLayerInfo);
                trvDatasets.SelectedNode.SelectedImageIndex = trvDatasets.SelectedNode.ImageIndex;
            }
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {

        }

        private void trvDatasets_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (trvDatasets.SelectedNode == null)
            {
                cmdProperties.Enabled = false;
                return;
            }

            TreeNode pNode = trvDatasets.SelectedNode;
            DatasetInfo pDSInfo = (DatasetInfo)pNode.Tag;

            this.cmdProperties.Enabled = pDSInfo.DatasetName.Type != esriDatasetType.esriDTFeatureDataset;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataWorkspaceDatasetsDialog));
            this.trvDatasets = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.cmdProperties = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // trvDatasets
            // 
            resources.ApplyResources(this.trvDatasets, "trvDatasets");
            this.trvDatasets.HideSelection = false;
            this.trvDatasets.Name = "trvDatasets";
            this.trvDatasets.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvDatasets_AfterSelect);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cmdProperties
            // 
            resources.ApplyResources(this.cmdProperties, "cmdProperties");
            this.cmdProperties.Name = "cmdProperties";
            this.cmdProperties.UseVisualStyleBackColor = true;
            this.cmdProperties.Click += new System.EventHandler(this.cmdTransactions_Click);
            // 
            // cmdClose
            // 
            resources.ApplyResources(this.cmdClose, "cmdClose");
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // DataWorkspaceDatasetsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdClose;
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.cmdProperties);
            this.Controls.Add(this.trvDatasets);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataWorkspaceDatasetsDialog";
            this.ShowIcon = false;
            this.ResumeLayout(false);
        }

        #endregion

        private class DatasetInfo
        {
            public IDatasetName DatasetName;
            public IJTXRegisteredLayerInfo2 RegistrationInfo;

            public DatasetInfo(IDatasetName pDSName, IJTXRegisteredLayerInfo2 pRegLayerInfo)
            {
                this.DatasetName = pDSName;
                this.RegistrationInfo = pRegLayerInfo;
            }
        }
    }
}
