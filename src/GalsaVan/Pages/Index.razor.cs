/*
 * Root page markup: a greeting and a survey prompt. On initialization it navigates at once to the
 * last stored tab URI, or to the user name page when none is stored, so the markup is usually seen
 * only briefly.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace GalsaVan.Pages
{
    [Route("/")]
    public class Index : ComponentBase
    {
        [Inject] NavigationManager NavManager { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h1>Hello, world!</h1>\n\nWelcome to your new app.\n\n");
            builder.OpenComponent<Shared.SurveyPrompt>(1);
            builder.AddComponentParameter(2, "Title", "How is Blazor working for you?");
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            var goto_url = LongStorage.Settings.lastTabUri.Value == null ? "/user_name_page/" : LongStorage.Settings.lastTabUri.Value;
            // With forceLoad false the navigation stays inside the running app instead of
            // reloading the browser page.
            NavManager.NavigateTo(goto_url, forceLoad: false);
        }
    }
}
