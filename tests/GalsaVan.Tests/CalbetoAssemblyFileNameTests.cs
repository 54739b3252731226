using GalsaVan.Calbeto;

namespace GalsaVan.Tests;

public class CalbetoAssemblyFileNameTests
{
    /// <summary>
    /// ChainIndexes may hold nulls, which are skipped.
    /// </summary>
    static string[] Chain(CalbetoAssemblyFileName name)
        => name.ChainIndexes.Where(index => index != null).Select(index => index.ToString()).ToArray();

    [Fact]
    public void ParseAndExportGiveTheSameName()
    {
        // Layout: project, dot-separated chain, "-" link, "_В" version, "_" other, then the
        // extension.
        var name = new CalbetoAssemblyFileName("P.10.12-7_В4_x.jpg");

        Assert.Equal("P", name.ProjectShortName);
        Assert.Equal(["10", "12"], Chain(name));
        Assert.Equal("7", name.NumberLink);
        Assert.Equal(4, name.NumberVer);
        Assert.Equal("x", name.Other);
        Assert.Equal("P.10.12-7_В4_x.jpg", name.ExportFilename());
    }

    [Fact]
    public void NameWithoutLinkAndVersionKeepsLeadingZerosAndOther()
    {
        // The project part may hold an underscore. Chain parts stay text, so 07 and 005 keep their
        // zeros.
        var name = new CalbetoAssemblyFileName("Проект_1.07.3.005_Рама сварная.iam");

        Assert.Equal("Проект_1", name.ProjectShortName);
        Assert.Equal(["07", "3", "005"], Chain(name));
        Assert.Null(name.NumberLink);
        Assert.Null(name.NumberVer);
        Assert.Equal("Рама сварная", name.Other);
        Assert.Equal("Проект_1.07.3.005_Рама сварная.iam", name.ExportFilename());
    }

    [Fact]
    public void NamesThatCannotBeParsedAreRefused()
    {
        Assert.Contains("расширение", Assert.ThrowsAny<Exception>(() => new CalbetoAssemblyFileName("P_10_x")).Message);
        // A chain needs at least two indexes, and this one has one.
        Assert.Contains("меньше 2", Assert.ThrowsAny<Exception>(() => new CalbetoAssemblyFileName("P.10.ipt")).Message);
        // The chain index 1a is not a number.
        Assert.ThrowsAny<Exception>(() => new CalbetoAssemblyFileName("P.1a.12_x.ipt"));
    }

    [Fact]
    public void NewVersionStartsAtTwoAndCountsUp()
    {
        var none = new CalbetoAssemblyFileName("P.10.12_x.ipt");
        var four = new CalbetoAssemblyFileName("P.10.12_В4_x.ipt");

        // A name without a version gets В2. createNewVersion gives a new name and leaves the
        // source at 4.
        Assert.Equal("P.10.12_В2_x.ipt", none.createNewVersion().ExportFilename());
        Assert.Equal("P.10.12_В5_x.ipt", four.createNewVersion().ExportFilename());
        Assert.Equal(4, four.NumberVer);
    }
}
