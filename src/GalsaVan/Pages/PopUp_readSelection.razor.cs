/*
 * Wraps a TbrPopup that shows elapsed time while ServiceSelectionReader reads selections on a
 * background task. doWork opens the popup, runs a 0.1 second re-render timer, waits for reading to
 * finish, records the total duration and closes the popup. The popup reference, its afterClose
 * hook and the timer are set only after the first render, so Show, Close and doWork need that
 * render to have happened.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using GalsaVan.InventorWorker;

namespace GalsaVan.Pages
{
    public class PopUp_readSelection : ComponentBase, IDisposable
    {
        /// <summary>
        /// doWork replaces this at the start of each run, and afterClose reads the field when it
        /// runs, so it cancels whichever source is current.
        /// </summary>
        CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        TbrPopup popupWorking;
        /// <summary>
        /// Null while work runs, which selects the live elapsed-time view. It holds the measured
        /// duration once reading finishes.
        /// </summary>
        TimeSpan? workCompleteIn;
        int workThreadsCount = -1;
        /// <summary>
        /// Created stopped, with both periods infinite. Show starts it and Close stops it.
        /// </summary>
        System.Threading.Timer? intervalUpdateState;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TbrPopup>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(2, "<h3>Чтение выделений из Инвентора</h3>");
                if (workCompleteIn is null)
                {
                    content.OpenElement(3, "div");
                    content.AddMarkupContent(4, "<br>\n\t\t\tВремя работы: ");
                    // Renders nothing when GetTimeoutSeconds returns null; otherwise 3.27 shows as
                    // "3.3" and 4.0 as "4".
                    content.AddContent(5, popupWorking.timestampOpened.GetTimeoutSeconds()?.ToString("0.#"));
                    content.AddMarkupContent(6, " сек.\n\t\t");
                    content.CloseElement();
                }
                else
                {
                    content.OpenElement(7, "div");
                    content.AddMarkupContent(8, "<br>\n\t\t\tРабота завершена за ");
                    content.AddContent(9, workCompleteIn.Value.TotalSeconds.ToString("0.#"));
                    content.AddMarkupContent(10, " секунд.\n\t\t");
                    content.CloseElement();
                }
            }));
            // The popup instance is captured only after rendering, so popupWorking is null until
            // then.
            builder.AddComponentReferenceCapture(11, component => popupWorking = (TbrPopup)component);
            builder.CloseComponent();
        }

        public async Task Show(bool redraw = true)
        {
            await popupWorking.Open();

            // A due time of zero and a 0.1 s period re-render at once and then ten times a second,
            // so the time display ticks.
            intervalUpdateState.Change(TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(0.1));
            if (redraw) await InvokeAsync(StateHasChanged);
        }

        public async Task Close(bool redraw = true)
        {
            // The timer is stopped first so no further re-renders are queued while the popup
            // closes.
            intervalUpdateState.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
         
            // Exceptions from closing are swallowed so the state update and redraw below still
            // run.
            try
            {
                await popupWorking.Close(true);
            }
            catch (Exception) { }

            popupWorking.UpdateState();
            if (redraw) await InvokeAsync(StateHasChanged);
        }
        public async Task doWork(bool redraw = true)
        {
            workCompleteIn = null;
            // Closing the popup cancelled the last source for good, so each run gets a new one.
            cancellationTokenSource = new CancellationTokenSource();
            await Show();
            await InvokeAsync(StateHasChanged);
            // Reading runs off the UI thread. The duration is measured from the popup's open
            // timestamp once readSelected returns.
            var task = new Task(() =>
            {
                ServiceSelectionReader.readSelected(cancellationTokenSource.Token);
                var sec = popupWorking.timestampOpened.GetTimeoutSeconds();
                if (sec is not null)
                {
                    workCompleteIn = TimeSpan.FromSeconds((double)sec);
                }
            });
            task.Start();
            await task;
            await Close(redraw);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                popupWorking.afterClose = () =>
                {
                    cancellationTokenSource.Cancel();
                };

                // The timer fires on a thread-pool thread, so StateHasChanged is marshalled
                // through InvokeAsync onto the component's dispatcher.
                intervalUpdateState = new System.Threading.Timer(async _ =>
                {
                    await InvokeAsync(StateHasChanged);
                }, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>
        /// The null check covers disposal before any first render created the timer.
        /// </summary>
        public void Dispose() => intervalUpdateState?.Dispose();
    }
}
