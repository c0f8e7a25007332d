// Stand-in for ESRI.ArcGIS.JTXUI.Forms (generated skeleton).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.GeoDatabaseUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.CommonUtilities;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTXUI.Forms;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;
using Infragistics.Win.UltraWinTree;

namespace ESRI.ArcGIS.JTXUI.Forms
{
  public partial class frmJTXConnection : Form
  {
    public bool AddDatabase(out IJTXDatabaseConnection pConn, out IPropertySet pPropSet) { throw new NotImplementedException(); }
    public void EditProperties(ref string connName, ref IPropertySet pProps) { throw new NotImplementedException(); }
  }

  public partial class WorkspaceProperties : Form
  {
    public bool AddWorkspace(IJTXDatabaseConnection pConn, out IJTXWorkspaceConfiguration pWSConfig) { throw new NotImplementedException(); }
    public void ViewWorkspace(IJTXDatabaseConnection pConn, ref IJTXWorkspaceConfiguration pWSConfig, bool b1, bool b2, string title) { throw new NotImplementedException(); }
  }

}
