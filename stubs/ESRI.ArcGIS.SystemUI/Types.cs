// Stand-in for ESRI.ArcGIS.SystemUI (generated skeleton).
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

namespace ESRI.ArcGIS.SystemUI
{
  public interface ICommand
  {
    int Bitmap { get; }
    string Caption { get; }
    string Category { get; }
    bool Checked { get; }
    bool Enabled { get; }
    int HelpContextID { get; }
    string HelpFile { get; }
    string Message { get; }
    string Name { get; }
    string Tooltip { get; }
    void OnClick();
    void OnCreate(object hook);
  }

  public interface IItemDef
  {
    bool Group { set; }
    string ID { set; }
  }

  public interface IMenuDef
  {
    string Caption { get; }
    int ItemCount { get; }
    string Name { get; }
    void GetItemInfo(int pos, IItemDef itemDef);
  }

  public interface ITool
  {
    int Cursor { get; }
    bool Deactivate();
    bool OnContextMenu(int x, int y);
    void OnDblClick();
    void OnKeyDown(int keyCode, int shift);
    void OnKeyUp(int keyCode, int shift);
    void OnMouseDown(int button, int shift, int x, int y);
    void OnMouseMove(int button, int shift, int x, int y);
    void OnMouseUp(int button, int shift, int x, int y);
    void Refresh(int hdc);
  }

  public interface IToolBarDef
  {
    string Caption { get; }
    int ItemCount { get; }
    string Name { get; }
    void GetItemInfo(int pos, IItemDef itemDef);
  }

}
