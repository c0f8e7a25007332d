using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI;
namespace ESRI.ArcGIS.JTXExt
{
  public partial class ctrlJobAttachments : UserControl
  {
    public void Attach(IJTXApplication pApp) { }
    public void SetJob(IJTXJob pJob) { }
  }
}
