using Microsoft.AspNetCore.Components.WebView.WindowsForms;

namespace GalsaVan
{
    /// <summary>
    /// The program's window: the pages in a BlazorWebView, and the tray icon.
    /// </summary>
    public class Form1 : Form
    {
        public BlazorWebView blazorWebView = new BlazorWebView();
        public NotifyIcon notifyIcon1 = new NotifyIcon();

        public Form1()
        {
            Text = "Calbeto Inventor CRM";
            notifyIcon1.Text = Text;
            notifyIcon1.Visible = true;
            Controls.Add(blazorWebView);
            // Closing the window ends the program, keeping the page shown.
            FormClosing += (sender, e) => Program.CloseProgram();
        }
    }

    /// <summary>
    /// Moves the window's shown page from outside the pages.
    /// </summary>
    public static class Form1Service
    {
        static Func<string, Task>? navigate;

        /// <summary>
        /// The layout of the shown page hands in its navigation.
        /// </summary>
        internal static void Attach(Func<string, Task> navigation) => navigate = navigation;

        public static void NavigateTo(string url) => navigate?.Invoke(url);
    }
}
