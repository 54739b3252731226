/*
 * Holds two page helpers: one spins on the calling thread for five seconds, as it has no await,
 * and one launches Inventor.exe and waits for it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace GalsaVan.Pages
{
    public partial class AppChanges : ComponentBase
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }
        private bool longTaskRunning { get; set; } = false;

        private async Task simulateLongTask()
        {
            DateTime fire= DateTime.Now;
            do { }
            while ((DateTime.Now - fire).TotalMilliseconds <= 5000);
        }
        void startInventor()
        {
            ProcessStartInfo processInfo = new ProcessStartInfo();
            processInfo.FileName = "Inventor.exe";
            // Shell execute lets the system find "Inventor.exe" by name rather than requiring a
            // full path.
            processInfo.UseShellExecute = true;
            processInfo.CreateNoWindow = false;
            Process process = Process.Start(processInfo);
            // This blocks the calling thread until Inventor closes.
            process.WaitForExit();
        }
    }
}
