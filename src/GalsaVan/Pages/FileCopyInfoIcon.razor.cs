/*
 * Renders a small status badge for an assembly node while ServiceFileSaving.isNowSaving is set,
 * showing what saving would do to that node's file. BuildRenderTree wraps RenderContent in a
 * Blazorise Span. RenderCopyState looks up the node's full file name in
 * ServiceFileSaving.dictionaryNonDubles and picks the first state that matches: no file name, no
 * entry, null copier, missing source, missing destination, likely-equal files, or differing files.
 * For differing files, BuildDifferenceTitle builds the tooltip from the size and write-time
 * differences.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using GalsaVan.InventorWorker;
using GalsaVan.Libs;

namespace GalsaVan.Pages;


/// <summary> Иконка со всяким инфо, показывается только во время сохранения.
/// Отображает ???-не удалось считать имя файла узла, ????\?????-ошибка анализа копирования.
/// !-нет файла источника копирования.
/// - - если не будет перезаписан существующий.
/// &asymp;-существует но он уже такой же.
/// &ne;-существует - перезапишется.
/// </summary>
public class FileCopyInfoIcon : ComponentBase
{
    /// <summary>
    /// Used for both timestamps in the difference tooltip.
    /// </summary>
    private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// Emitted after the badge; the :before and :after rules draw square brackets around each span
    /// that carries this class.
    /// </summary>
    private const string StyleMarkup = "<style>\n\t.FileCopyInfoIcon_span{\n\t\tdisplay:inline-block;border-radius:0.1em;padding: 0 0.3em 0 0.3em;\n\t}\n\t.FileCopyInfoIcon_span:before{\n\tcontent:\"[\";\n\t}\n\t.FileCopyInfoIcon_span:after{\n\tcontent:\"]\";\n\t}\n</style>";

    [Parameter]
    public required AssemblyInfoNode assemblyNode { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // When no save is in progress, nothing is rendered at all.
        if (!ServiceFileSaving.isNowSaving)
            return;

        builder.OpenComponent<Blazorise.Span>(0);
        // The content is passed as a RenderFragment delegate, so the Span renders it as its child
        // content.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderContent);
        builder.CloseComponent();
    }

    private void RenderContent(RenderTreeBuilder builder)
    {
        RenderCopyState(builder);
        builder.AddMarkupContent(20, StyleMarkup);
    }

    private void RenderCopyState(RenderTreeBuilder builder)
    {
        // The file name is the dictionary key below, so it is checked first.
        if (assemblyNode.FullFileName == null)
        {
            builder.AddMarkupContent(2, "<span class=\"FileCopyInfoIcon_span\" style='background:red;' title=\"Не удалось считать имя файла узла.\">???</span>");
            return;
        }

        // A missing key (five question marks) and a present key with a null value (four) are
        // reported separately.
        if (!ServiceFileSaving.dictionaryNonDubles.TryGetValue(assemblyNode.FullFileName, out var copier))
        {
            builder.AddMarkupContent(3, "<span style='background:red;' title=\"Ошибка анализа копирования этого узла2.\">?????</span>");
            return;
        }

        // Branches are checked in order, so a later case applies only when all earlier ones fail;
        // for example, an existing source with no destination file shows "-".
        if (copier == null)
        {
            builder.AddMarkupContent(4, "<span class=\"FileCopyInfoIcon_span\" style='background:red;' title=\"Ошибка анализа копирования этого узла.\">????</span>");
        }
        else if (!copier.sourceFileInfo.Exists)
        {
            builder.AddMarkupContent(5, "<span class=\"FileCopyInfoIcon_span\" style='background:red;' title=\"нет файла откуда копировать\">\n\t\t\t\t\t!</span>");
        }
        else if (!copier.destFileInfo.Exists)
        {
            builder.AddMarkupContent(6, "<span class=\"FileCopyInfoIcon_span\" style='background:#777;' title=\"Если копировть файл в новую папку - там файла с таким названием нет, копирование будет в пустое место.\">-</span>");
        }
        else if (copier.isFilesLikeEquals)
        {
            builder.AddMarkupContent(7, "<span class=\"FileCopyInfoIcon_span\" style='background:#3f0;' title=\"Если копировть файл в новую папку - там уже лежит файл с таким же названием, длиной, датой изменения, наверное они совпадают.\">&asymp;</span>");
        }
        else
        {
            builder.OpenElement(8, "span");
            builder.AddAttribute(9, "class", "FileCopyInfoIcon_span");
            builder.AddAttribute(10, "style", "background:#fa0;");
            builder.AddAttribute(11, "title", BuildDifferenceTitle(copier));
            builder.AddMarkupContent(12, "\t\n\t\t\t\t&ne;\n\t\t\t<span></span>");
            builder.CloseElement();
        }
    }

    /// <summary>
    /// With a 100-byte source, a 120-byte destination and equal write times, the result is
    /// "Различаются файлы. Размер: 100 -&gt; 120 " with an empty date part.
    /// </summary>
    private static string BuildDifferenceTitle(FileSmartCopier copier)
    {
        var source = copier.sourceFileInfo;
        var dest = copier.destFileInfo;

        string sizePart = source.Length != dest.Length
            ? "Размер: " + source.Length.ToString() + " -> " + dest.Length.ToString()
            : "";
        string datePart = source.LastWriteTime != dest.LastWriteTime
            ? "Дата: " + source.LastWriteTime.ToString(DateFormat) + " -> " + dest.LastWriteTime.ToString(DateFormat)
            : "";

        return "Различаются файлы. " + sizePart + " " + datePart;
    }

}
