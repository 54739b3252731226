/*
 * Draws a Blazorise progress bar whose label shows elapsed seconds and whose colour and stripes
 * follow Running and Error. Setting Running to true stamps the start time and starts a timer that
 * re-renders the bar and raises OnTick every IntervalSec seconds. Setting it to false freezes the
 * elapsed time and stops the timer. The timer is created stopped in the constructor and freed in
 * Dispose.
 */
using Blazorise;
using Microsoft.AspNetCore.Components;
using static System.Net.Mime.MediaTypeNames;

namespace GalsaVan.Pages
{
	public class TbrProgressBar : ComponentBase, IDisposable
	{
		protected System.Threading.Timer    _intervalUpdateState;
		protected DateTime _timestampStarted;
		protected TimeSpan _elapsedTime;
		protected bool     _Running;

		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
		{
			if (this.Visible)
			{
				builder.OpenElement(0, "div");
				// Clicking the bar only forces a re-render, which refreshes the elapsed-time label
				// even when no timer is running.
				builder.AddAttribute(1, "onclick", new Action(() => { InvokeAsync(() => { StateHasChanged(); }); }));
				builder.OpenComponent<Blazorise.Progress>(2);
				builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((progressBuilder) =>
				{
					progressBuilder.OpenComponent<Blazorise.ProgressBar>(4);
					progressBuilder.AddComponentParameter(5, "Value", (int)Value);
					// Error wins over Running, so a failed bar is red even while it runs; a bar
					// that is neither failed nor running shows as success.
					progressBuilder.AddComponentParameter(6, "Color", Error ? Blazorise.Color.Danger : Running ? Blazorise.Color.Default : Blazorise.Color.Success);
					progressBuilder.AddComponentParameter(7, "Animated", Running);
					progressBuilder.AddComponentParameter(8, "Striped", Running);
					progressBuilder.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((barBuilder) =>
					{
						barBuilder.AddContent(10, $"{ElapsedSeconds.TotalSeconds:F2} сек");
					}));
					progressBuilder.CloseComponent();
				}));
				builder.CloseComponent();
				builder.CloseElement();
			}
		}

		/// <summary>
		/// While running, each read recomputes the time since start and also stores it; once
		/// stopped, the stored span is returned, e.g. 2.345 s is shown as 2.35 by the F2 format.
		/// </summary>
		public TimeSpan ElapsedSeconds { get => _Running ? _elapsedTime = DateTime.Now - _timestampStarted
																												 : _elapsedTime;
		}
		[Parameter]
		public bool Visible { get; set; } = true;
		public double? IntervalSec { get; set; } = 0.1;
		[Parameter]
		public double Value{ get; set; }
		public bool Running
		{
			get => _Running;
			set
			{
				if (_Running != value)
				{
					_Running = value;
					if (_Running)
					{
						_timestampStarted = DateTime.Now;
						if (this.IntervalSec is double intervalSec)
							this._intervalUpdateState.Change(TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(intervalSec));
					}
					else
					{
						_elapsedTime = DateTime.Now - _timestampStarted;
						this._intervalUpdateState.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
					}
					InvokeAsync(() => { StateHasChanged(); });
				}
			}
		}
		bool _error;
    public bool Error
		{
			get => _error;
			set
			{
				if (_error != value)
				{
					_error = value;
					InvokeAsync(() => { StateHasChanged(); });
				}
			}
		}
		[Parameter]
		public Action OnTick { get; set; }

		public TbrProgressBar()
		{
			// The callback runs on a thread-pool thread, so the re-render goes through
			// InvokeAsync, while OnTick is called on the timer thread itself.
			this._intervalUpdateState = new((_) =>
			{
				InvokeAsync(() => { StateHasChanged(); });
				OnTick?.Invoke();
			}, null,
							Timeout.InfiniteTimeSpan,
							Timeout.InfiniteTimeSpan);
		}

		/// <summary>
		/// The timer goes with the component, so it no longer ticks once the bar leaves the page.
		/// </summary>
		public void Dispose() => _intervalUpdateState.Dispose();
	}
}
