using System;

namespace Tizen.TV.Security.CA
{
    /// <summary>
    /// Entry point of the CA client: hands out its parts.
    /// </summary>
    public static partial class API
    {
        public static General GetGeneral()
        {
            return new General();
        }
    }

    /// <summary>
    /// The CA client's general requests.
    /// </summary>
    public class General
    {
        internal General()
        {
        }

        /// <summary>
        /// Asks the CA module to take over the screen. Throws InvalidOperationException when the
        /// request is refused.
        /// </summary>
        public void SendAskRelease()
        {
            if (!Interop.Internal.ca_general_send_ask_release())
            {
                throw new InvalidOperationException("ca_general_send_ask_release failed");
            }
        }
    }
}
