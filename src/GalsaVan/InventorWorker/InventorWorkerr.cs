namespace GalsaVan.InventorWorker
{
    /// <summary>
    /// Progress of a read: the occurrences found so far and those already read.
    /// </summary>
    public class InventorWorkerr
    {
        public int enumeratedMax;
        public int enumeratedNow;
    }
}
