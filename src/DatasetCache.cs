/*
 * Looks up datasets in one geodatabase workspace by their unqualified name and returns their fully
 * qualified name there. DatasetExists strips the database and owner from a name using the caller's
 * workspace syntax. NameExists then searches a per-type dictionary, filled from the cached
 * workspace on the first lookup of that type and reused afterwards. Names are read once per type
 * for the life of the instance, so datasets created later are not seen.
 */
namespace ESRI.ArcGIS.JTXExt
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.Catalog;
    using ESRI.ArcGIS.CatalogUI;
    using ESRI.ArcGIS.DataSourcesGDB;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Geometry;
    using ESRI.ArcGIS.JTX;
    using ESRI.ArcGIS.JTXUI;
    using ESRI.ArcGIS.JTXUI.Forms;
    using JTXExt.Properties;

    internal class DatasetCache
    {
        private IWorkspace m_pWS;
        /// <summary>
        /// Keyed by the dataset type that was asked for. Each inner dictionary maps an unqualified
        /// table name to the full name as this workspace reports it.
        /// </summary>
        private Dictionary<esriDatasetType, Dictionary<string, string>> m_pDatasetNames = new Dictionary<esriDatasetType, Dictionary<string, string>>();

        public DatasetCache(IWorkspace pWS)
        {
            m_pWS = pWS;
        }

        private bool NameExists(string strShortDSName, esriDatasetType eDSType, out string strQualName)
        {
            Dictionary<string, string> pNameList = null;
            ISQLSyntax pSQLSyntax = (ISQLSyntax)m_pWS;

            // The list is built on first use of a type. It holds the top-level names of that type,
            // then the contents of every feature dataset: feature class names for feature class,
            // any and feature dataset lookups, table names for table lookups, and nothing for
            // other types.
            if (!m_pDatasetNames.ContainsKey(eDSType))
            {
                // Case-insensitive keys let a lookup of "parcels" match a stored "PARCELS".
                pNameList = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
                IEnumDatasetName pEnumDSName = m_pWS.get_DatasetNames(eDSType);
                AddNames(pSQLSyntax, pEnumDSName, pNameList);

                // read feature classes...
                pEnumDSName = m_pWS.get_DatasetNames(esriDatasetType.esriDTFeatureDataset);
                pEnumDSName.Reset();

                IFeatureDatasetName pFDSName = null;
                while ((pFDSName = (IFeatureDatasetName)pEnumDSName.Next()) != null)
                {
                    // check if this is a featuredataset, and if it is, also read the feature classes in it...
                    IEnumDatasetName pFCEnumDSName = null;
                    switch (eDSType)
                    {
                        case esriDatasetType.esriDTFeatureClass:
                        case esriDatasetType.esriDTAny:
                        case esriDatasetType.esriDTFeatureDataset:
                            pFCEnumDSName = pFDSName.FeatureClassNames;
                            break;
                        case esriDatasetType.esriDTTable:
                            pFCEnumDSName = pFDSName.TableNames;
                            break;
                    }
                    if (pFCEnumDSName != null)
                        AddNames(pSQLSyntax, pFCEnumDSName, pNameList);
                }
                m_pDatasetNames.Add(eDSType, pNameList);
            }
            else
                pNameList = m_pDatasetNames[eDSType];

            strQualName = "";
            if (pNameList.ContainsKey(strShortDSName))
            {
                strQualName = pNameList[strShortDSName];

                return true;
            }
            return false;
        }

        private void AddNames(ISQLSyntax pSqlSyntax, IEnumDatasetName pEnumDSName, Dictionary<string, string> pNames)
        {
            pEnumDSName.Reset();
            IDatasetName pDSName = null;
            while ((pDSName = pEnumDSName.Next()) != null)
            {
                string strDB, strOwner, strTable;
                pSqlSyntax.ParseTableName(pDSName.Name, out strDB, out strOwner, out strTable);
                // When two datasets share a table name under different owners, the first one
                // enumerated is kept and later ones are skipped.
                if (!pNames.ContainsKey(strTable))
                    pNames.Add(strTable, pDSName.Name);
            }
        }

        public bool DatasetExists(IWorkspace pCurrentWorkspace, string strFQDSName, esriDatasetType eDSType, out string strNewQualDSName)
        {
            ISQLSyntax pSQLSyntax = (ISQLSyntax)pCurrentWorkspace;
            
            string strDB, strOwner, strTable;
            // For example, "GIS.Parcels" yields owner "GIS" and table "Parcels". Only the table
            // part is searched, so the returned name carries the qualification found in the cached
            // workspace, not the one passed in.
            pSQLSyntax.ParseTableName(strFQDSName, out strDB, out strOwner, out strTable);

            return NameExists(strTable, eDSType, out strNewQualDSName);
        }
    }
}
