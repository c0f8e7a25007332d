// Stand-in for ESRI.ArcGIS.ADF.CATIDs: component categories, recorded as COM registration would
// record them, so that a host stand-in can find the classes registered under each category.
namespace ESRI.ArcGIS.ADF.CATIDs
{
  /// <summary>
  /// Register and Unregister only change the in-memory CategoryRegistry, whereas the library writes
  /// or deletes an Implemented Categories key under the class's key in the Windows registry.
  /// </summary>
  public static class GxCommandBars
  {
    public static void Register(string regKey) { CategoryRegistry.Register(nameof(GxCommandBars), regKey); }
    public static void Unregister(string regKey) { CategoryRegistry.Unregister(nameof(GxCommandBars), regKey); }
  }

  public static class GxExtensions
  {
    public static void Register(string regKey) { CategoryRegistry.Register(nameof(GxExtensions), regKey); }
    public static void Unregister(string regKey) { CategoryRegistry.Unregister(nameof(GxExtensions), regKey); }
  }

  public static class GxRootObjects
  {
    public static void Register(string regKey) { CategoryRegistry.Register(nameof(GxRootObjects), regKey); }
    public static void Unregister(string regKey) { CategoryRegistry.Unregister(nameof(GxRootObjects), regKey); }
  }

  public static class MxCommandBars
  {
    public static void Register(string regKey) { CategoryRegistry.Register(nameof(MxCommandBars), regKey); }
    public static void Unregister(string regKey) { CategoryRegistry.Unregister(nameof(MxCommandBars), regKey); }
  }

  public static class MxCommands
  {
    public static void Register(string regKey) { CategoryRegistry.Register(nameof(MxCommands), regKey); }
    public static void Unregister(string regKey) { CategoryRegistry.Unregister(nameof(MxCommands), regKey); }
  }

  public static class MxDockableWindows
  {
    public static void Register(string regKey) { CategoryRegistry.Register(nameof(MxDockableWindows), regKey); }
    public static void Unregister(string regKey) { CategoryRegistry.Unregister(nameof(MxDockableWindows), regKey); }
  }

  public static class MxExtension
  {
    public static void Register(string regKey) { CategoryRegistry.Register(nameof(MxExtension), regKey); }
    public static void Unregister(string regKey) { CategoryRegistry.Unregister(nameof(MxExtension), regKey); }
  }
}
