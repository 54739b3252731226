/*
 * Shows one Inventor document, named by the URL, as a Blazor page with a hand-written render tree.
 * After each render, OnAfterRenderAsync fills the shared docInfo from the file and stores any
 * failure in errorMessage; BuildRenderTree then reads docInfo to list its properties and show
 * either the thumbnail or the reason it is missing. When a node is supplied and ServiceFileSaving
 * holds a prepared copy for that node's file, a table compares the source and destination files.
 * Both explorer links in that table start a process on the machine running this code.
 */
using GalsaVan.InventorWorker;
using GalsaVan.Libs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;



namespace GalsaVan.Pages

{

	/// <summary>
	/// The single route segment is bound to fullFileName, which reloadDataFromInventor passes
	/// unchanged to importDocumentFromFileName.
	/// </summary>
	[Route("/assemblyView/{fullFileName}")]
	public class AssemblyView : ComponentBase
	{


		/// <summary>
		/// Created up front so the first render, which runs before any data is loaded, shows empty
		/// values instead of needing a loaded document.
		/// </summary>
		private DocumentInventorInfo docInfo = new DocumentInventorInfo();

		public string DisplayName;
		public string thumbnail;

		[Parameter] public string fullFileName { get; set; }
		/// <summary>
		/// Optional; when null the whole copy section and its style block are skipped, otherwise
		/// its FullFileName is the key into ServiceFileSaving.dictionaryNonDubles.
		/// </summary>
		[Parameter] public AssemblyInfoNode node { get; set; }
		/// <summary>
		/// Null means the last reload succeeded; any other value is shown in an ErrorDiv.
		/// </summary>
		private string errorMessage = null;


		public bool buttonsBlocked { get; set; } = false;
		/// <summary>
		/// Re-renders before and after docInfo.reloadThumbnail, which runs synchronously in
		/// between; InvokeAsync runs StateHasChanged on the renderer's dispatcher.
		/// </summary>
		private async Task reloadThumbnail()
		{
			buttonsBlocked = true;
			await InvokeAsync(StateHasChanged);
			docInfo?.reloadThumbnail();
			buttonsBlocked = false;
			await InvokeAsync(StateHasChanged);

		}


		private void reloadDataFromInventor()
		{
			// Clearing errorMessage first lets a successful reload hide an earlier error. If the
			// import throws, DisplayName and thumbnail keep their previous values and only the
			// message changes.
			try
			{
				errorMessage = null;
				docInfo.importDocumentFromFileName(fullFileName, doNotCreateApplication: true);
				DisplayName = docInfo.DisplayName;
				thumbnail = docInfo.getThumbnailSrc();
			}
			catch (Exception ex)
			{
				errorMessage = ex.Message;
			}
		}

		protected override async Task OnAfterRenderAsync(bool firstRender)
		{
			// This runs after every render, not only the first. Only the first render asks for
			// another, so the values read show at once; later ones appear on the next render.
			reloadDataFromInventor();
			if (firstRender)
				StateHasChanged();
		}

		protected override async Task OnInitializedAsync()
		{
		}



		/// <summary>
		/// Returns a placeholder when the FileInfo or its directory is null. Example:
		/// "C:\Work\Parts" becomes "C:\", "Work\", "Parts\" on three lines; "C:\" is trimmed to
		/// "C:" and gets its backslash back, giving "C:\".
		/// </summary>
		string formatDirectoryInfo(FileInfo fi)
		{
			if (fi == null)
				return "Неизвестна";
			var dInfo = fi.Directory;
			if (dInfo == null) return "Неизвестна2";
			var directoryName = dInfo.ToString();
			// Each backslash is followed by a line break so a long folder path wraps one folder
			// per line. The table cells use white-space: pre, which keeps these breaks. Only a root
			// such as "C:\" ends with a backslash already.
			return directoryName.TrimEnd('\\').Replace("\\", "\\\r\n") + "\\";
		}


		/// <summary>
		/// Sequence numbers are fixed per source position and each is used once; the diff matches
		/// frames by them, so moving or reusing a number changes which elements Blazor treats as
		/// the same.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<Blazorise.Div>(0);
			builder.AddComponentParameter(1, "Style", "overflow:hidden;border:#993 0.1em solid;padding:0.3em;background-color:#dda");
			builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
			{
				content.AddMarkupContent(3, "\n\tЭта страница показывает информацию о сборке по имени файла:\n\t<br>");
				content.AddContent(4, fullFileName);
				content.AddContent(5, " ");
				content.OpenElement(6, "button");
				content.AddAttribute(7, "class", "button-29");
				// The handler discards the task, so the click returns while the reload and its two
				// renders run.
				content.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _ = reloadThumbnail(); }));
				content.AddMarkupContent(9, "Считать данные из файла снова");
				content.CloseElement();
			}));
			builder.CloseComponent();

			if (errorMessage != null)
			{
				builder.OpenComponent<ErrorDiv>(10);
				builder.AddAttribute(11, "ChildContent", (RenderFragment)(content => content.AddContent(12, errorMessage)));
				builder.CloseComponent();
			}

			// Each value goes through ?. so a null docInfo renders as an empty item rather than
			// throwing.
			builder.OpenElement(13, "li");
			builder.AddContent(14, "DisplayName = ");
			builder.AddContent(15, docInfo?.DisplayName);
			builder.CloseElement();
			builder.AddMarkupContent(16, "\n");
			builder.OpenElement(17, "li");
			builder.AddContent(18, "FullDocumentName = ");
			builder.AddContent(19, docInfo?.FullDocumentName);
			builder.CloseElement();
			builder.AddMarkupContent(20, "\n");
			builder.OpenElement(21, "li");
			builder.AddContent(22, "FullFileName = ");
			builder.AddContent(23, docInfo?.FullFileName);
			builder.CloseElement();
			builder.AddMarkupContent(24, "\n");
			builder.OpenElement(25, "li");
			builder.AddContent(26, "InternalName = ");
			builder.AddContent(27, docInfo?.InternalName);
			builder.CloseElement();
			builder.AddMarkupContent(28, "\n");
			builder.OpenElement(29, "li");
			builder.AddContent(30, "DocumentType = ");
			builder.AddContent(31, docInfo?.DocumentType);
			builder.CloseElement();
			builder.AddMarkupContent(32, "\n");
			builder.OpenElement(33, "li");
			builder.AddContent(34, "RevisionId = ");
			builder.AddContent(35, docInfo?.RevisionId);
			builder.CloseElement();
			builder.AddMarkupContent(36, "\n");
			builder.OpenElement(37, "li");
			builder.AddContent(38, "ModelStateName = ");
			builder.AddContent(39, docInfo?.ModelStateName);
			builder.CloseElement();
			builder.AddMarkupContent(40, "\n");
			builder.OpenElement(41, "li");
			builder.AddContent(42, "IsModifiable = ");
			builder.AddContent(43, docInfo?.IsModifiable);
			builder.CloseElement();
			builder.AddMarkupContent(44, "\n\n\n<br>\n<br>");

			// The image appears only for status OK; any other status shows thumbnailWhyCanNotLoad
			// instead.
			if (docInfo?.thumbnailStatus == DocumentInventorInfo.ThumbnailStatus.OK)
			{
				builder.OpenComponent<Blazorise.Span>(45);
				builder.AddAttribute(46, "ChildContent", (RenderFragment)(content =>
				{
					content.OpenElement(47, "img");
					content.AddAttribute(48, "src", docInfo.getThumbnailSrc());
					content.AddAttribute(49, "style", "height:10em;");
					content.CloseElement();
				}));
				builder.CloseComponent();
			}
			else
			{
				builder.OpenComponent<Blazorise.Span>(50);
				builder.AddAttribute(51, "ChildContent", (RenderFragment)(content =>
				{
					content.AddMarkupContent(52, "\n\t\tError thumbnail: \"");
					content.AddContent(53, docInfo.thumbnailWhyCanNotLoad);
					content.AddMarkupContent(54, "\"!\n\t");
				}));
				builder.CloseComponent();
			}

			if (node != null)
			{
				builder.OpenElement(55, "div");
				// If there is no entry for this file, only the empty div and the style block are
				// emitted.
				if (ServiceFileSaving.dictionaryNonDubles.TryGetValue(node.FullFileName, out FileSmartCopier copier))
				{
					builder.OpenElement(56, "span");
					builder.OpenElement(57, "BR");
					builder.CloseElement();
					builder.AddMarkupContent(58, "\n\t\t\t\t");
					builder.AddMarkupContent(59, "<h4>Копирование файла подготовлено</h4>\n\t\t\t\tИмя файла: ");
					builder.OpenElement(60, "u");
					builder.AddContent(61, copier.sourceFileInfo.Name);
					builder.CloseElement();
					builder.AddMarkupContent(62, "\n\t\t\t\t<br>\n\t\t\t\t");
					builder.AddContent(63, copier.isFilesLikeEquals ? "Файлы совпадают" : "Файлы различаются");
					builder.AddMarkupContent(64, "\n\t\t\t\t");
					builder.OpenElement(65, "table");
					builder.AddAttribute(66, "class", "AssemblyViewTable");
					builder.AddMarkupContent(67, "<thead><tr><th>#</th>\n\t\t\t\t\t\t\t<th>Путь</th>\n\t\t\t\t\t\t\t<th>Есть</th>\n\t\t\t\t\t\t\t<th>Длина</th>\n\t\t\t\t\t\t\t<th>Дата</th></tr></thead>\n\t\t\t\t\t");
					builder.OpenElement(68, "tbody");

					// Source row. Its length and date cells may span both rows, so the destination
					// row below depends on the same flags.
					builder.OpenElement(69, "tr");
					builder.AddMarkupContent(70, "<td>Из</td>\n\t\t\t\t\t\t\t");
					builder.OpenElement(71, "td");
					builder.OpenElement(72, "a");
					builder.AddAttribute(73, "class", "ALink");
					builder.AddAttribute(74, "onclick", (Action)(() =>
					{
						// Explorer opens the file's folder with the file selected. The path is
						// quoted so explorer receives a path that contains spaces as a single
						// argument.
						var args = "/select,\"" + copier.sourceFileInfo.FullName + "\"";
						System.Diagnostics.Process.Start("explorer.exe", args);
					}));
					builder.AddContent(75, formatDirectoryInfo(copier.sourceFileInfo));
					builder.CloseElement();
					builder.CloseElement();
					builder.AddMarkupContent(76, "\n\t\t\t\t\t\t\t");
					builder.OpenElement(77, "td");
					// The Exists, length and date cells stay empty when the file does not exist,
					// keeping the row's column count intact.
					if (copier.sourceFileInfo.Exists)
					{
						builder.OpenElement(78, "span");
						builder.AddContent(79, copier.sourceFileInfo.Exists);
						builder.CloseElement();
					}
					builder.CloseElement();
					builder.AddMarkupContent(80, "\n\t\t\t\t\t\t\t");
					builder.OpenElement(81, "td");
					// With equal lengths this cell spans two rows and the destination row omits
					// its length cell. Example: same length, different dates gives a source row
					// with length rowspan 2 and date rowspan 1, and a destination row with path,
					// exists and date cells only.
					builder.AddAttribute(82, "rowspan", copier.isSameLength ? 2 : 1);
					if (copier.sourceFileInfo.Exists)
						builder.AddContent(83, copier.sourceFileInfo.Length);
					builder.CloseElement();
					builder.AddMarkupContent(84, "\n\t\t\t\t\t\t\t");
					builder.OpenElement(85, "td");
					builder.AddAttribute(86, "rowspan", copier.isSameLastWriteTime ? 2 : 1);
					if (copier.sourceFileInfo.Exists)
						builder.AddContent(87, copier.sourceFileInfo.LastWriteTime.ToString("yyyy-MM-dd\r\nHH:mm:ss"));
					builder.CloseElement();
					builder.CloseElement();

					builder.AddMarkupContent(88, "\n\t\t\t\t\t\t");
					builder.OpenElement(89, "tr");
					builder.AddMarkupContent(90, "<td>В</td>\n\t\t\t\t\t\t\t");
					builder.OpenElement(91, "td");
					builder.OpenElement(92, "a");
					builder.AddAttribute(93, "class", "ALink");
					builder.AddAttribute(94, "onclick", (Action)(() =>
					{
						var args = "/select,\"" + copier.destFileInfo.FullName + "\"";
						System.Diagnostics.Process.Start("explorer.exe", args);
					}));
					builder.AddContent(95, formatDirectoryInfo(copier.destFileInfo));
					builder.CloseElement();
					builder.CloseElement();
					builder.AddMarkupContent(96, "\n\t\t\t\t\t\t\t");
					builder.OpenElement(97, "td");
					if (copier.destFileInfo.Exists)
						builder.AddContent(98, copier.destFileInfo.Exists);
					builder.CloseElement();
					// Must mirror the rowspan chosen above; adding this cell while the source cell
					// spans two rows would push the row out of line by one column.
					if (!copier.isSameLength)
					{
						builder.OpenElement(99, "td");
						if (copier.destFileInfo.Exists)
							builder.AddContent(100, copier.destFileInfo.Length);
						builder.CloseElement();
					}
					if (!copier.isSameLastWriteTime)
					{
						builder.OpenElement(101, "td");
						if (copier.destFileInfo.Exists)
							builder.AddContent(102, copier.destFileInfo.LastWriteTime.ToString("yyyy-MM-dd\r\nHH:mm:ss"));
						builder.CloseElement();
					}
					builder.CloseElement();

					// Closes tbody, table and span, in that order.
					builder.CloseElement();
					builder.CloseElement();
					builder.CloseElement();
				}
				builder.CloseElement();
				// Emitted only when node is set. ALink makes the path anchors look clickable, and
				// the nth-child rules shade cells as a checkerboard by row and column parity.
				builder.AddMarkupContent(103, "<style>\n\t\t.ALink{\n\t\t\tcolor:blue;\n\t\t\ttext-decoration:underline;\n\t\t\tcursor:pointer;\n\t\t}\n\n\t\t.AssemblyViewTable td, .AssemblyViewTable th{\n\t\t\tborder:#333 0.2em solid;\n\t\t\tpadding:0.2em;\n\t\t\twhite-space: pre;\n\t\t\tfont-family: monospace;\n\t\t}\n\n/*\n\t\t.AssemblyViewTable tr:nth-child(even) {\n\t\t\tbackground-color: #000;\n\t\t}\n\n\t\t.AssemblyViewTable tr:nth-child(odd) {\n\t\t\tbackground-color: #fff;\n\t\t}\n\t\t*/\n\t\t.AssemblyViewTable tr:nth-child(even) td:nth-child(even), \n\t\t.AssemblyViewTable tr:nth-child(odd) td:nth-child(odd) {\n\t\t\tbackground-color: rgb(240,240,240);\n\t\t}\n\n\t\t.AssemblyViewTable tr:nth-child(odd) td:nth-child(even),\n\t\t.AssemblyViewTable tr:nth-child(even) td:nth-child(odd) {\n\t\t\tbackground-color: rgb(210,210,210);\n\t\t}\n\n\t</style>");
			}
		}

	}
}
