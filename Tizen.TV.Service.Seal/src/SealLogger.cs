namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// Log lines of the service layer, under one tag.
    /// </summary>
    public static class SealLogger
    {
        private const string TAG = "SEAL_CS";

        public static void D(string message)
        {
            Log.Debug(TAG, message);
        }

        public static void E(string message)
        {
            Log.Error(TAG, message);
        }
    }
}
