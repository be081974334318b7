/*
 * Event payload pairing an event kind with an optional string value.
 */
using System;

namespace Tizen.TV.Service.Ambient
{
    public class ContentAppEventArgs : EventArgs
    {
        public EContentAppEvent eventType;
        public String value;
    }
}
