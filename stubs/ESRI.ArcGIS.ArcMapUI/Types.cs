// Stand-in for ESRI.ArcGIS.ArcMapUI: the map application's and map document's interfaces and document
// events. The map host (stubs/MapHost) implements them.
using ESRI.ArcGIS.Carto;

namespace ESRI.ArcGIS.ArcMapUI
{
  public delegate void IDocumentEvents_ActiveViewChangedEventHandler();

  public delegate void IDocumentEvents_CloseDocumentEventHandler();

  public delegate void IDocumentEvents_NewDocumentEventHandler();

  public interface IDocumentEvents_Event
  {
    event IDocumentEvents_ActiveViewChangedEventHandler ActiveViewChanged;
    event IDocumentEvents_CloseDocumentEventHandler CloseDocument;
    event IDocumentEvents_NewDocumentEventHandler NewDocument;
  }

  public interface IMxApplication
  {
  }

  public interface IMxDocument
  {
    IActiveView ActiveView { get; }
    bool DelayUpdateContents { get; set; }
    IMap FocusMap { get; }
    /// <summary>Every map of the document (an IList of IMap).</summary>
    object Maps { get; }
    object PageLayout { get; }
    void UpdateContents();
  }

  public interface MxDocument
  {
  }
}
