using Brarovan;
using Xunit;

public class ContentTests
{
    [Fact]
    public void EveryTextureNameLoadsFromTheExpansionFile()
    {
        using (var h = new GameHarness())
        {
            h.Boot();
            Assert.NotEmpty(TextureEngine.TextureNames);
            foreach (string name in TextureEngine.TextureNames)
            {
                Assert.True(TextureEngine.GetTexture(name) != null, name + " was not loaded");
                using (var stream = h.Activity.GetStreamFromZipFile(name))
                    Assert.True(stream != null, name + " is not in the expansion file");
            }
        }
    }
}
