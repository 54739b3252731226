using System.Net.Http;
using System.Net.Http.Json;
using System.Reflection;
using System.Text.Json;
using GalsaVan.InventorWorker;
using GalsaVan.Libs;
using GalsaVan.LongStorage;
using GalsaVan.RestApi;

namespace GalsaVan.Tests;

[Collection("server")]
public class RestApiTests(ServerFixture server)
{
    static Query_vba1.QueryObject Report(string user, params string[] documents)
        => new Query_vba1.QueryObject { userName = user, maxOldSeconds = 60, visibleDocuments = documents.ToList() };

    [Fact]
    public async Task ANewCoincidenceWithADocumentOpenInInventorIsAnnouncedWithABalloonTip()
    {
        const string balloon = "Открыт тот же документ на другом компьютере";
        // Binding the program's own private handler makes the balloon text appear in the captured
        // console output, where it can be counted.
        var handler = typeof(Program).GetMethod("Query_vba1_eventCoincidencesChange", BindingFlags.NonPublic | BindingFlags.Static)!
            .CreateDelegate<Query_vba1.CoincidencesChangedEventHandler>();
        Query_vba1.eventCoincidencesChange += handler;
        var document = Path.Combine(Directory.CreateTempSubdirectory("open").FullName, "shared.iam");
        File.WriteAllText(document, "");
        var application = InventorStandIn.Application.Start(document);
        LiveData.setup();
        Settings.userName.Value = "rest-me";
        using var http = new HttpClient();
        Task otherComputerReports(params string[] documents) => http.PostAsync($"{server.RestAddress}/vba1.json", JsonContent.Create(Report("rest-other", documents)));
        var service = Services.query_vba1_service;
        var output = new StringWriter();
        var console = Console.Out;
        // The console is captured so that balloon texts can be counted. The finally block restores
        // it.
        Console.SetOut(output);
        try
        {
            await TestEnvironment.WaitFor(() => LiveData.inventorApplication.Value == application, "Inventor");
            await service.readJson();
            await otherComputerReports(document);
            await service.readJson();
            Assert.Contains("Принято документов: 1, совпадений: 1", service.textResult);
            Assert.Contains(balloon, output.ToString());

            // An answer that could not be read leaves no last result, so the next one's
            // coincidences are new again.
            Query_vba1.LastResponseResult.Value = null;
            await service.readJson();
            // Splitting on the balloon gives one more piece than there are balloons. Three pieces
            // means two balloons: the first coincidence, then the same one again after the last
            // result was cleared.
            Assert.Equal(3, output.ToString().Split(balloon).Length);

            // An empty report removes the coincidence. The count stays at two balloons, so a
            // coincidence that goes away is not announced.
            await otherComputerReports();
            await service.readJson();
            Assert.Contains("совпадений: 0", service.textResult);
            Assert.Equal(3, output.ToString().Split(balloon).Length);
        }
        finally
        {
            Console.SetOut(console);
            Query_vba1.eventCoincidencesChange -= handler;
            InventorApplicationsService.inventorApplications.Remove(application);
        }
    }

    [Fact]
    public async Task HeartbeatCountsSuccessesAndFailures()
    {
        var service = Services.query_vba1_service;
        var ok = service.countRequestEndOk;
        await service.readJson();
        Assert.Equal(ok + 1, service.countRequestEndOk);
        Assert.Contains("Принято документов", service.textResult);
        Assert.NotNull(service.lastRequestSeconds);
        // The in-flight counter returns to zero after both a success and a failure.
        Assert.Equal(0UL, service.countQueriesNow.Value);

        var webApi = Query_vba1.webApi;
        // Nothing listens on a port fresh from FreePort, so the request fails and is counted as an
        // error.
        Query_vba1.webApi = new TbrExchangeJson(new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{TestEnvironment.FreePort()}") }, "vba1.json");
        try
        {
            var errors = service.countRequestEndError;
            await service.readJson();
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
        // A missing key throws KeyNotFoundException. A string or null where a number is required
        // throws InvalidOperationException. Only the nullable reader turns null into null.
        Assert.Throws<KeyNotFoundException>(() => ParseJson.jsonParseInt64(root, "missing"));
        Assert.Throws<InvalidOperationException>(() => ParseJson.jsonParseDouble(root, "s"));
        Assert.Throws<InvalidOperationException>(() => ParseJson.jsonParseUInt64(root, "z"));
    }
}
