namespace GalsaVan.InventorWorker
{
    /// <summary>
    /// A node's local document cache; this version uses none of it.
    /// </summary>
    public class InventorDocumentLocal
    {
    }
}
