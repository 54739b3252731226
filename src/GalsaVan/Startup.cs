using Microsoft.Extensions.DependencyInjection;

namespace GalsaVan
{
    public static class Startup
    {
        /// <summary>
        /// Sets up the window's BlazorWebView: its services and the root component.
        /// </summary>
        public static void Init()
        {
            var services = new ServiceCollection();
            services.AddWindowsFormsBlazorWebView();
            Program.form1.blazorWebView.Services = services.BuildServiceProvider();
            Program.form1.blazorWebView.RootComponents.Add<App>("#app");
        }
    }
}
