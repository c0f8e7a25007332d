namespace ESRI.ArcGIS.JTXExt
{
  public partial class JTXExtension
  {
    public void Startup(ref object initializationData)
    {
    }

    private void InitializeEditor()
    {
    }
  }
}
