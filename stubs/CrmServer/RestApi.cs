using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Channels;
using GrpcServiceCalbetoInventor;

namespace CrmServer;

/// <summary>
/// The REST API the program posts to, and the order endpoint that stands in for the Telegram bot.
/// </summary>
public static class RestApi
{
    static double unixSeconds(DateTime time) => (time - DateTime.UnixEpoch).TotalSeconds;

    public static void Map(WebApplication app)
    {
        var state = app.Services.GetRequiredService<CrmState>();

        // A user's report of the documents open now; answers the other users and the coincidences.
        app.MapPost("/vba1.json", async (HttpRequest http) =>
        {
            var query = await JsonNode.ParseAsync(http.Body) ?? new JsonObject();
            var userName = (string?)query["userName"] ?? "";
            var maxOldSeconds = (ulong?)query["maxOldSeconds"] ?? 60;
            var documents = query["visibleDocuments"]?.AsArray().Select(node => (string?)node ?? "").ToList() ?? [];
            var now = DateTime.UtcNow;
            var data = new JsonArray();
            var coincidences = new JsonArray();
            lock (state)
            {
                state.Vba1QueryCount++;
                state.Vba1Reports[userName] = new CrmState.Vba1Report(documents, now, state.Vba1QueryCount);
                foreach (var document in documents)
                    state.Vba1DocumentIds.TryAdd((userName, document), (ulong)state.Vba1DocumentIds.Count + 1);
                foreach (var (other, report) in state.Vba1Reports.Where(pair => pair.Key != userName))
                {
                    var age = (now - report.At).TotalSeconds;
                    data.Add(new JsonObject { ["otherUserData"] = new JsonArray($"{other}: {string.Join(", ", report.VisibleDocuments)} ({age:F0} с назад)") });
                    if (age > maxOldSeconds) continue;
                    foreach (var document in report.VisibleDocuments.Intersect(documents))
                        coincidences.Add(new JsonObject { ["timestamp"] = (ulong)unixSeconds(report.At), ["userName"] = other, ["docName"] = document });
                }
            }
            return Results.Json(new JsonObject
            {
                ["appliedCount"] = documents.Count,
                ["data"] = data,
                ["coincidences"] = coincidences,
                ["textResponse"] = $"Принято документов: {documents.Count}, совпадений: {coincidences.Count}.",
            });
        });

        // Every document of each user's last report no older than the query's maxOldSeconds, with
        // the fields both of the program's readers take; all are still open, so they have no
        // closing time and no opened seconds yet.
        app.MapPost("/vba1GetAllOpenedDocuments.json", async (HttpRequest http) =>
        {
            var query = await JsonNode.ParseAsync(http.Body) ?? new JsonObject();
            var maxOldSeconds = (ulong?)query["maxOldSeconds"] ?? 60;
            var rows = new JsonArray();
            lock (state)
                foreach (var ((user, document), id) in state.Vba1DocumentIds)
                {
                    var report = state.Vba1Reports[user];
                    if (!report.VisibleDocuments.Contains(document) || (DateTime.UtcNow - report.At).TotalSeconds > maxOldSeconds) continue;
                    var openedBy = state.Vba1Reports.Count(pair => pair.Value.VisibleDocuments.Contains(document));
                    rows.Add(new JsonObject
                    {
                        ["id"] = id,
                        ["timestamp"] = (long)unixSeconds(report.At),
                        ["queryId"] = report.QueryId,
                        ["docName"] = document,
                        ["userName"] = user,
                        ["timestampCreated"] = unixSeconds(report.At),
                        ["timestampUpdated"] = unixSeconds(report.At),
                        ["timestampClosed"] = null,
                        ["ipAddress"] = null,
                        ["action"] = "opened",
                        ["countAnotherOpened"] = openedBy - 1,
                        ["isThisOpenCollision"] = openedBy > 1 ? 1 : 0,
                        ["documentaPathAndName"] = document,
                        ["openedCounterSeconds"] = null,
                    });
                }
            return Results.Json(new JsonObject { ["allDocuments"] = rows });
        });

        // Stands in for the Telegram bot: an order to open AnyDesk on a user's computer,
        // e.g. /anydesk_order?user=ivan&id=123456789&fullscreen=true.
        app.MapMethods("/anydesk_order", ["GET", "POST"], (string user, string id, bool? fullscreen) =>
        {
            List<Channel<AnydeskOrder>> subscribers;
            CrmState.AnydeskRow? row;
            lock (state)
            {
                row = state.AnydeskTable.FirstOrDefault(row => row.AnydeskId == id);
                subscribers = state.OrderSubscribers.GetValueOrDefault(user)?.ToList() ?? [];
            }
            if (row == null) return Results.Text($"AnyDesk {id} нет в таблице.", statusCode: 404);
            if (subscribers.Count == 0) return Results.Text($"Компьютер пользователя «{user}» не подписан на заказы.", statusCode: 404);
            foreach (var subscriber in subscribers)
                subscriber.Writer.TryWrite(new AnydeskOrder { AnydeskId = row.AnydeskId, AnydeskPassword = row.AnydeskPassword, Fullscreen = fullscreen ?? false });
            return Results.Text($"Заказ отправлен: AnyDesk {id} для «{user}».");
        });
    }
}
