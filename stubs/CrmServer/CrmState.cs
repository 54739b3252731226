using System.Security.Cryptography;
using System.Threading.Channels;
using GrpcServiceCalbetoInventor;

namespace CrmServer;

/// <summary>
/// What the stand-in server keeps in memory.
/// </summary>
public class CrmState(string listsFolder)
{
    public const string AnydeskHeader = "AnydeskId\tIpAddress\tAnydeskPassword\tDescription";

    public string ListsFolder { get; } = listsFolder;

    /// <summary>Made at start, so a restart is a new session.</summary>
    public byte[] SessionId { get; } = RandomNumberGenerator.GetBytes(16);

    public record AnydeskRow(string AnydeskId, string IpAddress, string AnydeskPassword, string Description);

    public List<AnydeskRow> AnydeskTable { get; set; } = new();

    /// <summary>The open order streams of each user.</summary>
    public Dictionary<string, List<Channel<AnydeskOrder>>> OrderSubscribers { get; } = new();

    public class HistoryRow
    {
        public ulong Id;
        public DateTime CreatedAt;
        public DateTime? UpdatedAt;
        public DateTime? ClosedAt;
        public double OpenedSeconds;
        public string DocumentName = "";
        public string UserName = "";
    }

    public List<HistoryRow> History { get; } = new();

    public record Vba1Report(List<string> VisibleDocuments, DateTime At, ulong QueryId);

    /// <summary>The last vba1.json report of each user.</summary>
    public Dictionary<string, Vba1Report> Vba1Reports { get; } = new();

    /// <summary>Ids of the (user, document) pairs seen in vba1.json reports, in order of appearance.</summary>
    public Dictionary<(string User, string Document), ulong> Vba1DocumentIds { get; } = new();

    public ulong Vba1QueryCount;
}
