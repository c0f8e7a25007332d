using ESRI.ArcGIS.JTXExt;
using Xunit;

namespace Tests
{
  public class GlobalsTests
  {
    [Fact]
    public void WrapBreaksBeforeTheLimitAndKeepsTagsWhole()
    {
      Assert.Equal("aaa bbb\nccc", Globals.Wrap("aaa bbb ccc", 10));
      Assert.Equal("aaa <b class=x>\nbbb", Globals.Wrap("aaa <b class=x> bbb", 6));
    }
  }
}
