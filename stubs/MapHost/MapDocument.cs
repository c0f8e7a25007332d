// Stand-in for the map host's document: its maps and layers, the document events, the template list,
// and a small map-document file (plain XML) that names each layer's data source:
//   <MapDocument focus="0">
//     <Map name="Layers" spatialReference="..." extent="POLYGON ((...))">
//       <Layer name="Parcels" workspace="data/gdb.xml" version="DEFAULT" featureClass="PARCELS" visible="true"/>
//       <GroupLayer name="Group"> ...layers... </GroupLayer>
//     </Map>
//   </MapDocument>
// A relative workspace path is taken from the document's folder. The document is one object for the
// host's whole run (as the events' subscribers expect); New and Open replace its contents.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace Hosts
{
  public class MapDocument : IDocument, IMxDocument, MxDocument, IMapDocument, IDocumentEvents_Event, ITemplates
  {
    class LayerSource
    {
      public string Workspace, Version, FeatureClass;
    }

    class PageLayoutView : PageLayout
    {
    }

    readonly MapApplication m_app;
    readonly List<IMap> m_maps = new List<IMap>();
    readonly Dictionary<ILayer, LayerSource> m_sources = new Dictionary<ILayer, LayerSource>();
    readonly PageLayoutView m_pageLayout = new PageLayoutView();
    IMap m_focusMap;

    public event IDocumentEvents_ActiveViewChangedEventHandler ActiveViewChanged;
    public event IDocumentEvents_CloseDocumentEventHandler CloseDocument;
    public event IDocumentEvents_NewDocumentEventHandler NewDocument;
    /// <summary>Raised by UpdateContents (unless delayed): the table of contents redraws.</summary>
    public event EventHandler ContentsChanged;

    internal MapDocument(MapApplication app, string normalTemplate)
    {
      m_app = app;
      NormalTemplate = normalTemplate;
    }

    public string NormalTemplate { get; private set; }
    /// <summary>The template a new document was made from; null for an opened document.</summary>
    public string TemplatePath { get; private set; }
    /// <summary>The file the document was opened from or last saved to; null for a new document.</summary>
    public string DocumentFilename { get; private set; }
    /// <summary>True while a document is open (from the first New or Open until shutdown).</summary>
    public bool IsOpen { get; private set; }

    public ICommandBars CommandBars { get { return m_app; } }
    public IActiveView ActiveView { get { return m_focusMap as IActiveView; } }
    public object PageLayout { get { return m_pageLayout; } }
    public object Maps { get { return m_maps; } }
    public bool DelayUpdateContents { get; set; }

    public IMap FocusMap
    {
      get { return m_focusMap; }
      set
      {
        if (!m_maps.Contains(value))
          throw new ArgumentException("The map is not in the document.");
        m_focusMap = value;
        Raise(ActiveViewChanged);
      }
    }

    public void UpdateContents()
    {
      if (!DelayUpdateContents && ContentsChanged != null)
        ContentsChanged(this, EventArgs.Empty);
    }

    List<string> TemplateList
    {
      get
      {
        var list = new List<string> { NormalTemplate };
        if (TemplatePath != null && !string.Equals(TemplatePath, NormalTemplate, StringComparison.OrdinalIgnoreCase))
          list.Add(TemplatePath);
        if (DocumentFilename != null)
          list.Add(DocumentFilename);
        return list;
      }
    }

    public int Count { get { return TemplateList.Count; } }
    public string this[int index] { get { return TemplateList[index]; } }

    /// <summary>Closes the open document and makes a new, unsaved one from the template.</summary>
    internal void New(string template)
    {
      Close();
      Read(template);
      TemplatePath = Path.GetFullPath(template);
      DocumentFilename = null;
      Opened();
      Raise(NewDocument);
    }

    internal void Open(string path)
    {
      if (!File.Exists(path))
        throw new FileNotFoundException("No map document at " + path, path);
      Close();
      Read(path);
      TemplatePath = null;
      DocumentFilename = Path.GetFullPath(path);
      Opened();
    }

    internal void Save(string path)
    {
      path = string.IsNullOrEmpty(path) ? DocumentFilename : Path.GetFullPath(path);
      if (path == null)
        throw new InvalidOperationException("The document has no file name yet: save it under a name.");
      Write(path);
      DocumentFilename = path;
    }

    internal void Close()
    {
      if (!IsOpen)
        return;
      Raise(CloseDocument);
      IsOpen = false;
    }

    void Opened()
    {
      IsOpen = true;
      Raise(ActiveViewChanged);
      UpdateContents();
    }

    /// <summary>Calls each handler on its own, so a failing subscriber neither stops the others nor the host.</summary>
    void Raise(Delegate handlers)
    {
      if (handlers == null)
        return;
      foreach (Delegate d in handlers.GetInvocationList())
        m_app.Guard("document event " + d.Method.Name, () => d.DynamicInvoke());
    }

    /// <summary>The layers of a map, group layers followed by their members.</summary>
    public static IEnumerable<ILayer> AllLayers(IMap map)
    {
      IEnumLayer layers = map.get_Layers(null, true);
      for (ILayer l = layers.Next(); l != null; l = layers.Next())
        yield return l;
    }

    void Read(string path)
    {
      XElement root = XDocument.Load(path).Root;
      string dir = Path.GetDirectoryName(Path.GetFullPath(path));
      var workspaces = new Dictionary<string, IFeatureWorkspace>(StringComparer.OrdinalIgnoreCase);
      m_maps.Clear();
      m_sources.Clear();
      foreach (XElement m in root.Elements("Map"))
      {
        var map = new MapClass();
        map.Name = (string)m.Attribute("name") ?? "Layers";
        string sr = (string)m.Attribute("spatialReference");
        if (sr != null)
          map.SpatialReference = new SpatialReferenceClass(sr);
        string extent = (string)m.Attribute("extent");
        if (extent != null)
          map.Extent = GeometryWkt.FromWkt(extent, map.SpatialReference).Envelope;
        // AddLayer puts a layer on top, and the file lists the top layer first.
        foreach (XElement e in m.Elements().Reverse())
          map.AddLayer(ReadLayer(e, dir, workspaces));
        m_maps.Add(map);
      }
      if (m_maps.Count == 0)
        m_maps.Add(new MapClass { Name = "Layers" });
      int focus = (int?)root.Attribute("focus") ?? 0;
      m_focusMap = m_maps[focus >= 0 && focus < m_maps.Count ? focus : 0];
    }

    ILayer ReadLayer(XElement e, string dir, Dictionary<string, IFeatureWorkspace> workspaces)
    {
      string name = (string)e.Attribute("name");
      if (e.Name == "GroupLayer")
      {
        var group = new GroupLayerClass();
        group.Name = name;
        foreach (XElement child in e.Elements())
          group.Add(ReadLayer(child, dir, workspaces));
        return group;
      }
      var layer = new FeatureLayerClass { Name = name, Visible = (bool?)e.Attribute("visible") ?? true };
      var src = new LayerSource
      {
        Workspace = Path.Combine(dir, (string)e.Attribute("workspace") ?? ""),
        Version = (string)e.Attribute("version") ?? "DEFAULT",
        FeatureClass = (string)e.Attribute("featureClass")
      };
      m_sources[layer] = src;
      m_app.Guard("layer " + name, () =>
      {
        IFeatureWorkspace ws;
        string key = src.Workspace + "|" + src.Version;
        if (!workspaces.TryGetValue(key, out ws))
        {
          IPropertySet props = new PropertySetClass();
          props.SetProperty("DATABASE", src.Workspace);
          props.SetProperty("VERSION", src.Version);
          workspaces[key] = ws = (IFeatureWorkspace)new SdeWorkspaceFactoryClass().Open(props, 0);
        }
        layer.FeatureClass = ws.OpenFeatureClass(src.FeatureClass);
      });
      return layer;
    }

    void Write(string path)
    {
      var root = new XElement("MapDocument", new XAttribute("focus", Math.Max(0, m_maps.IndexOf(m_focusMap))));
      foreach (IMap map in m_maps)
      {
        var m = new XElement("Map");
        MapClass mc = map as MapClass;
        if (mc != null && mc.Name != null)
          m.SetAttributeValue("name", mc.Name);
        if (map.SpatialReference != null)
          m.SetAttributeValue("spatialReference", map.SpatialReference.Name);
        if (mc != null && mc.Extent != null)
          m.SetAttributeValue("extent", GeometryWkt.ToWkt(mc.Extent));
        for (int i = 0; i < map.LayerCount; i++)
          m.Add(WriteLayer(map.get_Layer(i)));
        root.Add(m);
      }
      Directory.CreateDirectory(Path.GetDirectoryName(path));
      new XDocument(root).Save(path);
    }

    /// <summary>Group and feature layers; a layer of any other kind is not kept in the file.</summary>
    XElement WriteLayer(ILayer layer)
    {
      ICompositeLayer group = layer as ICompositeLayer;
      if (layer is IGroupLayer && group != null)
      {
        var g = new XElement("GroupLayer", new XAttribute("name", layer.Name ?? ""));
        for (int i = 0; i < group.Count; i++)
          g.Add(WriteLayer(group.get_Layer(i)));
        return g;
      }
      IFeatureLayer fl = layer as IFeatureLayer;
      if (fl == null)
        return null;
      LayerSource src = SourceOf(fl);
      var e = new XElement("Layer", new XAttribute("name", layer.Name ?? ""), new XAttribute("visible", fl.Visible));
      if (src != null)
      {
        e.SetAttributeValue("workspace", src.Workspace);
        e.SetAttributeValue("version", src.Version);
        e.SetAttributeValue("featureClass", src.FeatureClass);
      }
      return e;
    }

    /// <summary>Where a layer's data come from now (its feature class's workspace), else where the file said.</summary>
    LayerSource SourceOf(IFeatureLayer layer)
    {
      IDataset ds = layer.FeatureClass as IDataset;
      IPropertySet props = ds == null || ds.Workspace == null ? null : ds.Workspace.ConnectionProperties;
      if (props != null && props.GetProperty("DATABASE") != null)
        return new LayerSource
        {
          Workspace = Path.GetFullPath(props.GetProperty("DATABASE").ToString()),
          Version = (props.GetProperty("VERSION") ?? "DEFAULT").ToString(),
          FeatureClass = ds.Name
        };
      LayerSource src;
      return m_sources.TryGetValue(layer, out src) ? src : null;
    }

    /// <summary>Writes an empty document (one map without layers), e.g. a first normal template.</summary>
    public static void WriteEmpty(string path)
    {
      Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
      new XDocument(new XElement("MapDocument", new XElement("Map", new XAttribute("name", "Layers")))).Save(path);
    }
  }
}
