/*
 * Polls a gRPC server every three seconds while the service is enabled. Each reply is checked by
 * asking the server to multiply two random numbers, and EventSessionChanged is raised when the
 * returned session ID differs from the previous one. Enabling ServiceEnabled creates a fresh
 * cancellation source and starts loop, which calls ReadFromServer repeatedly; disabling cancels
 * it. ReadFromServer records request, success and receipt times and keeps the last valid reply in
 * LastResponsePacket. On deadline or unknown gRPC errors it rebuilds the shared client through
 * reconnect, then rethrows a descriptive error that loop stores in lastExceptionString.
 */
using System;
using System.Threading.Tasks;
using static GalsaVan.GrpcNamespace.MyGrpcClient;
using GrpcServiceCalbetoInventor;
using GalsaVan.InventorWorker;
using System.Text.Json;

namespace GalsaVan.GrpcNamespace
{
    public class GetSessionFunc
    {
        /// <summary>
        /// Holds the message of the latest failed poll; it is cleared before each attempt, so it
        /// stays null after a success.
        /// </summary>
        public static string? lastExceptionString = null;
        public static DateTime LastSessionChangeTimestampUtc { get; private set; } = new DateTime();
        public static DateTime LastResponseTimestampUtcRequired { get; private set; } = new DateTime(); // время последней попытки отправить запрос на сервер
        public static DateTime LastResponseTimestampUtcSuccess { get; private set; } = new DateTime(); //  время последнего ответа сервера
        public static DateTime LastResponseTimestampUtcReceived { get; private set; } = new DateTime(); // последняя метка времени, когда ответ был получен (хоть с ошибкой)

        private static bool _serviceEnabled = false;
        public static bool ServiceEnabled
        {
            get
            {
                return _serviceEnabled;
            }
            set
            {
                // Setting the same value again does nothing, so repeated enables never start a
                // second loop.
                if (_serviceEnabled == value) return;
                _serviceEnabled = value;
                if (_serviceEnabled)
                {
                    // A cancelled source stays cancelled, so each enable needs a new one. Each loop
                    // keeps the token of the enable that started it.
                    cts = new CancellationTokenSource();
                    loop(); // когда отключаем то это отключается асинхронно, но нам пофиг
                }
                else
                {
                    // This only requests a stop; a running loop ends at its next check, or when
                    // the pending Task.Delay throws on cancellation.
                    cts.Cancel();
                }
            }
        }

        private static CancellationTokenSource cts = new CancellationTokenSource();
        public static GetSessionResponse? LastResponsePacket { get; private set; } = null;

        static System.Threading.Timer intervalUpdateState;
        public static event Action EventSessionChanged;

        static async Task loop()
        {
            // The token is read once, so a later enable that replaces cts does not affect this
            // loop's token.
            var token = cts.Token;
            while (!token.IsCancellationRequested)
            {
                try
                {
                    lastExceptionString = null;
                    await GetSessionFunc.ReadFromServer(token);
                }
                catch (Exception e)
                {
                    lastExceptionString = e.Message;
                }
                // The three-second pause also runs after failures, so a down server is retried at
                // this rate.
                await Task.Delay(3000, token);
            }
        }

        public static async Task ReadFromServer(CancellationToken cancellationToken)
        {
            try
            {
                LastResponseTimestampUtcRequired = DateTime.UtcNow;
                var deadline = DateTime.UtcNow.AddSeconds(3);
                GrpcServiceCalbetoInventor.GetSessionRequest grpcRequest = new GrpcServiceCalbetoInventor.GetSessionRequest();
                grpcRequest.Multiplier1 = Random.Shared.Next(0, Int32.MaxValue);
                grpcRequest.Multiplier2 = Random.Shared.Next(0, Int32.MaxValue);
                // Captured before the call: after a failed poll LastResponsePacket is null, so the
                // next successful reply with a non-empty session ID counts as a change and fires
                // the event.
                var lastSessionId = LastResponsePacket?.SessionId ?? Google.Protobuf.ByteString.Empty;
                LastResponsePacket = await client.GetSessionFuncAsync(
                    grpcRequest, null, deadline, cancellationToken);

                // The product is taken as long because two values up to Int32.MaxValue - 1
                // overflow int; for example, 3 and 5 must come back as 15.
                if ((long)grpcRequest.Multiplier1 * grpcRequest.Multiplier2 != LastResponsePacket.Multiplied)
                {
                    // Caught by this method's own catch, which clears LastResponsePacket and
                    // rethrows it wrapped with the server-not-running text.
                    throw new Exception("Wrong multiplayer in ping!!!");
                }
                LastResponseTimestampUtcSuccess = DateTime.UtcNow;
                if (!lastSessionId.Equals(LastResponsePacket.SessionId))
                {
                    LastSessionChangeTimestampUtc = DateTime.UtcNow;
                    EventSessionChanged?.Invoke();
                }
            }
            catch (Exception e)
            {
                LastResponsePacket = null;
                if (e is Grpc.Core.RpcException rpcEx)
                {
                    string why = "Не удаётся подключиться к GRPC серверу, статус: «" + rpcEx.Status.StatusCode + "»";
                    if (rpcEx.Status.StatusCode == Grpc.Core.StatusCode.DeadlineExceeded)
                    {
                        await reconnect();
                        throw new Exception(why + " потому, что закончился таймаут на выполнение запроса.");
                    }
                    else if (rpcEx.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                    {
                        await reconnect();
                        throw new Exception(why + " потому, что нет соединения.");
                    }
                    else
                    {
                        throw new Exception(why + ".");
                    }

                }
                throw new Exception("Сервер GRPC не запущен: " + e);
            }
            finally
            {
                // Runs on success and failure alike.
                LastResponseTimestampUtcReceived = DateTime.UtcNow;
            }
        }

        private static async Task myFunction()
        {
            await Task.Delay(5);
            var timer = new System.Threading.Timer(
                (state) => { myFunction(); },
                null,
                TimeSpan.FromSeconds(3),
                    System.Threading.Timeout.InfiniteTimeSpan
            );
        }

        public static void setup()
        {
            GetSessionFunc.ServiceEnabled = true;
        }
    }
}
