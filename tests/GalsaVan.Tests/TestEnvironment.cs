extern alias crm;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using GalsaVan.GrpcNamespace;
using GalsaVan.LongStorage;
using GalsaVan.RestApi;
using Microsoft.AspNetCore.Builder;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalsaVan.Tests;

public static class TestEnvironment
{
    /// <summary>The program keeps its data in a folder of the tests' own.</summary>
    [ModuleInitializer]
    public static void Initialize()
    {
        Bunit.BunitContext.DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        // The data folder must be set before any setup, so settings are read and written under a
        // temporary folder.
        SettingsService.dataFolder = Directory.CreateTempSubdirectory("galsavan-data").FullName;
        SettingsService.setup();
        SettingsRegistry.Setup();
        RemoteSessionStorage.setup();
    }

    public static string RepoRoot { get; } = FindRepoRoot();

    static string FindRepoRoot()
    {
        var folder = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(folder.FullName, "GalsaVan.sln"))) folder = folder.Parent!;
        return folder.FullName;
    }

    public static int FreePort()
    {
        // Port 0 makes the OS choose a free port. It is released before returning, so it is free
        // only as of the check.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Waits up to ten seconds for the condition.</summary>
    public static async Task WaitFor(Func<bool> condition, string what)
    {
        // 100 tries of 100 ms make about ten seconds. The final check decides the result and names
        // what was awaited.
        for (var i = 0; i < 100 && !condition(); i++) await Task.Delay(100);
        Assert.True(condition(), "timed out waiting for " + what);
    }

    /// <summary>Puts a stand-in folder first on PATH, as the README's start command does.</summary>
    public static void PutOnPath(string stubFolder)
    {
        var folder = Path.Combine(RepoRoot, "stubs", stubFolder);
        var path = Environment.GetEnvironmentVariable("PATH") ?? "";
        // ':' is the Unix PATH separator. The check keeps repeated calls from prepending the
        // folder again.
        if (!path.StartsWith(folder + ":")) Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
    }
}

/// <summary>
/// The stand-in company server on free loopback ports, with the program's clients pointed at it.
/// </summary>
public sealed class ServerFixture : IAsyncLifetime
{
    public WebApplication App { get; private set; } = default!;
    /// <summary>
    /// The gRPC and REST services each get their own port.
    /// </summary>
    public int GrpcPort { get; } = TestEnvironment.FreePort();
    public int RestPort { get; } = TestEnvironment.FreePort();
    public string RestAddress => $"http://127.0.0.1:{RestPort}";

    /// <summary>
    /// State is resolved from the server's own service container, so tests see and change what the
    /// server uses.
    /// </summary>
    public crm::CrmServer.CrmState State => (crm::CrmServer.CrmState)App.Services.GetService(typeof(crm::CrmServer.CrmState))!;

    public async Task InitializeAsync()
    {
        App = crm::CrmServer.CrmServerHost.Create(GrpcPort, RestPort, Path.Combine(TestEnvironment.RepoRoot, "stubs", "CrmServer", "lists"));
        await App.StartAsync();
        // The clients are pointed at the server only after it has started. Reconnecting makes the
        // gRPC client use the new address.
        Settings.ipAddress = $"http://127.0.0.1:{GrpcPort}";
        await MyGrpcClient.reconnect();
        Settings.restApiAddress = RestAddress;
        // The REST client is set up after restApiAddress, so it picks up the fixture's address.
        CalbetoComHttpsClient.setup();
    }

    public async Task DisposeAsync() => await App.DisposeAsync();
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<ServerFixture> { }
