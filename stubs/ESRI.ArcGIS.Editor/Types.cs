// Stand-in for ESRI.ArcGIS.Editor (generated skeleton).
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

namespace ESRI.ArcGIS.Editor
{
  public enum esriEditState
  {
    esriStateEditing,
    esriStateNotEditing,
  }

  public interface IEditEvents_Event
  {
    event IEditEvents_OnStartEditingEventHandler OnStartEditing;
    event IEditEvents_OnStopEditingEventHandler OnStopEditing;
  }

  public delegate void IEditEvents_OnStartEditingEventHandler();

  public delegate void IEditEvents_OnStopEditingEventHandler(bool save);

  public interface IEditor
  {
    esriEditState EditState { get; }
    IWorkspace EditWorkspace { get; }
    IMap Map { get; }
  }

}
