using GrpcServiceCalbetoInventor;
using GalsaVan.InventorWorker;
using GalsaVan.LongStorage;
using static GalsaVan.GrpcNamespace.MyGrpcClient;

namespace GalsaVan.GrpcNamespace
{
    /// <summary>
    /// While ordered, reports every few seconds this computer's user and the documents open in
    /// Inventor to the server's history. With no Inventor nothing is reported; a failed report waits
    /// for the next turn.
    /// </summary>
    public class HistorySaveService
    {
        private static System.Threading.Timer? timer;

        public static bool OrderSavingHistoryDocumentsToServer
        {
            get => timer != null;
            set
            {
                if (value == (timer != null)) return;
                if (value)
                    timer = new System.Threading.Timer(async _ => await report(), null, TimeSpan.Zero, TimeSpan.FromSeconds(5));
                else
                {
                    timer!.Dispose();
                    timer = null;
                }
            }
        }

        private static async Task report()
        {
            try
            {
                var application = LiveData.inventorApplication.Value;
                if (application == null) return;
                var request = new HistorySaveRequest { UserName = Settings.userName.Value ?? "" };
                foreach (Inventor._Document document in application.Documents)
                    request.DocumentNames.Add(document.FullFileName);
                await client.HistorySaveAsync(request, deadline: DateTime.UtcNow.AddSeconds(3));
            }
            catch (Exception)
            {
                // The next turn reports again.
            }
        }
    }
}
