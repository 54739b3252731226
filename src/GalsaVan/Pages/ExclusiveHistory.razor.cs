/*
 * Code-behind for a Blazor page that shows a paged, sortable, filterable history grid fetched over
 * gRPC. The two filter texts are saved in SettingsRegistry and restored after the first render.
 * Filter edits, sort changes and page clicks all go through readRpc. readRpc builds a
 * HistoryFetchRequest from the shared filter, sort and row-window fields, then copies the server's
 * reply back into those fields and the grid. A request counter lets only the newest reply be
 * applied.
 */
using Blazorise.DataGrid;
using GrpcServiceCalbetoInventor;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using GalsaVan.GrpcNamespace;
using GalsaVan.LongStorage;
using System.Text;
using Blazorise;
using System;

namespace GalsaVan.Pages
{
	// файл разметки:			GalsaVan/Pages/ExclusiveHistory.razor
	// требуется версия блазор: .net 8

	public partial class ExclusiveHistory:ComponentBase
	{

		#region variables

		/// <summary>
		/// Storage keys for the two filter texts, read back in OnAfterRenderAsync on first render.
		/// </summary>
		const string _inputFilterDocumentName_KEY="ExclusiveHistoryBlazor_InputFilterDocumentName";
		const string _inputFilterUserName_KEY="ExclusiveHistoryBlazor_InputFilterUserName";

		const string PREVIOUS="previous";
		const string NEXT="next";

		int PaginationSize;
		int paginationPageIndexMin = 1;
		int paginationPageIndexCur = 1;
		int paginationPageIndexMax = 1;
		/// <summary>
		/// One-based page number chosen by clickPagination, or reset to 1 on a sort change; readRpc
		/// turns it into a row offset only when called with pagination true.
		/// </summary>
		int paginationPageIndexTarget = 1;
		string paginationPageTextCur { get; set; }="";

		DataGrid<HistoryFetchResponseRow> dataGrid;

		string _inputFilterDocumentName = "";
		string _inputFilterUserName = "";

		List<HistoryFetchResponseRow> GridData { get; set; }=new List<HistoryFetchResponseRow>();

		string lastQueryDebug;

		/// <summary>
		/// Counts the requests sent, so only the newest one's reply fills the grid.
		/// </summary>
		int requestNumber;
		
		#region cache

		/// <summary>
		/// Last sort column and direction from the grid, kept so every later request, filter
		/// changes included, repeats the same sort.
		/// </summary>
		string cache_SortChanged_ColumnFieldName;
		SortDirection? cache_SortChanged_SortDirection;

		#endregion

		/// <summary>
		/// Maps the grid's sort direction to the text sent as SortFieldDirection.
		/// </summary>
		Dictionary<SortDirection,string> dictionarySortingOrder=new Dictionary<SortDirection,string>() {
			{ SortDirection.Default, "" },
			{ SortDirection.Ascending, "ASC" },
			{ SortDirection.Descending, "DESC" }
		};

		#region errors

		string errorText;

		#endregion
		#region pagination options

		DataGridPagerOptions PagerOptions;

		/// <summary>
		/// Null until the first reply; after each reply they hold the server's values, so the next
		/// request starts from the server's offset and limit.
		/// </summary>
		int? RowCountToSkip;
		int? RowCountTotal;
		int? RowCountToTakeLimit;

		#endregion

		DataGridPagerPosition PagerPosition;

		#endregion

		#region tasks

		async Task HandleSomeEvent(int? data)
		{
		}
		
		async Task onch(EventArgs e)
		{
		}

		void qwe()
		{
		}

		string InputFilterDocumentName
		{
			get
			{
				return _inputFilterDocumentName;
			}
			set
			{
				// Assigning the current text again does nothing, so no storage write or fetch
				// happens.
				if (!_inputFilterDocumentName.Equals(value))
				{
					_inputFilterDocumentName = value;

					_=SettingsRegistry.Set(
						_inputFilterDocumentName_KEY,
						value
					);

					_=readRpc();
				}
			}
		}

		string InputFilterUserName
		{
			get
			{
				return _inputFilterUserName;
			}
			set
			{
				if (!_inputFilterUserName.Equals(value))
				{
					_inputFilterUserName = value;

					_=SettingsRegistry.Set(
						_inputFilterUserName_KEY,
						value
					);

					_=readRpc();
				}
			}
		}

		protected override async Task OnAfterRenderAsync(bool firstRender)
		{
			if (firstRender)
			{
				// Restoring through the properties rather than the fields means a stored value
				// that differs from the current text also starts a fetch.
				InputFilterDocumentName=SettingsRegistry.Get(_inputFilterDocumentName_KEY) ?? "";
				InputFilterUserName=SettingsRegistry.Get(_inputFilterUserName_KEY) ?? "";

				await readRpc();
			}
		}

		async Task OnReadData(DataGridReadDataEventArgs<HistoryFetchResponseRow> e)
		{
			await readRpc();
		}

		#region filters, sorting, pagination

		void SortOrderChanged_timespan(Microsoft.AspNetCore.Components.IHandleEvent receiver, System.MulticastDelegate @delegate)
		{
		}

		// filters

		void filterDocumentName(Microsoft.AspNetCore.Components.ChangeEventArgs args)
		{
			// A null value becomes an empty string, so the setter's Equals never receives null.
			InputFilterDocumentName=args.Value?.ToString() ?? "";

			_=readRpc();
		}

		void filterUserName(Microsoft.AspNetCore.Components.ChangeEventArgs args)
		{
			InputFilterUserName=args.Value?.ToString() ?? "";
			_=readRpc();
		}

		// pagination

		void clickPagination(int index)
		{
			paginationPageIndexTarget=index;

			_=readRpc(true);
		}

		// sorting

		async void SortChanged(DataGridSortChangedEventArgs arg)
		{
			cache_SortChanged_ColumnFieldName=arg.ColumnFieldName;
			cache_SortChanged_SortDirection=arg.SortDirection;

			// A new sort order restarts from the first page.
			paginationPageIndexTarget=1;
			_=readRpc(true);
		}

		void PageChanged(Blazorise.DataGrid.DataGridPageChangedEventArgs arg)
		{
		}

		#endregion

		async Task readRpc(bool pagination=false)
		{
			// The number is taken before any await, so each call owns a distinct value; only the
			// call still equal to requestNumber after the reply applies it.
			var thisRequestNumber=++requestNumber;
			try
			{
				errorText=null;

				var rowCountToTakeLimit=RowCountToTakeLimit ?? 25;

				// 500 ограничения grpc сервера, меньше 5 нет смысла
				if (rowCountToTakeLimit > 500) rowCountToTakeLimit=500;
				if (rowCountToTakeLimit < 5) rowCountToTakeLimit=5;

				// A page picked here, not in the pager, becomes the rows to skip.
				if (pagination)
				{
					// Uses the clamped limit: target page 3 with limit 25 skips (3 - 1) * 25 = 50
					// rows.
					RowCountToSkip=(paginationPageIndexTarget - 1) * rowCountToTakeLimit;
				}

				if (RowCountToSkip == null)
				{
					RowCountToSkip=0;
				}

				var request=new HistoryFetchRequest()
				{
					CreatedAtMax=new Google.Protobuf.WellKnownTypes.Timestamp(),

					RowCountToTakeLimit=rowCountToTakeLimit,
					RowCountToSkip=RowCountToSkip.Value,

					DocumentNamePartial=InputFilterDocumentName,
					FilterUserNamePartial=InputFilterUserName
				};

				// Sort fields are set only for Ascending or Descending; otherwise they stay unset
				// in the request.
				if (cache_SortChanged_SortDirection != null && cache_SortChanged_SortDirection != SortDirection.Default)
				{
					request.SortFieldName=cache_SortChanged_ColumnFieldName;
					request.SortFieldDirection=(cache_SortChanged_SortDirection == null) ? null : dictionarySortingOrder.GetValueOrDefault(cache_SortChanged_SortDirection.Value);
				}

				// Serialized before the call, so it shows the request even when the call fails.
				lastQueryDebug=System.Text.Json.JsonSerializer.Serialize(request, new System.Text.Json.JsonSerializerOptions { WriteIndented=true });

				var query=await MyGrpcClient.client.HistoryFetchAsync(request);
				// A reply to an older request, e.g. for a shorter filter text, is dropped.
				if (thisRequestNumber != requestNumber) return;

				// The grid rows are replaced as a whole by the reply's rows.
				GridData=query.Rows.ToList();

				RowCountToSkip=query.RowCountToSkip;
				RowCountTotal=query.RowCountTotal;
				RowCountToTakeLimit=query.RowCountToTakeLimit;

				await InvokeAsync(StateHasChanged);
			}
			catch (Exception ex)
			{
				// Any failure, gRPC errors included, only sets errorText and re-renders; GridData
				// keeps the previous rows.
				errorText=ex.Message;
				await InvokeAsync(StateHasChanged);
			}
		}

		/// <summary>
		/// Characters outside ASCII become '?' through Encoding.ASCII's default replacement
		/// fallback, so "Док1" becomes "???1".
		/// </summary>
		static string Utf8ToAscii(string utf8String)
		{
			// Создаем объекты кодировок UTF-8 и ASCII
			Encoding utf8=new UTF8Encoding();
			Encoding ascii=Encoding.ASCII;

			// Конвертируем строку из UTF-8 в ASCII
			byte[] utf8Bytes=utf8.GetBytes(utf8String);
			byte[] asciiBytes=Encoding.Convert(
				utf8,
				ascii,
				utf8Bytes
			);

			// Получаем строку из байтов в кодировке ASCII
			return ascii.GetString(asciiBytes);
		}

		#endregion

		#region trigger

		protected override void OnInitialized()
		{
		}


		#endregion

		#region menu

		/// <summary>
		/// Key of the active menu entry; IsActive compares against it and SetActive replaces it.
		/// </summary>
		private string currentPage = "2";

		private bool IsActive(string page) => currentPage == page;
		private void SetActive(string page) => currentPage = page;

		#endregion
	}
}
