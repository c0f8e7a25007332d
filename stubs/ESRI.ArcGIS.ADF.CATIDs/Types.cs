// Stand-in for ESRI.ArcGIS.ADF.CATIDs (generated skeleton).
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

namespace ESRI.ArcGIS.ADF.CATIDs
{
  public static partial class GxCommandBars
  {
    public static void Register(string regKey) { throw new NotImplementedException(); }
    public static void Unregister(string regKey) { throw new NotImplementedException(); }
  }

  public static partial class GxExtensions
  {
    public static void Register(string regKey) { throw new NotImplementedException(); }
    public static void Unregister(string regKey) { throw new NotImplementedException(); }
  }

  public static partial class GxRootObjects
  {
    public static void Register(string regKey) { throw new NotImplementedException(); }
    public static void Unregister(string regKey) { throw new NotImplementedException(); }
  }

  public static partial class MxCommandBars
  {
    public static void Register(string regKey) { throw new NotImplementedException(); }
    public static void Unregister(string regKey) { throw new NotImplementedException(); }
  }

  public static partial class MxCommands
  {
    public static void Register(string regKey) { throw new NotImplementedException(); }
    public static void Unregister(string regKey) { throw new NotImplementedException(); }
  }

  public static partial class MxDockableWindows
  {
    public static void Register(string regKey) { throw new NotImplementedException(); }
    public static void Unregister(string regKey) { throw new NotImplementedException(); }
  }

  public static partial class MxExtension
  {
    public static void Register(string regKey) { throw new NotImplementedException(); }
    public static void Unregister(string regKey) { throw new NotImplementedException(); }
  }

}
