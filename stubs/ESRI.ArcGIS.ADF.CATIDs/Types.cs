// Stand-in for ESRI.ArcGIS.ADF.CATIDs: component categories, recorded as COM registration would
// record them, so that a host stand-in can find the classes registered under each category.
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
