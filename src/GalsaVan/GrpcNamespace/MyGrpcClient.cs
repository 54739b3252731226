/*
 * Holds the one shared gRPC channel and Greeter client that the request classes use, and rebuilds
 * them on demand.
 */
using GrpcServiceCalbetoInventor;
using Grpc.Net.Client;
using GalsaVan.LongStorage;



namespace GalsaVan.GrpcNamespace
{
    public class MyGrpcClient
    {
        public static GrpcChannel channel;
        public static GrpcServiceCalbetoInventor.Greeter.GreeterClient client;
        public static async Task reconnect()
        {
            // A failed rebuild is swallowed, leaving the previous channel and client in place.
            try
            {
                channel = GrpcChannel.ForAddress(Settings.ipAddress ?? "http://127.0.0.1:5098");
                client = new GrpcServiceCalbetoInventor.Greeter.GreeterClient(channel);
            }
            catch (Exception e) {}
        }

        public static void setup()
        {
            reconnect();
        }
    }
}
