using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace GalsaVan.InventorWorker
{
    /// <summary>
    /// The running Inventor applications, looked for through COM every few seconds; one that stops
    /// answering is removed.
    /// </summary>
    public static class InventorApplicationsService
    {
        public static readonly ObservableCollection<Inventor.Application> inventorApplications = new();

        private static bool comMissing;

        private static readonly System.Threading.Timer searchTimer = new(_ => search(), null, TimeSpan.Zero, TimeSpan.FromSeconds(3));

        [DllImport("ole32.dll", CharSet = CharSet.Unicode)]
        private static extern int CLSIDFromProgID(string progId, out Guid clsid);

        [DllImport("oleaut32.dll")]
        private static extern int GetActiveObject(ref Guid clsid, IntPtr reserved, [MarshalAs(UnmanagedType.IUnknown)] out object instance);

        private static void search()
        {
            lock (inventorApplications)
            {
                foreach (var application in inventorApplications.ToList())
                {
                    try { _ = application.MainFrameHWND; }
                    catch (Exception) { inventorApplications.Remove(application); }
                }
                if (comMissing) return;
                try
                {
                    if (CLSIDFromProgID("Inventor.Application", out var clsid) != 0) return;
                    if (GetActiveObject(ref clsid, IntPtr.Zero, out var found) != 0) return;
                    var application = (Inventor.Application)found;
                    if (!inventorApplications.Contains(application)) inventorApplications.Add(application);
                }
                catch (Exception e) when (e is DllNotFoundException or EntryPointNotFoundException or PlatformNotSupportedException)
                {
                    comMissing = true;
                    Console.WriteLine("COM недоступен: запущенный Autodesk Inventor не найти.");
                }
            }
        }
    }
}
