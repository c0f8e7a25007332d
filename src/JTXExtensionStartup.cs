namespace ESRI.ArcGIS.JTXExt
{
  public partial class JTXExtension
  {
    private void InitializeEditor()
    {
    }
  }
}
