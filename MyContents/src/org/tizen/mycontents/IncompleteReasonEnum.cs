/*
 * Reason codes 0 to 3; ReasonMax is 100, not a count.
 */
namespace org.tizen.mycontents
{
    public enum IncompleteReasonEnum
    {
        None = 0,
        InsufficientMemory = 1,
        WeakNoSignal = 2,
        LackOfAvailableScrambleResource = 3,
        ReasonMax = 100
    }
}
