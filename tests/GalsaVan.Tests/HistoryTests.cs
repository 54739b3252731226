using Bunit;
using GalsaVan.GrpcNamespace;
using GalsaVan.InventorWorker;
using GalsaVan.LongStorage;
using GalsaVan.Pages;
using GrpcServiceCalbetoInventor;

namespace GalsaVan.Tests;

/// <summary>
/// Tests in one xUnit collection share the ServerFixture and run one at a time.
/// </summary>
[Collection("server")]
public class HistoryTests(ServerFixture server)
{
    static async Task Report(string user, params string[] documents)
    {
        var request = new HistorySaveRequest { UserName = user };
        request.DocumentNames.AddRange(documents);
        await MyGrpcClient.client.HistorySaveAsync(request);
    }

    /// <summary>The page starts from the filters kept in the registry.</summary>
    static async Task ClearFilters()
    {
        await SettingsRegistry.Set("ExclusiveHistoryBlazor_InputFilterDocumentName", "");
        await SettingsRegistry.Set("ExclusiveHistoryBlazor_InputFilterUserName", "");
    }

    [Fact]
    public async Task DocumentsOpenInInventorAreReportedToTheHistory()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        var part = Path.Combine(folder, "reported.ipt");
        File.WriteAllText(part, "");
        // The report carries this user name, so it is set before Inventor starts.
        Settings.userName.Value = "history-user";
        var application = InventorStandIn.Application.Start(part);
        try
        {
            LiveData.setup();
            // Reporting stays on only for this test; the finally block turns it off again.
            HistorySaveService.OrderSavingHistoryDocumentsToServer = true;
            // The report reaches the server asynchronously, so this waits for it.
            await TestEnvironment.WaitFor(() => server.State.History.Any(row => row.DocumentName == part), "the report");

            // The different case in the name still matches, so the name filter ignores case.
            var fetched = await MyGrpcClient.client.HistoryFetchAsync(new HistoryFetchRequest { RowCountToTakeLimit = 10, DocumentNamePartial = "REPORTED.ipt", FilterUserNamePartial = "history" });
            var row = Assert.Single(fetched.Rows);
            Assert.Equal("history-user", row.UserName);
            Assert.NotNull(row.CreatedAt);
            // The document is still open, so it has no close time.
            Assert.Null(row.ClosedAt);
        }
        finally
        {
            HistorySaveService.OrderSavingHistoryDocumentsToServer = false;
            // Removing the application makes Inventor look closed to the tests that follow.
            InventorApplicationsService.inventorApplications.Remove(application);
        }
    }

    [Fact]
    public async Task HistoryPageListsTheRowsAndNarrowsThemByDocument()
    {
        await Report("page-anna", "page/frame.iam", "page/bolt.ipt");
        await Report("page-boris", "page/frame.iam");
        await ClearFilters();

        using var context = new BunitContext();
        var page = context.Render<ExclusiveHistory>();
        // The server holds rows from other tests too, so the count is at least 3.
        page.WaitForAssertion(() => Assert.True(page.FindAll("table.datagrid tbody tr").Count >= 3));

        // Both users' frame.iam rows match despite the case. The filter is stored as typed.
        page.FindAll("input")[0].Input("page/FRAME");
        page.WaitForAssertion(() =>
        {
            var rows = page.FindAll("table.datagrid tbody tr");
            Assert.Equal(2, rows.Count);
            Assert.All(rows, row => Assert.Contains("page/frame.iam", row.TextContent));
        });
        Assert.Equal("page/FRAME", SettingsRegistry.Get("ExclusiveHistoryBlazor_InputFilterDocumentName"));
    }

    [Fact]
    public async Task HistoryPageSortsThroughTheServerAndClampsThePageSize()
    {
        for (var i = 0; i < 6; i++) await Report("sorter", $"sort/{i}.ipt");
        await ClearFilters();
        await SettingsRegistry.Set("ExclusiveHistoryBlazor_InputFilterDocumentName", "sort/");

        using var context = new BunitContext();
        var page = context.Render<ExclusiveHistory>();
        page.WaitForAssertion(() => Assert.Equal(6, page.FindAll("table.datagrid tbody tr").Count));

        // The first click sorts up, the second down.
        await page.InvokeAsync(() => page.FindAll("th").Single(th => th.TextContent.StartsWith("docName")).Click());
        page.WaitForAssertion(() => Assert.Contains("sort/0.ipt", page.FindAll("table.datagrid tbody tr")[0].TextContent));
        await page.InvokeAsync(() => page.FindAll("th").Single(th => th.TextContent.StartsWith("docName")).Click());
        page.WaitForAssertion(() => Assert.Contains("sort/5.ipt", page.FindAll("table.datagrid tbody tr")[0].TextContent));

        // A page size of 2 is raised to 5, giving 5 of the 6 rows.
        await page.InvokeAsync(() => page.Find("select").Input("2"));
        page.WaitForAssertion(() => Assert.Equal(5, page.FindAll("table.datagrid tbody tr").Count));
        Assert.Contains("1 - 5 of 6", page.Markup);

        // On the last page a new sort order starts again from the first.
        await page.InvokeAsync(() => page.Find("button.pagination-item-max").Click());
        page.WaitForAssertion(() => Assert.Contains("6 - 6 of 6", page.Markup));
        await page.InvokeAsync(() => page.FindAll("th").Single(th => th.TextContent.StartsWith("docName")).Click());
        page.WaitForAssertion(() => Assert.Contains("1 - 5 of 6", page.Markup));
        await ClearFilters();
    }

    [Fact]
    public void PaginationTurnsSkipAndLimitIntoPages()
    {
        using var context = new BunitContext();
        TablePagination.PaginationIndexChangedEventArgs? changed = null;
        // Skipping 40 with pages of 20 lands on page 3. 45 rows make 3 pages (ceil of 45/20),
        // showing rows 41 to 45.
        var pager = context.Render<TablePagination>(parameters => parameters
            .Add(p => p.RowCountToSkip, 40)
            .Add(p => p.RowCountTotal, 45)
            .Add(p => p.RowCountToTakeLimit, 20)
            .Add(p => p.IndexRowCurChanged, e => changed = e));

        Assert.Equal(3, pager.Instance.IndexPageCur);
        Assert.Equal(3, pager.Instance.IndexPageMax);
        Assert.Contains("41 - 45 of 45", pager.Markup);

        pager.Find("button.pagination-item-min").Click();
        Assert.Equal(0, changed!.NewIndex);

        // A new page size starts again from row 0.
        pager.Find("select").Input("50");
        Assert.Equal(0, changed.NewIndex);
        Assert.Equal(50, changed.RowCountToTakeLimit);

        var empty = context.Render<TablePagination>(parameters => parameters
            .Add(p => p.RowCountToSkip, 0)
            .Add(p => p.RowCountTotal, 0)
            .Add(p => p.RowCountToTakeLimit, 20)
            .Add(p => p.IndexRowCurChanged, e => changed = e));
        // With no rows, the last page still gives 0, not a negative index.
        empty.Find("button.pagination-item-max").Click();
        Assert.Equal(0, changed.NewIndex);
    }
}
