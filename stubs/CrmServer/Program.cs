// Stand-in for the company's server: gRPC Greeter on 127.0.0.1:5098 (HTTP/2 without TLS) and the
// REST API on http://127.0.0.1:5099. Everything is kept in memory and lost on stop.
//   dotnet run --project stubs/CrmServer [-- --grpc-port 5098 --rest-port 5099 --lists <folder>]
var config = new ConfigurationBuilder().AddCommandLine(args).Build();
var app = CrmServer.CrmServerHost.Create(
    int.Parse(config["grpc-port"] ?? "5098"),
    int.Parse(config["rest-port"] ?? "5099"),
    config["lists"]);
app.Run();
