// Stand-in for the mapping library's group layer (a named list of layers) and composite graphics
// layer (a named layer holding graphic elements).
using System.Collections.Generic;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
  public class GroupLayerClass : IGroupLayer, ICompositeLayer
  {
    private readonly List<ILayer> m_layers = new List<ILayer>();

    public string Name { get; set; }
    public ISpatialReference SpatialReference { get; set; }
    public int Count { get { return m_layers.Count; } }

    public void Add(ILayer Layer)
    {
      m_layers.Add(Layer);
    }

    public ILayer get_Layer(int Index)
    {
      return m_layers[Index];
    }
  }

  public class CompositeGraphicsLayerClass : GraphicsContainerBase, ILayer, ICompositeGraphicsLayer
  {
    public string Name { get; set; }
    public ISpatialReference SpatialReference { get; set; }
  }
}
