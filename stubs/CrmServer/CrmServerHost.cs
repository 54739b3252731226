using Microsoft.AspNetCore.Server.Kestrel.Core;

namespace CrmServer;

public static class CrmServerHost
{
    /// <summary>
    /// The server on 127.0.0.1: gRPC on grpcPort, REST on restPort; the lists ListAssemblesReadFunc
    /// answers are &lt;id&gt;.json files in listsFolder (by default lists/ beside the server).
    /// </summary>
    public static WebApplication Create(int grpcPort, int restPort, string? listsFolder = null)
    {
        var builder = WebApplication.CreateBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.ConfigureKestrel(kestrel =>
        {
            kestrel.Listen(System.Net.IPAddress.Loopback, grpcPort, listen => listen.Protocols = HttpProtocols.Http2);
            kestrel.Listen(System.Net.IPAddress.Loopback, restPort, listen => listen.Protocols = HttpProtocols.Http1);
        });
        builder.Services.AddGrpc();
        // The REST replies are compressed when the request's Accept-Encoding allows it.
        builder.Services.AddResponseCompression();
        builder.Services.AddSingleton(new CrmState(listsFolder ?? Path.Combine(AppContext.BaseDirectory, "lists")));
        var app = builder.Build();
        app.UseResponseCompression();
        app.MapGrpcService<GreeterService>();
        RestApi.Map(app);
        return app;
    }
}
