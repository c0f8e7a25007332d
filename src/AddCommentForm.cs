using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
namespace ESRI.ArcGIS.JTXExt
{
  public partial class AddCommentForm : Form
  {
    public event OnCommentAddedEventHandler OnCommentAdded;
    public AddCommentForm(IJTXJob pJob) { }
  }
}
