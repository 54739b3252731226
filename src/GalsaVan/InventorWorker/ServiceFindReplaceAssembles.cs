namespace GalsaVan.InventorWorker
{
    /// <summary>
    /// Finding and replacing assemblies: this version starts nothing of it.
    /// </summary>
    public static class ServiceFindReplaceAssembles
    {
        public static void setup()
        {
        }
    }
}
