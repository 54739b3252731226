/*
 * Shared state for a polling service: request counters, begin and end timestamps, result and error
 * texts, two visibility flags, and a state change event that subclasses raise through
 * CallEventOnChange after each run.
 */
namespace GalsaVan.RestApi;

public class RequestServiceTemplate
{
    #region ___Events___ 
    public delegate void StateChangedEventHandler(object sender);
    public event StateChangedEventHandler? EventStateChange;

    public void CallEventOnChange()
    {
        if (EventStateChange != null)
        {
            EventStateChange.Invoke(this);
        }
    }
    #endregion
    
    public SuperVar2<UInt64> countQueriesNow = new SuperVar2<ulong>();
    public TbrTimestamp timestampBegin = new TbrTimestamp();
    public TbrTimestamp timestampEnd = new TbrTimestamp();

    public double? lastRequestSeconds;
    public string? textResult;
    public ulong countRequestBegin = 0;
    public ulong countRequestEndOk = 0;
    public ulong countRequestEndError = 0;
    public string? textError;
    public bool hiddenError = true;
    public bool hiddenOk = true;
}
