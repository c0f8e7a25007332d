// Stand-in for ESRI.ArcGIS.esriSystem (generated skeleton).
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

namespace ESRI.ArcGIS.esriSystem
{
  public partial class AoInitializeClass : IAoInitialize
  {
    public esriLicenseStatus CheckInExtension(esriLicenseExtensionCode extensionCode) { throw new NotImplementedException(); }
    public esriLicenseStatus CheckOutExtension(esriLicenseExtensionCode extensionCode) { throw new NotImplementedException(); }
    public esriLicenseProductCode InitializedProduct() { throw new NotImplementedException(); }
    public bool IsExtensionCheckedOut(esriLicenseExtensionCode extensionCode) { throw new NotImplementedException(); }
    public esriLicenseStatus IsExtensionCodeAvailable(esriLicenseProductCode productCode, esriLicenseExtensionCode extensionCode) { throw new NotImplementedException(); }
  }

  public enum esriExtensionState
  {
    esriESDisabled,
    esriESEnabled,
  }

  public enum esriLicenseExtensionCode
  {
    esriLicenseExtensionCodeJTX,
  }

  public enum esriLicenseProductCode
  {
    esriLicenseProductCodeAdvanced,
    esriLicenseProductCodeStandard,
  }

  public enum esriLicenseStatus
  {
    esriLicenseAvailable,
    esriLicenseCheckedOut,
  }

  public enum esriUnits
  {
    esriMeters,
  }

  public interface IAoInitialize
  {
    esriLicenseStatus CheckInExtension(esriLicenseExtensionCode extensionCode);
    esriLicenseStatus CheckOutExtension(esriLicenseExtensionCode extensionCode);
    esriLicenseProductCode InitializedProduct();
    bool IsExtensionCheckedOut(esriLicenseExtensionCode extensionCode);
    esriLicenseStatus IsExtensionCodeAvailable(esriLicenseProductCode productCode, esriLicenseExtensionCode extensionCode);
  }

  public interface IArray
  {
  }

  public interface IClone
  {
    object Clone();
  }

  public interface IEnumBSTR
  {
    string Next();
    void Reset();
  }

  public interface IExtension
  {
    string Name { get; }
    void Shutdown();
    void Startup(ref object initializationData);
  }

  public interface IExtensionConfig
  {
    string Description { get; }
    string ProductName { get; }
    esriExtensionState State { get; set; }
  }

  public interface IName
  {
    object Open();
  }

  public interface IPersistVariant
  {
    UID ID { get; }
    void Load(IVariantStream Stream);
    void Save(IVariantStream Stream);
  }

  public interface IPropertySet
  {
    void GetAllProperties(out object names, out object values);
    object GetProperty(string Name);
    void SetProperty(string Name, object Value);
  }

  public interface IStepProgressor
  {
    int MaxRange { get; set; }
    string Message { set; }
    int MinRange { set; }
    int Position { get; set; }
    int StepValue { set; }
    void Step();
  }

  public interface IStringArray
  {
    void Add(string bstr);
  }

  public interface IUID
  {
    object Value { set; }
  }

  public interface IVariantStream
  {
  }

  public partial class PropertySetClass : IPropertySet
  {
    public void GetAllProperties(out object names, out object values) { throw new NotImplementedException(); }
    public object GetProperty(string Name) { throw new NotImplementedException(); }
    public void SetProperty(string Name, object Value) { throw new NotImplementedException(); }
  }

  public partial class StrArray : IStringArray
  {
    public void Add(string bstr) { throw new NotImplementedException(); }
  }

  public interface UID
  {
    object Value { set; }
  }

  public partial class UIDClass : UID, IUID
  {
    public object Value { set { throw new NotImplementedException(); } }
  }

}
