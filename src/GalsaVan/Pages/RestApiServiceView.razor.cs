/*
 * Blazor page that shows the live state of the shared query_vba1_service: last request duration,
 * result text, begin and end timestamps, request counters, hidden flags and any error text. On
 * initialization it subscribes to countQueriesNow.eventChange so every change triggers a
 * re-render, and it starts a timer; Dispose removes the subscription and stops the timer.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using static GalsaVan.RestApi.Services;
using System;
using System.Threading.Tasks;

namespace GalsaVan.Pages
{
    [Route("/restApiList/{queryVarName}")]
    public class RestApiServiceView : ComponentBase, IDisposable
    {
        /// <summary>
        /// Bound by Blazor from the {queryVarName} route segment and only echoed under the heading.
        /// </summary>
        [Parameter]
        public string queryVarName { get; set; }

        /// <summary>
        /// Created in OnInitializedAsync and released in Dispose.
        /// </summary>
        System.Threading.Timer? timer;
        /// <summary>
        /// Counts change notifications handled by refreshChange.
        /// </summary>
        private int countRefreshed;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Fixed sequence numbers let the renderer diff frames between renders, so each call
            // keeps its own constant number.
            builder.AddMarkupContent(0, "<h3>ReastApiJsonQueryView</h3>\n\n");
            builder.AddContent(1, queryVarName);

            builder.AddMarkupContent(2, "\n\n<br>lastRequestSeconds = ");
            double? seconds = query_vba1_service.lastRequestSeconds;
            // Null renders nothing; otherwise at most two decimals, e.g. 1.2345 becomes "1.23" and
            // 2.0 becomes "2".
            builder.AddContent(3, seconds.HasValue ? seconds.Value.ToString("0.##") : null);

            builder.AddMarkupContent(4, ";\n<br>textResult = ");
            builder.AddContent(5, query_vba1_service.textResult);

            builder.AddMarkupContent(6, "\n<br>timestampBegin = ");
            builder.AddContent(7, query_vba1_service.timestampBegin.ToStringSecNoThrow());

            builder.AddMarkupContent(8, "\n<br>timestampEnd = ");
            builder.AddContent(9, query_vba1_service.timestampEnd.ToStringSecNoThrow());

            builder.AddMarkupContent(10, "\n<br>countRequestBegin = ");
            builder.AddContent(11, query_vba1_service.countRequestBegin);

            builder.AddMarkupContent(12, "\n<br>countRequestEndOk = ");
            builder.AddContent(13, query_vba1_service.countRequestEndOk);

            builder.AddMarkupContent(14, "\n<br>countRequestEndError = ");
            builder.AddContent(15, query_vba1_service.countRequestEndError);

            builder.AddMarkupContent(16, "\n<br>hiddenError = ");
            builder.AddContent(17, query_vba1_service.hiddenError);

            builder.AddMarkupContent(18, "\n<br>textError = ");
            // The highlighted pre block appears only when there is error text; its sequence
            // numbers 19–21 stay reserved either way.
            if (query_vba1_service.textError != null)
            {
                builder.OpenElement(19, "pre");
                builder.AddAttribute(20, "style", "background:#fba;border:#f00 0.1em solid;padding:0.5em;");
                builder.AddContent(21, query_vba1_service.textError);
                builder.CloseElement();
            }

            builder.AddMarkupContent(22, "<br>hiddenOk = ");
            builder.AddContent(23, query_vba1_service.hiddenOk);

            builder.AddMarkupContent(24, "\n<br>countRefreshed = ");
            builder.AddContent(25, countRefreshed);
        }

        private async void refresh(object? state)
        {
        }

        async Task refresh()
        {
        }

        async void refreshChange(object? sender, SuperVar2Readonly<ulong>.PropertyChangedEventArgs2 e)
        {
            // The event may fire off the renderer's thread, so StateHasChanged is marshalled
            // through InvokeAsync.
            await InvokeAsync(StateHasChanged);
            countRefreshed++;
        }

        protected override async Task OnInitializedAsync()
        {
            // Fires refresh immediately, then every 1.1 seconds.
            timer = new System.Threading.Timer(refresh, null, TimeSpan.Zero, TimeSpan.FromSeconds(1.1));

            query_vba1_service.countQueriesNow.eventChange += refreshChange;
        }

        public void Dispose()
        {
            // The service outlives this page, so the handler is detached to stop it re-rendering a
            // disposed component.
            query_vba1_service.countQueriesNow.eventChange -= refreshChange;
            timer?.Dispose();
        }
    }
}
