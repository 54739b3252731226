/*
 * Talks to the vba1.json endpoint: a QueryObject carrying the user name, a timeout setting and the
 * full paths of the documents Inventor shows is serialized and sent, and the reply is parsed into
 * a ResponseObject. Each reply's coincidences are compared by user-and-document key with the
 * previous reply held in LastResponseResult, which is the state shared between calls. Coincidences
 * that newly appear raise a tray balloon and eventCoincidencesChange, and the new reply then
 * replaces the stored one. A failure while parsing clears the stored reply, so the next success
 * treats every coincidence as new.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using GalsaVan.InventorWorker;
using GalsaVan.LongStorage;

namespace GalsaVan.RestApi;

public class Query_vba1
{
    /// <summary>
    /// Request body; System.Text.Json writes its public properties under their own names,
    /// maxOldSeconds, userName and visibleDocuments.
    /// </summary>
    public class QueryObject
    {
        /// <summary>
        /// Settings and the documents Inventor shows are read when the object is built, so a later
        /// change applies from the next query object on.
        /// </summary>
        public QueryObject()
        {
            // A null setting stays null, so the property is written as JSON null; otherwise the
            // value is cast to ulong.
            maxOldSeconds = Settings.timeoutOtherComputerDisconnected.Value == null ? null : (ulong)Settings.timeoutOtherComputerDisconnected.Value;
            userName = Settings.userName.Value;
            // Full file names of the documents visible in Inventor; with no Inventor application
            // available the list is empty.
            visibleDocuments = LiveData.inventorApplication.Value?.Documents.VisibleDocuments.Cast<Inventor._Document>().Select(document => document.FullFileName).ToList() ?? new List<string>();
        }
        
        public ulong? maxOldSeconds { get; set; }
        public string? userName { get; set; }
        public List<string> visibleDocuments {  get; set; } = new List<string>();
    }
    
    /// <summary>
    /// One entry of the reply's data array; otherUserData keeps its default when the JSON array is
    /// empty.
    /// </summary>
    public class Data
    {
        public string? otherUserData { get; set; } = "???";
    }
        
    
    /// <summary>
    /// Carries the coincidences gone since the previous reply and those new in the current one.
    /// </summary>
    public class CoincidencesChangedEventArgs : EventArgs
    {
        public CoincidencesChangedEventArgs(List<ResponseObject.Coincidence> deleted, List<ResponseObject.Coincidence> added)
        {
            Deleted = deleted;
            Added = added;
        }


        public virtual List<ResponseObject.Coincidence> Deleted { get; }
        public virtual List<ResponseObject.Coincidence> Added { get; }
    }

    /// <summary>
    /// Parsed reply; coincidences keeps reply order while _coincidencesDictionary indexes the same
    /// objects by getCrossUserDocHashKey for comparisons.
    /// </summary>
    public class ResponseObject
    {
        public List<Data> data {  get; set; } = new List<Data>();
        public ulong appliedCount { get; set; }
        public string textResponse { get; set; } = "";
        public List<Coincidence> coincidences { get; set; } = new List<Coincidence>();
        /// <summary>
        /// Filled only by importJsonElement; being private it is left out of JSON serialization, so
        /// exportJson and isEquals never see it.
        /// </summary>
        private Dictionary<string, Coincidence> _coincidencesDictionary = new Dictionary<string, Coincidence>();


        public class Coincidence
        {
            public string? userName { get; set; }
            public string? docName { get; set; }
            public ulong timestamp { get; set; }
            /// <summary>
            /// Joins user name and document name with a fixed separator, so one user with one
            /// document gives one key; a null name joins as empty text.
            /// </summary>
            public string getCrossUserDocHashKey()
            {
                return userName + "-/\\\"'" + docName;
            }
            
            /// <summary>
            /// Seconds from timestamp to the current UTC time as TbrTimestamp reports it; a larger
            /// value means an older coincidence.
            /// </summary>
            public double getSecondsOffset()
            {
                return TbrTimestamp.GetUtcNowSeconds() - timestamp;
            }
            public string ToStringLocalTime()
            {
                // timestamp counts seconds from the Unix epoch in UTC, so 3600 gives one hour past
                // the epoch; that time is converted to the machine's zone and printed in the short
                // culture formats.
                DateTime baseDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                var utcTime = baseDate.AddSeconds(timestamp);
                var userTime = TimeZoneInfo.ConvertTimeFromUtc(utcTime, TimeZoneInfo.Local);
                return userTime.ToShortDateString() + " " + userTime.ToShortTimeString();
            }
        }

        /// <summary>
        /// Compares the full JSON text of the public properties, so the order of data and
        /// coincidences counts, unlike Equals; two nulls are equal, one null is not.
        /// </summary>
        public static bool isEquals(ResponseObject? a, ResponseObject? b)
        {
            if (a == null && b == null) return true;
            if (a == null || b == null) return false;
            var a1 = JsonSerializer.Serialize(a);
            var b1 = JsonSerializer.Serialize(b);
            if (a1.Equals(b1)) return true;
            return false;
        }

        /// <summary>
        /// Returns the coincidences of other whose key this object's dictionary lacks. Example:
        /// this holds key A-x, other holds A-x and B-y, so the result is only B-y. Only keys added
        /// by importJsonElement take part.
        /// </summary>
        public List<Coincidence> whyDifference(ResponseObject other)
        {
            List<Coincidence> difference = new List<Coincidence>();
            foreach (var item in other._coincidencesDictionary)
            {
                if (_coincidencesDictionary.ContainsKey(item.Key) == false)
                {
                    difference.Add(item.Value);
                }
            }

            return difference;
        }
        

        /// <summary>
        /// Equal when both dictionaries hold the same set of keys, checked by whyDifference in both
        /// directions; timestamps, data and textResponse are ignored, and an object of a derived
        /// type is never equal.
        /// </summary>
        public override bool Equals(object? other)
        {
            if (other == null)
                return false;

            if(other.GetType() != this.GetType())
                return false;

            ResponseObject otherResponse = (ResponseObject)other;
            List<Coincidence> onlyInOther = whyDifference(otherResponse)!;
            List<Coincidence> onlyInThis = otherResponse.whyDifference(this)!;
            if(onlyInOther.Count != 0 || onlyInThis.Count != 0)
                return false;

            return true;
        }

        public string exportJson()
        {
            return JsonSerializer.Serialize(this);
        }

        /// <summary>
        /// Reads appliedCount, data, coincidences and textResponse in that order; a missing
        /// property or a wrong JSON kind throws from GetProperty or the getters, leaving the object
        /// partly filled.
        /// </summary>
        public void importJsonElement(JsonElement jsonElement)
        {
            JsonElement el;
            
            
            el = jsonElement.GetProperty("appliedCount");
            appliedCount = el.GetUInt64();
            // Cleared first so a repeated import replaces earlier entries instead of appending.
            this.data.Clear();
            
            el = jsonElement.GetProperty("data");
            foreach (JsonElement element in el.EnumerateArray())
            {
                Data s = new Data();
                el = element.GetProperty("otherUserData");
                // otherUserData must be a JSON array of strings; each string overwrites the one
                // before, so only the final one is kept, and a JSON null throws.
                foreach (JsonElement element2 in el.EnumerateArray())
                {
                    string? strFromUser = element2.GetString();
                    if(strFromUser == null) throw new Exception("No userDocInfo");
                    
                    s.otherUserData = strFromUser;
                }
                this.data.Add(s);
            }
            
            
            this.coincidences.Clear();
            el = jsonElement.GetProperty("coincidences");
            foreach (JsonElement element in el.EnumerateArray())
            {
                Coincidence s = new Coincidence();
                el = element.GetProperty("timestamp");
                s.timestamp = el.GetUInt64();
                el = element.GetProperty("userName");
                string? strFromUser = el.GetString();
                if(strFromUser == null) throw new Exception("No userName"); 
                s.userName = strFromUser;
                el = element.GetProperty("docName");
                string? strFromDoc = el.GetString();
                if(strFromDoc == null) throw new Exception("No docName");
                s.docName = strFromDoc;
                this.coincidences.Add(s);
                // Dictionary.Add throws on a repeated key, so two coincidences with the same user
                // and document make the import fail.
                _coincidencesDictionary.Add(s.getCrossUserDocHashKey(), s);
            }
            
            el = jsonElement.GetProperty("textResponse");
            this.textResponse = el.GetString();
        }
        /// <summary>
        /// The JsonDocument is disposed after importJsonElement has copied every value out, so no
        /// JsonElement is kept past this call.
        /// </summary>
        public void importJson(string jsonString)
        {
            using var document = JsonDocument.Parse(jsonString);
            importJsonElement(document.RootElement);
        }
    }
    
    /// <summary>
    /// Counts calls to request; incremented before sending and passed to doRequest along with the
    /// query.
    /// </summary>
    public static ulong CounterRequests => _counterRequests;
    private static ulong _counterRequests = 0;
    
    
    /// <summary>
    /// Handlers run before LastResponseResult.set is called with the new reply.
    /// </summary>
    public static event CoincidencesChangedEventHandler? eventCoincidencesChange;
    public delegate void CoincidencesChangedEventHandler(CoincidencesChangedEventArgs e);
    
    /// <summary>
    /// Starts as null and becomes true through setup.
    /// </summary>
    public static SuperVar<bool?> autoSendFlag = new SuperVar<bool?>(null);
    public static readonly SuperVar2<ResponseObject?> LastResponseResult = new SuperVar2<ResponseObject?>();
    /// <summary>
    /// Shared HTTPS client pointed at vba1.json; request sends every query through it.
    /// </summary>
    public static TbrExchangeJson webApi = new TbrExchangeJson(CalbetoComHttpsClient.sharedClient, "vba1.json");

    #region ___Static functions___
    public static void setup()
    {
        autoSendFlag.Data = true;
    }

    public static async Task<ResponseObject?> request(QueryObject queryObject, System.Threading.CancellationToken cancellationToken)
    {
        // Counted even when the request later fails.
        _counterRequests++;
        
        string jsonQuery = System.Text.Json.JsonSerializer.Serialize(queryObject);
        // An exception from doRequest is thrown before the try below is entered, so
        // LastResponseResult keeps its previous reply.
        string jsonStringResult = await webApi.doRequest(jsonQuery, CounterRequests);
        try
        {
            ResponseObject newScanResult = new ResponseObject();
            newScanResult.importJson(jsonStringResult);
            List<ResponseObject.Coincidence> addedCoincidences = new List<ResponseObject.Coincidence>();
            List<ResponseObject.Coincidence> removedCoincidences = new List<ResponseObject.Coincidence>();
            // On the first response, or after a failed one, every coincidence is new and none is
            // gone.
            if (LastResponseResult.Value != null)
            {
                // Added holds keys in the new reply but not the stored one, removed the reverse.
                // Example: stored A-x and B-y, new B-y and C-z, so added is C-z and removed is
                // A-x.
                addedCoincidences = LastResponseResult.Value.whyDifference(newScanResult);
                removedCoincidences = newScanResult.whyDifference(LastResponseResult.Value);
            }
            else
            {
                addedCoincidences = new ResponseObject().whyDifference(newScanResult);
            }

            // whyDifference lists what the argument has and this object lacks, so
            // addedCoincidences holds the coincidences that are new in this response. The
            // balloon and the event fire only for those, and only with a handler attached.
            if (addedCoincidences.Count != 0 && eventCoincidencesChange != null)
            {
                // Program.form1 must already be built, since the balloon goes through its
                // notifyIcon1.
                Program.form1.notifyIcon1.ShowBalloonTip(30000, "Calbeto Inventor CRM. Внимание!",
                    "Открыт тот же документ на другом компьютере.",
                    ToolTipIcon.Warning);
                // The constructor takes deleted first and added second, matching
                // removedCoincidences then addedCoincidences.
                eventCoincidencesChange(new CoincidencesChangedEventArgs(removedCoincidences, addedCoincidences));
            }

            // Stored only after the event, so it becomes the baseline the next call compares
            // against.
            LastResponseResult.set(newScanResult);
            return LastResponseResult.get()!;
        }
        catch (System.Exception)
        {
            LastResponseResult.Value = null;

            throw;
        }
    }
    #endregion
}
