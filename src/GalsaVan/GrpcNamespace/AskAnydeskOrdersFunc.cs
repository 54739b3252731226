using System.Collections.Concurrent;
using Grpc.Core;
using GrpcServiceCalbetoInventor;
using GalsaVan.LongStorage;
using static GalsaVan.GrpcNamespace.MyGrpcClient;

namespace GalsaVan.GrpcNamespace
{
    /// <summary>
    /// Keeps this computer subscribed to the server's AnyDesk orders and opens AnyDesk for each.
    /// A failed or ended subscription is made again after a pause, and a changed user name
    /// ends the subscription and makes it again under the new name.
    /// </summary>
    public class AskAnydeskOrdersFunc
    {
        const int lastMessagesMax = 20;

        /// <summary>
        /// The newest lines, oldest first.
        /// </summary>
        public static readonly ConcurrentQueue<string> LastMessages = new();

        private static CancellationTokenSource? cts;

        public static void setup()
        {
            if (cts != null) return;
            Settings.userName.eventChange += (_, _) => subscribe();
            subscribe();
        }

        private static void subscribe()
        {
            cts?.Cancel();
            cts = new CancellationTokenSource();
            _ = loop(cts.Token);
        }

        private static void addMessage(string text)
        {
            LastMessages.Enqueue(DateTime.Now.ToString("HH:mm:ss ") + text);
            while (LastMessages.Count > lastMessagesMax) LastMessages.TryDequeue(out _);
        }

        private static async Task loop(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    var request = new AskAnydeskOrdersRequest { UserName = Settings.userName.Value ?? "" };
                    using var call = client.AskAnydeskOrders(request, cancellationToken: cancellationToken);
                    await foreach (var order in call.ResponseStream.ReadAllAsync(cancellationToken))
                    {
                        addMessage("Заказ: открыть Anydesk " + order.AnydeskId + (order.Fullscreen ? " во весь экран." : "."));
                        SubscribeAnydeskOrders.openAnydesk(order.AnydeskId, order.AnydeskPassword, order.Fullscreen);
                    }
                    addMessage("Сервер закрыл подписку на заказы Anydesk.");
                }
                catch (Exception e) when (!cancellationToken.IsCancellationRequested)
                {
                    addMessage("Подписка на заказы Anydesk прервалась: " + (e is RpcException rpc ? rpc.Status.StatusCode.ToString() : e.Message));
                    await reconnect();
                }
                await Task.Delay(3000, cancellationToken);
            }
        }
    }
}
