using System.Windows.Forms;
namespace ESRI.ArcGIS.JTXExt
{
  public partial class frmChooseLayer : Form
  {
    public ComboBox cboLayer = new ComboBox();
    public CheckBox chkAllLayers = new CheckBox();
    public bool m_bCancelled;
  }
}
