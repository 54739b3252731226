using System.Threading.Channels;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using GrpcServiceCalbetoInventor;

namespace CrmServer;

/// <summary>
/// The Greeter rpcs the program calls, doing their work on CrmState.
/// </summary>
public class GreeterService(CrmState state) : Greeter.GreeterBase
{
    public override Task<GetSessionResponse> GetSessionFunc(GetSessionRequest request, ServerCallContext context)
        => Task.FromResult(new GetSessionResponse
        {
            Multiplied = (long)request.Multiplier1 * request.Multiplier2,
            SessionId = ByteString.CopyFrom(state.SessionId),
        });

    public override Task<AnydeskDataTextResponse> AnydeskDataTextSave(AnydeskDataTextRequest request, ServerCallContext context)
    {
        var lines = request.AnydeskDataTextRequest_.Split('\n').Select(line => line.TrimEnd('\r')).ToList();
        if (lines[0].Trim() != CrmState.AnydeskHeader)
            return Task.FromResult(new AnydeskDataTextResponse { ResultMessage = "Отказано: первая строка таблицы должна быть «" + CrmState.AnydeskHeader.Replace('\t', ' ') + "»." });
        var rows = lines.Skip(1)
            .Select(line => line.Split('\t'))
            .Where(cells => cells.Length >= 3 && cells[0].Trim().Length != 0)
            .Select(cells => new CrmState.AnydeskRow(cells[0].Trim(), cells[1].Trim(), cells[2].Trim(), cells.Length > 3 ? cells[3].Trim() : ""))
            .ToList();
        lock (state) state.AnydeskTable = rows;
        return Task.FromResult(new AnydeskDataTextResponse { ResultMessage = $"Таблица Anydesk сохранена, строк: {rows.Count}." });
    }

    public override async Task AskAnydeskOrders(AskAnydeskOrdersRequest request, IServerStreamWriter<AnydeskOrder> responseStream, ServerCallContext context)
    {
        var orders = Channel.CreateUnbounded<AnydeskOrder>();
        lock (state)
        {
            if (!state.OrderSubscribers.TryGetValue(request.UserName, out var list))
                state.OrderSubscribers[request.UserName] = list = new();
            list.Add(orders);
        }
        try
        {
            await foreach (var order in orders.Reader.ReadAllAsync(context.CancellationToken))
                await responseStream.WriteAsync(order);
        }
        catch (OperationCanceledException) { }
        finally
        {
            lock (state) state.OrderSubscribers[request.UserName].Remove(orders);
        }
    }

    public override Task<HistorySaveResponse> HistorySave(HistorySaveRequest request, ServerCallContext context)
    {
        var now = DateTime.UtcNow;
        var reported = request.DocumentNames.ToHashSet();
        lock (state)
        {
            var open = state.History.Where(row => row.UserName == request.UserName && row.ClosedAt == null).ToList();
            foreach (var row in open)
            {
                if (reported.Contains(row.DocumentName))
                {
                    row.UpdatedAt = now;
                    row.OpenedSeconds = (now - row.CreatedAt).TotalSeconds;
                }
                else
                    row.ClosedAt = now;
            }
            foreach (var document in reported.Except(open.Select(row => row.DocumentName)))
                state.History.Add(new CrmState.HistoryRow { Id = (ulong)state.History.Count + 1, CreatedAt = now, UserName = request.UserName, DocumentName = document });
        }
        return Task.FromResult(new HistorySaveResponse());
    }

    public override Task<HistoryFetchResponse> HistoryFetch(HistoryFetchRequest request, ServerCallContext context)
    {
        var limit = Math.Clamp(request.RowCountToTakeLimit, 0, 500);
        var skip = Math.Max(request.RowCountToSkip, 0);
        List<CrmState.HistoryRow> rows;
        lock (state)
            rows = state.History
                .Where(row => row.DocumentName.Contains(request.DocumentNamePartial, StringComparison.OrdinalIgnoreCase))
                .Where(row => row.UserName.Contains(request.FilterUserNamePartial, StringComparison.OrdinalIgnoreCase))
                .ToList();
        Func<CrmState.HistoryRow, object?> key = request.SortFieldName switch
        {
            "CreatedAt" => row => row.CreatedAt,
            "UpdatedAt" => row => row.UpdatedAt,
            "ClosedAt" => row => row.ClosedAt,
            "SecondsAll" => row => row.OpenedSeconds,
            "DocumentName" => row => row.DocumentName,
            "UserName" => row => row.UserName,
            _ => row => row.Id,
        };
        var sorted = request.SortFieldDirection == "DESC" ? rows.OrderByDescending(key).ThenByDescending(row => row.Id) : rows.OrderBy(key).ThenBy(row => row.Id);
        var response = new HistoryFetchResponse { RowCountTotal = rows.Count, RowCountToSkip = skip, RowCountToTakeLimit = limit };
        foreach (var row in sorted.Skip(skip).Take(limit))
            response.Rows.Add(new HistoryFetchResponseRow
            {
                Id = row.Id,
                CreatedAt = Timestamp.FromDateTime(row.CreatedAt),
                UpdatedAt = row.UpdatedAt == null ? null : Timestamp.FromDateTime(row.UpdatedAt.Value),
                ClosedAt = row.ClosedAt == null ? null : Timestamp.FromDateTime(row.ClosedAt.Value),
                OpenedSeconds = row.OpenedSeconds,
                DocumentName = row.DocumentName,
                UserName = row.UserName,
            });
        return Task.FromResult(response);
    }

    public override async Task<ListAssemblesReadResponse> ListAssemblesReadFunc(ListAssemblesReadRequest request, ServerCallContext context)
    {
        var file = Path.Combine(state.ListsFolder, request.Id + ".json");
        if (!File.Exists(file))
            throw new RpcException(new Status(StatusCode.NotFound, $"Нет списка сборок {request.Id}."));
        return new ListAssemblesReadResponse { JsonScheme = await File.ReadAllTextAsync(file) };
    }
}
