/*
 * Asks the vba1GetAllOpenedDocuments.json endpoint for opened documents, sending maxOldSeconds as
 * the query, and parses the reply's allDocuments array into SqlRow entries. Parse failures are
 * rethrown with the error, the query and the raw reply in one message, while errors from doRequest
 * pass through as they are.
 */
using System.Net.Http.Json;
using System.Net.NetworkInformation;
using System.Text.Json;
using GalsaVan.Libs;

namespace GalsaVan.RestApi;

public class Query_vba1GetAllOpenedDocuments
{
    public class QueryObject
    {
        /// <summary>
        /// Written as the maxOldSeconds property of the request body.
        /// </summary>
        public ulong maxOldSeconds {get; set;}
    }
    
    public class SqlRow
    {
        public UInt64 id;
        public Int64 timestamp;
        public UInt64? queryId;
        public string? docName;
        public string? userName;
    }
    
    public class ResponseObject
    {

        public UInt64 appliedCount;
        public List<string> data = new List<string>();

        public List<string> textResponse = new List<string>();
        public List<SqlRow> sqlRows = new List<SqlRow>();

        /// <summary>
        /// Each item needs id, timestamp, queryId, docName and userName, and a missing property
        /// throws; queryId goes through the non-null helper although its field is nullable, and
        /// docName or userName become null for JSON null.
        /// </summary>
        public void importJsonElement(JsonElement jsonElement)
        {
            var allDocuments = jsonElement.GetProperty("allDocuments");
            sqlRows.Clear();
            foreach (JsonElement item in allDocuments.EnumerateArray())
            {
                SqlRow row = new SqlRow();
                row.id = ParseJson.jsonParseUInt64(item, "id");
                row.timestamp = ParseJson.jsonParseInt64(item, "timestamp");
                row.queryId = ParseJson.jsonParseUInt64(item, "queryId");
                row.docName = item.GetProperty("docName").GetString();
                row.userName = item.GetProperty("userName").GetString();
                sqlRows.Add(row);
            }
        }
        public void importJson(string jsonString)
        {
            using var document = JsonDocument.Parse(jsonString);
            importJsonElement(document.RootElement);
        }
    }
    
    public static async Task<ResponseObject?> request(QueryObject queryObject)
    {
        string jsonQuery = System.Text.Json.JsonSerializer.Serialize(queryObject);
        string jsonStringResult = await vba1GetAllOpenedDocuments.doRequest(jsonQuery);
        // Never null on return; failures surface as exceptions.
        ResponseObject? responseObject = new ResponseObject();
        try
        {
            responseObject.importJson(jsonStringResult);
        }
        catch (System.Exception e)
        {
            throw new Exception("Не удалось сделать запрос 44 на сервер.\r\nОшибка: " + e.Message + "\r\n query: " + JsonSerializer.Serialize(queryObject) + "\r\n Ответ: " + jsonStringResult) ;
        }

        return responseObject;
    }
    
    static public TbrExchangeJson vba1GetAllOpenedDocuments = new TbrExchangeJson(CalbetoComHttpsClient.sharedClient, "vba1GetAllOpenedDocuments.json");
}
