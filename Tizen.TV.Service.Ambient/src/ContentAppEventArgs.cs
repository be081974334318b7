/*
 * Event data pairing an EContentAppEvent kind with one string value.
 */
using System;
namespace Tizen.TV.Service.Ambient
{
    public class ContentAppEventArgs : EventArgs
    {
        public EContentAppEvent eventType;
        public string value;
    }
}
