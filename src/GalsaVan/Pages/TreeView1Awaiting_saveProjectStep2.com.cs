/*
 * Shows a popup that tracks the copying of project files into a folder and reports progress,
 * elapsed time and errors. doWork resets the state, opens the popup through Show, and copies each
 * entry of ServiceFileSaving.dictionaryNonDubles on several parallel workers, opening each copy in
 * the Inventor application. Workers share the static counters in ServiceFileSaving and the
 * exceptions bag, and lock workersLock to update the counter. Show starts a timer that re-renders
 * every 0.1 s, and doWork stops it after the last redraw. The popup reference and the timer exist
 * only after the first render, so Show and doWork must be called after it.
 */
using GalsaVan.Libs;
using System.Collections.Concurrent;
using System.Windows;

namespace GalsaVan.Pages;

using Inventor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using GalsaVan.InventorWorker;

public class TreeView1Awaiting_saveProjectStep2 : ComponentBase, IDisposable
{
	/// <summary>
	/// Set by the reference capture in BuildRenderTree, so it stays null until the first render.
	/// </summary>
	private TbrPopup popupWorking;

	/// <summary>
	/// Null while work runs; once set, the view shows the final time instead of the live seconds
	/// and shows the buttons.
	/// </summary>
	TimeSpan? workCompleteIn = null;
	/// <summary>
	/// When not null, the ErrorDiv is made visible.
	/// </summary>
	string? exceptionText;

	/// <summary>
	/// Maps a folder to a count, and each pair is rendered as one table row.
	/// </summary>
	private Dictionary<string, ulong> progressFoldersCountSavedFiles = new();

	/// <summary>
	/// Cancelled by the popup's afterClose handler.
	/// </summary>
	private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

	/// <summary>
	/// -1 means not yet set, and it hides the thread-count line.
	/// </summary>
	private int workThreadsCount = -1;

	private List<SkipReason> skipReasons = new List<SkipReason>();

	/// <summary>
	/// Guards skipReasons and the fileCountCur increment made by parallel workers.
	/// </summary>
	private object workersLock = new object();

	/// <summary>
	/// Returns a copy taken under workersLock so rendering can enumerate it while workers may add
	/// reasons.
	/// </summary>
	private List<SkipReason> getThreadSafeSkipReasons()
	{
		lock (workersLock)
		{
			return skipReasons.ToList();
		}
	}

	/// <summary>
	/// Pairs an assembly node with the text shown in the skip list.
	/// </summary>
	private class SkipReason
	{
		public GalsaVan.InventorWorker.AssemblyInfoNode node;
		public string reason;
	}

	/// <summary>
	/// A concurrent bag, because workers add to it in parallel.
	/// </summary>
	public ConcurrentBag<Exception> exceptions = new ConcurrentBag<Exception>();

	private void trySaveAgainSkipped()
	{
		throw new Exception("Функция временно отключена");
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<TbrPopup>(0);
		builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderPopupContent);
		builder.AddComponentReferenceCapture(55, value => popupWorking = (TbrPopup)value);
		builder.CloseComponent();
	}

	private void RenderPopupContent(RenderTreeBuilder builder)
	{
		builder.AddMarkupContent(2, "<h3>Идёт сохранение данных из проекта Инвентора в папку</h3>\r\n\r\n\t");
		// Shows the value of lastWhyNotReadOccurrences under the heading.
		builder.AddContent(3, ServiceOccurrenceReader.lastWhyNotReadOccurrences.Value);

		if (workCompleteIn == null)
		{
			builder.OpenElement(4, "div");
			builder.AddMarkupContent(5, "<br>\r\n\t\t\tВремя работы: ");
			// Seconds since the popup opened, with at most one decimal: 12.34 shows as "12.3", and
			// null shows nothing.
			builder.AddContent(6, popupWorking.timestampOpened.GetTimeoutSeconds()?.ToString("0.#"));
			builder.AddMarkupContent(7, " сек.\r\n\t\t");
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(8, "div");
			builder.AddMarkupContent(9, "<br>\r\n\t\t\tРабота завершена за ");
			builder.AddContent(10, ((TimeSpan)workCompleteIn).TotalSeconds.ToString("0.#"));
			builder.AddMarkupContent(11, " секунд.\r\n\t\t");
			builder.CloseElement();
		}

		builder.OpenComponent<ErrorDiv>(12);
		builder.AddComponentParameter(13, "visible", exceptionText is not null);
		builder.AddAttribute(14, "ChildContent", (RenderFragment)(errorBuilder =>
		{
			errorBuilder.AddContent(15, exceptionText);
			foreach (var ex in exceptions)
			{
				errorBuilder.OpenElement(16, "pre");
				errorBuilder.AddContent(17, ex.Message);
				errorBuilder.CloseElement();
			}
		}));
		builder.CloseComponent();

		// Both counters are null until doWork sets them, so this block is hidden before the work
		// starts.
		if (ServiceFileSaving.fileCountCur is not null
			&& ServiceFileSaving.fileCountMax is not null)
		{
			builder.OpenElement(18, "div");
			builder.AddMarkupContent(19, "<br>\r\n\t\t\tКоличество копирований: ");
			builder.AddContent(20, ServiceFileSaving.fileCountCur);
			builder.AddContent(21, " / ");
			builder.AddContent(22, ServiceFileSaving.fileCountMax);
			builder.AddMarkupContent(23, ", пропущено ");
			builder.AddContent(24, ServiceFileSaving.fileCountSkip);
			builder.AddMarkupContent(25, ".\r\n\r\n");

			// The retry button appears only after completion, and only when at least one file was
			// skipped.
			if ((ServiceFileSaving.fileCountSkip ?? 0) > 0 && workCompleteIn != null)
			{
				builder.OpenElement(26, "div");
				builder.AddMarkupContent(27, "<br>\r\n\t\t\t\t\t");
				builder.OpenElement(28, "button");
				builder.AddAttribute(29, "class", "button-29");
				builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => trySaveAgainSkipped()));
				builder.AddMarkupContent(31, "\r\n\t\t\t\t\t\tПопробовать сохранить пропущенные ещё раз\r\n\t\t\t\t\t");
				builder.CloseElement();
				builder.CloseElement();
			}

			if (workCompleteIn != null)
			{
				builder.OpenElement(32, "div");
				builder.AddMarkupContent(33, "<br>\r\n\t\t\t\t\t");
				builder.OpenElement(34, "button");
				builder.AddAttribute(35, "class", "button-29");
				builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenInExplorer()));
				builder.AddMarkupContent(37, "\r\n\t\t\t\t\t\tОткрыть директорию куда копирование в Explorer.\r\n\t\t\t\t\t");
				builder.CloseElement();
				builder.CloseElement();
			}

			// Iterates over a copy, so workers adding reasons cannot break the enumeration.
			foreach (var skip in getThreadSafeSkipReasons())
			{
				builder.OpenElement(38, "li");
				builder.AddMarkupContent(39, "Причина пропуска: ");
				builder.AddContent(40, skip.reason);
				builder.CloseElement();
			}

			if (workThreadsCount != -1)
			{
				builder.OpenElement(41, "span");
				builder.AddMarkupContent(42, "&nbsp;Делается в ");
				builder.AddContent(43, workThreadsCount);
				builder.AddContent(44, " / ");
				builder.AddContent(45, System.Environment.ProcessorCount);
				builder.AddMarkupContent(46, " потоков процессора.");
				builder.CloseElement();
			}

			// Closes the progress div, so the buttons, reasons and thread line above are nested
			// inside it.
			builder.CloseElement();
		}

		builder.AddMarkupContent(47, "<br>\r\n\r\n\r\n\tСохранённые папки:\r\n\t");
		builder.OpenElement(48, "table");
		builder.OpenElement(49, "tbody");
		foreach (var pair in progressFoldersCountSavedFiles)
		{
			builder.OpenElement(50, "tr");
			builder.OpenElement(51, "td");
			builder.AddContent(52, pair.Key);
			builder.CloseElement();
			builder.OpenElement(53, "td");
			builder.AddContent(54, pair.Value);
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();
	}

	private string? _savePath;

	public async Task doWork(string savePath)
	{
		try
		{
			// Clears the results of an earlier run before the popup opens again.
			exceptions.Clear();
			exceptionText = null;
			_savePath = savePath;
			workCompleteIn = null;
			ServiceFileSaving.fileCountCur
				= ServiceFileSaving.fileCountMax
				= null;
			progressFoldersCountSavedFiles.Clear();

			// Opens the popup and starts the redraw timer.
			await Show();
			await InvokeAsync(StateHasChanged);

			// Uses two fewer threads than there are processors, with a floor of two: 8 processors
			// give 6, and 2 processors give 2.
			workThreadsCount = Math.Max(System.Environment.ProcessorCount-2, 2);
			// Counts one copy per dictionary entry.
			ServiceFileSaving.fileCountMax = ServiceFileSaving.dictionaryNonDubles.Count;
			ServiceFileSaving.fileCountSkip
				= ServiceFileSaving.fileCountCur
				= 0;
			skipReasons.Clear();

			var parallelOptions = new ParallelOptions                        
			{
				MaxDegreeOfParallelism = workThreadsCount  // Maximum concurrent threads
			};


			await Parallel.ForEachAsync(ServiceFileSaving.dictionaryNonDubles, parallelOptions,
				async (pair, cancellationToken) =>
				{
					// The synchronous copy and the Inventor calls run inside a thread-pool task
					// that the worker awaits.
					await Task.Run(async () =>
					{
						try
						{
							// If this throws, the exception is recorded and the file is not
							// counted.
							pair.Value.copyFile();
							
							try
							{
								// Errors from this call are ignored, so the main file is still
								// counted.
								pair.Value.copyFileIdwIfOk();
							}
							catch (Exception ex){}

							var copiedFileFullName = pair.Value.destFileInfo.FullName;
							// Opens the copied file in the Inventor application.
							LiveData.inventorApplication.Value.Documents.Open(pair.Value.destFileInfo.FullName, true);

							// Scans the visible documents; a non-assembly document fails the cast
							// and is skipped, and the scan stops at the copied .iam.
							foreach (var visDoc in LiveData.inventorApplication.Value.Documents.VisibleDocuments)
							{
								try
								{
									var visDocASM = (AssemblyDocument)visDoc;
									if (copiedFileFullName.Equals(visDocASM.FullFileName ?? "")
										&& copiedFileFullName.EndsWith(".iam"))
									{
										break;
									}
								}
								catch(Exception ex) {}
							}

							// Increment under workersLock because several workers update the shared
							// counter.
							lock(workersLock)
							{
								// A null counter counts as 0.
								ServiceFileSaving.fileCountCur = (ServiceFileSaving.fileCountCur??0)+1;
							}
						}
						catch (Exception ex)
						{
							exceptions.Add(ex);
						}
					});
				});

			// If the time is null, workCompleteIn stays null and the live timer text remains.
			var doneIn = popupWorking.timestampOpened.GetTimeoutSeconds();
			if (doneIn is not null)
			{
				workCompleteIn = TimeSpan.FromSeconds((double)doneIn);
			}

			// Turns the collected errors into a single summary message, which the catch below
			// stores in exceptionText.
			if (exceptions.Count != 0)
			{
				throw new Exception($"Во время работы функции сохранения документов произошло {exceptions.Count}" +
					"ошибок.");
			}

		} catch (Exception ex)
		{
			exceptionText = ex.Message;
		}
		// The work is over, so the redraws stop after this last one.
		intervalUpdateState.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
		await InvokeAsync(StateHasChanged);
	}

	public void OpenInExplorer()
	{
		// Explorer's /select switch gets the path in quotes, so paths with spaces stay one
		// argument.
		string path = $"/select, \"{_savePath}\"";
        System.Diagnostics.Process.Start("explorer.exe", path);
	}

	public async Task Show(bool redraw = true)
	{
		await popupWorking.Open(); 

		// Due at once, then every 0.1 s, which gives ten redraws a second.
		intervalUpdateState.Change(TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(0.1));

		if (redraw)
		{
			await InvokeAsync(StateHasChanged);
		}
	}

	public async Task Close(bool redraw = true)
	{
		// Stops the redraws before the popup closes.
		intervalUpdateState.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);

		try
		{
			// Errors from closing are ignored, so UpdateState and the redraw still run.
			await popupWorking.Close();
		}
		catch (Exception) { }

		popupWorking.UpdateState();

		if (redraw)
		{
			await InvokeAsync(StateHasChanged);
		}
	}

	/// <summary>
	/// Created stopped on the first render; Show and Close change its schedule.
	/// </summary>
	System.Threading.Timer intervalUpdateState;

	protected override async Task OnInitializedAsync()
	{
	}
	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (firstRender == true)
		{ 
			popupWorking.afterClose = () =>
			{
				cancellationTokenSource.Cancel();
			};

			// The callback runs on a thread-pool thread, so it re-renders through InvokeAsync.
			intervalUpdateState = new System.Threading.Timer(async _ =>
			{
				await InvokeAsync(StateHasChanged);
			},
			null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
		}
	}

	/// <summary>
	/// The null check covers a component disposed before its first render created the timer.
	/// </summary>
	public void Dispose() => intervalUpdateState?.Dispose();
}
