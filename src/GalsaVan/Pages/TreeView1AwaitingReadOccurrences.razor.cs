/*
 * Shows a popup while ServiceOccurrenceReader reads occurrences, with a read count, a progress
 * bar, and an error panel if the read fails. doWork opens the popup through Show, runs the read on
 * a worker task and closes the popup on success; a failure other than cancellation leaves the
 * popup open with the message. A 0.1-second timer, created on first render, recomputes the
 * percentage from the worker's counters and re-renders. Closing the popup by hand cancels the read
 * through the token source.
 */
using Blazorise;
using Microsoft.AspNetCore.Components;
using GalsaVan.InventorWorker;
using System.Threading.Tasks;

namespace GalsaVan.Pages
{
  public class TreeView1AwaitingReadOccurrences : ComponentBase, IDisposable
  {

		private TbrProgressBar tbrProgressBar;
		private int tbrProgressBar_Value;
		private TbrPopup popupWorking;
		private string? exceptionText { get; set; }

		private System.Threading.Timer intervalUpdateState;

		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
		{
			builder.OpenComponent<TbrPopup>(0);
			builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((popupBuilder) =>
			{
				popupBuilder.AddMarkupContent(2, "<h3>Идёт считывание сборок из Инвентора в программу</h3>\n\t");
				popupBuilder.AddContent(3, ServiceOccurrenceReader.lastWhyNotReadOccurrences.Value);
				popupBuilder.AddMarkupContent(4, "\n\n\t<br>\n\n\tСчитано ");
				popupBuilder.AddContent(5, ServiceOccurrenceReader.worker.enumeratedNow);
				popupBuilder.AddContent(6, " / ");
				popupBuilder.AddContent(7, ServiceOccurrenceReader.worker.enumeratedMax);
				popupBuilder.AddMarkupContent(8, " сборок\n");
				// Set only by doWork on a failed read; the timer is still running then, so its
				// next tick shows this panel and its Close button.
				if (exceptionText != null)
				{
					popupBuilder.OpenElement(9, "div");
					popupBuilder.OpenComponent<ErrorDiv>(10);
					popupBuilder.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((errorBuilder) =>
					{
						errorBuilder.AddMarkupContent(12, "\n\t\t\t\tНе получилось сделать потому, что ошибка:\n\t\t\t\t<hr>\n\t\t\t\t");
						errorBuilder.OpenElement(13, "pre");
						errorBuilder.AddContent(14, exceptionText);
						errorBuilder.CloseElement();
					}));
					popupBuilder.CloseComponent();
					popupBuilder.AddMarkupContent(15, "\n\n\t\t\t");
					popupBuilder.OpenComponent<Blazorise.Button>(16);
					popupBuilder.AddComponentParameter(17, "class", "button-29");
					popupBuilder.AddComponentParameter(18, "style", "width:100%;background:red;");
					popupBuilder.AddComponentParameter(19, "disabled", false);
					popupBuilder.AddComponentParameter(20, "onclick", new Func<Task>(() => Close()));
					popupBuilder.AddComponentParameter(21, "title", "Закрыть");
					popupBuilder.AddAttribute(22, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((buttonBuilder) =>
					{
						buttonBuilder.AddMarkupContent(23, "<div class=\"divIconCancel\"></div>&nbsp;\n\t\t\t\tЗакрыть окно\n\t\t\t");
					}));
					popupBuilder.CloseComponent();
					popupBuilder.CloseElement();
				}
				popupBuilder.OpenComponent<Blazorise.Div>(24);
				popupBuilder.AddComponentParameter(25, "style", "font-size:500%");
				popupBuilder.AddAttribute(26, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((barBuilder) =>
				{
					barBuilder.OpenComponent<TbrProgressBar>(27);
					barBuilder.AddComponentParameter(28, "Value", (double)tbrProgressBar_Value);
					barBuilder.AddComponentParameter(29, "Visible", true);
					barBuilder.AddComponentReferenceCapture(30, (component) => { tbrProgressBar = (TbrProgressBar)component; });
					barBuilder.CloseComponent();
				}));
				popupBuilder.CloseComponent();
			}));
			builder.AddComponentReferenceCapture(31, (component) => { popupWorking = (TbrPopup)component; });
			builder.CloseComponent();
		}

		/// <summary>
		/// Needs the first render to be done, since the popup, bar and timer references are all set
		/// there.
		/// </summary>
		public async Task Show(bool redraw=true)
		{
			await popupWorking.Open(redraw);
			intervalUpdateState.Change(TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(0.1));
			tbrProgressBar.Running = true;
		}

		public async Task Close(bool redraw=true)
		{
			intervalUpdateState.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
			tbrProgressBar.Running = false;
			// Any exception from closing the popup is ignored, so the redraw below still runs.
			try
			{
				await popupWorking.Close(redraw);
			}
			catch (Exception) {}
			if(redraw)
				await InvokeAsync(() => { StateHasChanged(); });
		}

		CancellationTokenSource cancellationTokenSource = new();
		public async Task doWork()
		{
			// A fresh source for each run, so a cancel from an earlier closed popup does not
			// cancel this read at once.
			cancellationTokenSource = new();
			// The error of an earlier run is not this run's.
			exceptionText = null;
			await Show(false);
			await Task.Run(async () =>
			{
				try{
					await ServiceOccurrenceReader.readOccurrences(cancellationTokenSource.Token);
					await Close();
				} catch(Exception e)
				{
					// A cancelled read closes the popup and rethrows, so the caller awaiting
					// doWork sees the cancellation; other errors are kept as text instead of
					// thrown.
					if(e is OperationCanceledException)
					{
						await Close();
						throw;
					}
					this.exceptionText = e.Message;
				}
			});
		}

		protected override async Task OnInitializedAsync()
		{
		}


		protected override async Task OnAfterRenderAsync(bool firstRender)
		{

			if (firstRender)
			{
				// Closing the popup, by its button or otherwise, cancels the current read.
				popupWorking.afterClose = (() =>
				{
					cancellationTokenSource.Cancel();
				});
				intervalUpdateState = new System.Threading.Timer(async (_) =>
				{
					// Integer percentage: 3 read of 8 gives 300 / 8 = 37; a zero total gives 0
					// rather than dividing by zero.
					if (ServiceOccurrenceReader.worker.enumeratedMax == 0)
						tbrProgressBar_Value = 0;
					else
						tbrProgressBar_Value = 100 * ServiceOccurrenceReader.worker.enumeratedNow / ServiceOccurrenceReader.worker.enumeratedMax;
					InvokeAsync(() => { StateHasChanged(); });
				},
				null,
				Timeout.InfiniteTimeSpan,
				Timeout.InfiniteTimeSpan);
			}
		}

		/// <summary>
		/// The timer is null if the component was never rendered, hence the null check.
		/// </summary>
		public void Dispose() => intervalUpdateState?.Dispose();
	}
}
