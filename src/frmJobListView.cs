using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
namespace ESRI.ArcGIS.JTXExt
{
  public partial class frmJobListView : Form
  {
    public bool LoadJobList(IApplication pApp) { return false; }
  }
}
