using Bunit;
using GalsaVan.LongStorage;
using GalsaVan.Pages;

namespace GalsaVan.Tests;

public class SettingsTests
{
    static string SettingsFile => Path.Combine(SettingsService.dataFolder, "settings.txt");

    [Fact]
    public void SettingsComeBackAfterARestartAndADamagedFileGivesTheDefaults()
    {
        Settings.userName.Value = "Мария";
        Settings.lastTabUri.Value = "/anydesk_page";
        Settings.timeoutOtherComputerDisconnected.Value = 90;
        SettingsService.writeToHdd();
        // With these cleared, the values after setup can only have come from the file.
        Settings.userName.Value = null;
        Settings.lastTabUri.Value = null;

        SettingsService.setup();
        Assert.Equal("Мария", Settings.userName.Value);
        Assert.Equal("/anydesk_page", Settings.lastTabUri.Value);
        Assert.Equal(90, Settings.timeoutOtherComputerDisconnected.Value);

        // An unreadable file gives the defaults: the OS user name, no last tab, a timeout of 60
        // and port 5081.
        File.WriteAllText(SettingsFile, "{ damaged");
        SettingsService.setup();
        Assert.Equal(Environment.UserName, Settings.userName.Value);
        Assert.Null(Settings.lastTabUri.Value);
        Assert.Equal(60, Settings.timeoutOtherComputerDisconnected.Value);
        Assert.Equal(5081, Settings.localListenerPort);
    }

    [Fact]
    public async Task RegistryKeepsValuesAcrossAReload()
    {
        await SettingsRegistry.Set("ExclusiveHistoryBlazor_InputFilterUserName", "ivan");

        // Setup reloads the registry, so Get can only return what Set stored.
        SettingsRegistry.Setup();

        Assert.Equal("ivan", SettingsRegistry.Get("ExclusiveHistoryBlazor_InputFilterUserName"));
        Assert.Null(SettingsRegistry.Get("never set"));
    }

    [Fact]
    public void UserNamePageRefusesAnEmptyNameAndSavesAGoodOne()
    {
        using var context = new BunitContext();
        var page = context.Render<UserNamePage>();

        page.Find("input").Change("");
        page.Find("button").Click();
        Assert.Contains("не может быть пустым", page.Find(".errorDiv").TextContent);

        page.Find("input").Change("Пётр");
        page.Find("button").Click();
        Assert.Empty(page.FindAll(".errorDiv"));
        // Clearing and reloading shows that the name was written to the settings file.
        Settings.userName.Value = null;
        SettingsService.setup();
        Assert.Equal("Пётр", Settings.userName.Value);
    }
}
