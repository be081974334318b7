namespace Tizen.Uix.Bixby
{
    internal class Constant
    {
        // Set a sequence number -1 for the pathRule cancel
        internal static readonly int SEQUENCE_NUMBER_RULE_CANCEL = -1;
    }
}
