/*
 * Form offering two radio buttons, one to attach and one to add to history, with the attach option
 * checked by default, plus OK and Cancel buttons.
 */
using System.Windows.Forms;

using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Controls;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.DataSourcesRaster;

using ESRI.ArcGIS.GeoDatabaseExtensions;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;


namespace ESRI.ArcGIS.JTXExt
{
    public partial class frmTAOptionDialog : Form
    {
        /// <summary>
        /// Creates the controls and applies their text and layout from the form's resources.
        /// </summary>
        public frmTAOptionDialog()
        {
            InitializeComponent();
        }
    }
}
