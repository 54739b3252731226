using System.Net.Http;
using System.Text.Json;
using GalsaVan.Libs;
using GalsaVan.RestApi;

namespace GalsaVan.Tests;

[Collection("server")]
public class RestApiTests(ServerFixture server)
{
    static Query_vba1.QueryObject Report(string user, params string[] documents)
        => new Query_vba1.QueryObject { userName = user, maxOldSeconds = 60, visibleDocuments = documents.ToList() };

    [Fact]
    public async Task ANewCoincidenceIsAnnouncedWithABalloonTip()
    {
        Query_vba1.CoincidencesChangedEventArgs? changed = null;
        Query_vba1.CoincidencesChangedEventHandler handler = e => changed = e;
        Query_vba1.eventCoincidencesChange += handler;
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            await Query_vba1.request(Report("rest-me", "mine.ipt"), CancellationToken.None);
            await Query_vba1.request(Report("rest-other", "shared.iam"), CancellationToken.None);
            Assert.Null(changed);

            var response = await Query_vba1.request(Report("rest-me", "shared.iam", "mine.ipt"), CancellationToken.None);
            var coincidence = Assert.Single(response!.coincidences);
            Assert.Equal(("rest-other", "shared.iam"), (coincidence.userName, coincidence.docName));
            Assert.Equal("shared.iam", Assert.Single(changed!.Added).docName);
            Assert.Empty(changed.Deleted);
            Assert.Contains("Открыт тот же документ на другом компьютере", output.ToString());

            changed = null;
            await Query_vba1.request(Report("rest-other"), CancellationToken.None);
            Assert.Empty((await Query_vba1.request(Report("rest-me", "shared.iam"), CancellationToken.None))!.coincidences);
            Assert.Null(changed);
        }
        finally
        {
            Console.SetOut(console);
            Query_vba1.eventCoincidencesChange -= handler;
        }
    }

    [Fact]
    public async Task HeartbeatCountsSuccessesAndFailures()
    {
        var service = Services.query_vba1_service;
        var ok = service.countRequestEndOk;
        await service.readJson2();
        Assert.Equal(ok + 1, service.countRequestEndOk);
        Assert.Contains("Принято документов", service.textResult);
        Assert.NotNull(service.lastRequestSeconds);
        Assert.Equal(0UL, service.countQueriesNow.Value);

        var webApi = Query_vba1.webApi;
        Query_vba1.webApi = new TbrExchangeJson(new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{TestEnvironment.FreePort()}") }, "vba1.json");
        try
        {
            var errors = service.countRequestEndError;
            await service.readJson2();
            Assert.Equal(errors + 1, service.countRequestEndError);
            Assert.NotNull(service.textError);
            Assert.Equal(0UL, service.countQueriesNow.Value);
        }
        finally
        {
            Query_vba1.webApi = webApi;
        }
    }

    [Fact]
    public async Task AllOpenedDocumentsAreReadByBothReaders()
    {
        await Query_vba1.request(Report("rest-lister", "listed.iam"), CancellationToken.None);

        var opened = await Query_vba1GetAllOpenedDocuments.request(new Query_vba1GetAllOpenedDocuments.QueryObject { maxOldSeconds = 60 });
        var documents = await Query_vba1Documents2.request(new Query_vba1Documents2.QueryObject());

        Assert.Contains(opened!.sqlRows, row => row.docName == "listed.iam" && row.userName == "rest-lister");
        Assert.Contains(documents!.sqlRows, row => row.documentaPathAndName == "listed.iam" && row.userName == "rest-lister");
    }

    [Fact]
    public void ParseJsonRefusesMissingAndWrongValues()
    {
        using var document = JsonDocument.Parse("""{ "n": 5, "s": "5", "z": null }""");
        var root = document.RootElement;

        Assert.Equal(5UL, ParseJson.jsonParseUInt64(root, "n"));
        Assert.Null(ParseJson.jsonParseDoublenull(root, "z"));
        Assert.Throws<KeyNotFoundException>(() => ParseJson.jsonParseInt64(root, "missing"));
        Assert.Throws<InvalidOperationException>(() => ParseJson.jsonParseDouble(root, "s"));
        Assert.Throws<InvalidOperationException>(() => ParseJson.jsonParseUInt64(root, "z"));
    }
}
