using System.Windows.Forms;
namespace ESRI.ArcGIS.JTXExt
{
  public partial class frmSetJobId : Form
  {
    public int JobID { get { return 0; } }
  }
}
