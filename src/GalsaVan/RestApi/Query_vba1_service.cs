/*
 * Polls the vba1 endpoint once a second: setup starts a timer that calls readJson on the shared
 * Services instance, and readJson sends the currently visible documents through
 * Query_vba1.request. Each run updates the counters, the result or error text and the hidden
 * flags, records its duration and raises the state change event. countQueriesNow stays above zero
 * while a run is in flight.
 */
using GalsaVan.LongStorage;

namespace GalsaVan.RestApi;

public class Query_vba1_service : RequestServiceTemplate
{
    public void setup()
    {
        // Fires immediately and then every second; a tick while a request still runs is skipped.
        // Exceptions are swallowed so the timer keeps running.
        timer = new System.Threading.Timer(async (e) =>
        {
            if (Services.query_vba1_service.countQueriesNow.Value != 0) return;
            try
            {
                await Services.query_vba1_service.readJson();
            }
            catch (Exception)
            {
            }
        }, null, TimeSpan.Zero, TimeSpan.FromSeconds(1));
    }
   
    public async Task readJson()
    {
        // This instance is built fresh with the documents Inventor shows now, and is stored as the
        // last sent set.
        Query_vba1.QueryObject qObject = new Query_vba1.QueryObject();
        countRequestBegin++;
        countQueriesNow.Value++;
        this.timestampBegin.Start();
        try
        {
            Query_vba1.ResponseObject? fileData = await Query_vba1.request(qObject, System.Threading.CancellationToken.None );
            string text = "Answers: ";
            
            // For answers a and b with textResponse ok, the text becomes "Answers:
            // <br>a<br>btextResponseok".
            foreach (Query_vba1.Data answer in fileData!.data!)
            {
                text = text + "<br>" + answer.otherUserData; 
            }
            
            text = text + "textResponse" + fileData.textResponse;
        
            textResult = text;

            countRequestEndOk++;
            // The two flags are opposites: success hides the error view and shows the result,
            // failure does the reverse.
            hiddenError = true;
            hiddenOk = false;
            lastUnloadedVisibleDocuments.Value = qObject.visibleDocuments;
        }
        catch (System.Exception e)
        { 
            lastUnloadedVisibleDocuments.clear();
            textError = e.Message + " " + e.ToString() + " " + e.StackTrace;
            hiddenError = false;
            textResult = "error1: ";
            hiddenOk = true;
            countRequestEndError++;
        } 

        // Elapsed time is read before the begin timestamp is stopped.
        this.lastRequestSeconds = this.timestampBegin.GetTimeoutSeconds();
        this.timestampBegin.Stop();
        this.timestampEnd.Start();
        // Decremented before the event, so handlers see no query running.
        countQueriesNow.Value--;
        CallEventOnChange();
    }

    private System.Threading.Timer? timer;
    public SuperVar2<List<string>?> lastUnloadedVisibleDocuments = new SuperVar2<List<string>?>();
    
}
