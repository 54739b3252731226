using System.Net.Http;
using Bunit;
using GalsaVan.GrpcNamespace;
using GalsaVan.LongStorage;
using GalsaVan.Pages;
using GrpcServiceCalbetoInventor;

namespace GalsaVan.Tests;

[Collection("server")]
public class ServerJobsTests(ServerFixture server)
{
    const string Header = "AnydeskId\tIpAddress\tAnydeskPassword\tDescription";

    [Fact]
    public async Task SessionIsReadFromTheServerAndAFailureSaysWhy()
    {
        var changes = 0;
        // The handler stays attached, so changes from other reads may also be counted.
        GetSessionFunc.EventSessionChanged += () => changes++;
        await GetSessionFunc.ReadFromServer(CancellationToken.None);
        Assert.NotNull(GetSessionFunc.LastResponsePacket);
        Assert.Equal(server.State.SessionId, GetSessionFunc.LastResponsePacket.SessionId.ToByteArray());

        var address = Settings.ipAddress;
        Settings.ipAddress = $"http://127.0.0.1:{TestEnvironment.FreePort()}";
        // A reconnect is needed before the client uses the changed address. The finally block
        // reconnects again after restoring it.
        await MyGrpcClient.reconnect();
        try
        {
            var error = await Assert.ThrowsAsync<Exception>(() => GetSessionFunc.ReadFromServer(CancellationToken.None));
            Assert.Contains("Не удаётся подключиться к GRPC серверу", error.Message);
            // A failed read clears the last packet rather than keeping a stale one.
            Assert.Null(GetSessionFunc.LastResponsePacket);
        }
        finally
        {
            Settings.ipAddress = address;
            await MyGrpcClient.reconnect();
        }
        await GetSessionFunc.ReadFromServer(CancellationToken.None);
        // The packet was cleared, so the read after the failure counts as a change.
        Assert.True(changes >= 2, "a new answer after a failure is a session change");
    }

    [Fact]
    public async Task AnOrderThroughTheServerOpensAnyDeskAlsoUnderANameChangedWhileSubscribed()
    {
        TestEnvironment.PutOnPath("AnyDesk");
        var log = Path.GetTempFileName();
        Environment.SetEnvironmentVariable("ANYDESK_STANDIN_LOG", log);
        Settings.userName.Value = "orders-user";
        // The table is saved first, so the order's id can be found together with its password.
        await MyGrpcClient.client.AnydeskDataTextSaveAsync(new AnydeskDataTextRequest { AnydeskDataTextRequest_ = Header + "\n123456789\t10.0.0.5\tsecret pass\tЦех" });

        AskAnydeskOrdersFunc.setup();
        // An order posted before the subscription exists would have nobody to reach.
        await TestEnvironment.WaitFor(() => server.State.OrderSubscribers.GetValueOrDefault("orders-user")?.Count > 0, "the subscription");
        using var http = new HttpClient();
        // An id that is not in the table is refused.
        var unknown = await http.PostAsync($"{server.RestAddress}/anydesk_order?user=orders-user&id=000", null);
        Assert.False(unknown.IsSuccessStatusCode);
        var order = await http.PostAsync($"{server.RestAddress}/anydesk_order?user=orders-user&id=123456789&fullscreen=true", null);
        Assert.True(order.IsSuccessStatusCode);

        await TestEnvironment.WaitFor(() => File.ReadAllText(log).Contains("password"), "AnyDesk to be started");
        // fullscreen=true adds --fullscreen, and the password comes from the saved table row.
        Assert.Contains("AnyDesk --with-password --fullscreen 123456789 password: secret pass", File.ReadAllText(log));
        Assert.Contains(AskAnydeskOrdersFunc.LastMessages, line => line.Contains("123456789"));

        Settings.userName.Value = "renamed-user";
        // Renaming while subscribed moves the subscription to the new name and ends the old one.
        await TestEnvironment.WaitFor(() => server.State.OrderSubscribers.GetValueOrDefault("renamed-user")?.Count > 0, "the subscription under the new name");
        await TestEnvironment.WaitFor(() => server.State.OrderSubscribers["orders-user"].Count == 0, "the old subscription to end");
        Assert.True((await http.PostAsync($"{server.RestAddress}/anydesk_order?user=renamed-user&id=123456789", null)).IsSuccessStatusCode);
        // Without fullscreen in the order, the command line has no --fullscreen flag.
        await TestEnvironment.WaitFor(() => File.ReadAllText(log).Contains("AnyDesk --with-password 123456789 password: secret pass"), "AnyDesk for the new name");
    }

    [Fact]
    public void AnydeskPageClearsTheTableAndSaysWhenTheClipboardIsEmpty()
    {
        server.State.AnydeskTable = [new("1", "", "p", "")];
        // With DISPLAY unset there is no display to read a clipboard from, so the page reports it
        // empty.
        Environment.SetEnvironmentVariable("DISPLAY", null);
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            using var context = new BunitContext();
            var page = context.Render<Anydesk>();
            var buttons = page.FindAll("button");

            // The test relies on button order: the second button saves the table, the first reads
            // the clipboard.
            buttons[1].Click();
            page.WaitForAssertion(() => Assert.Contains("Таблица Anydesk сохранена, строк: 0.", output.ToString()));
            Assert.Empty(server.State.AnydeskTable);

            buttons[0].Click();
            page.WaitForAssertion(() => Assert.Contains("Буфер обмена пуст", page.Find(".errorDiv").TextContent));
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    [Fact]
    public async Task AssemblyListsAreReadByIdAndAnUnknownIdFails()
    {
        await ListAssemblesRead.ReadFromServer(1);
        Assert.Contains("frame.iam", ListAssemblesRead.LastResponse!.JsonScheme);
        // Occurrences keep the server's order, with the top assembly first.
        Assert.Equal(["top.iam", "frame.iam"], InventorWorker.ServiceOccurrenceReader.lastAssemblyOccurrences.Select(node => node.Name));

        // An unknown id fails with NotFound and clears the last response.
        var error = await Assert.ThrowsAsync<Exception>(() => ListAssemblesRead.ReadFromServer(404));
        Assert.Contains("NotFound", error.Message);
        Assert.Null(ListAssemblesRead.LastResponse);
    }
}
