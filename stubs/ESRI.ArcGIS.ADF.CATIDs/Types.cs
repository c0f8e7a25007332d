// Stand-in for ESRI.ArcGIS.ADF.CATIDs: component categories, recorded as COM registration would
// record them, so that a host stand-in can find the classes registered under each category.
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
    const string CATEGORY = "GxCommandBars";
    public static void Register(string regKey) { CategoryRegistry.Register(CATEGORY, regKey); }
    public static void Unregister(string regKey) { CategoryRegistry.Unregister(CATEGORY, regKey); }
  }

  public static partial class GxExtensions
  {
    const string CATEGORY = "GxExtensions";
    public static void Register(string regKey) { CategoryRegistry.Register(CATEGORY, regKey); }
    public static void Unregister(string regKey) { CategoryRegistry.Unregister(CATEGORY, regKey); }
  }

  public static partial class GxRootObjects
  {
    const string CATEGORY = "GxRootObjects";
    public static void Register(string regKey) { CategoryRegistry.Register(CATEGORY, regKey); }
    public static void Unregister(string regKey) { CategoryRegistry.Unregister(CATEGORY, regKey); }
  }

  public static partial class MxCommandBars
  {
    const string CATEGORY = "MxCommandBars";
    public static void Register(string regKey) { CategoryRegistry.Register(CATEGORY, regKey); }
    public static void Unregister(string regKey) { CategoryRegistry.Unregister(CATEGORY, regKey); }
  }

  public static partial class MxCommands
  {
    const string CATEGORY = "MxCommands";
    public static void Register(string regKey) { CategoryRegistry.Register(CATEGORY, regKey); }
    public static void Unregister(string regKey) { CategoryRegistry.Unregister(CATEGORY, regKey); }
  }

  public static partial class MxDockableWindows
  {
    const string CATEGORY = "MxDockableWindows";
    public static void Register(string regKey) { CategoryRegistry.Register(CATEGORY, regKey); }
    public static void Unregister(string regKey) { CategoryRegistry.Unregister(CATEGORY, regKey); }
  }

  public static partial class MxExtension
  {
    const string CATEGORY = "MxExtension";
    public static void Register(string regKey) { CategoryRegistry.Register(CATEGORY, regKey); }
    public static void Unregister(string regKey) { CategoryRegistry.Unregister(CATEGORY, regKey); }
  }

}
