using System.Net;
using System.Text;
using GalsaVan.LongStorage;

namespace GalsaVan.LocalServer
{
    /// <summary>
    /// Lets the Inventor add-in and other local programs hand the program a page: a request to
    /// http://127.0.0.1:port/&lt;page&gt; shows the window on that page.
    /// </summary>
    public class ListenerLocalPort
    {
        private static HttpListener? listener;

        public static void setup()
        {
            listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{Settings.localListenerPort}/");
            try
            {
                listener.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine($"Порт {Settings.localListenerPort} не открыт для других программ: {e.Message}");
                return;
            }
            _ = listen(listener);
        }

        private static async Task listen(HttpListener listener)
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                var page = context.Request.RawUrl ?? "/";
                var answer = Encoding.UTF8.GetBytes("ok " + page);
                context.Response.ContentType = "text/plain; charset=utf-8";
                await context.Response.OutputStream.WriteAsync(answer);
                context.Response.Close();
                if (page == "/") continue;
                Program.form1.Show();
                Form1Service.NavigateTo(page);
            }
        }
    }
}
