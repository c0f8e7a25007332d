// Stand-in for ESRI.ArcGIS.SystemUI: the command, tool, toolbar and menu definitions that the plug-in implements
// and the hosts call.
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

  /// <summary>One item of a toolbar or menu definition, as the hosts read it.</summary>
  public class ItemDef : IItemDef
  {
    public bool Group { get; set; }
    public string ID { get; set; }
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
