/*
 * Checks that the job extension loads in the map host but cannot be enabled without a licence,
 * which shows a message and marks the product name.
 */
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.JTXExt;
using Hosts;
using Xunit;

namespace Tests
{
  public class ExtensionTests
  {
    [Fact]
    public void ExtensionStartsInTheMapHostAndTheLicenceManagerRefusesIt()
    {
      using (var fixture = new Fixture())
      {
        var host = new MapApplication(System.IO.Path.Combine(fixture.Folder, "Normal.mxt"));
        var extension = host.Extensions.OfType<JTXExtension>().Single();
        // Modal closes the licence message and returns its text.
        var texts = Modal.Run(() => extension.State = esriExtensionState.esriESEnabled);
        Assert.NotEmpty(texts);
        Assert.NotEqual(esriExtensionState.esriESEnabled, extension.State);
        Assert.Contains(ESRI.ArcGIS.JTXExt.Properties.Resources.LicenseNotAvailable, extension.ProductName);
        host.Shutdown();
      }
    }
  }
}
