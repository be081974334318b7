using System.Globalization;

namespace Tizen.TV.Service.Seal
{
    public static class CommonFunc
    {
        /// <summary>
        /// Reads a reply of SendSync as an integer status; a reply that is no integer (none, an
        /// error or a timeout) gives -1, the failure status.
        /// </summary>
        public static int ParseToInt(string value)
        {
            int result;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            SealLogger.E("CommonFunc - ParseToInt fail value = " + value);
            return -1;
        }
    }
}
