// Stand-in for ESRI.ArcGIS.esriSystem: the system library's interfaces and enums (identifiers, property
// sets, string lists, licence codes); the small working classes are in the other files of this folder.
namespace ESRI.ArcGIS.esriSystem
{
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
    esriLicenseProductCodeNotInitialized,
    esriLicenseProductCodeStandard,
    esriLicenseProductCodeAdvanced,
  }

  public enum esriLicenseStatus
  {
    esriLicenseAvailable,
    esriLicenseCheckedOut,
    esriLicenseNotLicensed,
    esriLicenseNotInitialized,
  }

  /// <summary>Length units; job settings store them as the integer value.</summary>
  public enum esriUnits
  {
    esriUnknownUnits,
    esriInches,
    esriPoints,
    esriFeet,
    esriYards,
    esriMiles,
    esriNauticalMiles,
    esriMillimeters,
    esriCentimeters,
    esriMeters,
    esriKilometers,
    esriDecimalDegrees,
    esriDecimeters,
  }

  public interface IAoInitialize
  {
    esriLicenseStatus CheckInExtension(esriLicenseExtensionCode extensionCode);
    esriLicenseStatus CheckOutExtension(esriLicenseExtensionCode extensionCode);
    esriLicenseProductCode InitializedProduct();
    bool IsExtensionCheckedOut(esriLicenseExtensionCode extensionCode);
    esriLicenseStatus IsExtensionCodeAvailable(esriLicenseProductCode productCode, esriLicenseExtensionCode extensionCode);
  }

  /// <summary>
  /// This stub's IArray declares no members, unlike the system library's IArray, which offers
  /// Count, Element, Add and Remove.
  /// </summary>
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
    string Message { get; set; }
    int MinRange { get; set; }
    int Position { get; set; }
    int StepValue { get; set; }
    void Step();
  }

  public interface IStringArray
  {
    int Count { get; }
    void Add(string bstr);
    string get_Element(int index);
  }

  public interface IUID
  {
    object Value { get; set; }
  }

  /// <summary>
  /// IVariantStream has no members here, unlike the library's, which reads and writes values with
  /// Read and Write.
  /// </summary>
  public interface IVariantStream
  {
  }

  public interface UID : IUID
  {
  }
}
