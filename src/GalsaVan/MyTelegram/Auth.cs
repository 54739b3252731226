using System.Diagnostics;
using GalsaVan.LongStorage;

namespace GalsaVan.MyTelegram
{
    /// <summary>
    /// Signing in through Telegram happens on the company's sign-in site, opened in the system browser.
    /// </summary>
    public class Auth
    {
        public static void login()
        {
            Process.Start(new ProcessStartInfo(RemoteSessionStorage.RemoteSessionLink) { UseShellExecute = true });
        }
    }
}
