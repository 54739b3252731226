/*
 * Renders a Blazor pagination bar from three parameters: a row offset, a total row count and a
 * rows-per-page limit. OnParametersSetAsync turns these into the current and last page numbers.
 * BuildRenderTree then draws first, previous, current, next and last buttons, a page-size select
 * and the range of rows shown. The click handlers turn the chosen page back into a row offset, and
 * each accepted click or size change raises IndexRowCurChanged with that offset and the limit. The
 * page numbers are recomputed only when parameters are set again.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace GalsaVan.Pages
{
	public class TablePagination : ComponentBase
	{
		/// <summary>
		/// Width in em of each ellipsis span. It is written into the stylesheet and added to an
		/// edge button's width when the span beside it is hidden.
		/// </summary>
		private static readonly int WIDTH_PADDING_EM = 2;

		/// <summary>
		/// Joins the null-parameter messages in the tooltip. Empty entries are joined too, so the
		/// separators stay even for values that are not null.
		/// </summary>
		private const string TITLE_SEPARATOR = "\r\n\t\t\t\t\t\t";

		/// <summary>
		/// First half of the stylesheet. It stops in the middle of the min-width declaration so
		/// that WIDTH_PADDING_EM can be written between it and STYLE_AFTER_PADDING.
		/// </summary>
		private const string STYLE_BEFORE_PADDING = @"

	.pagination-item-all {
		line-height: 2em;
		display: inline-block;
		user-select: none;
		min-width: 5em;
		text-align: center;
		cursor: pointer;
		font-size: 1em;
		font-family: Arial;
		border-width: 0.1em;
		color: #ffffff;
		border-color: #337fed;
		font-weight: bold;
		box-shadow: inset 0px 0.1em 0px 0px #97c4fe;
		text-shadow: inset 0px 0.1em, 0px #1570cd;
		background: linear-gradient(#3d94f6, #1e62d0);
	}

	.pagination-item-all:hover {
		background: linear-gradient(#1e62d0, #3d94f6);
	}

	.pagination-item-min {
		border-radius: 0.5em 0 0 0.5em;
	}

	.pagination-item-dec {
		border-right: none;/* Always near cur. */
	}

	.pagination-item-cur {
		margin-right: 0.1em;
		margin-left: 0.1em;
		font-size: 120%;
	}

	.pagination-item-inc {
		border-left: none; /* Always near cur. */
	}

	.pagination-item-max {
		border-radius: 0 0.5em 0.5em 0;
	}

	.pagination-item-all:disabled {
		color: transparent;
		background: transparent;
		cursor: not-allowed;
		cursor: default;
		border: transparent 0.1em solid;
		box-shadow: none;
		text-shadow: none;
	}

	.pagination-padding-all {
		display:inline-block;
		min-width: ";

		/// <summary>
		/// Supplies the em unit for the padding width, then the displayNone class used to hide
		/// buttons while they stay in the render tree.
		/// </summary>
		private const string STYLE_AFTER_PADDING = @"em;
		text-align:center;
	}

	.pagination-select{
		display:inline-block;
	}

	.pagination-item-displayNone {
		display: none!important;
	}

";

		/// <summary>
		/// Start from 1.
		/// <para><see langword="null"/> when <see cref="RowCountToSkip" /> or <see cref="RowCountToTakeLimit" /> not specified.</para>
		/// </summary>
		public int? IndexPageCur { get; set; }
		/// <summary>
		/// Last page, rounded up from total divided by limit. It is 0 when the total is 0, and null
		/// when the total or the limit is null.
		/// </summary>
		public int? IndexPageMax { get; set; }
		/// <summary>Min limit. Not used in calculation.<br/>Start from 1.</summary>
		public int? IndexPageMin { get; set; } = 1;

		/// <summary>
		/// Row offset of the first row shown; the current page is derived from it.
		/// </summary>
		[Parameter] public int? RowCountToSkip { get; set; }
		[Parameter] public int? RowCountTotal { get; set; }
		/// <summary>
		/// Rows per page, initially 20; changing the select replaces it with the chosen option.
		/// </summary>
		[Parameter] public int? RowCountToTakeLimit { get; set; } = 20;

		/// <summary>
		/// changeLimit and changePage fill NewIndex with the row offset (RowCountToSkip), not with
		/// a page number.
		/// </summary>
		public class PaginationIndexChangedEventArgs : EventArgs
		{
			public PaginationIndexChangedEventArgs( int? newIndex, int? rowCountToTakeLimit)
			{
				NewIndex = newIndex;
				RowCountToTakeLimit = rowCountToTakeLimit;
			}
			public int? NewIndex { get; }
			public int? RowCountToTakeLimit { get; }
		}
		[Parameter] public EventCallback<PaginationIndexChangedEventArgs> IndexRowCurChanged { get; set; }

		/// <summary>
		/// Draws one of two layouts, and in both cases appends the stylesheet after the content.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// If any value is missing, only a refresh button is drawn, and its tooltip names each
			// null value.
			if (IndexPageMin is null
			|| IndexPageCur is null
			|| IndexPageMax is null
			|| RowCountToSkip is null
			|| RowCountTotal is null
			|| RowCountToTakeLimit is null)
			{
				string title = string.Join(TITLE_SEPARATOR, new[]
				{
					IndexPageMin is null ? " IndexPageMin is null" : "",
					IndexPageCur is null ? " IndexPageCur is null" : "",
					IndexPageMax is null ? " IndexPageMax is null" : "",
					RowCountToSkip is null ? " RowCountToSkip is null" : "",
					RowCountTotal is null ? " RowCountTotal is null" : "",
					RowCountToTakeLimit is null ? " RowCountToTakeLimit is null" : "",
				});

				builder.OpenElement(0, "fragment");
				builder.OpenElement(1, "button");
				// With IndexPageCur null, onClickCur asks for IndexPageMin.
				builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClickCur));
				builder.AddAttribute(3, "class", "pagination-item-all pagination-item-cur");
				builder.AddAttribute(4, "title", title);
				builder.AddMarkupContent(5, "\r\n\t\t\tNO_DATA ↺\r\n\t\t");
				builder.CloseElement();
				builder.CloseElement();
			}
			else
			{
				// Flex row: the navigation buttons on the left, the page-size select and the row
				// range on the right.
				builder.OpenElement(6, "div");
				builder.AddAttribute(7, "style", "display: flex;\r\n    align-items: center;  justify-content: space-between;");

				builder.OpenElement(8, "div");

				builder.OpenElement(9, "button");
				builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClickMin));
				// widthMin widens this button to fill the space of the hidden previous button and
				// ellipsis.
				builder.AddAttribute(11, "style", "min-width:" + widthMin() + "em");
				builder.AddAttribute(12, "class", "pagination-item-all pagination-item-min");
				builder.AddAttribute(13, "disabled", !isEnabledMin());
				builder.AddContent(14, IndexPageMin);
				builder.AddMarkupContent(15, " ⭰\r\n\t\t");
				builder.CloseElement();

				builder.OpenElement(16, "span");
				// The ellipsis is hidden when no pages lie between first and previous, i.e. cur <=
				// min+2.
				builder.AddAttribute(17, "class", "pagination-padding-all" + (isDecNearMin() ? " pagination-item-displayNone" : ""));
				builder.AddContent(18, "···");
				builder.CloseElement();

				builder.OpenElement(19, "button");
				builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClickDec));
				// Hidden when cur <= min+1, because its page would then be the first page or
				// below. With min 1 and cur 2, it would repeat the 1 already shown on the first
				// button.
				builder.AddAttribute(21, "class", "pagination-item-all pagination-item-dec" + (isCurNearMin() ? " pagination-item-displayNone" : ""));
				builder.AddContent(22, IndexPageCur - 1);
				builder.AddMarkupContent(23, " ⭠\r\n\t\t");
				builder.CloseElement();

				builder.OpenElement(24, "button");
				builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClickCur));
				builder.AddAttribute(26, "class", "pagination-item-all pagination-item-cur");
				builder.AddContent(27, IndexPageCur is null ? "NULL" : (object)IndexPageCur);
				builder.AddMarkupContent(28, " ↺\r\n\t\t");
				builder.CloseElement();

				builder.OpenElement(29, "button");
				builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClickInc));
				// Hidden when cur >= max-1, because the last button already shows that page.
				builder.AddAttribute(31, "class", "pagination-item-all pagination-item-inc" + (isCurNearMax() ? " pagination-item-displayNone" : ""));
				builder.AddMarkupContent(32, "\r\n\t\t\t⭢ ");
				builder.AddContent(33, IndexPageCur is null ? "NULL" : (object)(IndexPageCur + 1));
				builder.CloseElement();

				builder.OpenElement(34, "span");
				// Hidden when cur >= max-2, matching isIncNearMax.
				builder.AddAttribute(35, "class", "pagination-padding-all" + (isIncNearMax() ? " pagination-item-displayNone" : ""));
				builder.AddContent(36, "···");
				builder.CloseElement();

				builder.OpenElement(37, "button");
				builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClickMax));
				builder.AddAttribute(39, "style", "min-width:" + widthMax() + "em");
				builder.AddAttribute(40, "disabled", !isEnabledMax());
				builder.AddAttribute(41, "class", "pagination-item-all pagination-item-max");
				builder.AddMarkupContent(42, "\r\n\t\t\t⭲ ");
				builder.AddContent(43, IndexPageMax is null ? "NULL" : (object)IndexPageMax);
				builder.CloseElement();

				builder.CloseElement();

				builder.AddMarkupContent(44, "\r\n\t\t");

				builder.OpenElement(45, "div");

				builder.OpenElement(46, "select");
				builder.AddAttribute(47, "class", "pagination-select");
				// Setting value to the current limit selects the matching option; each input calls
				// changeLimit.
				builder.AddAttribute(48, "value", RowCountToTakeLimit);
				builder.AddAttribute(49, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, changeLimit));

				// The current limit is added if it is not a preset, then the list is sorted. A
				// limit of 25 gives 10, 20, 25, 50, 100, 500.
				List<int> limitVariants = new List<int> { 10, 20, 50, 100, 500 };
				if (RowCountToTakeLimit is not null && !limitVariants.Contains((int)RowCountToTakeLimit))
					limitVariants.Add((int)RowCountToTakeLimit);//Dynamic value
																//if specified on start of application.
				limitVariants.Sort();

				foreach (int i in limitVariants)
				{
					builder.OpenElement(50, "option");
					builder.AddAttribute(51, "value", i);
					builder.AddContent(52, i);
					builder.AddMarkupContent(53, " &#9783;");
					builder.CloseElement();
				}
				builder.CloseElement();

				builder.AddMarkupContent(54, "\r\n\t\t");
				builder.AddMarkupContent(55, "<spa title=\"qwe\\nasd\" style=\"display:none\">🐞</spa>\r\n\t\t");

				// Shows the first to the last row of the page. The last row is capped at the
				// total, so skip 40, limit 20, total 45 shows "41 - 45 of 45".
				builder.OpenComponent<Blazorise.Span>(56);
				builder.AddComponentParameter(57, "class", "pagination-rows-info");
				builder.AddAttribute(58, "ChildContent", (RenderFragment)(infoBuilder =>
				{
					infoBuilder.AddContent(59, RowCountToSkip + 1);
					infoBuilder.AddContent(60, " - ");
					infoBuilder.AddContent(61, Math.Min((int)RowCountToSkip + (int)RowCountToTakeLimit, (int)RowCountTotal));
					infoBuilder.AddContent(62, " of ");
					infoBuilder.AddContent(63, RowCountTotal);
				}));
				builder.CloseComponent();

				builder.CloseElement();

				builder.CloseElement();
			}

			builder.OpenElement(64, "style");
			builder.AddMarkupContent(65, STYLE_BEFORE_PADDING);
			builder.AddContent(66, WIDTH_PADDING_EM);
			builder.AddMarkupContent(67, STYLE_AFTER_PADDING);
			builder.CloseElement();
		}

		/// <summary>
		/// Base width 5em. Adds 5 when the previous button is hidden and the padding width when the
		/// ellipsis is hidden. With min 1: cur 2 gives 12, cur 3 gives 7, cur 4 gives 5.
		/// </summary>
		private int widthMin()
		{
			if (IndexPageMin is null) return 5;

			int width = 5;
			if (IndexPageCur <= IndexPageMin + 1)
			{
				width += 5;
			}
			if (IndexPageCur <= IndexPageMin + 2)
			{
				width += WIDTH_PADDING_EM;
			}
			return width;
		}
		/// <summary>
		/// Mirror of widthMin. With max 5: cur 4 gives 12, cur 3 gives 7, cur 2 gives 5.
		/// </summary>
		private int widthMax()
		{
			if (IndexPageMax is null) return 5;

			int width = 5;
			if (IndexPageCur >= IndexPageMax - 1)
			{
				width += 5;
			}
			if (IndexPageCur >= IndexPageMax - 2)
			{
				width += WIDTH_PADDING_EM;
			}
			return width;
		}

		private void onClickMin()
		{
			if (isEnabledMin())
				changePage(IndexPageMin);
		}
		private void onClickDec()
		{
			if (isEnabledDec())
				changePage(IndexPageCur - 1);
		}
		/// <summary>
		/// Re-requests the current page, so the parent can reload it.
		/// </summary>
		private void onClickCur()
		{
			if (IndexPageCur is null)
				changePage(IndexPageMin);
			else
				changePage(IndexPageCur);
		}
		private void onClickInc()
		{
			if (isEnabledInc())
				changePage(IndexPageCur is null ? null : IndexPageCur + 1);
		}
		private void onClickMax()
		{
			if (isEnabledMax())
				changePage(IndexPageMax);
		}

		/// <summary>
		/// These match the hide rules for the previous and next buttons.
		/// </summary>
		private bool isCurNearMin() => IndexPageCur <= IndexPageMin + 1;
		private bool isCurNearMax() => IndexPageCur >= IndexPageMax - 1;

		private bool isDecNearMin() => IndexPageCur - 1 <= IndexPageMin + 1;
		private bool isCurNearInc() => true;

		/// <summary>
		/// Returns false rather than null when either value is missing.
		/// </summary>
		private bool isIncNearMax()
			=> IndexPageCur is null || IndexPageMax is null ? false :
			IndexPageCur + 1 >= IndexPageMax - 1;//Max - 1 always near Inc.
		private bool isDecNearCur() => true;
		/// <summary>
		/// Raises the event with offset 0 and the new limit, so the parent is asked to load the
		/// first page. A null value falls back to 20. int.Parse throws if the value is not an
		/// integer.
		/// </summary>
		private void changeLimit(ChangeEventArgs e)
		{
			string valueString = e?.Value?.ToString() ?? "20";
			RowCountToTakeLimit = int.Parse(valueString);
			RowCountToSkip = 0;
			PaginationIndexChangedEventArgs eventArgs =
				new PaginationIndexChangedEventArgs(RowCountToSkip, RowCountToTakeLimit);
			IndexRowCurChanged.InvokeAsync(eventArgs);
		}
		/// <summary>
		/// If the offset or the page is null, nothing is changed and the current values are sent
		/// again.
		/// </summary>
		private void changePage(int? newPage)
		{
			if (RowCountToSkip is not null && newPage is not null)
			{
				if (newPage > IndexPageMax)
					newPage = IndexPageMax;
				// With no rows the last page is 0, so the page is raised back to the first.
				if (newPage < IndexPageMin)
					newPage = IndexPageMin;

				// Skip is derived from the page: page 3 at 20 rows per page skips 40. Pages are
				// clamped to the first and the last first.
				RowCountToSkip = (newPage - 1) * RowCountToTakeLimit;
			}
			// The event is raised even when nothing changed, so clicks on the current page still
			// reach the parent.
			PaginationIndexChangedEventArgs eventArgs =
				new PaginationIndexChangedEventArgs(RowCountToSkip, RowCountToTakeLimit);
			IndexRowCurChanged.InvokeAsync(eventArgs);
		}
		/// <summary>
		/// Enabled checks need non-null pages. Previous and next need a page strictly between the
		/// current page and the edge, which mirrors their hide rules.
		/// </summary>
		private bool isEnabledMin()
			=> IndexPageCur is not null && IndexPageMin is not null && IndexPageCur != IndexPageMin;
		private bool isEnabledDec()
			=> IndexPageCur is not null && IndexPageMin is not null && IndexPageCur > IndexPageMin + 1;
		private bool isEnabledInc()
			=> IndexPageCur is not null && IndexPageMax is not null && IndexPageCur < IndexPageMax - 1;
		private bool isEnabledMax()
			=> IndexPageCur is not null && IndexPageMax is not null && IndexPageCur != IndexPageMax;


		/// <summary>
		/// With skip 40 and limit 20, cur is (40+19)/20+1 = 3. A partial page rounds up, so skip 45
		/// gives 4. With total 95, max is (95+19)/20 = 5.
		/// </summary>
		protected override async Task OnParametersSetAsync()
		{
			// A zero limit leaves the current page null instead of dividing by zero.
			if (RowCountToSkip is null || RowCountToTakeLimit is null || RowCountToTakeLimit == 0)
				IndexPageCur = null;
			else
				IndexPageCur = (RowCountToSkip + RowCountToTakeLimit - 1) / RowCountToTakeLimit + 1;

			if (RowCountTotal is null || RowCountToTakeLimit is null)
				IndexPageMax = null;
			else
				IndexPageMax = (RowCountTotal + RowCountToTakeLimit - 1) / RowCountToTakeLimit;

			await base.OnParametersSetAsync();

		}
	}
}
