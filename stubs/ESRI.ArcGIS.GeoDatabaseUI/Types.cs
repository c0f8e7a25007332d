// Stand-in for ESRI.ArcGIS.GeoDatabaseUI (generated skeleton).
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

namespace ESRI.ArcGIS.GeoDatabaseUI
{
  public interface IQueryPropertyPage
  {
    string Expression { set; }
    string ExpressionLabel { set; }
    IQueryFilter QueryFilter { get; }
    ITable Table { set; }
  }

  public partial class QueryPropertyPageClass : IQueryPropertyPage
  {
    public string Expression { set { throw new NotImplementedException(); } }
    public string ExpressionLabel { set { throw new NotImplementedException(); } }
    public IQueryFilter QueryFilter { get { throw new NotImplementedException(); } }
    public ITable Table { set { throw new NotImplementedException(); } }
  }

}
