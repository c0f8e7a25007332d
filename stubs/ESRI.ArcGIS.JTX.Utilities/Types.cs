// Stand-in for ESRI.ArcGIS.JTX.Utilities (generated skeleton).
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
using MXDUtilities = ESRI.ArcGIS.JTX.Utilities.MXDUtilities;

namespace ESRI.ArcGIS.JTX.Utilities
{
  public static partial class MXDUtilities
  {
    public static int SaveMXD(IApplication pApp) { throw new NotImplementedException(); }
  }

  public static partial class TAMInstanceManager
  {
    public static bool IsTaskAssistantInstalled { get { throw new NotImplementedException(); } }
  }

  public static partial class TAMUtilities
  {
    public static IExtension GetTAMExtension(IApplication pApp) { throw new NotImplementedException(); }
    public static void LoadTAWorkflow(IApplication pApp, string workflowPath) { throw new NotImplementedException(); }
    public static bool SetTAMExtensionState(IApplication pApp, esriExtensionState state) { throw new NotImplementedException(); }
    public static void StoreAsAttachment(IApplication pApp, IJTXJob pJob, IJTXConfiguration pConfig) { throw new NotImplementedException(); }
    public static void StoreInJobHistory(IApplication pApp, IJTXJob pJob, IJTXConfiguration pConfig) { throw new NotImplementedException(); }
    public static bool WaitUntilTALoaded(IApplication pApp) { throw new NotImplementedException(); }
  }

}
