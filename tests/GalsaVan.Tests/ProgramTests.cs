using System.IO.Compression;
using System.Net.Http;
using System.Reflection;
using Bunit;
using GalsaVan.LocalServer;
using GalsaVan.LongStorage;
using GalsaVan.Pages;
using GalsaVan.Version;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using QRCoder;

namespace GalsaVan.Tests;

public class ProgramTests
{
    [Fact]
    public void ArgumentsWriteTheVersionFileAndTheZipAndExitBeforeTheWindow()
    {
        // Main is private and static, so it is reached by reflection.
        var main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)!;
        try
        {
            // ExitBeforeFormLoad returns before the form is shown, which is why the form stays
            // hidden.
            main.Invoke(null, [new[] { "CreateVersionJson", "PackFolderToZip", "ExitBeforeFormLoad" }]);

            Assert.Equal(0, Environment.ExitCode);
            Assert.False(Program.form1.Visible);
            Assert.Contains(MyAppVersion.version, File.ReadAllText(MyAppVersion.versionFilePath));
            using (var zip = ZipFile.OpenRead(MyAppVersion.zipFilePath))
                Assert.Contains(zip.Entries, entry => entry.FullName == "version.json");

            // The pause makes any rewrite show in the timestamp. An up-to-date version file is
            // left untouched.
            var written = File.GetLastWriteTimeUtc(MyAppVersion.versionFilePath);
            Thread.Sleep(20);
            MyAppVersion.checkVersionFile();
            Assert.Equal(written, File.GetLastWriteTimeUtc(MyAppVersion.versionFilePath));
        }
        finally
        {
            File.Delete(MyAppVersion.zipFilePath);
        }
    }

    [Fact]
    public async Task ARequestToTheLocalPortMovesTheShownPage()
    {
        using var context = new BunitContext();
        context.Render<Shared.MainLayout>();
        var navigation = context.Services.GetRequiredService<NavigationManager>();
        // A free port keeps the listener from clashing with anything already bound.
        Settings.localListenerPort = TestEnvironment.FreePort();
        ListenerLocalPort.setup();

        using var http = new HttpClient();
        // The file path travels URL-encoded in the request path. The request also shows the form.
        var answer = await http.GetStringAsync($"http://127.0.0.1:{Settings.localListenerPort}/assemblyView/%2Fp%2Ftop.iam");

        Assert.StartsWith("ok", answer);
        await TestEnvironment.WaitFor(() => navigation.Uri.EndsWith("/assemblyView/%2Fp%2Ftop.iam"), "the navigation");
        Assert.True(Program.form1.Visible);
    }

    [Fact]
    public void QrPageShowsThePngOfTheSessionLink()
    {
        using var context = new BunitContext();
        var page = context.Render<QrCodeRemoteAccess>();

        var source = page.Find("img").GetAttribute("src")!;
        Assert.StartsWith("data:image/png;base64,", source);
        var png = Convert.FromBase64String(source["data:image/png;base64,".Length..]);
        Assert.Equal([0x89, (byte)'P', (byte)'N', (byte)'G'], png[..4]);
        // Per the PNG standard, the IHDR width is the big-endian value at bytes 16 to 19.
        var width = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
        var modules = new QRCodeGenerator().CreateQrCode(RemoteSessionStorage.RemoteSessionLink, QRCodeGenerator.ECCLevel.Q).ModuleMatrix.Count;
        // Each QR module is drawn 20 pixels wide.
        Assert.Equal(modules * 20, width);
    }

    [Fact]
    public async Task TelegramSignInOpensTheSessionLinkInTheBrowser()
    {
        TestEnvironment.PutOnPath("Browser");
        var log = Path.GetTempFileName();
        Environment.SetEnvironmentVariable("BROWSER_STANDIN_LOG", log);
        using var context = new BunitContext();
        var page = context.Render<TelegramAuth>();

        page.Find("button").Click();

        await TestEnvironment.WaitFor(() => File.ReadAllText(log).Contains(RemoteSessionStorage.RemoteSessionLink), "the browser");
    }
}
