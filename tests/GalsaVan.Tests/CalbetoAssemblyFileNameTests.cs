using GalsaVan.Calbeto;

namespace GalsaVan.Tests;

public class CalbetoAssemblyFileNameTests
{
    [Fact]
    public void ParseAndExportGiveTheSameName()
    {
        var name = new CalbetoAssemblyFileName("P.10.12-7_В4_x.jpg");

        Assert.Equal("P", name.ProjectShortName);
        Assert.Equal(["10", "12"], name.ChainIndexes.Where(index => index != null).Select(index => index.ToString()));
        Assert.Equal("7", name.NumberLink);
        Assert.Equal(4, name.NumberVer);
        Assert.Equal("x", name.Other);
        Assert.Equal("P.10.12-7_В4_x.jpg", name.ExportFilename());
    }
}
