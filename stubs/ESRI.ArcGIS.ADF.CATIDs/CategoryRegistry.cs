// Stand-in for the registry's component categories: regKey is "HKEY_CLASSES_ROOT\CLSID\{guid}", as
// COM registration passes it; each category keeps the classes registered under it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ESRI.ArcGIS.ADF.CATIDs
{
  public static class CategoryRegistry
  {
    static readonly Dictionary<string, List<Guid>> s_categories = new Dictionary<string, List<Guid>>();

    static Guid ClassID(string regKey)
    {
      string key = regKey.TrimEnd('\\');
      return new Guid(key.Substring(key.LastIndexOf('\\') + 1));
    }

    public static void Register(string category, string regKey)
    {
      List<Guid> list;
      if (!s_categories.TryGetValue(category, out list))
        s_categories[category] = list = new List<Guid>();
      Guid id = ClassID(regKey);
      if (!list.Contains(id))
        list.Add(id);
    }

    public static void Unregister(string category, string regKey)
    {
      List<Guid> list;
      if (s_categories.TryGetValue(category, out list))
        list.Remove(ClassID(regKey));
    }

    /// <summary>Registers an assembly's classes as regasm does: calls each class's [ComRegisterFunction] with its key.</summary>
    public static void RegisterAssembly(System.Reflection.Assembly assembly)
    {
      foreach (Type t in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract))
        foreach (var m in t.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
          if (m.IsDefined(typeof(System.Runtime.InteropServices.ComRegisterFunctionAttribute), false))
            m.Invoke(null, new object[] { @"HKEY_CLASSES_ROOT\CLSID\{" + t.GUID.ToString().ToUpperInvariant() + "}" });
    }

    /// <summary>The classes registered under a category (e.g. "MxCommandBars"), in registration order.</summary>
    public static IList<Type> Types(string category)
    {
      List<Guid> list;
      if (!s_categories.TryGetValue(category, out list))
        return new List<Type>();
      return list.Select(FindType).Where(t => t != null).ToList();
    }

    /// <summary>Resolves a class by its CLSID, a "{guid}" string or its ProgID (full name, any case) in the loaded assemblies.</summary>
    public static Type FindType(Guid clsid)
    {
      return AllTypes().FirstOrDefault(t => t.IsClass && t.GUID == clsid && t.IsDefined(typeof(System.Runtime.InteropServices.GuidAttribute), false));
    }

    public static Type FindType(string id)
    {
      Guid clsid;
      if (Guid.TryParse(id, out clsid))
        return FindType(clsid);
      return AllTypes().FirstOrDefault(t => t.IsClass && (string.Equals(t.FullName, id, StringComparison.OrdinalIgnoreCase) || string.Equals(ProgID(t), id, StringComparison.OrdinalIgnoreCase)));
    }

    /// <summary>Creates the class an item ID names (see FindType).</summary>
    public static object Create(string id)
    {
      Type type = FindType(id);
      if (type == null)
        throw new ArgumentException("No class is registered as " + id);
      return Activator.CreateInstance(type);
    }

    public static string ProgID(Type t)
    {
      var attr = (System.Runtime.InteropServices.ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(System.Runtime.InteropServices.ProgIdAttribute));
      return attr == null ? null : attr.Value;
    }

    /// <summary>The types of the loaded assemblies.</summary>
    public static IEnumerable<Type> AllTypes()
    {
      foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
      {
        Type[] types;
        try { types = asm.GetTypes(); }
        catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
        foreach (var t in types)
          yield return t;
      }
    }
  }
}
