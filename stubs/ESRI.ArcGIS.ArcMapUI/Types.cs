// Stand-in for ESRI.ArcGIS.ArcMapUI (generated skeleton).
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

namespace ESRI.ArcGIS.ArcMapUI
{
  public delegate void IDocumentEvents_ActiveViewChangedEventHandler();

  public delegate void IDocumentEvents_CloseDocumentEventHandler();

  public interface IDocumentEvents_Event
  {
    event IDocumentEvents_ActiveViewChangedEventHandler ActiveViewChanged;
    event IDocumentEvents_CloseDocumentEventHandler CloseDocument;
    event IDocumentEvents_NewDocumentEventHandler NewDocument;
  }

  public delegate void IDocumentEvents_NewDocumentEventHandler();

  public interface IMxApplication
  {
  }

  public interface IMxDocument
  {
    IActiveView ActiveView { get; }
    bool DelayUpdateContents { set; }
    IMap FocusMap { get; }
    object Maps { get; }
    object PageLayout { get; }
    void UpdateContents();
  }

  public interface MxDocument
  {
  }

}
