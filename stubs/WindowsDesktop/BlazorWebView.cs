// Stand-in for BlazorWebView for Windows Forms: the root component is served by ASP.NET Core's
// Blazor Server on http://127.0.0.1:5080 (GALSAVAN_UI_URL sets another), and WebView.Source follows
// the page shown.
using System.Reflection;
using System.Windows.Forms;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Microsoft.AspNetCore.Components.WebView.WindowsForms
{
    public class RootComponent
    {
        public RootComponent(string selector, Type componentType) { Selector = selector; ComponentType = componentType; }
        public string Selector { get; }
        public Type ComponentType { get; }
    }

    public class RootComponentsCollection : List<RootComponent>
    {
        public void Add<TComponent>(string selector) where TComponent : IComponent
            => Add(new RootComponent(selector, typeof(TComponent)));
    }

    public class WebViewState
    {
        public Uri Source { get; set; } = new Uri("about:blank");
    }

    public class BlazorWebView : Control
    {
        /// <summary>The one view Application.Run serves; Shell reads its root component.</summary>
        internal static BlazorWebView? Served;

        public string HostPage { get; set; } = "";
        public IServiceProvider? Services { get; set; }
        public RootComponentsCollection RootComponents { get; } = new();
        public WebViewState WebView { get; } = new();
    }

    internal static class BlazorServerHost
    {
        public static WebApplication Start(BlazorWebView view, Assembly appAssembly)
        {
            BlazorWebView.Served = view;
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                ApplicationName = appAssembly.GetName().Name,
                ContentRootPath = AppContext.BaseDirectory,
            });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseStaticWebAssets();
            builder.WebHost.UseUrls(Environment.GetEnvironmentVariable("GALSAVAN_UI_URL") ?? "http://127.0.0.1:5080");
            foreach (var descriptor in WindowsFormsBlazorWebViewServiceCollectionExtensions.AppServices)
                builder.Services.Add(descriptor);
            builder.Services.AddRazorComponents().AddInteractiveServerComponents();
            var app = builder.Build();
            app.UseAntiforgery();
            app.MapStaticAssets();
            app.MapRazorComponents<Shell>().AddInteractiveServerRenderMode().AddAdditionalAssemblies(appAssembly);
            app.StartAsync().GetAwaiter().GetResult();
            // Before any page is shown the view is on its host page, the site's root.
            view.WebView.Source = new Uri(app.Urls.First());
            Console.WriteLine("[window] pages served at " + string.Join(", ", app.Urls));
            return app;
        }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class WindowsFormsBlazorWebViewServiceCollectionExtensions
    {
        internal static readonly List<ServiceDescriptor> AppServices = new();

        /// <summary>Keeps the program's own services, so the served pages get them too.</summary>
        public static IServiceCollection AddWindowsFormsBlazorWebView(this IServiceCollection services)
        {
            AppServices.Clear();
            AppServices.AddRange(services);
            return services;
        }
    }
}
