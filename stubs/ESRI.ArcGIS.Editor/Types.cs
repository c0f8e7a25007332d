// Stand-in for ESRI.ArcGIS.Editor: the map host's editor interfaces and edit events; EditorExtension.cs
// holds the editor itself and its reconcile and post commands.
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Editor
{
  public enum esriEditState
  {
    esriStateNotEditing,
    esriStateEditing,
  }

  public delegate void IEditEvents_OnStartEditingEventHandler();

  public delegate void IEditEvents_OnStopEditingEventHandler(bool save);

  public interface IEditEvents_Event
  {
    event IEditEvents_OnStartEditingEventHandler OnStartEditing;
    event IEditEvents_OnStopEditingEventHandler OnStopEditing;
  }

  public interface IEditor
  {
    esriEditState EditState { get; }
    IWorkspace EditWorkspace { get; }
    IMap Map { get; }
    void StartEditing(IWorkspace workspace);
    void StopEditing(bool saveChanges);
  }
}
