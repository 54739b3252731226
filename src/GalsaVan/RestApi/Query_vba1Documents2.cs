/*
 * Fetches document rows from the vba1GetAllOpenedDocuments.json endpoint through its own
 * TbrExchangeJson instance. request serializes a QueryObject, sends it, and has ResponseObject
 * turn each item of the reply's allDocuments array into a SqlRow built by SqlRowExt. Parse
 * failures are rethrown as one exception whose message carries the original error, the query and
 * the raw reply.
 */
using System.Net.Http.Json;
using System.Net.NetworkInformation;
using System.Text.Json;
using GalsaVan.Libs;

namespace GalsaVan.RestApi;

public class Query_vba1Documents2
{
    public class QueryObject
    {
        public string version = "a";
    }
    
    /// <summary>
    /// One row per document entry; the nullable fields take JSON nulls read through the ParseJson
    /// null-accepting helpers.
    /// </summary>
    public class SqlRow
    {
        public UInt64 id;
        public double timestampCreated;
        public double timestampUpdated;
        public double? timestampClosed;
        public UInt32? ipAddress;
        public string? action;
        public UInt64? countAnotherOpened;
        public UInt16? isThisOpenCollision;
        public double? openedCounterSeconds;
        public string documentaPathAndName = "";
        public string userName = "";
    }
    
    protected class SqlRowExt : SqlRow
    {
        /// <summary>
        /// Fills every field from one JSON object; a missing property makes GetProperty throw, and
        /// a null documentaPathAndName or userName throws with a fixed message.
        /// </summary>
        public SqlRowExt(JsonElement doc)
        {
            id = ParseJson.jsonParseUInt64(doc, "id");
            timestampCreated = ParseJson.jsonParseDouble(doc, "timestampCreated");
            timestampUpdated = ParseJson.jsonParseDouble(doc, "timestampUpdated");
            timestampClosed = ParseJson.jsonParseDoublenull(doc, "timestampClosed");
            ipAddress = (UInt32?)ParseJson.jsonParseUInt64null(doc, "ipAddress");
            action = doc.GetProperty("action").GetString();
            countAnotherOpened = (UInt32?)ParseJson.jsonParseUInt64null(doc, "countAnotherOpened");
            isThisOpenCollision = (UInt16?)ParseJson.jsonParseUInt64null(doc, "isThisOpenCollision");
            documentaPathAndName = doc.GetProperty("documentaPathAndName").GetString() ?? throw new Exception("No Username err 039");
            openedCounterSeconds = ParseJson.jsonParseDoublenull(doc, "openedCounterSeconds");
            userName = doc.GetProperty("userName").GetString() ?? throw new Exception("No Username err 039"); 
        }
    }
    
    public class ResponseObject
    {
        public UInt64 appliedCount;
        public List<string> data = new List<string>();
        public List<string> textResponse = new List<string>();
        public List<SqlRow> sqlRows = new List<SqlRow>();

        /// <summary>
        /// Only allDocuments is read; a missing allDocuments throws before the rows are cleared,
        /// otherwise a repeated import replaces the rows.
        /// </summary>
        public void importJsonElement(JsonElement jsonElement)
        {
            var allDocuments = jsonElement.GetProperty("allDocuments");
            sqlRows.Clear();
            foreach (JsonElement item in allDocuments.EnumerateArray())
            {
                SqlRow row = new SqlRowExt(item);
                sqlRows.Add(row);
            }
        }
        public void importJson(string jsonString)
        {
            using var document = JsonDocument.Parse(jsonString);
            importJsonElement(document.RootElement);
        }
    }
    
    /// <summary>
    /// Errors from doRequest pass through unwrapped, and only parsing errors get the combined
    /// message; on success the result is never null.
    /// </summary>
    public static async Task<ResponseObject?> request(QueryObject queryObject)
    {
        string jsonQuery = System.Text.Json.JsonSerializer.Serialize(queryObject);
        string jsonStringResult = await vba1Documents2.doRequest(jsonQuery);
        ResponseObject? responseObject = new ResponseObject();
        try
        {
            responseObject.importJson(jsonStringResult);
        }
        catch (System.Exception e)
        {
            // The message joins the parse error text, the serialized query and the whole raw reply
            // with CRLF breaks.
            throw new Exception("Не удалось сделать запрос 44 на сервер.\r\nОшибка: " + e.Message + "\r\n query: " + JsonSerializer.Serialize(queryObject) + "\r\n Ответ: " + jsonStringResult) ;
        }

        return responseObject;
    }

    private UInt64 id;
    private double timestampCreated;
    private string userName = "";
    
    static public TbrExchangeJson vba1Documents2 = new TbrExchangeJson(CalbetoComHttpsClient.sharedClient, "vba1GetAllOpenedDocuments.json");
}
