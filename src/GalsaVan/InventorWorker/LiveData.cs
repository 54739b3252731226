using Inventor;

namespace GalsaVan.InventorWorker
{
    /// <summary>
    /// What Inventor has now, looked at every second: each value raises eventChange only when it changes.
    /// </summary>
    public static class LiveData
    {
        public static readonly SuperVar2<Inventor.Application?> inventorApplication = new();
        public static readonly SuperVar2<bool> inventorApplicationConnected = new();
        public static readonly SuperVar2<AssemblyDocument?> activeAssemblyDocument = new();

        private static System.Threading.Timer? timer;

        /// <summary>
        /// The first look comes a second later, once the services that follow these values have
        /// subscribed.
        /// </summary>
        public static void setup()
        {
            timer ??= new System.Threading.Timer(_ => update(), null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
        }

        private static void update()
        {
            try
            {
                var application = InventorApplicationsService.inventorApplications.FirstOrDefault();
                var document = application?.ActiveDocument;
                inventorApplication.Value = application;
                inventorApplicationConnected.Value = application != null;
                activeAssemblyDocument.Value = document?.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject ? (AssemblyDocument)document : null;
            }
            catch (Exception e)
            {
                Console.WriteLine("Не удалось прочитать состояние Инвентора: " + e.Message);
            }
        }
    }
}
